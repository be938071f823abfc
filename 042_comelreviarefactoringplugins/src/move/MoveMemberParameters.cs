using Elrevia.SCI;
using com.elrevia.refactoring.plugins.movemem;

namespace com.elrevia.refactoring.plugins.move
{
	/// <summary>
	/// Move Members: the static members of a class offered for moving, and the qualified name
	/// of the class they go to.
	/// </summary>
	public class MoveMemberParameters : MoveMemParametersBase
	{
		private SciClass source;
		private string destination = "";

		public MoveMemberParameters(SciClass source, SciMember[] selected)
		{
			this.source = source;
			foreach (SciMember member in source.Members)
			{
				if (Move.isStatic(member))
					addMember(member, System.Array.IndexOf(selected, member) >= 0);
			}
		}

		public override SciProject Project => source.Project;

		public virtual SciClass Source => source;

		public virtual string Destination
		{
			get { return destination; }
			set { destination = value ?? ""; }
		}

		/// <summary>
		/// The destination class, when the project has it and it is not the source.
		/// </summary>
		public virtual SciClass DestinationClass
		{
			get
			{
				SciClass cls = destination.Length == 0 ? null : source.Project.FindClass(destination);
				return cls == null || cls.Equals(source) ? null : cls;
			}
		}

		public virtual string getPresentableSignature(MSInfo info)
		{
			SciMember member = info.getMember(source);
			return member == null ? info.Signature : member.Name + " (" + info.Signature + ")";
		}
	}
}
