using System;
using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.rename
{
	/// <summary>
	/// Renames a class, interface, enum or generic parameter. The new name may not be taken by
	/// another class of the same container.
	/// </summary>
	internal class RenameClassWorker : RenameWorkerBase
	{
		private RenameClassWorker(RenameParameters parameters) : base(parameters)
		{
		}

		public static RenameClassWorker Create(RenameParameters parameters)
		{
			return new RenameClassWorker(parameters);
		}

		public override string ElementToRenameKindString
		{
			get
			{
				return I18n.getInstance().loadString(ElementToRename.Kind == SciElementKind.Interface ? "rename.element.kind.interface" : "rename.element.kind.class");
			}
		}

		protected internal override bool canSetNewName()
		{
			string newName = RenameParameters.NewName;
			if (!isValidIdentifier(newName, false))
				return false;
			SciClass cls = ElementToRename as SciClass;
			if (cls == null)
				return true;
			IEnumerable siblings = cls.ContainingClass != null ? cls.ContainingClass.Classes : (cls.ContainingNamespace != null ? cls.ContainingNamespace.Classes : null);
			return !RenameUtil.isNameTaken(siblings, cls, newName, LanguageHelper.CaseSensitive);
		}

		protected internal override void addRenamingElementPreviewNode(PreviewTreeBuilder builder)
		{
			builder.addNode(ElementToRename, true);
		}
	}
}
