using System.Collections.Generic;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// Pull Up and Push Down: the class the members come from, the classes they may go to, and
	/// the chosen one (every one, for Push Down). Every member of the class is offered; the
	/// selected ones are chosen.
	/// </summary>
	public abstract class UpDownParameters : MoveMemParametersBase
	{
		private SciClass source;
		private SciClass[] targets;
		private SciClass target;

		protected UpDownParameters(SciClass source, SciMember[] selected, SciClass[] targets)
		{
			this.source = source;
			this.targets = targets;
			this.target = targets.Length > 0 ? targets[0] : null;
			foreach (SciMember member in source.Members)
			{
				if (member.Kind != SciElementKind.Constructor && member.Kind != SciElementKind.Destructor)
					addMember(member, System.Array.IndexOf(selected, member) >= 0);
			}
		}

		public override SciProject Project => source.Project;

		public virtual SciClass Source => source;

		public virtual SciClass[] Targets => targets;

		public virtual SciClass Target
		{
			get { return target; }
			set { target = value; }
		}
	}

	/// <summary>
	/// Pull Up: the members go to one ancestor of the class in the project.
	/// </summary>
	public class PullUpParameters : UpDownParameters
	{
		public PullUpParameters(SciClass source, SciMember[] selected) : base(source, selected, ancestors(source))
		{
		}

		private static SciClass[] ancestors(SciClass source)
		{
			List<SciClass> result = new List<SciClass>();
			for (SciClass cls = ancestor(source); cls != null && !cls.ReadOnly && !result.Contains(cls); cls = ancestor(cls))
				result.Add(cls);
			return result.ToArray();
		}

		internal static SciClass ancestor(SciClass cls)
		{
			foreach (SciInheritance inheritance in cls.Inheritances)
			{
				if (!inheritance.Implementation)
					return inheritance.ReferencedElement as SciClass;
			}
			return null;
		}
	}

	/// <summary>
	/// Push Down: the members go to every class of the project that derives from the class.
	/// </summary>
	public class PushDownParameters : UpDownParameters
	{
		public PushDownParameters(SciClass source, SciMember[] selected) : base(source, selected, descendants(source))
		{
		}

		private static SciClass[] descendants(SciClass source)
		{
			Descendants searcher = new Descendants(source);
			searcher.searchModel(source.Project);
			return searcher.Found.ToArray();
		}

		private class Descendants : com.elrevia.refactoring.plugins.searcher.inheritance.AbstractClassSearcher
		{
			private SciClass source;
			internal List<SciClass> Found = new List<SciClass>();

			internal Descendants(SciClass source)
			{
				this.source = source;
			}

			protected internal override void processClass(SciClass cls)
			{
				if (!cls.ReadOnly && source.Equals(PullUpParameters.ancestor(cls)))
					Found.Add(cls);
			}
		}
	}
}
