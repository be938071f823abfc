namespace Elrevia.Together.DrawingSurface.Drawing
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using Elrevia.Together.DrawingSurface.Shapes;

	// =============================================================================
	/// <summary>
	/// Base of every drawing: paints the shapes of its ShapeContainer layer by layer, finds shapes
	/// and handles under a point, keeps the background, grid and page options, and tells its views
	/// through ContentChanged which area has to be repainted.
	/// </summary>
	public abstract class Drawing : IDrawing
	{
		private ContentChangedHandler myContentChanged;
		private ShapeStyle myStyle;

		private bool myUseDefaultBackgroundColor = true;
		private bool myGradientOn;
		private Color myBackgroundColor = Color.White;
		private Color myBackgroundColor2 = Color.White;
		private LinearGradientMode myGradientMode = LinearGradientMode.Vertical;
		private string myBackgroundImagePath;
		private Image myBackgroundImage;
		private BackImageMode myBackgroundImageMode = BackImageMode.Backdrop;
		private Single myBackgroundImageTransparency = 1.0f;

		private bool mySnapToGrid;
		private bool myShowGrid;
		private Size myGridSize = new Size(10, 10);
		private Color myGridColor = Color.LightGray;
		private GridStyle myGridStyle = GridStyle.Dots;

		private bool myCompartmentAsLine;
		private bool myShowPageBorders;

		protected Drawing()
		{
			resetStyle();
		}

		/// <summary>
		/// Raised with the damaged area in drawing coordinates, or with repaintAll set.
		/// </summary>
		public event ContentChangedHandler ContentChanged
		{
			add { myContentChanged += value; }
			remove { myContentChanged -= value; }
		}

		/// <summary>
		/// The top-level shapes of the drawing, in paint order.
		/// </summary>
		public abstract IShapeCollection ShapeContainer
		{
			get;
		}

		/// <summary>
		/// Shapes whose handles are painted above everything else and searched by findHandle.
		/// </summary>
		protected virtual ICollection getShapesWithOuterHandles()
		{
			return new ArrayList();
		}

		/// <summary>
		/// Tells the views about a damaged area. Returns false when no view listens.
		/// </summary>
		protected bool DamageChanged(Rectangle damage, bool repaintAll)
		{
			if (myContentChanged == null)
			{
				return false;
			}
			myContentChanged(damage, repaintAll);
			return true;
		}

		protected void resetStyle()
		{
			myStyle = StyleFactory.Instance.createDiagramStyle();
		}

		public virtual ShapeStyle Style
		{
			get { return myStyle; }
		}

		// -----------------------------------------------------------------
		// Painting
		// -----------------------------------------------------------------

		public virtual void paint(Graphics g, Control control, PaintOptions paintOptions, ILayerUpdater layerUpdater)
		{
			// The origin and zoom are added to the caller's Graphics: its state is put back after the paint.
			GraphicsState state = g.Save();
			IDrawingGraphics dg = getDrawingGraphics(g, control, paintOptions);
			if (ShowGrid)
			{
				paintGrid(dg);
			}

			LayerSet layers = new LayerSet();
			IShapeCollection container = ShapeContainer;
			if (container != null)
			{
				foreach (IShape shape in container.Shapes)
				{
					if (shape.Visible)
					{
						shape.putPaint(layers, dg, Shape.INIT_LEVEL);
					}
				}
			}
			if (layerUpdater != null)
			{
				layerUpdater.fillLayers(layers, dg, getShapesWithOuterHandles());
			}
			layers.paint(dg);

			if (ShowPageBorders)
			{
				paintPageBorders(dg);
			}
			g.Restore(state);
		}

		/// <summary>
		/// Moves the origin to the options' graphics origin and scales by the zoom, so shapes paint
		/// in drawing coordinates. With no options the drawing's bounds start at the graphics' origin.
		/// </summary>
		public virtual IDrawingGraphics getDrawingGraphics(Graphics g, Control control, PaintOptions paintOptions)
		{
			if (paintOptions == null)
			{
				paintOptions = new PaintOptions(1.0f, 0, Rectangle.Empty, new Point(-getBounds().X, -getBounds().Y));
			}
			// The clip bounds are in the page's own coordinates: set before the origin and zoom.
			if ((paintOptions.PaintMode & PaintOptions.INIT_CLIP) != 0 && !paintOptions.ClipBounds.IsEmpty)
				g.SetClip(paintOptions.ClipBounds);
			Point origin = paintOptions.GraphicsOrigin;
			if (origin != PaintOptions.DEFAULT_ORIGIN)
			{
				g.TranslateTransform(origin.X, origin.Y);
			}
			g.ScaleTransform(paintOptions.Zoom, paintOptions.Zoom);

			SimpleGraphics sg = new SimpleGraphics(g, control, paintOptions.PaintMode, paintOptions.UseVisibleClip);
			sg.Zoom = paintOptions.Zoom;
			return sg;
		}

		private void paintGrid(IDrawingGraphics g)
		{
			Rectangle area = Rectangle.Union(g.GetClip(), getBounds());
			int w = Math.Max(1, GridSize.Width);
			int h = Math.Max(1, GridSize.Height);
			int left = (int)Math.Floor((double)area.Left / w) * w;
			int top = (int)Math.Floor((double)area.Top / h) * h;
			Pen pen = new Pen(GridColor);
			if (GridStyle == GridStyle.Lines)
			{
				for (int x = left; x <= area.Right; x += w)
					g.DrawLine(pen, x, area.Top, x, area.Bottom);
				for (int y = top; y <= area.Bottom; y += h)
					g.DrawLine(pen, area.Left, y, area.Right, y);
			}
			else
			{
				for (int x = left; x <= area.Right; x += w)
					for (int y = top; y <= area.Bottom; y += h)
						g.DrawPoint(pen, x, y);
			}
			pen.Dispose();
		}

		private void paintPageBorders(IDrawingGraphics g)
		{
			SizeF page = getPageSize(g);
			if (page.Width < 1 || page.Height < 1)
			{
				return;
			}
			Rectangle area = getBounds();
			Pen pen = new Pen(Color.Gray);
			pen.DashStyle = DashStyle.Dash;
			for (float x = page.Width; x < area.Right; x += page.Width)
				g.DrawLine(pen, x, 0, x, area.Bottom);
			for (float y = page.Height; y < area.Bottom; y += page.Height)
				g.DrawLine(pen, 0, y, area.Right, y);
			pen.Dispose();
		}

		/// <summary>
		/// A letter page at the graphics' resolution.
		/// </summary>
		public virtual SizeF getPageSize(IDrawingGraphics g)
		{
			return new SizeF(8.5f * g.DpiX, 11f * g.DpiY);
		}

		// -----------------------------------------------------------------
		// Geometry and search
		// -----------------------------------------------------------------

		/// <summary>
		/// Union of the painted areas of the visible shapes; empty for an empty drawing.
		/// </summary>
		public virtual Rectangle getBounds()
		{
			Rectangle bounds = Rectangle.Empty;
			IShapeCollection container = ShapeContainer;
			if (container == null)
			{
				return bounds;
			}
			foreach (IShape shape in container.Shapes)
			{
				if (shape.Visible)
				{
					Rectangle r = shape.getVisibleRect(VisibleRequest.Paint);
					bounds = bounds.IsEmpty ? r : Rectangle.Union(bounds, r);
				}
			}
			return bounds;
		}

		public Size getSize()
		{
			return getBounds().Size;
		}

		/// <summary>
		/// The front-most visible shape containing the point that every checker accepts.
		/// </summary>
		public virtual IShape findShape(int x, int y, params ApplicableShape[] checkers)
		{
			IShapeCollection container = ShapeContainer;
			if (container == null)
			{
				return null;
			}
			for (int i = container.ShapeCount - 1; i >= 0; i--)
			{
				IShape shape = container.getShapeAt(i);
				if (shape.Visible && shape.containsPoint(x, y, VisibleRequest.MousePointer) && isApplicable(shape, checkers))
				{
					return shape;
				}
			}
			return null;
		}

		private static bool isApplicable(IShape shape, ApplicableShape[] checkers)
		{
			if (checkers != null)
			{
				foreach (ApplicableShape checker in checkers)
				{
					if (checker != null && !checker(shape))
					{
						return false;
					}
				}
			}
			return true;
		}

		public virtual IHandle findHandle(IShape shape, int x, int y)
		{
			ArrayList handles = new ArrayList();
			shape.addHandles(handles);
			for (int i = handles.Count - 1; i >= 0; i--)
			{
				IHandle handle = (IHandle)handles[i];
				if (handle.Visible && handle.containsPoint(x, y))
				{
					return handle;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the handles of the shapes with outer handles; with enabled set only enabled
		/// handles are found.
		/// </summary>
		public virtual IHandle findHandle(int x, int y, bool enabled)
		{
			foreach (IShape shape in getShapesWithOuterHandles())
			{
				ArrayList handles = new ArrayList();
				shape.addHandles(handles);
				for (int i = handles.Count - 1; i >= 0; i--)
				{
					IHandle handle = (IHandle)handles[i];
					if ((enabled ? handle.Enabled : handle.Visible) && handle.containsPoint(x, y))
					{
						return handle;
					}
				}
			}
			return null;
		}

		public virtual bool isEmptyArea(Rectangle area, bool checkInvisible)
		{
			IShapeCollection container = ShapeContainer;
			if (container == null)
			{
				return true;
			}
			foreach (IShape shape in container.Shapes)
			{
				if ((checkInvisible || shape.Visible) && shape.getVisibleRect(VisibleRequest.Paint).IntersectsWith(area))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Top-level shapes are always shown; drawings with nested shapes reveal them here.
		/// </summary>
		public virtual void ensureShapeShown(IShape shape)
		{
		}

		// -----------------------------------------------------------------
		// Grid
		// -----------------------------------------------------------------

		public void snapShapeToGrid(IShape shape)
		{
			if (shape.Movable)
			{
				Point location = shape.Location;
				shape.Location = getNearestGridPoint(location.X, location.Y);
			}
		}

		public void snapShapesToGrid()
		{
			IShapeCollection container = ShapeContainer;
			if (container == null)
			{
				return;
			}
			foreach (IShape shape in new ArrayList(container.Shapes))
			{
				snapShapeToGrid(shape);
			}
		}

		public Point getNearestGridPoint(int x, int y)
		{
			if (!SnapToGrid || GridSize.Width <= 0 || GridSize.Height <= 0)
			{
				return new Point(x, y);
			}
			return new Point((int)Math.Round((double)x / GridSize.Width) * GridSize.Width,
							 (int)Math.Round((double)y / GridSize.Height) * GridSize.Height);
		}

		// -----------------------------------------------------------------
		// Options: each change repaints the whole drawing
		// -----------------------------------------------------------------

		private void optionChanged()
		{
			DamageChanged(Rectangle.Empty, true);
		}

		public bool UseDefaultBackgroundColor
		{
			get { return myUseDefaultBackgroundColor; }
			set { myUseDefaultBackgroundColor = value; optionChanged(); }
		}

		public bool GradientOn
		{
			get { return myGradientOn; }
			set { myGradientOn = value; optionChanged(); }
		}

		public Color BackgroundColor
		{
			get { return myBackgroundColor; }
			set { myBackgroundColor = value; optionChanged(); }
		}

		public Color BackgroundColor2
		{
			get { return myBackgroundColor2; }
			set { myBackgroundColor2 = value; optionChanged(); }
		}

		public LinearGradientMode GradientMode
		{
			get { return myGradientMode; }
			set { myGradientMode = value; optionChanged(); }
		}

		/// <summary>
		/// Setting a path loads the image from it; a path that cannot be loaded leaves no image.
		/// </summary>
		public string BackgroundImagePath
		{
			get { return myBackgroundImagePath; }
			set
			{
				myBackgroundImagePath = value;
				if (myBackgroundImage != null)
				{
					myBackgroundImage.Dispose();
					myBackgroundImage = null;
				}
				if (value != null && value.Length > 0)
				{
					try
					{
						myBackgroundImage = Image.FromFile(value);
					}
					catch (Exception)
					{
					}
				}
				optionChanged();
			}
		}

		public Image BackgroundImage
		{
			get { return myBackgroundImage; }
		}

		public BackImageMode BackgroundImageMode
		{
			get { return myBackgroundImageMode; }
			set { myBackgroundImageMode = value; optionChanged(); }
		}

		public Single BackgroundImageTransparency
		{
			get { return myBackgroundImageTransparency; }
			set { myBackgroundImageTransparency = value; optionChanged(); }
		}

		public bool SnapToGrid
		{
			get { return mySnapToGrid; }
			set { mySnapToGrid = value; }
		}

		public bool ShowGrid
		{
			get { return myShowGrid; }
			set { myShowGrid = value; optionChanged(); }
		}

		public Size GridSize
		{
			get { return myGridSize; }
			set { myGridSize = value; optionChanged(); }
		}

		public Color GridColor
		{
			get { return myGridColor; }
			set { myGridColor = value; optionChanged(); }
		}

		public GridStyle GridStyle
		{
			get { return myGridStyle; }
			set { myGridStyle = value; optionChanged(); }
		}

		public bool CompartmentAsLine
		{
			get { return myCompartmentAsLine; }
			set { myCompartmentAsLine = value; optionChanged(); }
		}

		public bool ShowPageBorders
		{
			get { return myShowPageBorders; }
			set { myShowPageBorders = value; optionChanged(); }
		}

		public virtual void Dispose()
		{
			myContentChanged = null;
			if (myBackgroundImage != null)
			{
				myBackgroundImage.Dispose();
				myBackgroundImage = null;
			}
		}

		// =============================================================================
		/// <summary>
		/// Paint operations sorted by layer; a layer is painted in the order its operations were
		/// put, lower layers first.
		/// </summary>
		private class LayerSet : ILayerSet
		{
			private const int MIN_LEVEL = 0;
			private const int MAX_LEVEL = 10000;
			private SortedList myLayers = new SortedList();

			public void put(Paint p, int layerNumber)
			{
				int layer = Math.Max(MIN_LEVEL, Math.Min(MAX_LEVEL, layerNumber));
				ArrayList paints = (ArrayList)myLayers[layer];
				if (paints == null)
				{
					paints = new ArrayList();
					myLayers[layer] = paints;
				}
				paints.Add(p);
			}

			public int getMinLevel()
			{
				return MIN_LEVEL;
			}

			public int getMaxLevel()
			{
				return MAX_LEVEL;
			}

			public void paint(IDrawingGraphics g)
			{
				foreach (ArrayList paints in myLayers.Values)
				{
					foreach (Paint p in paints)
					{
						p(g);
					}
				}
			}
		}
	}
}
