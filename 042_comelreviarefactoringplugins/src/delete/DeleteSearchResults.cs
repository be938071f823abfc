using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher.references;

namespace com.elrevia.refactoring.plugins.delete
{
	/// <summary>
	/// References found to the elements to delete, counted per element.
	/// </summary>
	public class DeleteSearchResults : ReferenceSearchResults
	{
		public virtual int getElementUsageCount(SciElement element)
		{
			int count = 0;
			foreach (SciReference refer in getReferences())
			{
				if (element.Equals(getReferencedElement(refer)))
					count++;
			}
			return count;
		}

		public virtual int TotalUsageCount => UsagesCount;
	}
}
