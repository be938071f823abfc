/*
 * Drives the introduce-field refactoring. init looks at the selection and picks a changer: a
 * variable-based one when the selection is a local variable or a reference to one, otherwise an
 * expression-based one. It then sets the parameters' replace, static and initialization flags from
 * the changer's answers. checkParameters, Problems and _refactor all use that changer, so init
 * must run first. Preview is not offered.
 */
using System;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.searcher;
using com.elrevia.refactoring.plugins.searcher.editor;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.searcher.selection;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
namespace com.elrevia.refactoring.plugins.introduce
{
	
	internal class IntroduceAttributeWorker:RefactoringWorkerBase
	{
		public override ProblemList Problems
		{
			get
			{
				ProblemList result;
				
				// To the base problems, one error is added for each usage that cannot be replaced
				// by a variable.
				var problems = base.Problems;
				checkPossibilityToReplaceUsages(problems);
				result = problems;
				
				return result;
			}			
		}
		
		public override string Name
		{
			get
			{
				return com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceAttribute.name");
			}			
		}
		
		public override string Description
		{
			get
			{
				return com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceAttribute.description");
			}
		}

		internal virtual IntroduceAttributeParameters IAParameters
		{
			get
			{
				return (IntroduceAttributeParameters) Parameters;
			}		
		}

		private IntroduceAttributeChangerBase changer;
		
		public IntroduceAttributeWorker(IntroduceAttributeParameters paramas):base(paramas)
		{
		}
		
		protected override PreviewInfoNode createPreviewRoot()
		{
			return null;
		}
		
		public override bool canPreview()
		{
			return false;
		}
		
		protected override bool _canRefactor()
		{
			return checkParameters();
		}
		
		public override bool checkParameters()
		{
			// The name must first be a valid identifier for the project's language. The changer
			// then checks it against the class's existing attributes.
			if (!Project.GetLanguageHelper().IsValidIdentifier(IAParameters.Name))
			{
				return false;
			}
			
			return changer.checkParameters(IAParameters.Name);
		}
		
		/// <summary>
		/// An empty selection (start equals end) counts as selecting just the variable. Otherwise
		/// the trimmed selected text must equal the variable name, so " count " matches a variable
		/// named count.
		/// </summary>
		private bool selectionContainsOnlyVariable(SciElement elt)
		{
			var parameters = IAParameters;
			
			if (parameters.SelStart == parameters.SelEnd)
			{
				return true;
			}
			
			var text = parameters.File.GetText().Substring(parameters.SelStart, parameters.SelEnd - parameters.SelStart).Trim();
			return text.Equals(elt.Name);
		}
		
		public override void init()
		{
			var parameters = IAParameters;
			var file = parameters.File;
			var selStart = parameters.SelStart;
			// Looks up the object at the selection start, not the whole range.
			var eo = EditorSearcher.Instance.getEditorObject(file, selStart);
			if (eo is SciVariable && SciTools.isLocalVariable((SciElement) eo) && selectionContainsOnlyVariable((SciElement) eo))
			{
				SciVariable var = (SciVariable) eo;
				// The proposed field name defaults to the variable's own name.
				IAParameters.Name = var.Name;
				changer = createChanger(var);
			}
			else
			{
				// Any other selection must be an expression. A reference to a local variable still
				// gets the variable changer.
				var expr = new SelectedExpressionSearcher().search(file, selStart, parameters.SelEnd, false);
				if (expr == null)
				{
					throw new RefactoringException(I18n.getInstance().loadString("IntroduceAttribute.selectionShould"));
				}
				var var = getVariable(expr);
				if (var != null)
				{
					changer = createChanger(var);
				}
				else
				{
					changer = createChanger(expr);
				}
			}
			if (changer != null)
			{
				// There are three cases: replacement is forced on and locked, left to the user, or
				// forced off and locked.
				if (changer.shouldAlwaysReplace())
				{
					IAParameters.Replace = true;
					IAParameters.setReplaceEnabled(false);
				}
				else if (changer.canReplace())
				{
					IAParameters.setReplaceEnabled(true);
				}
				else
				{
					IAParameters.setReplaceEnabled(false);
					IAParameters.Replace = false;
				}
				// Same three-way choice for static: forced on and locked, user-selectable, or
				// forced off and locked.
				if (changer.shouldBeStatic())
				{
					IAParameters.setStaticEnabled(false);
					IAParameters.setStatic(true);
				}
				else if (changer.canBeStatic())
				{
					IAParameters.setStaticEnabled(true);
				}
				else
				{
					IAParameters.setStaticEnabled(false);
					IAParameters.setStatic(false);
				}
				// The initialization place can be chosen only when there is a value expression and
				// it uses no locals.
				IAParameters.setInitializationEnabled(changer.Expression != null && !changer.referencesLocal());
			}
		}
		
		/// <summary>
		/// Rejects variables that have no containing class or sit inside an enum.
		/// </summary>
		private IntroduceAttributeChangerBase createChanger(SciVariable var)
		{
			var containingClass = SciTools.getLocalVarClass(var);
			if (containingClass == null || containingClass.Kind == SciElementKind.ENUM)
			{
				throw new RefactoringException(com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceAttribute.cant.found.containingClass"));
			}
			
			// Collects all references to the variable using a dummy progress indicator.
			var searcher = new ReferenceSearcher(UiUtils.DummyProgressIndicator);
			searcher.search(var);
			return new IntroduceAttributeChangerVar(var, searcher.Results);
		}
		
		private IntroduceAttributeChangerBase createChanger(SciExpression expr)
		{
			var containingBlock = SciTools.getTopMostCodeBlock(expr);
			if (containingBlock == null)
			{
				throw new RefactoringException(com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceAttribute.cant.found.containingClass"));
			}
			
			var containingClass = SciTools.getCodeBlockContainingClass(containingBlock);
			if (containingClass == null || containingClass.Kind == SciElementKind.ENUM)
			{
				throw new RefactoringException(com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceAttribute.cant.found.containingClass"));
			}
			
			var searcher = new ExpressionSearcher();
			
			// The search scope depends on the initialization set when init runs: CURRENT_METHOD
			// searches only the top-most code block; the other options search the whole class.
			if (IAParameters.getInitialization() == IntroduceAttributeParameters.Initialization.CURRENT_METHOD)
			{
				searcher.search(expr, containingBlock);
			}
			else
			{
				searcher.search(expr, containingClass);
			}
			
			return new IntroduceAttributeChangerExpr(expr, searcher);
		}
		
		protected override void  _refactor()
		{
			var parameters = IAParameters;
			try
			{
				// The field is never declared final here, and no anchor is passed.
				changer.change(parameters.Name, parameters.Replace, false, parameters.isStatic(), parameters.Visibility, parameters.getInitialization(), null);
			}
			catch (SciGenericFactoryException e)
			{
				// Factory failures are rethrown as RefactoringException carrying the same message.
				throw new RefactoringException(e.Message);
			}
		}
		
		/// <summary>
		/// Returns the local variable a reference expression points to; any other expression gives
		/// null.
		/// </summary>
		private SciVariable getVariable(SciExpression expr)
		{
			if (expr is SciReferenceExpression)
			{
				var referenced = ((SciReferenceExpression) expr).ReferencedElement;
				if (SciTools.isLocalVariable(referenced))
				{
					return (SciVariable) referenced;
				}
			}
			
			return null;
		}
		
		private void checkPossibilityToReplaceUsages(ProblemList problems)
		{
			foreach (SciExpression usage in changer.Usages)
			{
				if (!SciTools.canBeReplacedByVar(usage))
				{
					problems.add(new Problem(Problem.Severity.ERROR, I18n.getInstance().loadString("IntroduceRefactoring.CantReplace.brief", usage.GetText(), usage.ContainingFile.Name, SciTools.getLineNumber(usage)), I18n.getInstance().loadString("IntroduceRefactoring.CantReplace.full")));
				}
			}
		}
		
		public override void prepare()
		{
		}
	}
}
