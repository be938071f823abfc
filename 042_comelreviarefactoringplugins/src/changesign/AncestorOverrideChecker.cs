using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher.inheritance;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.service.inheritance;
using SetSupport = com.elrevia.refactoring.plugins.util.SupportClass.SetSupport;
using HashSetSupport = com.elrevia.refactoring.plugins.util.SupportClass.HashSetSupport;

namespace com.elrevia.refactoring.plugins.changesign
{
	/// <summary>
	/// The ancestors of a method's class (extended and implemented), and the methods of theirs
	/// with the method's signature, which it overrides or implements: those of the method's
	/// project, those of other projects, and those that override in their turn.
	/// </summary>
	internal class AncestorOverrideChecker
	{
		private SciMethod method;
		private SetSupport ancestors = new HashSetSupport();
		private SetSupport overrides = new HashSetSupport();
		private SetSupport overridesToCheck = new HashSetSupport();
		private SetSupport fromOtherProjects = new HashSetSupport();

		internal AncestorOverrideChecker(SciMethod method)
		{
			this.method = method;
		}

		public SetSupport Ancestors
		{
			get { return ancestors; }
		}

		public SetSupport AncestorOverrides
		{
			get { return overrides; }
		}

		public SetSupport AncestorOverridesToCheck
		{
			get { return overridesToCheck; }
		}

		public SetSupport AncestorOverridesFromOtherProjects
		{
			get { return fromOtherProjects; }
		}

		public void gatherAncestorOverrides()
		{
			InheritanceNode root = new AncestorsSearcher(true).getAncestorsTree(method.ContainingClass);
			foreach (InheritanceNode child in root.ChildNodes)
				gather(child);
		}

		private void gather(InheritanceNode node)
		{
			SciClass cls = node.SciClass;
			if (cls == null || ancestors.Contains(cls))
				return;
			ancestors.Add(cls);
			SciMember member = SciUtil.findMemberBySignature(cls, method.Signature);
			if (member is SciMethod)
			{
				if (!member.Project.Equals(method.Project))
					fromOtherProjects.Add(member);
				else
				{
					overrides.Add(member);
					LanguageHelper helper = LanguageHelperAccess.getLanguageHelper(member);
					if (helper != null && helper.doesOverride(member))
						overridesToCheck.Add(member);
				}
			}
			foreach (InheritanceNode child in node.ChildNodes)
				gather(child);
		}
	}
}
