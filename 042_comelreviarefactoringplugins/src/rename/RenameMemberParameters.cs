/*
 * Adds to rename parameters for members two flags, override and ancestor refactoring, that are
 * false until set through write-only properties and are read back through doesOverride and
 * shouldRefactorAncestors.
 */
using Elrevia.SCI;
namespace com.elrevia.refactoring.plugins.rename
{
	public class RenameMemberParameters:RenameParameters
	{
		private bool refactorAncestors;
		private bool overrides;
		
		internal virtual bool Overrides {
			set
			{
				overrides = value;
			}
			
		}
		
        public virtual bool RefactorAncestors
		{
			set
			{
				refactorAncestors = value;
			}
			
		}
		public RenameMemberParameters(SciMember memberToRename):base(memberToRename)
		{
		}
		
		public virtual bool doesOverride()
		{
			return overrides;
		}
		public virtual bool shouldRefactorAncestors()
		{
			return refactorAncestors;
		}
	}
}
