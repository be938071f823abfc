using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher.inheritance;
using com.elrevia.refactoring.service.inheritance;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	/// <summary>
	/// Tells whether a reference in the selection still works from a static method of the class:
	/// a non-static member of the class or of one of its ancestors needs an instance.
	/// </summary>
	internal class StaticChecker
	{
		private SciClass cls;

		internal StaticChecker(SciClass cls)
		{
			this.cls = cls;
		}

		public virtual bool canBeStatic(SciReferenceExpression expr)
		{
			SciMember member = expr.ReferencedElement as SciMember;
			if (member == null || member is SciClass || member.ContainingClass == null)
				return true;
			SciProperties props = member.SciProperties;
			if (props.Readable(SciProperty.STATIC) && props[SciProperty.STATIC])
				return true;
			return !isClassOrAncestor(member.ContainingClass);
		}

		private bool isClassOrAncestor(SciClass owner)
		{
			return isInTree(new AncestorsSearcher(false).getAncestorsTree(cls), owner);
		}

		private static bool isInTree(InheritanceNode node, SciClass owner)
		{
			if (owner.Equals(node.SciClass))
				return true;
			foreach (InheritanceNode child in node.ChildNodes)
			{
				if (isInTree(child, owner))
					return true;
			}
			return false;
		}
	}
}
