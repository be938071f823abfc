/*
 * Holds the element being renamed and the requested new name. The one-argument constructor starts
 * the new name as the element's current name. Project is always read from the element rather than
 * stored.
 */
using Elrevia.SCI;
using com.elrevia.refactoring.service;
namespace com.elrevia.refactoring.plugins.rename
{
	public class RenameParameters : RefactoringParameters
	{
		private string newName;
		private SciElement elementToRename;
		public override SciProject Project => elementToRename.Project;

		public virtual string NewName {
			get
			{
				return newName;
			}
			
            set
			{
				newName = value;
			}
			
		}

		public virtual SciElement ElementToRename => elementToRename;

		public RenameParameters(SciElement elementToRename) : this(elementToRename, elementToRename.Name)
		{
		}
		
		public RenameParameters(SciElement elementToRename, string newName)
		{
			this.newName = newName;
			this.elementToRename = elementToRename;
		}
	}
}
