using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.rename
{
	/// <summary>
	/// Renames an operation, and its overloads when asked. No member of its class outside
	/// those renamed may have the new name.
	/// </summary>
	internal class RenameOperationWorker : RenameWorkerBase
	{
		internal RenameOperationWorker(RenameOperationParameters parameters) : base(parameters)
		{
		}

		private RenameOperationParameters OperationParameters
		{
			get
			{
				return (RenameOperationParameters)Parameters;
			}
		}

		public override string ElementToRenameKindString
		{
			get
			{
				return I18n.getInstance().loadString("rename.element.kind.operation");
			}
		}

		protected internal override bool canSetNewName()
		{
			string newName = RenameParameters.NewName;
			if (!isValidIdentifier(newName, false))
				return false;
			SciClass cls = OperationParameters.Operation.ContainingClass;
			if (cls == null)
				return true;
			ICollection<SciElement> renamed = getElementsToRename();
			foreach (SciMember member in cls.Members)
			{
				if (!renamed.Contains(member) && RenameUtil.isNameTaken(new SciElement[] { member }, null, newName, LanguageHelper.CaseSensitive))
					return false;
			}
			return true;
		}

		protected internal override ICollection<SciElement> getElementsToRename()
		{
			List<SciElement> elements = new List<SciElement>();
			elements.Add(OperationParameters.Operation);
			if (OperationParameters.shouldRenameOverloads())
			{
				foreach (SciMethod overload in OperationParameters.Overloads)
					elements.Add(overload);
			}
			return elements;
		}

		protected internal override void addRenamingElementPreviewNode(PreviewTreeBuilder builder)
		{
			foreach (SciElement element in getElementsToRename())
				builder.addNode(element, true);
		}
	}
}
