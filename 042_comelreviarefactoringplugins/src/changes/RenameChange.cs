using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// Gives an element its new name. The references to it follow as ReferenceChanges, which
	/// the changer writes with the name registered here.
	/// </summary>
	public class RenameChange : Change
	{
		private SciElement element;
		private string newName;

		public RenameChange(SciElement element, string newName)
		{
			this.element = element;
			this.newName = newName;
		}

		public virtual SciFile[] AffectedFiles
		{
			get
			{
				return new SciFile[] { element.ContainingFile };
			}
		}

		/// <summary>
		/// The worker shows the renamed element itself.
		/// </summary>
		public virtual void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
		}

		public virtual void perform(Changer changer, NodesKeeper vault)
		{
			changer.renameElement(element, newName);
		}
	}
}
