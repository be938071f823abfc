namespace Elrevia.Together.DrawingSurface.Drawing
{
	using System.Collections;

	/// <summary>
	/// Puts the handles of the given shapes on the top layer of the view's paint, and hands the
	/// view to each handle's tool so a drag on the handle draws into this view.
	/// </summary>
	public class DrawingViewLayerUpdater : ILayerUpdater
	{
		private IDrawingView myView;

		public DrawingViewLayerUpdater(IDrawingView view)
		{
			myView = view;
		}

		public void fillLayers(ILayerSet ls, IDrawingGraphics g, ICollection shapes)
		{
			// Mode bit 2 blocks handle painting, as in Shape.putHandles.
			if (shapes == null || (g.Mode & PaintMode.NO_INNER_HANDLES) != 0)
			{
				return;
			}
			foreach (IShape shape in shapes)
			{
				ArrayList handles = new ArrayList();
				shape.addHandles(handles);
				foreach (IHandle handle in handles)
				{
					if (handle.Tool != null)
					{
						handle.Tool.DrawingView = myView;
					}
					if (handle.Visible)
					{
						ls.put(new Paint(handle.paint), ls.getMaxLevel());
					}
				}
			}
		}
	}
}
