/*
 * Runs the introduce-variable refactoring. init finds the selected expression, rejects unknown or
 * void types, and searches the outermost enclosing code block for equal expressions. It prepares
 * two anchors with matching duplicate-name checkers: one for replacing every occurrence and one
 * for replacing only the selection. checkParameters and _canRefactor pick the pair matching
 * Replace. _refactor inserts the declaration before that anchor, rewrites the occurrences to the
 * new name and commits one TextualChanger.
 */
using System;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.searcher;
using com.elrevia.refactoring.plugins.searcher.selection;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.introduce
{
	internal class IntroduceVariableWorker:RefactoringWorkerBase
	{
		public override ProblemList Problems
		{
			get
			{
				ProblemList result;
				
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
				return com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceVariable.name");
			}			
		}
		
		public override string Description
		{
			get
			{
				return com.elrevia.refactoring.service.I18n.getInstance().loadString("IntroduceVariable.description");
			}		
		}

		internal virtual IntroduceVariableParameters IVParameters
		{
			get
			{
				return (IntroduceVariableParameters) Parameters;			
			}		
		}

		private SciStatement myAnchorR;
		private SciStatement myAnchorNR;
		private NameDupChecker myCheckerR;
		private NameDupChecker myCheckerNR;
		
		private ExpressionSearcher exprSearcher;

		public IntroduceVariableWorker(IntroduceVariableParameters parameters) : base(parameters)
		{
			// Both anchors are still null here; init rebuilds the checkers once the anchors are
			// known.
			myCheckerR = new NameDupChecker(myAnchorR);
			myCheckerNR = new NameDupChecker(myAnchorNR);
		}
		
		protected override PreviewInfoNode createPreviewRoot()
		{
			return null;
		}
		
		public override bool canPreview()
		{
			return false;
		}
		
		public override void init()
		{
			var es = new SelectedExpressionSearcher();
			var parameters = IVParameters;
			var expr = es.search(parameters.File, parameters.SelStart, parameters.SelEnd, false);
			// A null expression skips the type checks and is stored as is; _canRefactor then
			// reports false.
			if (expr != null)
			{
				var resultType = expr.Type;
				if (resultType == null)
				{
					throw new RefactoringException(I18n.getInstance().loadString("Cant.recognize.expression.type"));
				}
				if (resultType.isVoid())
				{
					throw new RefactoringException(I18n.getInstance().loadString("Expression.type.is.void"));
				}
			}
			
			parameters.setExpr(expr);
			
			var maxScope = getMaxScope(expr);
			exprSearcher = new ExpressionSearcher();
			exprSearcher.search(expr, maxScope);
			
            // The replace-all anchor is the first statement holding any found occurrence. The
            // other anchor is the statement holding the selected expression.
            myAnchorR = ExpressionStatementSearcher.findFirstStatement(expr, exprSearcher.results());
			myAnchorNR = ExpressionStatementSearcher.findStatement(expr);
			
			myCheckerR = new NameDupChecker(myAnchorR);
			myCheckerNR = new NameDupChecker(myAnchorNR);
			
			parameters.OccurecnesCount = exprSearcher.ResultsCount;
			// The option needs more than one occurrence, plus either a false Changed flag on the
			// searcher or an lvalue expression.
			parameters.setOccurencesOptionEnabled(exprSearcher.ResultsCount > 1 && (!exprSearcher.Changed || ChangeMatcher.isExpressionLValue(expr)));
		}
		
		private void  checkPossibilityToReplaceUsages(ProblemList problems)
		{
			foreach (SciExpression usage in exprSearcher.results())
			{
				if (!SciTools.canBeReplacedByVar(usage))
				{
					problems.add(new Problem(Problem.Severity.ERROR, I18n.getInstance().loadString("IntroduceRefactoring.CantReplace.brief", usage.GetText(), usage.ContainingFile.Name, SciTools.getLineNumber(usage)), I18n.getInstance().loadString("IntroduceRefactoring.CantReplace.full")));
				}
			}
		}
		
		protected override void  _refactor()
		{
			var parameters = IVParameters;
			var expr = parameters.getExpr();
			var name = parameters.Name;
			
			var changer = new TextualChanger();
			
			var anchor = parameters.Replace ? myAnchorR : myAnchorNR;
			
			// If the anchor sits in a code block owned by a switch, the declaration goes before
			// the switch statement itself.
			var anchorOwner = anchor.Owner;
			if (anchorOwner is SciCodeBlock)
			{
				anchorOwner = ((SciCodeBlock) anchorOwner).Owner;
				if (anchorOwner is SciSwitchStatement)
					anchor = (SciStatement) anchorOwner;
			}
			
			// The initializer is the selected expression's text copied verbatim.
			LanguageHelper.createVariableDeclaration(changer, getElement(anchor), anchor, getTypeString(expr), name, expr.GetText());
			if (parameters.Replace)
			{
				foreach (SciExpression e in exprSearcher.results())
				{
					// Occurrences that cannot be replaced are skipped here; Problems reports them
					// as errors.
					if (filter(e))
						changer.changeTextInBody(e, name);
				}
			}
			else
			{
				// Without Replace, only the selected expression is rewritten.
				changer.changeTextInBody(expr, name);
			}
			changer.commit();
		}
		/// <summary>
		/// Walks up the owners until it reaches an SciElement, stepping from a member definition to
		/// its member. Returns null if no element is found.
		/// </summary>
		private static SciElement getElement(SciObject obj)
		{
			var owner = SciTools.getOwner(obj);
			while (owner != null && !(owner is SciElement))
			{
				if (owner is SciMemberDefinition)
				{
					owner = ((SciMemberDefinition) owner).Member;
				}
				else
				{
					owner = SciTools.getOwner(owner);
				}
			}
			return owner as SciElement;
		}
		
		private bool filter(SciExpression expr)
		{
			return SciTools.canBeReplacedByVar(expr);
		}
		
		/// <summary>
		/// Throws when the type is unknown, unresolved or not a class. Uses the short name the
		/// expression's imports allow, else the qualified name, then applies the primitive mapping
		/// and decoration.
		/// </summary>
		public virtual string getTypeString(SciExpression expr)
		{
			var type = expr.Type;
			if (type == null)
			{
				throw new RefactoringException(I18n.getInstance().loadString("Cant.recognize.expression.type.ex", expr.GetText()));
			}
			var referenced = type.ReferencedElement;
			if (referenced == null)
			{
				throw new RefactoringException(I18n.getInstance().loadString("Cant.resolve.expression.type", expr.GetText()));
			}
			if (!(referenced is SciClass))
			{
				throw new RefactoringException(I18n.getInstance().loadString("Expression.type.isnt.class", expr.GetText()));
			}
			
			var importManager = new ImportManager();
			importManager.collectImports(expr);
			var typeName = importManager.getShortName((SciClass) referenced);
			if (typeName == null)
			{
				typeName = referenced.QualifiedName;
			}
			typeName = LanguageHelper.getPrimitiveType(typeName);
			typeName = LanguageHelper.decorateType(typeName, type);
			return typeName;
		}
		
		public override bool checkParameters()
		{
			var parameters = IVParameters;
			var name = parameters.Name;
			if (!Project.GetLanguageHelper().IsValidIdentifier(name))
			{
				return false;
			}
			// Duplicates are checked at the anchor that _refactor will use for the current Replace
			// choice.
			var checker = parameters.Replace ? myCheckerR : myCheckerNR;
			return !checker.contains(name);
		}
		
		/// <summary>
		/// Requires the expression's own scope to be a code block, otherwise BadSelectionException.
		/// It then climbs while the parent is also a code block, so a block nested in an if inside
		/// a method returns the outermost block.
		/// </summary>
		private SciCodeBlock getMaxScope(SciExpression expr)
		{
			if (expr == null)
			{
				return null;
			}
			var scope = expr.ContainingScope;
			if (!(scope is SciCodeBlock))
			{
				throw new BadSelectionException(I18n.getInstance().loadString("IntroduceVariable.badContext"));
			}
			while (scope.ContainingScope is SciCodeBlock)
			{
				scope = scope.ContainingScope;
			}
			return (SciCodeBlock) scope;
		}
		
		protected override bool _canRefactor()
		{
			var parameters = IVParameters;
			// Refactoring needs an expression and a non-null anchor for the current Replace
			// choice.
			return parameters.getExpr() != null && (parameters.Replace ? myAnchorR : myAnchorNR) != null;
		}
		
		public override void prepare()
		{
		}
	}
}
