using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.searcher
{
	/// <summary>
	/// Finds the statements expressions stand in, to put a declaration before them.
	/// </summary>
	public class ExpressionStatementSearcher
	{
		/// <summary>
		/// The statement holding expr; null when expr lies in no statement.
		/// </summary>
		public static SciStatement findStatement(SciExpression expr)
		{
			if (expr == null)
				return null;
			SciObject owner = SciTools.getTopLevelExpression(expr).Owner;
			while (owner != null && !(owner is SciStatement))
				owner = SciTools.getOwner(owner);
			return (SciStatement)owner;
		}

		/// <summary>
		/// The statement, in a block holding all the occurrences, that holds the first of them;
		/// the statement of expr when there are none.
		/// </summary>
		public static SciStatement findFirstStatement(SciExpression expr, ICollection<SciExpression> occurrences)
		{
			SciExpression first = expr;
			foreach (SciExpression occurrence in occurrences)
			{
				if (first == null || occurrence.Positions.StartOffset < first.Positions.StartOffset)
					first = occurrence;
			}
			SciStatement stmt = findStatement(first);
			while (stmt != null && !holdsAll(stmt.ContainingBlock, occurrences))
			{
				SciObject owner = stmt.ContainingBlock == null ? null : stmt.ContainingBlock.Owner;
				stmt = owner as SciStatement;
			}
			return stmt;
		}

		private static bool holdsAll(SciCodeBlock block, ICollection<SciExpression> occurrences)
		{
			if (block == null)
				return false;
			foreach (SciExpression occurrence in occurrences)
			{
				if (!SciTools.containedByPositions(occurrence, block))
					return false;
			}
			return true;
		}
	}
}
