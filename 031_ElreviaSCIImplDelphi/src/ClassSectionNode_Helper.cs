/*
 * Finds the insertion point in a class visibility section: the latest end of the visibility word
 * and section keywords, then the end of a nested Section.
 */
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	static class ClassSectionNode_Helper
	{
		internal static bool HasExplicitVisibility(Elrevia.Delphi.ClassSectionNode tthis)
		{
			return true;
		}

		internal static int getClassSectionInsertionPoint(Elrevia.Delphi.ClassSectionNode csn)
		{
			int ret = csn.visibilityEnd;
			if (csn.keywords != null)
			{
				foreach (Node n in csn.keywords)
				{
					if (n.endLoc > ret)
					{
						ret = n.endLoc;
					}
				}
			}
			// Each nested Section overwrites the result, so the last one in order decides it.
			foreach (Node n in csn)
			{
				if (n.kind == Node.Kind.Section)
				{
					ret = n.endLoc;
				}
			}
			return ret;
		}
	}
}
