using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.rename
{
	/// <summary>
	/// Renames a namespace. The new name may be qualified; no other namespace of the same
	/// parent may have it.
	/// </summary>
	internal class RenameNamespaceWorker : RenameWorkerBase
	{
		internal RenameNamespaceWorker(RenameParameters parameters) : base(parameters)
		{
		}

		public override string ElementToRenameKindString
		{
			get
			{
				return I18n.getInstance().loadString("rename.element.kind.namespace");
			}
		}

		protected internal override bool canSetNewName()
		{
			string newName = RenameParameters.NewName;
			if (!isValidIdentifier(newName, true))
				return false;
			SciNamespace ns = (SciNamespace)ElementToRename;
			SciNamespace parent = ns.ParentNamespace();
			return parent == null || !RenameUtil.isNameTaken(parent.Namespaces, ns, newName, LanguageHelper.CaseSensitive);
		}

		protected internal override void addRenamingElementPreviewNode(PreviewTreeBuilder builder)
		{
			foreach (SciNamespaceDeclaration decl in ((SciNamespace)ElementToRename).NamespaceDeclarations)
				builder.addNode(decl, true);
		}
	}
}
