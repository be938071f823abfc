using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.movemem
{
	/// <summary>
	/// Extracts selected members of a class into a new class that becomes its ancestor; the
	/// new class takes the ancestor the class had.
	/// </summary>
	internal class ExtractSuperclassWorker : ExtractWorkerBase
	{
		public override string Name => I18n.getInstance().loadString("Extract.superclass.name");

		public override string Description => I18n.getInstance().loadString("Extract.superclass.description", ClassesList);

		internal ExtractSuperclassWorker(ExtractParameters parameters) : base(parameters)
		{
			foreach (SciClass cls in parameters.Classes)
			{
				if (SciTools.isInterface(cls))
					throw new RefactoringException(I18n.getInstance().loadString("Extract.superclass.no.interface"));
			}
		}

		public override ProblemList Problems
		{
			get
			{
				// The new class must not take the name of a class that is there.
				if (tryFindDstClass() == null)
					addConflict(new com.elrevia.refactoring.plugins.conflicts.PasteConflict(ExtractParameters.Classes[0], Project.FindNamespace(ExtractParameters.NamespaceName)));
				ProblemList problems = base.Problems;
				if (tryFindDstClass() != null)
				{
					string name = tryFindDstClass().QualifiedName;
					problems.add(new Problem(Problem.Severity.FATAL, I18n.getInstance().loadString("Extract.superclass.exists", name), I18n.getInstance().loadString("Extract.superclass.exists", name)));
				}
				return problems;
			}
		}

		public override bool checkParameters()
		{
			return base.checkParameters() && ExtractParameters.hasSelectedMembers();
		}

		/// <summary>
		/// A member that moves up takes the members of the class it uses, and what those use:
		/// left in the class, they would be out of the new ancestor's reach. (What stays behind
		/// still reaches a moved private member, which becomes protected.)
		/// </summary>
		public override void prepare()
		{
			ExtractParameters par = ExtractParameters;
			CrossRef crossRef = new CrossRef();
			crossRef.processClass(par.Classes[0]);
			for (int i = 0; i < par.MembersCount; i++)
			{
				MSInfo info = par.getMemberInfo(i);
				if (!info.Selected)
					continue;
				foreach (SciMember used in crossRef.getServers(info.getMember(par.Classes[0]), true).elements())
				{
					MSInfo usedInfo = par.getMemberInfo(used);
					// a member chosen here is checked again when the loop reaches it
					if (usedInfo != null && !usedInfo.Selected)
					{
						usedInfo.Selected = true;
						i = -1;
					}
				}
			}
			base.prepare();
		}

		/// <summary>
		/// A private member moved up must stay reachable from the class it came from.
		/// </summary>
		protected internal override void adjustVisibility(MSInfo info)
		{
			if (info.Visibility.SciProperty == Visibility.PRIVATE.SciProperty || info.Visibility.SciProperty == Visibility.STRICT_PRIVATE.SciProperty)
				info.Visibility = Project.Language.Equals("delphi") ? Visibility.DELPHI_PROTECTED : Visibility.PROTECTED;
		}

		protected internal override SciClass createDestinationClass()
		{
			SciClass source = ExtractParameters.Classes[0];
			SciClass ancestor = null;
			foreach (SciInheritance inheritance in source.Inheritances)
			{
				if (!inheritance.Implementation)
				{
					ancestor = inheritance.ReferencedElement as SciClass;
					break;
				}
			}
			SciClass superclass = Changer.createClass(Project, ExtractParameters.ClassName, ExtractParameters.NamespaceName, false, SciProperty.Default, "");
			if (ancestor != null)
				Changer.changeAncestor(superclass, ancestor);
			return superclass;
		}
	}
}
