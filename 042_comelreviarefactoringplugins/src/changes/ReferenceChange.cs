using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// Writes a reference again with the name its element has after the refactoring.
	/// </summary>
	public class ReferenceChange : Change
	{
		private SciReference reference;
		private SciElement element;

		public ReferenceChange(SciReference reference, SciElement element)
		{
			this.reference = reference;
			this.element = element;
		}

		public virtual SciFile[] AffectedFiles
		{
			get
			{
				return new SciFile[] { reference.ContainingFile };
			}
		}

		public virtual void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
			vault.registerPreviewNode(builder.addNode(reference, false), this);
		}

		public virtual void perform(Changer changer, NodesKeeper vault)
		{
			vault.changeOpenInfo(this, reference.ContainingFile, changer.changeReference(reference, element));
		}
	}
}
