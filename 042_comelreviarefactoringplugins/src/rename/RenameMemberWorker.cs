using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.rename
{
	/// <summary>
	/// Renames a method, function, procedure, event or field, and, when asked, the ancestor members
	/// it overrides. No other member of its class may have the new name.
	/// </summary>
	internal class RenameMemberWorker : RenameWorkerBase
	{
		internal RenameMemberWorker(RenameMemberParameters parameters) : base(parameters)
		{
		}

		private RenameMemberParameters MemberParameters
		{
			get
			{
				return (RenameMemberParameters)Parameters;
			}
		}

		private SciMember Member
		{
			get
			{
				return (SciMember)ElementToRename;
			}
		}

		public override string ElementToRenameKindString
		{
			get
			{
				return I18n.getInstance().loadString(Member.Kind == SciElementKind.Event ? "rename.element.kind.event" : Member is SciField ? "rename.element.kind.field" : "rename.element.kind.method");
			}
		}

		/// <summary>
		/// Tells the dialog whether the member overrides one, so renaming the ancestors can be
		/// offered.
		/// </summary>
		public override void init()
		{
			MemberParameters.Overrides = LanguageHelper.doesOverride(Member);
		}

		protected internal override bool canSetNewName()
		{
			string newName = RenameParameters.NewName;
			return isValidIdentifier(newName, false) && (Member.ContainingClass == null || !RenameUtil.isNameTaken(Member.ContainingClass.Members, Member, newName, LanguageHelper.CaseSensitive));
		}

		/// <summary>
		/// The member, and with RefactorAncestors the member each direct ancestor class has (or
		/// inherits) with its signature.
		/// </summary>
		protected internal override ICollection<SciElement> getElementsToRename()
		{
			List<SciElement> elements = new List<SciElement>();
			elements.Add(Member);
			SciClass cls = Member.ContainingClass;
			if (MemberParameters.doesOverride() && MemberParameters.shouldRefactorAncestors() && cls != null && cls.Inheritances != null)
			{
				foreach (SciInheritance inh in cls.Inheritances)
				{
					SciClass parent = inh.ReferencedElement as SciClass;
					SciMember inParent = parent == null ? null : SciUtil.findMemberBySignature(parent, Member, true);
					if (inParent != null && !elements.Contains(inParent))
						elements.Add(inParent);
				}
			}
			return elements;
		}

		protected internal override void addRenamingElementPreviewNode(PreviewTreeBuilder builder)
		{
			builder.addNode(Member, true);
		}
	}
}
