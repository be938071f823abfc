using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// A change of one member, found again by its signature in its class when it is shown or
	/// performed.
	/// </summary>
	public abstract class MemberChange : Change
	{
		private string signature;
		private SciClass owner;

		protected MemberChange(SciMember member)
		{
			this.signature = member.Signature;
			this.owner = member.ContainingClass;
		}

		public virtual SciFile[] AffectedFiles => new SciFile[] { owner.ContainingFile };

		public virtual void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
			SciMember member = SciUtil.findMemberBySignature(owner, signature);
			if (member != null)
				builder.addNode(member, true);
		}

		public virtual void perform(Changer changer, NodesKeeper vault)
		{
			SciMember member = SciUtil.findMemberBySignature(owner, signature);
			if (member != null)
				perform(changer, member);
		}

		protected abstract void perform(Changer changer, SciMember member);
	}

	/// <summary>
	/// Makes a member that stays in a class override the member moved into its ancestor.
	/// </summary>
	public class MakeOverrideChange : MemberChange
	{
		public MakeOverrideChange(SciMember member) : base(member)
		{
		}

		protected override void perform(Changer changer, SciMember member)
		{
			changer.makeOverride(member, true);
		}
	}

	/// <summary>
	/// Makes a member abstract.
	/// </summary>
	public class MakeAbstractChange : MemberChange
	{
		public MakeAbstractChange(SciMember member) : base(member)
		{
		}

		protected override void perform(Changer changer, SciMember member)
		{
			changer.makeAbstract(member, true);
		}
	}

	/// <summary>
	/// Points an explicit implementation at the class its member moved to.
	/// </summary>
	public class ExplicitImplementationChange : MemberChange
	{
		private string destination;

		public ExplicitImplementationChange(SciMember member, string destination) : base(member)
		{
			this.destination = destination;
		}

		protected override void perform(Changer changer, SciMember member)
		{
			changer.resetExplicitImplementation(member, destination);
		}
	}
}
