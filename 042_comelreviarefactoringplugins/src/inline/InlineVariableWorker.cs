/*
 * Performs Inline Variable in two steps that must run in order: init finds the variable's
 * references and its initializer, then _refactor uses those results to rewrite the text. The
 * initializer is the declaration's initial value or, when there is none, the earliest plain
 * assignment to the variable; in that case only references between that assignment and the next
 * change of the variable are replaced. References that a function call may change are excluded and
 * reported as errors in myProblems. The declaration and initializer are removed only when every
 * eligible reference was replaced.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.searcher;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using i = com.elrevia.refactoring.service.I18n;

namespace com.elrevia.refactoring.plugins.inline
{
	
	internal class InlineVariableWorker:bases.RefactoringWorkerBase
	{
		/// <summary>
		/// Defaults to true until init sets it from whether the variable has an initial value.
		/// </summary>
		private bool initializedInDeclaration = true;
		private ReferenceSearchResults searchResults;
		private SciStatement initStatement;
		private System.Collections.ArrayList restrictedReferences;
		/// <summary>
		/// Window for the assignment case: start is the offset of the initializing assignment's
		/// target reference, end the start of the owner of the first later changing reference; -1
		/// means unset.
		/// </summary>
		private int start = - 1;
		private int end = - 1;
		/// <summary>
		/// Number of references left after filtering; set in checkReferences and passed on for the
		/// confirmation text.
		/// </summary>
		private int refCount;
		private ProblemList myProblems;

		private int UsagesCount
		{
			get
			{
				return refCount;
			}
			
		}
		private SciExpression InitExpression
		{
			get
			{
				if (initializedInDeclaration)
				{
					return Variable.InitialValue;
				}
				// In the assignment case initStatement is the statement holding that assignment,
				// so its right side is the text to inline.
				return ((SciAssignmentExpression) ((SciExpressionStatement) initStatement).Expression).RValue;
			}
			
		}
		private System.String TextToReplaceWith
		{
			get
			{
				return InitExpression.GetText();
			}
			
		}

		override public ProblemList Problems
		{
			get
			{
				ProblemList ret = base.Problems;
				// Adds the reference problems found during init to the base list.
				ret.add(myProblems);
				return ret;
			}
		}
		override public System.String Name
		{
			get
			{
				return i.getInstance().loadString("InlineVariable.name");
			}
			
		}
		override public System.String Description
		{
			get
			{
				return i.getInstance().loadString("InlineVariable.description", Variable.Name);
			}
			
		}
		
		private SciVariable Variable
		{
			get
			{
				return ((InlineVariableParameters) Parameters).Variable;
			}
			
		}
		private InlineVariableParameters IVParameters
		{
			get
			{
				return (InlineVariableParameters) Parameters;
			}
			
		}
		
		
		public InlineVariableWorker(InlineVariableParameters parameters):base(parameters)
		{
		}

		override protected PreviewInfoNode createPreviewRoot()
		{
			return null;
		}
		
		public override bool canPreview()
		{
			return false;
		}
		
		public override void  init()
		{
			SciVariable var = Variable;
			ReferenceSearcher refSearcher = new ReferenceSearcher(UiUtils.DummyProgressIndicator);
			refSearcher.search(var);
			searchResults = refSearcher.Results;

			// Without an initial value every reference is tried as a possible initializing
			// assignment; if none qualifies the refactoring is refused.
			initializedInDeclaration = var.InitialValue != null;
			if (!initializedInDeclaration)
			{
				foreach (SciReference reference in searchResults.getReferences())
				{
					SciReference rref = reference;
					if (rref is SplitReference)
					{
						// A split reference is judged by the reference it was split from.
						rref = ((SplitReference) rref).OriginalReference;
					}
					if (rref is SciReferenceExpression)
					{
						treatAsInitAssignmentIfPossible((SciReferenceExpression) rref);
					}
				}
				if (initStatement == null)
				{
					throw new RefactoringException(i.getInstance().loadString("InlineVariable.noInitializer.message", var.Name));
				}
			}
			else
			{
				initStatement = new DeclarationSearcher().search(var);
			}
			
			restrictedReferences = new System.Collections.ArrayList();
			myProblems = new ProblemList();
			// Order matters: checkReferences needs initStatement and start set above, and the
			// filtered count it leaves is then stored in the parameters.
			checkSourceStatement(initStatement);
			checkReferences(searchResults);
			IVParameters.OccurrencesCount = UsagesCount;
		}
		
		private void  checkSourceStatement(SciStatement declStmt)
		{
			if (declStmt == null)
			{
				return ;
			}
			SciObject containing = declStmt.Owner;
			// An initializer statement owned directly by a loop, such as a loop variable's, aborts
			// the refactoring.
			if (containing is SciLoopStatement)
			{
				throw new RefactoringException(i.getInstance().loadString("InlineVariableIntroduceField.loopvar"));
			}
		}
		private void  treatAsInitAssignmentIfPossible(SciReferenceExpression prefExpr)
		{
			if (initializedInDeclaration)
			{
				return ;
			}
			// Walks up from the reference: its owner must be an expression whose owner is a
			// statement, so the reference sits directly in an assignment such as x := a + b.
			SciExpression statExpr = prefExpr;
			if (!(statExpr.Owner is SciExpression))
			{
				return ;
			}
			SciExpression statExpr1 = (SciExpression) statExpr.Owner;
			if (!(statExpr1.Owner is SciStatement))
			{
				return ;
			}
			SciStatement stmt = (SciStatement) statExpr1.Owner;
			if (statExpr1.Kind != SciExpressionKind.SciASSIGN)
			{
				return ;
			}
			if (!(statExpr1 is SciAssignmentExpression))
			{
				return ;
			}
			SciAssignmentExpression expres = (SciAssignmentExpression) statExpr1;
			SciExpression left = expres.LValue;
			if (!(left is SciReferenceExpression))
			{
				return ;
			}
			SciReferenceExpression leftReference = (SciReferenceExpression) left;
			// By qualified name, as the reference searcher found the variable's references: the
			// Delphi model reads a routine's body (and its locals) anew for each reader.
			if (leftReference.ReferencedElement == null || leftReference.ReferencedElement.QualifiedName != Variable.QualifiedName)
			{
				return ;
			}
			// The earliest such assignment by source offset wins, and start records the offset of
			// its target reference.
			if (initStatement == null || stmt.Positions.StartOffset < initStatement.Positions.StartOffset)
			{
				initStatement = stmt;
				start = statExpr.Positions.StartOffset;
			}
		}
		private void  checkReferences(ReferenceSearchResults results)
		{
			refCount = results.UsagesCount;
			System.Collections.Generic.ICollection<SciReference> refs = results.getReferences();
			System.Collections.Generic.IEnumerator<SciReference> iter = refs.GetEnumerator();
			while (iter.MoveNext())
			{
				SciReference refer = iter.Current;
				if (refer is SplitReference)
				{
					refer = ((SplitReference) refer).OriginalReference;
				}
				if (refer is SciReferenceExpression)
				{
					// Only changed references that come after the initializer matter here, and
					// only in the assignment case.
					SciExpression changer = ChangeMatcher.getChanger((SciReferenceExpression) refer);
					if (changer != null && !initializedInDeclaration)
					{
						int refStart = refer.Owner.Positions.StartOffset;
						if (refStart > initStatement.Positions.StartOffset)
						{
							// A reference a function call may change cannot be replaced by an
							// expression, so it is excluded and reported as an error.
							if (SciExpressionKind.SciFUNCTION_CALL == changer.Kind)
							{
								restrictedReferences.Add(refer);
								System.String label = refer.Owner.GetText();
								myProblems.add(new Problem(Problem.Severity.ERROR, i.getInstance().loadString("InlineVariable.UsedInRefParam.brief", label), i.getInstance().loadString("InlineVariable.UsedInRefParam.full", refer.ReferenceText, label)));
							}
							// end keeps the smallest start offset among later changing references,
							// i.e. the first change after the initializer.
							if (end < 0)
							{
								end = refStart;
							}
							else if (end > refStart)
							{
								end = refStart;
							}
						}
					}
				}
			}
			
			System.Collections.IEnumerator refEnumerator = refs.GetEnumerator();
			while (refEnumerator.MoveNext())
			{
				SciReference refer = (SciReference) refEnumerator.Current;
				// refCount ends as UsagesCount minus the references that filter rejects.
				if (!filter(refer))
				{
					refCount--;
				}
			}
		}
		
		/// <summary>
		/// True for null or for an expression with at most one operand. Example: initializer a + b
		/// has two operands, so inlining it into x * 2 (also two) gives (a + b) * 2, while a
		/// single-operand initializer is inserted bare.
		/// </summary>
		private bool isSingleOperand(SciExpression expr)
		{
			if (expr != null)
			{
				System.Collections.IEnumerator operands = expr.Operands.GetEnumerator();
				if (operands.MoveNext())
				{
					if (operands.MoveNext())
					{
						return false;
					}
				}
			}
			return true;
		}
		
		protected override void  _refactor()
		{
			SciVariable variable = Variable;
			
			SciExpression expr = InitExpression;
			bool singleOperand = isSingleOperand(expr);
			System.String textToReplaceWith = TextToReplaceWith;
			TextualChanger tc = new TextualChanger();
			
			// Replacements are collected in the TextualChanger and applied together by commit at
			// the end.
			foreach (SciReference reference in searchResults.getReferences())
			{
				SciReference elm = reference;
				if (!filter(elm))
				{
					continue;
				}
				if (elm is SplitReference)
				{
					elm = ((SplitReference) elm).OriginalReference;
				}
				if (elm is SciReferenceExpression)
				{
					bool par = !singleOperand && !isSingleOperand(((SciReferenceExpression) elm).Parent);
					tc.changeTextInBody(elm, par?"(" + textToReplaceWith + ')':textToReplaceWith);
				}
			}
			
			// With a declaration initializer every reference must have been kept; with an
			// assignment initializer exactly one may be dropped, the assignment's own target,
			// which filter rejects because it sits at start.
			if (initializedInDeclaration && refCount == searchResults.UsagesCount || !initializedInDeclaration && refCount == searchResults.UsagesCount - 1)
			{
				if (initStatement != null && restrictedReferences.Count == 0)
				{
					tc.changeTextInBody(initStatement, "");
				}
				SciVariable[] vars = new SciVariable[]{variable};
				LanguageHelper lh = LanguageHelperAccess.getLanguageHelper(variable);
				// The initializer statement is passed only when it is a declaration; otherwise
				// null.
				lh.deleteVariableDeclaration(vars, initStatement is SciDeclarationStatement ? (SciDeclarationStatement) initStatement : null, tc, false);
			}
			tc.commit();
		}
		
		private bool filter(SciReference refer)
		{
			if (restrictedReferences.Contains(refer))
			{
				return false;
			}
			if (!initializedInDeclaration)
			{
				SciTextPositions pos = refer.Positions;
				// Example: with start 10 and end 40, a reference spanning 25 to 30 is kept, while
				// one starting at 10 or earlier or ending at 40 or later is rejected; with end at
				// -1 there is no upper bound.
				if (pos.StartOffset <= start || (-1 != end && pos.EndOffset >= end))
				{
					return false;
				}
			}
			return true;
		}
		
		protected override bool _canRefactor()
		{
			return true;
		}
		
		public override void  prepare()
		{
		}
	}
}
