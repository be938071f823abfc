/*
 * Base model for a type definition that names another type. It reports its referenced types
 * through the visitor and renames references together with itself. It derives a collision-free
 * name after paste and rebuilds copies from its own text through the project's generic factory. No
 * property can be set or cleared on it.
 */
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl;

namespace Elrevia.SCI.Impl.Common.Source
{
	/**
	 * An abstract class for SciTypeDef.
	 */
	public abstract class SourceTypedef : SourceElement, SciTypeDef
	{
		public abstract SciType OriginalType
		{
			get;
		}

		public SourceTypedef(
			SourceFile file,
			SourceObject owner)
			: base(SciElementKind.TYPEDEF, file, owner)
		{
		}

		/// <summary>
		/// Visits the original type's references before the base element's own references.
		/// </summary>
		protected override internal void Visit(SciReferenceVisitor visitor, bool inDelarationsOnly)
		{
			VisitType(OriginalType, visitor, inDelarationsOnly);
			base.Visit(visitor, inDelarationsOnly);
		}
		/// <summary>
		/// Abstract types visit their own parts; any other type is handed to the visitor itself.
		/// </summary>
		public static void VisitType(SciType type, SciReferenceVisitor visitor, bool inDeclarationsOnly)
		{
			SourceAbstractType abstractType = type as SourceAbstractType;
			if (abstractType != null)
			{
				abstractType.VisitReferences(visitor, inDeclarationsOnly);
				return;
			}

			visitor(type);
		}

		/// <summary>
		/// The name must be a valid identifier for the project's language and unused in the owner.
		/// An owner that is not a container rejects every name.
		/// </summary>
		protected override bool CanSetName(string name)
		{
			if (!SciModelAccess.Model.GetLanguageHelper(file.project.Language).IsValidIdentifier(name))
			{
				return false;
			}

			return Owner is SciContainer && SourceUtil.IsSafeName(name, (SciContainer)Owner, file.project.NameComparator);
		}

		/// <summary>
		/// Reference renaming happens only when requested and when the project policy does not
		/// disable it. The renamer gathers the references before the name changes and rewrites them
		/// afterwards. Each reference that is an element is recorded in the old-name cache first.
		/// </summary>
		public override void SetName(string newName, string oldQN, bool renameReferences)
		{
			bool renameRef = renameReferences && !file.project.getSciPolicy().ReferenceRenameDisabled;
			ReferenceRenamer renamer = null;
			if (renameRef)
			{
				renamer = new ReferenceRenamer(this);
				foreach (SciReference reference in renamer.References)
					if (reference is SciElement)
						file.project.CurrentProjectChange.AddToOldNameCache((SciElement)reference);
			}

			base.SetName(newName, oldQN, renameRef);

			if (renameRef)
			{
				renamer.Do();
			}
		}


		protected override SourceElement CopyElement()
		{
			// Copies by creating a new typedef from this element's full text.
			return (SourceElement)file.project.GetGenericFactory().NewTypeDef(GetText());
		}

		public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
		{
			// Any offset resolves to the typedef itself, whatever the level.
			return this;
		}

		protected override bool doCanClearProperty(SciProperty p)
		{
			return false;
		}

		public override void doClearProperty(SciProperty p)
		{
		}

		protected override void doSetProperty(SciProperty p)
		{
		}

		protected override bool doCanSetProperty(SciProperty p)
		{
			return false;
		}

		public override void resolveColision(SciScope container)
		{
			SetName(GuessNameAfterPaste(container), false);
		}

		/// <summary>
		/// Calls NextAutomaticName repeatedly until the name is not taken in the container.
		/// </summary>
		public override string GuessNameAfterPaste(SciContainer container)
		{
			string name = GetName();
			while (!SourceUtil.IsSafeName(name, container, file.project.NameComparator))
				name = SourceUtil.NextAutomaticName(name);
			return name;
		}
	}
}
