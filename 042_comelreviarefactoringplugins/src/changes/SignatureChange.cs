using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// A method's parameter list becomes the given declarations. The method is found again by
	/// its signature when the change is used, as earlier changes move the text.
	/// </summary>
	public class SignatureChange : Change
	{
		private string signature;
		private SciClass owner;
		private string[] parameters;
		private bool overridesToCheck;

		public SignatureChange(SciMethod method, string[] parameters, bool overridesToCheck)
		{
			signature = method.Signature;
			owner = method.ContainingClass;
			this.parameters = parameters;
			this.overridesToCheck = overridesToCheck;
		}

		public virtual SciFile[] AffectedFiles
		{
			get { return new SciFile[] { owner.ContainingFile }; }
		}

		/// <summary>
		/// The method overrides an ancestor's own override, which changes with it.
		/// </summary>
		public virtual bool OverridesToCheck
		{
			get { return overridesToCheck; }
		}

		public virtual void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
			SciMember member = SciUtil.findMemberBySignature(owner, signature);
			if (member != null)
			{
				builder.addNode(member, true);
			}
		}

		public virtual void perform(Changer changer, NodesKeeper vault)
		{
			SciMember member = SciUtil.findMemberBySignature(owner, signature);
			if (member is SciMethod)
			{
				changer.changeParameters((SciMethod)member, parameters);
			}
		}
	}
}
