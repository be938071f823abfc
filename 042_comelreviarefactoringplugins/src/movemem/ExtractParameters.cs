using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// Extract Interface or Superclass: the classes the members come from, and the name and
	/// namespace of the class they go to. Every member of the first class is offered; the
	/// selected ones are chosen.
	/// </summary>
	public class ExtractParameters : MoveMemParametersBase
	{
		private SciClass[] classes;
		private string className;
		private string namespaceName;

		public ExtractParameters(SciClass[] classes, SciMember[] selected, string className)
		{
			this.classes = classes;
			this.className = className;
			this.namespaceName = classes[0].ContainingNamespace == null ? "" : classes[0].ContainingNamespace.QualifiedName ?? "";
			foreach (SciMember member in classes[0].Members)
			{
				if (offers(member))
					addMember(member, System.Array.IndexOf(selected, member) >= 0);
			}
		}

		/// <summary>
		/// Whether the member can go to the new class: any but a constructor or a destructor.
		/// </summary>
		protected virtual bool offers(SciMember member)
		{
			return member.Kind != SciElementKind.Constructor && member.Kind != SciElementKind.Destructor;
		}

		public override SciProject Project => classes[0].Project;

		public virtual SciClass[] Classes => classes;

		public virtual string ClassName
		{
			get { return className; }
			set { className = value; }
		}

		public virtual string NamespaceName
		{
			get { return namespaceName; }
			set { namespaceName = value; }
		}
	}

	/// <summary>
	/// Extract Interface: the members go to the interface as abstract ones and stay in the
	/// classes, which implement it.
	/// </summary>
	public class ExtractInterfaceParameters : ExtractParameters
	{
		public ExtractInterfaceParameters(SciClass[] classes, SciMember[] selected, string className) : base(classes, selected, className)
		{
			for (int i = 0; i < MembersCount; i++)
				getMemberInfo(i).Abstract = true;
		}

		/// <summary>
		/// An interface holds no fields.
		/// </summary>
		protected override bool offers(SciMember member)
		{
			return base.offers(member) && !(member is SciField);
		}
	}
}
