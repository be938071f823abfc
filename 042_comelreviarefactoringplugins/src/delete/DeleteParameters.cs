using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.delete
{
	/// <summary>
	/// The elements Safe Delete removes and the usages found of them.
	/// </summary>
	public class DeleteParameters : RefactoringParameters
	{
		private SciElement[] elementsToDelete;
		private DeleteSearchResults searchResults = new DeleteSearchResults();

		public DeleteParameters(SciElement[] elementsToDelete)
		{
			this.elementsToDelete = elementsToDelete;
		}

		public override SciProject Project => elementsToDelete[0].Project;

		public virtual SciElement[] ElementsToDelete => elementsToDelete;

		public virtual DeleteSearchResults getSearchResults()
		{
			return searchResults;
		}

		internal virtual void setSearchResults(DeleteSearchResults searchResults)
		{
			this.searchResults = searchResults;
		}
	}
}
