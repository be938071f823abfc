/*
 * Shows a Drawing inside a Windows Forms control at a zoom factor, scrolls it with its own
 * horizontal and vertical scroll bars, and passes mouse, drag and key input to the current tool
 * after mapping control coordinates back to unscaled drawing coordinates. The view subscribes to
 * the drawing's content-changed event. On each change it invalidates the damaged area, and when
 * the drawing's bounds change it recomputes the scaled bounds and the scroll bar ranges. The
 * scroll bar values are the drawing offset, and the graphics origin is that offset negated. Paint
 * options carry the zoom and origin into the drawing's paint call. Setting a drawing, zooming,
 * resizing and layout all run updateScrollable before an offset is applied, because the offset
 * setter clamps against the scroll bar ranges.
 */
namespace Elrevia.Together.DrawingSurface.Drawing
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using Elrevia.Together.DrawingSurface.Util;
	using Elrevia.Together.DrawingSurface.InplaceEditor;
	using Elrevia.Together.DrawingSurface.Tools;
	
	// =============================================================================
	/// <summary>
	/// The DrawingView class ...
	/// </summary>
	public class DrawingView : System.Windows.Forms.Control
									, IDrawingView
	{ 
	// -- Private  Class Attributes
		private Drawing myDrawing = null; 
		/// <summary>
		/// Drawing bounds in unscaled drawing units, as last returned by getBounds;
		/// updateDrawingBounds compares against this value to detect a change.
		/// </summary>
		private Rectangle myUnscaledDrawingBounds = Rectangle.Empty;
		/// <summary>
		/// myUnscaledDrawingBounds multiplied by myScale and rounded; its Left and Top become the
		/// scroll bar minimums, and its size drives the scroll ranges.
		/// </summary>
		private Rectangle myDrawingBounds = Rectangle.Empty;	
		/// <summary>
		/// Zoom factor; the ZoomFactor setter keeps it within 0.04 to 20.
		/// </summary>
		private float myScale = 1.0f;
		/// <summary>
		/// Non-null once the constructor has run, because the Tool setter replaces null with a
		/// DummyTool.
		/// </summary>
		private ITool myTool = null;

		/// <summary>
		/// Position of the last mouse down or mouse up, in unscaled drawing coordinates.
		/// </summary>
		private Point myLastClick = Point.Empty;

		/// <summary>
		/// Created once so that the same delegate instance can be added to and removed from a
		/// drawing's ContentChanged event.
		/// </summary>
		private ContentChangedHandler myContentChanged = null;

		private HScrollBar hScrollBar = null;
 
		private VScrollBar vScrollBar = null; 
 
		private ILayerUpdater myLayerUpdater = null;
		private PaintOptions myPaintOptions = null;
		/// <summary>
		/// Set on the first mouse down and cleared on mouse up, so a second button press before
		/// release is not passed to the tool.
		/// </summary>
		private bool myActiveMouseDown = false;
	 
	// -- Private For Image Background 
 
		private ColorMatrix myColorMatrix = null;
	 
	// -- Public Constructors 
 
 
		// ---------------------------------------------------------------------
		/// <summary>
		/// Creates a new <code>DrawingView</code> instance. By default the tool 
		/// receiving mouse and keyboard events is a tool that does nothing.
		/// </summary>
		// ---------------------------------------------------------------------	
		public DrawingView()
		{
			// The layer updater is handed to the drawing on every paint.
			LayerUpdater = new DrawingViewLayerUpdater(this);
			myContentChanged = new ContentChangedHandler(OnContentDamageChanged); 
			
			// here we prevent windows from erasing/painting background 
			// erase this background manually with CurrentDrawing.BackgroundColor
 
			SetStyle(ControlStyles.UserPaint, true);			
			// With UserPaint and double buffering, OnPaintBackground and OnPaint draw into one
			// buffer, so the background fill and the shapes appear together.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, true);
		   
			// Enables the drag events that are mapped to drawing coordinates and passed to the
			// tool.
			AllowDrop = true;

			// Assigning null installs a DummyTool, which lets every input handler call myTool
			// without a null check.
			Tool = null;
					
			//////////////////////////////////////////////////////////////
			// create scollbars and add them
		  
			vScrollBar = new VScrollBar();
			hScrollBar = new HScrollBar();

			vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			// Places the bar along the right edge, leaving BottomRightAreaSize.Height free at the
			// bottom for the corner panel; OnSizeChanged repeats the same formula.
			vScrollBar.Bounds = new Rectangle(Bounds.Right - vScrollBar.Width,
												0,
												vScrollBar.Width, 
												Bounds.Height - BottomRightAreaSize.Height);
			// LargeChange also acts as the page size. updateVScrollBar sets Maximum to area +
			// LargeChange - 1 + Top, so the largest value a user can scroll to is area + Top.
			vScrollBar.LargeChange = 200;
			vScrollBar.SmallChange = 20;
			vScrollBar.Minimum = 0;						
		
			// Both bars share these three handlers; OnScrollVisibleChanged tells them apart by
			// sender.
			vScrollBar.ValueChanged += new EventHandler(OnScrollValueChanged);
			vScrollBar.VisibleChanged += new EventHandler(OnScrollVisibleChanged);
			vScrollBar.Scroll += new ScrollEventHandler(OnScroll);

			hScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			hScrollBar.Bounds = new Rectangle(0,
												Bounds.Bottom - hScrollBar.Height, 
												Bounds.Width - BottomRightAreaSize.Width, 
												hScrollBar.Height);
			hScrollBar.LargeChange = 200;
			hScrollBar.SmallChange = 20;
			hScrollBar.Minimum = 0;						
		
			hScrollBar.ValueChanged += new EventHandler(OnScrollValueChanged);
			hScrollBar.VisibleChanged += new EventHandler(OnScrollVisibleChanged);
			hScrollBar.Scroll += new ScrollEventHandler(OnScroll);
			
			// add control to handle bottom right area
			Controls.AddRange(createServiceControls());
											
			Controls.AddRange(new System.Windows.Forms.Control[] {hScrollBar, vScrollBar});	 
		}


	// -- Protected Methodsfor graphics calculations		
		// ---------------------------------------------------------------------
		/// <summary>
		/// Method to dispose the Control and list of childs
		/// </summary>
		// ---------------------------------------------------------------------	
		override protected void Dispose(bool disposing)
		{
			// Unhooks the view's handler so the drawing no longer calls back into a disposed
			// control.
			if(myDrawing != null)
			{
				myDrawing.ContentChanged -= ContentChanged;
				myDrawing = null;
				myDrawingBounds = Rectangle.Empty;
			}
			base.Dispose(disposing);
			myTool = null;
		}

	// -- implementing IDrawingView		
		// -----------------------------------------------------------------
		/// <summary>
		/// Returns the currently viewed <code>Drawing</code>.
		/// </summary>
		// -----------------------------------------------------------------	
		public IDrawing CurrentDrawing
		{
			get { return myDrawing; }
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// Sets a Drawing to be viewed.
		/// </summary>
		// -----------------------------------------------------------------	
		public void setDrawing(Drawing drawing) 
		{
			// The old drawing is unsubscribed before the new one is subscribed; both use the same
			// delegate instance, so removal matches the earlier addition.
			if(myDrawing != null) 
			{
				myDrawing.ContentChanged -= ContentChanged;
			}
			myDrawing = drawing; 
			if(myDrawing != null)
			{
				myDrawing.ContentChanged += ContentChanged;
			}
			// The bounds comparison result is ignored here; the scroll bars are refreshed and the
			// whole view is invalidated in every case, including a null drawing.
			updateDrawingBounds();
			updateScrollable();
			repaintAll();
		}

		public ILayerUpdater LayerUpdater
		{
			set
			{
				myLayerUpdater = value;
			}
			get
			{
				return myLayerUpdater;
			}
		}
		
		protected PaintOptions PaintOptions 
		{
			get
			{
				// Created on first access, so updatePaintOptions never sees null.
				if(myPaintOptions == null) 
					myPaintOptions = new PaintOptions();
				return myPaintOptions;
			}
			set
			{
				myPaintOptions = value;
			}
		}
		// ------------------------------------------------------------------------
		/// <summary>
		/// Sets the cursor to be displayed over the view.
		/// </summary>
		// ------------------------------------------------------------------------ 
		public new Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; } 
		} 
	 
		// ------------------------------------------------------------------------
		/// <summary>
		/// Sets the focus to this control.
		/// </summary>
		// ------------------------------------------------------------------------ 
		public bool requestFocus()
		{
			return Focus();
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// Reports the current tool. If no tool is set a tool that does
		/// nothing is assumed.
		/// </summary>
		/// <returns>a <code>ITool</code></returns>
		// -----------------------------------------------------------------	
	
		public ITool Tool 
		{
			get { return myTool; }
			set 
			{
				myTool = value; 
				// A null tool becomes a DummyTool; the tool then gets a back-reference to this
				// view, which BaseTool uses for grid snapping.
				if (myTool == null) {
					myTool = new DummyTool();
				}
				myTool.DrawingView = this;
			}
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#drawingLocation()
		/// </summary>
		// -----------------------------------------------------------------	
		public Point DrawingLocation
		{
			// Location of the scaled drawing bounds, not of the control.
			get {  return DrawingBounds.Location; }
		}
		
		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#drawingSize()
		/// </summary>
		// -----------------------------------------------------------------	
		public Size DrawingSize 
		{
			get {  return DrawingBounds.Size; }
		}
		
		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#drawingBounds()
		/// </summary>
		// -----------------------------------------------------------------	
		public Rectangle DrawingBounds
		{
			get {  return myDrawingBounds; }
		}


		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#repaint(
		/// @see Elrevia.Together.DrawingSurface.Drawing.Drawing.Rectangle)
		/// </summary>
		// -----------------------------------------------------------------	
		private void repaint(Rectangle damage)
		{
			// Turns damage in drawing units into control pixels: it scales with ceilScale, then
			// shifts by the graphics origin (the negated scroll offset). It then grows the area by
			// one pixel on each side, since the -1 offset plus the +2 size covers rounding at both
			// edges. For example, if ceilScale gives (20,20,10,10) and the offset is (100,50), the
			// invalidated area is (-81,-31,12,12).
			Rectangle scaledRectangle = damage;
		
			// hack for fast scrolling repainting - ceil scale damage
			// Scrolling could draw shapes partially
			// in Paint move drawing on scroll value, in mouse dragging do not

			scaledRectangle = ZoomHelper.ceilScale(scaledRectangle, myScale);

			// GraphicsOrigin are only negative, so shift damage in "+" (just in case!)
			// but not to right and low for 1 pixel
			Point origin = getGraphicsOrigin();
			scaledRectangle.Offset(origin.X - 1, origin.Y - 1);
			scaledRectangle.Size = new Size(scaledRectangle.Width + 2, scaledRectangle.Height + 2);
			Invalidate(scaledRectangle);
				}
				
				
		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#repaintAll()
		/// </summary>
		// -----------------------------------------------------------------	
		public void repaintAll()
		{
			// Invalidates the whole client area; the actual painting happens later in
			// OnPaintBackground and OnPaint.
			Invalidate();
		}
	 
		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#repaintImmediately()
		/// </summary>
		// -----------------------------------------------------------------	
		public void repaintImmediately()
		{
			// forcing repaint
			Update();
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#getViewGraphics()
		/// </summary>
		// -----------------------------------------------------------------	
		public IDrawingGraphics getViewGraphics()
		{
			// Paint options are refreshed first so the returned graphics uses the current zoom,
			// origin and paint mode. This needs a drawing to be set, and it creates a new control
			// Graphics on each call.
			updatePaintOptions();
			return myDrawing.getDrawingGraphics(CreateGraphics(), Control, PaintOptions);
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#scale()
		/// </summary>
		// -----------------------------------------------------------------	
		public float ZoomFactor 
		{
			get { return myScale; }
			set 
			{ 
				// The comparison runs before clamping. Setting 25 while already at 20 clamps back
				// to 20, which gives a scale factor of 1 and leaves the offset unchanged.
				if (myScale == value)
				{
					return;
				}	
				float oldScale = myScale;
				myScale = value;
				
				if (myScale > 20.0f)
				{
					myScale = 20.0f;
				}
				else if (myScale < 0.04f)
				{
					myScale = 0.04f;
				}
				
				repaintAll();

				// Ratio of the clamped new scale to the old one. The center of the visible area is
				// multiplied by this ratio, and the offset moves by the difference. For example,
				// with offset (0,0), a 400x300 visible area and zoom going from 1 to 1.1, the
				// center (200,150) becomes (220,165), so the new offset is (20,15).
				float scaleFactor = myScale / oldScale;
				
				// Scroll so that view center point does not change
				PointF center = new PointF(	DrawingOffset.X + ControlVisibleBounds.Width  / 2.0f, 
											DrawingOffset.Y + ControlVisibleBounds.Height / 2.0f); 
				PointF centerScaled = ZoomHelper.scale(center, scaleFactor);
				
				// Must run before the offset is set, because the DrawingOffset setter clamps to
				// scroll ranges derived from the new scaled bounds.
				updateScrollable();
				DrawingOffset = new Point(DrawingOffset.X + (int)Math.Round(centerScaled.X - center.X),
										  DrawingOffset.Y + (int)Math.Round(centerScaled.Y - center.Y));
			}
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#controlSize()
		/// </summary>
		// -----------------------------------------------------------------	
		public Size ControlSize
		{
			get { return Size; }
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#controlBounds()
		/// </summary>
		// -----------------------------------------------------------------	
		public Rectangle ControlBounds
		{
			get { return Bounds; }
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#controlVisibleBounds()
		/// </summary>
		// -----------------------------------------------------------------	
		public Rectangle ControlVisibleBounds
		{
			get 
			{ 
				Rectangle bounds = ControlBounds;
				// Bounds are in parent coordinates, so only the size, reduced by each visible
				// scroll bar, describes the area left for drawing.
				if(vScrollBar.Visible) bounds.Width  -= vScrollBar.Width;
				if(hScrollBar.Visible) bounds.Height -= hScrollBar.Height;
				return bounds; 
			}
		}
						
		public Point MinimumOffset
		{
			get
			{
				Point offset = Point.Empty;
				// An axis whose scroll bar is hidden reports 0.
				if(hScrollBar.Visible) offset.X = hScrollBar.Minimum;
				if(vScrollBar.Visible) offset.Y = vScrollBar.Minimum;
				return offset;
			}
		}

		public Point MaximumOffset
		{
			get
			{
				Point offset = Point.Empty;
				// Maximum - LargeChange + 1 is the largest value reachable by scrolling; given how
				// updateHScrollBar sets Maximum, it equals the overflow width plus
				// DrawingBounds.Left.
				if(hScrollBar.Visible) offset.X = hScrollBar.Maximum - hScrollBar.LargeChange + 1;
				if(vScrollBar.Visible) offset.Y = vScrollBar.Maximum - vScrollBar.LargeChange + 1;
				return offset;
			}
		}

		/// <summary>
		/// method to get the current offset of drawing. This offset points the left +
		/// top corner of the visible rectangle
		/// </summary>
		public virtual Point DrawingOffset
		{
			get 
			{ 
				// With a hidden bar, the offset along that axis is the scaled drawing origin, so a
				// drawing that fits is shown from its own top-left corner.
				int x = hScrollBar.Visible ? hScrollBar.Value : DrawingBounds.X;
				int y = vScrollBar.Visible ? vScrollBar.Value : DrawingBounds.Y;				
				return new Point(x,y); 
			}
			set 
			{
				// Clamps each axis to the reachable scroll range and writes only to visible bars.
				// A changed Value raises ValueChanged, which invalidates the whole view, and
				// Update then paints at once.
				Point min = MinimumOffset;
				Point max = MaximumOffset;

				// round off the value to scrollable bounds
				int x = value.X;
				if (x < min.X) x = min.X;
				if (x > max.X) x = max.X;
			
				int y = value.Y;
				if (y < min.Y) y = min.Y;
				if (y > max.Y) y = max.Y;
	
				if(hScrollBar.Visible) hScrollBar.Value = x;
				if(vScrollBar.Visible) vScrollBar.Value = y;
				Update(); 
			}
		}

		public void scrollToShape(IShape shape, bool inCenter) 
		{
			// Null or invisible shapes are ignored. Otherwise the drawing is asked to make the
			// shape shown before any scroll position is computed, which needs a current drawing.
			if (null == shape || !shape.Visible) {
				return;
			}

			CurrentDrawing.ensureShapeShown(shape);
			
			if(inCenter) 
			{
				Rectangle shapeBounds = shape.DisplayBox;
				
				// Centers on the shape: its display box center is scaled, then half the full
				// control size is subtracted. For example, box (100,100,40,20) at zoom 2 has
				// center (240,220); with a 400x300 control the offset becomes (40,70), then it is
				// clamped.
				int x = ZoomHelper.roundScale(shapeBounds.X + shapeBounds.Width/2, ZoomFactor) - ControlSize.Width/2;
				int y = ZoomHelper.roundScale(shapeBounds.Y + shapeBounds.Height/2, ZoomFactor) - ControlSize.Height/2;
			
				// set new drawing offset 
				DrawingOffset = new Point(x,y);
				
				return;
			}
			
			Point offset = DrawingOffset;
			
			// Minimal scroll instead: the offset changes only on axes where the shape's scaled
			// paint rectangle sticks out. If the shape is larger than the view, its left or top
			// edge is aligned, because that test is made first.
			Rectangle vis   = shape.getVisibleRect(VisibleRequest.Paint);
			Rectangle visBounds = ZoomHelper.roundScale(vis, ZoomFactor);

			int ox = DrawingOffset.X;
			int oy = DrawingOffset.Y;
			
			// align on width
			if(visBounds.X - offset.X < 0) ox = visBounds.X;
			else if(visBounds.Right - offset.X > ControlVisibleBounds.Width) // take care of scrollbar
				ox = visBounds.Right - ControlVisibleBounds.Width;
			
			// align on height
			if(visBounds.Y - offset.Y < 0) oy = visBounds.Y;
			else if(visBounds.Bottom - offset.Y > ControlVisibleBounds.Height)
				oy = visBounds.Bottom - ControlVisibleBounds.Height;

			// set new drawing offset 
			DrawingOffset = new Point(ox,oy);
		   			
		}


		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#zoomIn()
		/// </summary>
		// -----------------------------------------------------------------	
		public void zoomIn()
		{
			// Each step multiplies by ViewConstants.ZoomStep; zoomOut divides. The setter clamps
			// both and keeps the view center in place.
			ZoomFactor *= ViewConstants.ZoomStep;
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#zoomOut()
		/// </summary>
		// -----------------------------------------------------------------	
		public void zoomOut()
		{
			ZoomFactor /= ViewConstants.ZoomStep;
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#setActualSize()
		/// </summary>
		// -----------------------------------------------------------------	
		public void setActualSize()
		{
			ZoomFactor = 1.0f;
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#fitInWindow()
		/// </summary>
		// -----------------------------------------------------------------	
		public void fitInWindow()
		{
			// Picks the smaller of the width and height ratios so the whole content fits, with 3
			// units of margin. For example, content 997x497 in a 500x400 control gives
			// min(500/1000, 400/500) = 0.5. The full control size is used, scroll bars included,
			// and a current drawing is required.
			Size contentBounds = CurrentDrawing.getBounds().Size;
			Size available = ControlSize;
			
			float scale = 
				Math.Min((float)available.Width  / (float)(contentBounds.Width + 3), 
						 (float)available.Height / (float)(contentBounds.Height + 3));
					
			ZoomFactor = scale;
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// @see Elrevia.Together.DrawingSurface.IDrawingView#lastClick()
		/// </summary>
		// -----------------------------------------------------------------	
		public Point LastClick
		{
			get { return myLastClick; }
		}

		// -----------------------------------------------------------------
		// Listener
		// -----------------------------------------------------------------	

		/// <summary>
		/// Method to get the content change Listener.
		/// </summary>
		// -----------------------------------------------------------------	
		public ContentChangedHandler ContentChanged 
		{
			get { return myContentChanged; }
		}

		/// <summary>
		/// Method to got damages for content changes
		/// </summary>
		// --------------------------------------------------------------------
		protected virtual void OnContentDamageChanged(Rectangle contentDamage, bool damagedAll)
		{
			// Damage that starts left of or above the drawing origin cannot be mapped by repaint,
			// so the whole view is invalidated instead.
			if (damagedAll || contentDamage.Left < 0 || contentDamage.Top < 0)
			{
				repaintAll();
			}
			else
			{
				repaint(contentDamage);
			}

			// Scroll bars are recomputed only when the drawing's unscaled bounds actually changed
			// and the control has a non-empty size.
			if ( updateDrawingBounds() && Size != Size.Empty)
			{
				updateScrollable();
			}
		}
		
		public Control Control {
			get { return this;}
		}
		
		// -----------------------------------------------------------------
		// other protected methods
		// -----------------------------------------------------------------	
		
		protected void updatePaintOptions()
		{
			// Zoom and origin are copied into the shared PaintOptions before every paint or
			// view-graphics request, so the drawing renders at the current scroll position.
			PaintOptions.Zoom = this.ZoomFactor;
			PaintOptions.GraphicsOrigin = getGraphicsOrigin();
			updatePaintMode();
		}

		/// <summary>
		/// Sets or clears only the COMPARTMENT_AS_LINE bit from the drawing's CompartmentAsLine
		/// flag and needs a current drawing.
		/// </summary>
		protected virtual void updatePaintMode()
		{
			// 128: paint compartments as lines
			if (CurrentDrawing.CompartmentAsLine)
			{
				// COMPARTMENT_AS_LINE means compartments are painted as lines; other bits are
				// kept.
				PaintOptions.PaintMode |= PaintMode.COMPARTMENT_AS_LINE;
			}
			else
			{
				PaintOptions.PaintMode &= ~PaintMode.COMPARTMENT_AS_LINE;
			}
		
		}
		
		/// <summary>
		/// Negated drawing offset: an offset of (30,40) gives the origin (-30,-40), which shifts
		/// drawing coordinates into control pixels.
		/// </summary>
		public Point getGraphicsOrigin()
		{
			Point p = DrawingOffset;
			return new Point(-p.X, -p.Y);
		}

		/// <summary>
		/// Size of the square corner between the two scroll bars; the constructor and OnSizeChanged
		/// shorten each bar by it.
		/// </summary>
		protected virtual Size BottomRightAreaSize
		{
			get 
			{
				return new Size(vScrollBar.Width, hScrollBar.Height); 
			}
		}

		/// <summary>
		/// Builds the panel that fills the corner between the bars; the constructor adds its result
		/// to Controls before the scroll bars.
		/// </summary>
		protected virtual System.Windows.Forms.Control[] createServiceControls()
		{
			Panel brarea = new Panel();
			brarea.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			brarea.Bounds = new Rectangle(Bounds.Right - vScrollBar.Width,
											Bounds.Bottom - hScrollBar.Height,
											vScrollBar.Width, 
											hScrollBar.Height); 
			
			return new System.Windows.Forms.Control[] {brarea};
		}

		/// <summary>
		/// Without a drawing the default background is painted. With a background image nothing
		/// happens here, because OnPaint fills the area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs evt)
		{
			if (CurrentDrawing == null) {
				base.OnPaintBackground(evt);
				return;
			}

			if (CurrentDrawing.BackgroundImage != null) 
				return;

			if (CurrentDrawing.GradientOn)
			{
				Rectangle rect = ControlVisibleBounds;
				// When both gradient colors are equal, the start color is replaced by a variant
				// from DrawingUtil.ColorSB so that some gradient still shows.
				Color clr1 
					= CurrentDrawing.BackgroundColor == CurrentDrawing.BackgroundColor2
					? DrawingUtil.ColorSB(CurrentDrawing.BackgroundColor, 0.08f, 0.08f)
					: CurrentDrawing.BackgroundColor;
				LinearGradientBrush brush 
					= new LinearGradientBrush(rect, clr1, CurrentDrawing.BackgroundColor2, CurrentDrawing.GradientMode);
				evt.Graphics.FillRectangle(brush, rect);				
			}
			else
			{
				// set the backcolor is just for the designer (rect designer backcolor)
				// the canvas was double buffered so it was painted in OnPaint
				try 
				{
					// Any exception from setting BackColor is ignored, and the base class then
					// paints the background with the resulting BackColor.
					BackColor = CurrentDrawing.UseDefaultBackgroundColor 
								? SystemColors.Control
								: CurrentDrawing.BackgroundColor;		
				} 
				catch 
				{
				}
				base.OnPaintBackground(evt);
			}
		}

		/// <summary>
		/// Order matters: paint options first, then the color fill and backdrop image, then the
		/// drawing, then the foredrop image on top. Any exception during painting is swallowed, so
		/// a failing shape leaves a partial frame.
		/// </summary>
		protected override void OnPaint(PaintEventArgs evt)
		{
			try 
			{
				if (CurrentDrawing == null) 
					return;

				Graphics g = evt.Graphics;

				updatePaintOptions();
				
				if (CurrentDrawing.BackgroundImage != null) {
					Rectangle rect = ControlVisibleBounds;
					Color clr 
						= CurrentDrawing.UseDefaultBackgroundColor 
						? SystemColors.Control
						: CurrentDrawing.BackgroundColor;
					g.FillRectangle(new SolidBrush(clr), rect);

					if(CurrentDrawing.BackgroundImageMode == BackImageMode.Backdrop)
						drawBackroundImage(g);
				}

				CurrentDrawing.paint(g, 
									Control, 
									PaintOptions, myLayerUpdater);

				if(CurrentDrawing.BackgroundImageMode == BackImageMode.Foredrop)
				{
					// Clears any transform left by the drawing's paint call so the foredrop image
					// is placed in plain control pixels.
					g.ResetTransform();
					drawBackroundImage(g);
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		/// <summary>
		/// Scales the image to cover the visible area using the larger of the two ratios, then
		/// crops the source symmetrically. For example, a 200x200 image in a 400x300 area gives
		/// scale 2, x = 0 and y = (400-300)/4 = 25, so the source 200x150 is stretched to 400x300.
		/// </summary>
		private void drawBackroundImage(Graphics g)
		{
			if (CurrentDrawing.BackgroundImage == null) return;
			
			Rectangle rect = ControlVisibleBounds;
			
			if (myColorMatrix == null)
			{
				myColorMatrix = new ColorMatrix();
				myColorMatrix.Matrix00 = 1.0f;
				myColorMatrix.Matrix11 = 1.0f;
				myColorMatrix.Matrix22 = 1.0f;
				myColorMatrix.Matrix44 = 1.0f;
			}
			// Matrix33 scales alpha; the other diagonal entries stay 1, so only transparency
			// changes on each paint.
			myColorMatrix.Matrix33 = CurrentDrawing.BackgroundImageTransparency;
			
			ImageAttributes imageAttr = new ImageAttributes();
			imageAttr.SetColorMatrix(myColorMatrix);
			
			Image image = CurrentDrawing.BackgroundImage;
			float scale = Math.Max((float)rect.Width  / (float)image.Width, 
									(float)rect.Height / (float)image.Height);
			
			int x = (int)((float)(image.Width  * scale - rect.Width) / (float)(2.0f * scale));
			int y = (int)((float)(image.Height * scale - rect.Height)/ (float)(2.0f * scale));
			
			int width = image.Width - 2*x;
			int height = image.Height - 2*y;
		
			g.DrawImage(image, rect, x, y, width, height, GraphicsUnit.Pixel, imageAttr);
		}


		private void udpatePaintMode(PaintOptions  paintOptions)
		{
		}

		protected override void OnMouseDown(MouseEventArgs evt)
		{
			if (!myActiveMouseDown) {
				myActiveMouseDown = true;
				// The click point is stored in drawing coordinates before the tool sees the event.
				myLastClick = transformPoint(new Point(evt.X, evt.Y));
				myTool.MouseDown(transformMouseEventArgs(evt));
			}
		}
		
		protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs evt)
		{
			myTool.MouseClick(transformMouseEventArgs(evt));
		}

		
		protected override void OnMouseDoubleClick(MouseEventArgs evt)
		{
			myTool.MouseDoubleClick(transformMouseEventArgs(evt));
		}
		
		
		protected override void OnMouseMove(MouseEventArgs evt)
		{
			// Movement with the left button held counts as a drag; movement with any other button,
			// or none, goes to MouseMove.
			if (evt.Button == MouseButtons.Left) {
				myTool.MouseDrag(transformMouseEventArgs(evt));
			}
			else {
				myTool.MouseMove(transformMouseEventArgs(evt));
			}
		}
		
		protected override void OnMouseUp(MouseEventArgs evt)
		{
			// The last click is updated and the mouse-down guard cleared whatever the tool does
			// with the release.
			myLastClick = transformPoint(new Point(evt.X, evt.Y));
			myTool.MouseUp(transformMouseEventArgs(evt));
			myActiveMouseDown = false;
		}

		protected override void OnMouseEnter(EventArgs evt)
		{
			myTool.MouseEnter(evt);
			base.OnMouseEnter(evt);
		}

		protected override void OnMouseLeave(EventArgs evt)
		{
			myTool.MouseLeave(evt);
			base.OnMouseLeave(evt);
		}
		
		protected override void OnMouseWheel(MouseEventArgs evt)
		{
			Point drawingOffset = DrawingOffset;
			// The horizontal bar is used when it is the only one shown or when the pointer is
			// below its top edge. Each 120-unit notch moves one fifteenth of the reachable range.
			// For example, a range of 1500 and a delta of 120 give a change of 100, and a positive
			// delta scrolls toward the start.
			if(HScroll.Visible && (!VScroll.Visible || evt.Y > HScroll.Location.Y)) 
			{
				int change = (int)(evt.Delta * 
								 (HScroll.Maximum - HScroll.Minimum - HScroll.LargeChange + 1) / 
								 120.0 / 15.0);

				DrawingOffset = new Point(drawingOffset.X - change, 
											drawingOffset.Y);
			}
			else if(VScroll.Visible)
			{
				int change = (int)(evt.Delta * 
								 (VScroll.Maximum - VScroll.Minimum - VScroll.LargeChange + 1) / 
								 120.0 / 15.0);

				DrawingOffset = new Point(drawingOffset.X, 
											drawingOffset.Y - change);
			}
		}
		
		protected override void OnMouseHover(EventArgs evt)
		{
			myTool.MouseHover(evt);
			base.OnMouseHover(evt);
		}
		
		protected override void OnDragEnter(DragEventArgs evt)
		{
			// for drag and drop events, Effect must be All to allow drops		
			evt.Effect = DragDropEffects.All; 
			
			// The tool gets a copy of the event whose coordinates are drawing coordinates.
			myTool.DragEnter(transformDragEventArgs(evt));
		}
		
		protected override void OnDragDrop(DragEventArgs evt)
		{
			myTool.DragDrop(transformDragEventArgs(evt));
		}
		
		protected override void OnDragLeave(EventArgs evt)
		{
			myTool.DragLeave(evt);
		}
		
		protected override void OnDragOver(DragEventArgs evt)
		{
			// The tool sets Effect on the copy, so it is copied back onto the original event for
			// the drag operation to use.
			DragEventArgs transformedEvt = transformDragEventArgs(evt);
			myTool.DragOver(transformedEvt);
			evt.Effect = transformedEvt.Effect;
		}
		
		
		protected override void OnKeyDown(KeyEventArgs evt)
		{
			myTool.KeyDown(evt);
		}
        
		/// <summary>
		/// Key-down messages reach the tool before normal preprocessing; returning true marks the
		/// message as handled.
		/// </summary>
		public override bool PreProcessMessage(ref System.Windows.Forms.Message msg)
		{
			// This trick solves the problem with processing system keys like CTRL+S or CTRL+Z
			// when the drawing control has the focus and regular menu items are not available.

			if ( msg.Msg == WindowsMessages.WM_KEYDOWN) {
				if (myTool.ProcessKeyMessage(msg)) {
					return true;
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		protected override void OnLostFocus(EventArgs evt)
		{
			// The base focus handling runs first, then the tool is told.
			base.OnLostFocus(evt);
			myTool.LostFocus(evt);
		}

		protected override void OnSizeChanged(EventArgs evt)
		{
			// Repositions both bars with the same formulas as the constructor, then recomputes the
			// ranges for the new size.
			vScrollBar.Bounds = new Rectangle(Bounds.Right - vScrollBar.Width,
												0,
												vScrollBar.Width, 
												Bounds.Height - BottomRightAreaSize.Height);

			hScrollBar.Bounds = new Rectangle(0,
												Bounds.Bottom - hScrollBar.Height, 
												Bounds.Width - BottomRightAreaSize.Width, 
												hScrollBar.Height);	

			updateScrollable();
			repaintAll();
							
			base.OnSizeChanged(evt);
		}

		protected override void OnVisibleChanged(EventArgs evt)
		{
			// With no drawing set this returns before updateScrollable and the base handler.
			if (myDrawing == null) {
				return;
			}
			
			updateScrollable();
			base.OnVisibleChanged(evt);
		}

		protected override void OnCursorChanged(EventArgs evt)
		{
			 // nothing to do
		}

		protected override void OnLayout(LayoutEventArgs evt)
		{
			if (myDrawing == null) {
				return;
			}

			updateScrollable();
			
			base.OnLayout(evt);
		}

		/// <summary>
		/// Any scroll value change invalidates the whole view, then the tool is notified.
		/// </summary>
		protected virtual void OnScrollValueChanged(object sender, EventArgs args)
		{
			scrollValueChanged();

			if (myTool != null) myTool.ScrollValueChanged();
		}
		
		protected virtual void OnScrollVisibleChanged(object sender, EventArgs args)
		{
			if (myDrawing == null) {
				return;
			}

			// When one bar appears or disappears, the other bar's range is recomputed and this
			// bar's Value returns to its Minimum.
			if(sender == vScrollBar)	
			{
				updateHScrollBar();
				vScrollBar.Value = vScrollBar.Minimum;
			}
			else if (sender == hScrollBar)
			{
				updateVScrollBar();
				hScrollBar.Value = hScrollBar.Minimum;
			}

		}
		
		protected virtual void OnScroll(object sender, ScrollEventArgs args) 
		{
			// Scrolling with the mouse gives the view focus, so later key input reaches the tool.
			Focus();
		}
		
		public void OnContextMenuPopup(object sender, EventArgs args)
		{
			myTool.MenuPopup(args);
			// The view is invalidated after the tool handles the popup.
			repaintAll();
		}		
		
		private void scrollValueChanged()
		{
			repaintAll();
		}
	 
		public void updateScrollable()
		{
			// Scaled bounds must be updated first, because both bar updates read DrawingBounds and
			// DrawingSize.
			updateScaleDrawingBounds();
			updateHScrollBar();
			updateVScrollBar();
		}

	// -- private Methods

		private void updateHScrollBar()
		{
			// Scrollbar logic (this follows the SolidWorks approach):
			// The ranges of the scrollbars are independent of the control size, so we thereby
			// make resizing the control blazingly fast.

			// ready ?!
			int areaWidth = DrawingSize.Width - Size.Width;
			// The overflow is how far the scaled drawing exceeds the control width. If the height
			// also overflows, the vertical bar takes up width, so the overflow grows by its width.
			// For example, a 1200x900 drawing in a 1000x800 control with a 17-pixel bar gives an
			// overflow of 217.
			int height = DrawingSize.Height - Size.Height;
			
			if (height > 0) {
				areaWidth += vScrollBar.Width;
			}

			bool changed = false;
			if (areaWidth > 0) {
				hScrollBar.Visible = true;
				// A changed Minimum means the scroll origin moved, so the view needs a repaint
				// once the range is set.
				if (hScrollBar.Minimum != DrawingBounds.Left) {
					hScrollBar.Minimum = DrawingBounds.Left;
					changed = true;
				}
				hScrollBar.Maximum = areaWidth + hScrollBar.LargeChange - 1 + DrawingBounds.Left;

				// Value is clamped into [Left, overflow + Left]. The explicit assignment raises
				// ValueChanged, which already invalidates the view, so changed is reset to avoid a
				// second repaint.
				if (hScrollBar.Value > areaWidth + DrawingBounds.Left) {
					hScrollBar.Value = areaWidth + DrawingBounds.Left;
					changed = false;
				} else if (hScrollBar.Value < DrawingBounds.Left) {
					hScrollBar.Value = DrawingBounds.Left;
					changed = false;
				}
			} else {
				hScrollBar.Visible = false;
			}

			if (changed) {
				scrollValueChanged();
			}
		}
		
		private void updateVScrollBar()
		{
			// Scrollbar logic (see also updateHScrollBar):
			// The ranges of the scrollbars are independent of the control size, so we thereby
			// make resizing the control blazingly fast.

			// ready ?!
			int areaHeight = DrawingSize.Height - Size.Height;
			// Mirrors updateHScrollBar: the horizontal bar's height is added when the width also
			// overflows.
			int width  = DrawingSize.Width - Size.Width;
			if (width > 0) {
				areaHeight += hScrollBar.Height;
			}

			bool changed = false;
			if (areaHeight > 0) {
				vScrollBar.Visible = true;
				if (vScrollBar.Minimum != DrawingBounds.Top) {
					vScrollBar.Minimum = DrawingBounds.Top;
					changed = true;
				}
				vScrollBar.Maximum = areaHeight + vScrollBar.LargeChange - 1 + DrawingBounds.Top;
				if (vScrollBar.Value > areaHeight + DrawingBounds.Top) {
					vScrollBar.Value = areaHeight + DrawingBounds.Top;
					changed = false;
				} else if (vScrollBar.Value < DrawingBounds.Top) {
					vScrollBar.Value = DrawingBounds.Top;
					changed = false;
				}
			} else {
				vScrollBar.Visible = false;
			}

			if (changed) {
				scrollValueChanged();
			}
		}

		protected System.Windows.Forms.DragEventArgs transformDragEventArgs(DragEventArgs evt)
		{
			// Drag coordinates arrive in screen space, so they are converted to client coordinates
			// before the offset and zoom are undone.
			Point p = transformPoint(PointToClient(new Point(evt.X, evt.Y)));
			return new DragEventArgs(evt.Data, evt.KeyState, p.X, p.Y, evt.AllowedEffect, evt.Effect);
		}
		
		protected MouseEventArgs transformMouseEventArgs(MouseEventArgs evt)
		{
			// Mouse coordinates are already client coordinates; they are shifted by the offset and
			// unscaled, while button, click count and wheel delta are copied.
			Point p = transformPoint(new Point(evt.X, evt.Y));
			return new MouseEventArgs(evt.Button, evt.Clicks, p.X, p.Y, evt.Delta);
		}

		protected Point transformPoint(Point p)
		{
			// Adds the scroll offset back, then divides out the zoom. For example, client (50,40)
			// with offset (100,60) and zoom 2 gives (150,100) and then (75,50).
			Point shift = getGraphicsOrigin();
			p.Offset(-shift.X, -shift.Y); 
			return ZoomHelper.unscale(p, myScale);
		}

		
		// -----------------------------------------------------------------
		// Bounds methods
		// -----------------------------------------------------------------	

		protected bool updateDrawingBounds()
		{
			// Returns true only when the drawing's bounds differ from the stored ones; with no
			// drawing the bounds become empty.
			Rectangle newUnscaledDrawingBounds = CurrentDrawing != null ? CurrentDrawing.getBounds() : Rectangle.Empty;
			if (!newUnscaledDrawingBounds.Equals(myUnscaledDrawingBounds)) {
				myUnscaledDrawingBounds = newUnscaledDrawingBounds;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads only the stored unscaled bounds, so updateDrawingBounds must run first for a
		/// change to take effect.
		/// </summary>
		protected void updateScaleDrawingBounds()
		{
			// This is the scrollable area. Decimals are not relevant. 
			myDrawingBounds = ZoomHelper.roundScale(myUnscaledDrawingBounds, myScale);
		}

		protected HScrollBar HScroll
		{
			get { return hScrollBar; } 
		}
		protected VScrollBar VScroll
		{
			get { return vScrollBar; } 
		}

		// -----------------------------------------------------------------
		// Methods for external HScroll and VScroll Controls
		// -----------------------------------------------------------------
		public void showExternalControl(System.Windows.Forms.Control exControl)
		{
			// Adding a control that is already a child does nothing; a newly added one receives
			// focus.
			if(! Controls.Contains(exControl)) {
				Controls.Add(exControl);
				exControl.Focus();
			}
		}

		public void disposeExternalControl(System.Windows.Forms.Control exControl)
		{
			if(Controls.Contains(exControl)) {
				Controls.Remove(exControl);
			}
		}

		/// <returns> null if there is no focuses exControl </returns>
		public System.Windows.Forms.Control FocusedExternalControl
		{
			get 
			{ 
				// Searches every child, including the scroll bars and corner panel, and returns
				// the first focused one.
				System.Windows.Forms.Control excontrol = null;
				foreach(System.Windows.Forms.Control control in Controls) {
					if(control.Focused) {
						excontrol = control;
						break;
					}
				}
				return excontrol; 
			}
		}

		// -----------------------------------------------------------------
		// InplaceEditor
		// -----------------------------------------------------------------
		/// <summary>
		/// Returns the InplaceEditor corresponding to the specified type.  You can
		/// override this to add InplaceEditors for more types.
		/// </summary>
		/// <param name="type">type string, e.g. TextField, TextArea</param>
		/// <returns></returns>
		public virtual IInplaceEditor getInplaceEditor (String type)
		{
			// A new editor is created on each call; any other type string yields null.
			switch (type)
			{
				case "TextField":
					return new TextFieldInplaceEditor();
				case "TextArea":
					return new TextAreaInplaceEditor();
			}
			return null;
		}

		/// <summary>
		/// Inherits every empty handler from BaseTool, so events are accepted and ignored.
		/// </summary>
		internal class DummyTool : BaseTool
		{
			internal DummyTool(): base() {}
		}
	}
}
