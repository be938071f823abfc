using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.searcher
{
	/// <summary>
	/// Names of the variables declared by the declaration statements of a code block, nested
	/// blocks included.
	/// </summary>
	public class DeclarationStatementsSearcher : SequentialVisitor
	{
		private List<string> names = new List<string>();

		public virtual ICollection<string> search(SciCodeBlock block)
		{
			names.Clear();
			processCodeBlock(block);
			return names;
		}

		public override void processDeclStmt(SciDeclarationStatement ds)
		{
			foreach (SciElement element in ds.Elements)
				names.Add(element.Name);
			base.processDeclStmt(ds);
		}
	}
}
