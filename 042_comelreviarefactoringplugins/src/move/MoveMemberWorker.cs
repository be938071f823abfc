using Elrevia.SCI;
using com.elrevia.refactoring.plugins.movemem;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.util.sci.collections;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.move
{
	/// <summary>
	/// Moves the selected static members of a class into another class, and points their
	/// usages at it.
	/// </summary>
	internal class MoveMemberWorker : MoveMemWorkerBase
	{
		internal MoveMemberWorker(MoveMemberParameters parameters) : base(parameters)
		{
		}

		internal virtual MoveMemberParameters MoveParameters => (MoveMemberParameters) Parameters;

		public override string Name => I18n.getInstance().loadString("MoveMembers.name");

		public override string Description => I18n.getInstance().loadString("MoveMembers.description", MoveParameters.Source.Name, MoveParameters.Destination);

		public override ProblemList Problems
		{
			get
			{
				ProblemList problems = base.Problems;
				SciClass destination = MoveParameters.DestinationClass;
				for (int i = 0; destination != null && i < MoveParameters.MembersCount; i++)
				{
					MSInfo info = MoveParameters.getMemberInfo(i);
					if (info.Selected && SciUtil.findMemberBySignature(destination, info.Signature) != null)
					{
						string clsName = destination.QualifiedName;
						problems.add(new Problem(Problem.Severity.FATAL, I18n.getInstance().loadString("UpDown.duplicate.brief", info.Signature, clsName), I18n.getInstance().loadString("UpDown.duplicate.full", info.Signature, clsName)));
					}
				}
				return problems;
			}
		}

		public override void init()
		{
			addDependents(MoveParameters.Source, true);
		}

		public override bool checkParameters()
		{
			return MoveParameters.hasSelectedMembers() && MoveParameters.DestinationClass != null;
		}

		public override void prepare()
		{
			base.prepare();
			SciClass destination = MoveParameters.DestinationClass;
			if (destination == null)
				throw new RefactoringException(I18n.getInstance().loadString("MoveMembers.noDestination", MoveParameters.Destination));
			prepareMovingStatics(MoveParameters.Source, SciTools.getFullClassName(destination), destination.ContainingNamespace == null ? "" : destination.ContainingNamespace.QualifiedName);
		}

		/// <summary>
		/// The statics whose usages are pointed at the destination: the members Move is offered on,
		/// a Delphi class method too (the base takes only those marked static and class variables).
		/// </summary>
		protected internal override BaseList<SciMember> getStaticMembers(SciClass sourceClass)
		{
			BaseList<SciMember> ret = new BaseList<SciMember>();
			for (int i = 0; i < MoveParameters.MembersCount; i++)
			{
				SciMember member = MoveParameters.getMemberInfo(i).getMember(sourceClass);
				if (Move.isStatic(member))
					ret.add(member);
			}
			return ret;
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
			MoveMemberParameters par = MoveParameters;
			SciClass destination = par.DestinationClass;
			ChangesList.perform();
			for (int i = 0; i < par.MembersCount; i++)
			{
				MSInfo info = par.getMemberInfo(i);
				if (!info.Selected)
					continue;
				SciMember member = info.getMember(par.Source);
				createMemberInDestination(member, destination, info);
				deleteMember(member);
			}
			Changer.commit();
		}
	}
}
