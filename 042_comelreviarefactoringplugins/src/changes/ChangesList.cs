using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// The changes of a refactoring in the order they were added; they are previewed and
	/// performed with one changer and one keeper of preview nodes.
	/// </summary>
	public class ChangesList
	{
		private ArrayList changes = new ArrayList();
		private Changer changer;
		private NodesKeeper nodesKeeper;

		public ChangesList(Changer changer, NodesKeeper nodesKeeper)
		{
			this.changer = changer;
			this.nodesKeeper = nodesKeeper;
		}

		public virtual void add(Change change)
		{
			changes.Add(change);
		}

		public virtual void clear()
		{
			changes.Clear();
		}

		public virtual int Count
		{
			get
			{
				return changes.Count;
			}
		}

		/// <summary>
		/// Tells the changer every file the changes will modify, so their timestamps are kept.
		/// </summary>
		public virtual void addAffectedFiles()
		{
			foreach (Change change in changes)
			{
				foreach (SciFile file in change.AffectedFiles)
				{
					if (file != null)
						changer.addAffectedFile(file);
				}
			}
		}

		public virtual void createPreviewNodes(PreviewTreeBuilder builder)
		{
			foreach (Change change in changes)
				change.createPreviewNode(builder, nodesKeeper);
		}

		public virtual void perform()
		{
			foreach (Change change in changes)
				change.perform(changer, nodesKeeper);
		}
	}
}
