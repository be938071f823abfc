using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// Member visibility change.
	/// </summary>
	public class VisibilityChange : Change
	{
		public virtual SciFile[] AffectedFiles
		{
			get
			{
				// The member is found again by signature when the change is used, so only the
				// owner's file is reported as affected.
				return new SciFile[] {owner.ContainingFile};
			}
		}

		private string signature;

		private SciClass owner;

		private SciProperty visibility;

		protected internal virtual SciProperty Visibility
		{
			get
			{
				return this.visibility;
			}
		}

		public VisibilityChange(SciMember elt, SciProperty visibility)
		{
			this.signature = elt.Signature;
			this.owner = elt.ContainingClass;
			this.visibility = visibility;
		}

		public VisibilityChange(string signature, SciClass owner, SciProperty visibility)
		{
			this.signature = signature;
			this.owner = owner;
			this.visibility = visibility;
		}

		public virtual void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
			// If no member matches the signature any more, the preview adds no node and perform
			// changes nothing.
			SciMember member = SciUtil.findMemberBySignature(owner, signature);
			if (member != null)
			{
				builder.addNode(member, true);
			}
		}

		public virtual void perform(Changer changer, NodesKeeper vault)
		{
			SciMember member = SciUtil.findMemberBySignature(owner, signature);
			if (member != null)
			{
				changer.changeProperty(member, visibility, true);
			}
		}
	}
	/// <summary>
	/// a change to change the visiblity of an accessor
	/// (it's not directly possible to chagne the visibility
	/// because the accessor is not found via the signature
	/// since the property name is not coded in the signature of
	/// the accessor so the simple visibility change will not work
	/// for accessors;
	/// </summary>
	public class AccessorVisibilityChange : VisibilityChange
	{
		public override SciFile[] AffectedFiles
		{
			get { return new SciFile[]{elem.ContainingFile}; }
		}

		/// <summary>
		/// The base class gets no signature and no owner, so every base member that uses them is
		/// overridden here to work on the accessor itself.
		/// </summary>
		public AccessorVisibilityChange(SciAccessor acc, SciProperty visibility) : base(null, null, visibility)
		{
            elem = acc;
		}

		public override void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
			builder.addNode(elem, true);
		}

		public override void perform(Changer changer, NodesKeeper vault)
		{
			// Visibility is read through the base property because the field that stores it is
			// private to the base class.
			changer.changeProperty(elem, Visibility, true);
		}

		private SciAccessor elem; // this is the accessor whose visibility is changed
	}
}
