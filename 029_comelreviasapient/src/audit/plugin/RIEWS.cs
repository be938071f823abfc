/*
 * Reports if-else-if chains that compare one selector expression with constants at least mincases
 * times (default 3), as candidates for a switch. getSelector finds the selector of a condition and
 * counts its comparisons in the nCases field. visitIfStatement resets that field for each chain it
 * starts, then lets it accumulate while walking the else-if links.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class RIEWS : AuditRuleImpl
	{
		private const int LOR_EXPRESSION = 131;
		private const int EQ_EXPRESSION = 134;
		private const int JAVA = 1;
		private const int CSHARP = 16;

		private int minCases;
		private int nCases;
		
		public RIEWS():base(STATEMENT_GRP){}

		public override void  setParameters(com.elrevia.sapient.core.IParameterRegistry registry)
		{
			minCases = (int) registry.getIntegerValue("mincases", 3);
		}

		private AptExpression getSelector(AptExpression expr)
		{
			if (!(expr is AptBinaryExpression))
			{
				return null;
			}
			AptBinaryExpression bexpr = (AptBinaryExpression) expr;
			switch (bexpr.Kind)
			{
				// For ||, both sides must yield equal selectors, and the comparisons on both sides
				// are counted, so x == 1 || x == 2 adds two cases.
				case LOR_EXPRESSION:
				{
						AptExpression left = getSelector(bexpr.LeftOperand);
						AptExpression right = getSelector(bexpr.RightOperand);
						if (left != null && left.Equals(right))
						{
							return left;
						}
						break;
				}

				case EQ_EXPRESSION:
				{
						// The non-constant side of an equality is the selector.
						if (bexpr.LeftOperand.Constant)
						{
							nCases++;
							return bexpr.RightOperand;
						}
						else if (bexpr.RightOperand.Constant)
						{
							nCases++;
							return bexpr.LeftOperand;
						}
						break;
				}
			}
			return null;
		}
		
		public override void  visitIfStatement(AptIfStatement stmt)
		{
			// An if whose parent is an if is handled as part of its outer chain, not on its own.
			if (stmt.getParent() is AptIfStatement)
			{
				return ;
			}
			
			nCases = 0;
			
			AptExpression expr = getSelector(stmt.Condition);
			if (expr == null)
			{
				return ;
			}
			int type = expr.Type.Kind;
			// In C# the selector must be integral or boolean, and in Java integral; for other
			// languages its type is not restricted.
			switch (expr.Language)
			{
				case CSHARP:
					if (!(expr.Type.IntegerType || expr.Type.BooleanType))
						return;
					break;
				case JAVA:
					 if (!(expr.Type.IntegerType))
						return;
					break;
			}
			
			AptIfStatement ifStatement = stmt;
			while (true)
			{
				AptStatement elseStatement = ifStatement.ElseStatement;
				if (elseStatement == null || !(elseStatement is AptIfStatement))
				{
					// Example: x == 1, then x == 2 || x == 3, then x == 4 gives nCases 4, which is
					// reported when mincases is 3.
					if (nCases >= minCases)
					{
						message(stmt, "AuditRIEWS.1");
					}
					break;
				}
				
				ifStatement = (AptIfStatement) elseStatement;
				// A link with a different selector, or none, ends the walk without a report.
				if (!expr.Equals(getSelector(ifStatement.Condition)))
				{
					break;
				}
			}
		}
	}
}
