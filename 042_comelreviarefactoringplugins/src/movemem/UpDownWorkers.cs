using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// Moves the selected members of a class to other classes of its hierarchy; a member the
	/// destination already has is a fatal problem; a member of the class left behind that goes with
	/// a moved one (addDependents: one it uses for Pull Up, one using it for Push Down) a warning.
	/// </summary>
	internal abstract class UpDownWorker : MoveMemWorkerBase
	{
		protected UpDownWorker(UpDownParameters parameters) : base(parameters)
		{
		}

		internal virtual UpDownParameters UpDownParameters => (UpDownParameters) Parameters;

		/// <summary>
		/// The classes the members go to.
		/// </summary>
		protected abstract SciClass[] Destinations { get; }

		/// <summary>
		/// Which members of the class go with which, before the dialog shows them.
		/// </summary>
		public override void init()
		{
			addDependents(UpDownParameters.Source, UpDownParameters is PullUpParameters);
		}

		public override ProblemList Problems
		{
			get
			{
				ProblemList problems = base.Problems;
				UpDownParameters par = UpDownParameters;
				for (int i = 0; i < par.MembersCount; i++)
				{
					MSInfo info = par.getMemberInfo(i);
					if (!info.Selected && par.shouldBeSelected(info.Signature))
					{
						string clsName = par.Source.QualifiedName;
						problems.add(new Problem(Problem.Severity.WARNING, I18n.getInstance().loadString("UpDown.dependency.brief", info.Signature, clsName), I18n.getInstance().loadString("UpDown.dependency.full", info.Signature, clsName)));
					}
				}
				foreach (SciClass destination in Destinations)
				{
					for (int i = 0; i < par.MembersCount; i++)
					{
						MSInfo info = par.getMemberInfo(i);
						if (info.Selected && SciUtil.findMemberBySignature(destination, info.Signature) != null)
						{
							string clsName = destination.QualifiedName;
							problems.add(new Problem(Problem.Severity.FATAL, I18n.getInstance().loadString("UpDown.duplicate.brief", info.Signature, clsName), I18n.getInstance().loadString("UpDown.duplicate.full", info.Signature, clsName)));
						}
					}
				}
				return problems;
			}
		}

		public override bool checkParameters()
		{
			return UpDownParameters.hasSelectedMembers() && Destinations.Length > 0;
		}

		public override bool canPreview()
		{
			return false;
		}

		protected override PreviewInfoNode createPreviewRoot()
		{
			return null;
		}

		protected override void _refactor()
		{
			checkTimestamps();
			UpDownParameters par = UpDownParameters;
			SciClass source = par.Source;
			for (int i = 0; i < par.MembersCount; i++)
			{
				MSInfo info = par.getMemberInfo(i);
				if (!info.Selected)
					continue;
				SciMember member = info.getMember(source);
				SciMember newMember = null;
				foreach (SciClass destination in Destinations)
				{
					newMember = createMemberInDestination(member, destination, info);
					processAncestorMember(newMember, info);
				}
				if (info.Abstract)
					processDescendantMember(member, info, Destinations[0], newMember);
				else
					deleteMember(member);
			}
			ChangesList.perform();
			Changer.commit();
		}
	}

	/// <summary>
	/// Pull Up: the members go to the chosen ancestor.
	/// </summary>
	internal class PullUpWorker : UpDownWorker
	{
		internal PullUpWorker(PullUpParameters parameters) : base(parameters)
		{
		}

		public override string Name => I18n.getInstance().loadString("PullUp.name");

		public override string Description => I18n.getInstance().loadString("PullUp.description", UpDownParameters.Source.Name);

		protected override SciClass[] Destinations => UpDownParameters.Target == null ? new SciClass[0] : new SciClass[] { UpDownParameters.Target };
	}

	/// <summary>
	/// Push Down: the members go to every class deriving from the class.
	/// </summary>
	internal class PushDownWorker : UpDownWorker
	{
		internal PushDownWorker(PushDownParameters parameters) : base(parameters)
		{
		}

		public override string Name => I18n.getInstance().loadString("PushDown.name");

		public override string Description => I18n.getInstance().loadString("PushDown.description", UpDownParameters.Source.Name);

		protected override SciClass[] Destinations => UpDownParameters.Targets;
	}
}
