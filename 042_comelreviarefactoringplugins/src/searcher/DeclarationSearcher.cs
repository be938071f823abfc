using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.searcher
{
	/// <summary>
	/// Finds the declaration statement of a local variable in the body it is declared in.
	/// </summary>
	public class DeclarationSearcher : SequentialVisitor
	{
		private SciVariable variable;

		/// <summary>
		/// null when the variable is declared by no statement, as a parameter or a field.
		/// </summary>
		public virtual SciStatement search(SciVariable variable)
		{
			this.variable = variable;
			SciCodeBlock block = SciTools.getTopMostCodeBlock(variable);
			if (block == null)
				return null;
			try
			{
				processCodeBlock(block);
			}
			catch (StopException e)
			{
				return (SciStatement)e.Cargo;
			}
			return null;
		}

		public override void processDeclStmt(SciDeclarationStatement ds)
		{
			foreach (SciElement element in ds.Elements)
			{
				if (element == variable)
					throw new StopException(ds);
			}
			base.processDeclStmt(ds);
		}
	}
}
