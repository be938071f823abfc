using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changes;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.plugins.rename
{
	/// <summary>
	/// Renames an element and every reference to it. prepare searches the references and
	/// turns them into changes; the subclasses tell what kind of element they rename, which
	/// names it may take, and which elements are renamed with it.
	/// </summary>
	public abstract class RenameWorkerBase : bases.RefactoringWorkerBase
	{
		private ReferenceSearchResults searchResults;

		protected RenameWorkerBase(RenameParameters parameters) : base(parameters)
		{
		}

		public virtual RenameParameters RenameParameters
		{
			get
			{
				return (RenameParameters)Parameters;
			}
		}

		public virtual SciElement ElementToRename
		{
			get
			{
				return RenameParameters.ElementToRename;
			}
		}

		/// <summary>
		/// "class", "method", "variable", … for the menu and the description.
		/// </summary>
		public abstract string ElementToRenameKindString { get; }

		public virtual string MenuitemText
		{
			get
			{
				return I18n.getInstance().loadString("Rename.menuitem.kind.text", ElementToRenameKindString);
			}
		}

		public override string Name
		{
			get
			{
				return I18n.getInstance().loadString("Rename.name");
			}
		}

		public override string Description
		{
			get
			{
				return I18n.getInstance().loadString("Rename.description", ElementToRenameKindString, ElementToRename.Name, RenameParameters.NewName);
			}
		}

		protected ReferenceSearchResults SearchResults
		{
			get
			{
				return searchResults;
			}
		}

		/// <summary>
		/// Whether the element may take the new name where it stands.
		/// </summary>
		protected internal abstract bool canSetNewName();

		protected internal abstract void addRenamingElementPreviewNode(PreviewTreeBuilder builder);

		protected internal virtual ReferenceSearcher createSearcher()
		{
			ProgressIndicator progress = UiFactoryAccess.Factory == null ? UiUtils.DummyProgressIndicator : UiFactoryAccess.Factory.createProgressIndicator(Description);
			return new ReferenceSearcher(progress);
		}

		/// <summary>
		/// The elements that get the new name; by default the one chosen.
		/// </summary>
		protected internal virtual ICollection<SciElement> getElementsToRename()
		{
			return new SciElement[] { ElementToRename };
		}

		/// <summary>
		/// A new name must differ from the old one and be one the element may take.
		/// </summary>
		public override bool checkParameters()
		{
			string newName = RenameParameters.NewName;
			return !string.IsNullOrEmpty(newName) && newName != ElementToRename.Name && canSetNewName();
		}

		/// <summary>
		/// Searches the references of the elements to rename, then lists the renames before the
		/// reference changes, so the changer knows each new name when it writes a reference.
		/// </summary>
		public override void prepare()
		{
			ICollection<SciElement> elements = getElementsToRename();
			ReferenceSearcher searcher = createSearcher();
			if (!searcher.search(new List<SciElement>(elements).ToArray()))
				throw new RefactoringException("", false);
			searchResults = searcher.Results;
			addSearcherProblems(searcher.Problems);
			ChangesList.clear();
			foreach (SciElement element in elements)
				ChangesList.add(new RenameChange(element, RenameParameters.NewName));
			// A member overriding a renamed one keeps overriding it only under the new name.
			foreach (SciMember member in searchResults.Overrides)
			{
				if (!elements.Contains(member))
					ChangesList.add(new RenameChange(member, RenameParameters.NewName));
			}
			foreach (SciReference reference in searchResults.getReferences())
				ChangesList.add(new ReferenceChange(reference, searchResults.getReferencedElement(reference)));
			ChangesList.addAffectedFiles();
			base.prepare();
		}

		protected override PreviewInfoNode createPreviewRoot()
		{
			MutablePreviewNode root = new MutablePreviewNode(Description, NodeKind.ROOT);
			PreviewTreeBuilder builder = new PreviewTreeBuilder(root);
			addRenamingElementPreviewNode(builder);
			ChangesList.createPreviewNodes(builder);
			return root;
		}

		protected override bool _canRefactor()
		{
			return ChangesList.Count > 0;
		}

		protected override void _refactor()
		{
			checkTimestamps();
			ChangesList.perform();
			Changer.commit();
		}
	}
}
