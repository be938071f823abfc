using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.bases;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.plugins.delete
{
	/// <summary>
	/// Searches the usages of the elements to delete; deletes them only when none is used
	/// outside the deleted elements themselves.
	/// </summary>
	internal class DeleteWorker : RefactoringWorkerBase
	{
		public DeleteWorker(DeleteParameters parameters) : base(parameters)
		{
		}

		public override string Name => I18n.getInstance().loadString("SafeDelete.name");

		public override string Description => I18n.getInstance().loadString("SafeDelete.description");

		internal virtual DeleteParameters DeleteParameters => (DeleteParameters) Parameters;

		public override void init()
		{
			DeleteParameters parameters = DeleteParameters;
			DeleteSearcher searcher = new DeleteSearcher(parameters.ElementsToDelete, UiUtils.DummyProgressIndicator);
			if (!searcher.search(parameters.ElementsToDelete))
				throw new RefactoringException("", false);
			addSearcherProblems(searcher.Problems);
			parameters.setSearchResults((DeleteSearchResults) searcher.Results);
		}

		/// <summary>
		/// A used element is not deleted: the refactoring stops and names the usages.
		/// </summary>
		public override void prepare()
		{
			DeleteParameters parameters = DeleteParameters;
			DeleteSearchResults results = parameters.getSearchResults();
			foreach (SciElement element in parameters.ElementsToDelete)
			{
				int count = results.getElementUsageCount(element);
				if (count > 0)
					throw new RefactoringException(I18n.getInstance().loadString("SafeDelete.used", element.QualifiedName, count));
			}
			base.prepare();
		}

		public override bool canPreview()
		{
			return false;
		}

		protected override PreviewInfoNode createPreviewRoot()
		{
			return null;
		}

		protected override bool _canRefactor()
		{
			return DeleteParameters.getSearchResults().TotalUsageCount == 0;
		}

		protected override void _refactor()
		{
			foreach (SciElement element in DeleteParameters.ElementsToDelete)
			{
				if (!Changer.delete(element))
					throw new RefactoringException(I18n.getInstance().loadString("SafeDelete.cantDelete", element.QualifiedName));
			}
			Changer.commit();
		}

		/// <summary>
		/// Leaves out the references that stand inside the elements to delete (a method's own
		/// implementation heading, a class's members naming their class).
		/// </summary>
		private class DeleteSearcher : ReferenceSearcher
		{
			private List<SciElement> deleted;

			internal DeleteSearcher(SciElement[] deleted, ProgressIndicator progress) : base(progress)
			{
				this.deleted = new List<SciElement>(deleted);
			}

			protected internal override ReferenceSearchResults CreateResults()
			{
				return new DeleteResults(this);
			}

			internal bool isInside(SciReference refer)
			{
				for (SciObject owner = SciTools.getOwner(refer); owner != null; owner = SciTools.getOwner(owner))
				{
					if (owner is SciMemberDefinition && deleted.Contains(((SciMemberDefinition) owner).Member))
						return true;
					if (owner is SciElement && deleted.Contains((SciElement) owner))
						return true;
				}
				return false;
			}

			private class DeleteResults : DeleteSearchResults
			{
				private DeleteSearcher searcher;

				internal DeleteResults(DeleteSearcher searcher)
				{
					this.searcher = searcher;
				}

				public override void addReference(SciReference refer, SciElement element)
				{
					if (!searcher.isInside(refer))
						base.addReference(refer, element);
				}
			}
		}
	}
}
