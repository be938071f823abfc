using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// One member a move takes: its signature (found again in each class it is moved from),
	/// whether the user chose it or it comes as a dependency, whether it stays behind as an
	/// abstract member, and the visibility it gets.
	/// </summary>
	public class MSInfo
	{
		private string signature;
		private bool selected;
		private bool isAbstract;
		private Visibility visibility;

		public MSInfo(SciMember member, bool selected)
		{
			this.signature = member.Signature;
			this.selected = selected;
			this.visibility = Visibility.getVisibililtyByElement(member);
		}

		public virtual string Signature => signature;

		public virtual bool Selected
		{
			get { return selected; }
			set { selected = value; }
		}

		public virtual bool Abstract
		{
			get { return isAbstract; }
			set { isAbstract = value; }
		}

		public virtual Visibility Visibility
		{
			get { return visibility; }
			set { visibility = value; }
		}

		/// <summary>
		/// The member of this signature in cls, or null.
		/// </summary>
		public virtual SciMember getMember(SciClass cls)
		{
			return SciUtil.findMemberBySignature(cls, signature);
		}
	}
}
