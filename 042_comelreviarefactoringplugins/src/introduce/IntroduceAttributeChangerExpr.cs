using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.introduce
{
	/// <summary>
	/// Changer used when the selection is an expression: the field takes the expression's type
	/// and value; the selected occurrence, or every one found, is replaced by the field.
	/// </summary>
	internal class IntroduceAttributeChangerExpr : IntroduceAttributeChangerBase
	{
		private SciExpression expr;
		private ExpressionSearcher searcher;
		private SciClass cls;

		internal IntroduceAttributeChangerExpr(SciExpression expr, ExpressionSearcher searcher)
		{
			if (expr.Type == null)
				throw new RefactoringException(I18n.getInstance().loadString("Cant.recognize.expression.type"));
			this.expr = expr;
			this.searcher = searcher;
			this.cls = SciTools.getCodeBlockContainingClass(SciTools.getTopMostCodeBlock(expr));
		}

		protected internal override SciExpression Expression => expr;

		public override IEnumerable Usages => searcher.results();

		public override bool shouldAlwaysReplace()
		{
			return false;
		}

		/// <summary>
		/// Replacing every occurrence is offered when there is more than one.
		/// </summary>
		public override bool canReplace()
		{
			return searcher.ResultsCount > 1;
		}

		public override bool checkParameters(string name)
		{
			return SciUtil.findAttributeByName(cls, name) == null;
		}

		protected internal override void doChange(string attrName, bool replace, bool declareFinal, bool declareStatic, Visibility visibility, IntroduceAttributeParameters.Initialization initialization, SciObject anchor)
		{
			makeAttribute(cls, expr.Type, attrName, declareFinal, declareStatic, visibility, anchor);
			SciStatement statement = ExpressionStatementSearcher.findStatement(expr);
			makeInitialization(attrName, cls, initialization, expr, statement, declareStatic);
			if (replace)
			{
				foreach (SciExpression usage in Usages)
				{
					if (SciTools.canBeReplacedByVar(usage))
						replaceExpression(attrName, usage);
				}
			}
			else
			{
				replaceExpression(attrName, expr);
			}
		}
	}
}
