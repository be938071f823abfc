/*
 * Defines handles that are also tools and are attached to a shape. AbstractHandle derives enabled
 * and visible state from its own flags and from the owner, and switches those flags when the owner
 * is selected or deselected. ResizeHandle centres a small ellipse on a point given by a locator or
 * a fixed location, and during a drag it XOR-draws an outline of the new bounds. setNewBounds then
 * applies that outline to the owner. ResizeHandleKit creates the eight standard corner and edge
 * handles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.DrawingSurface.Shapes.Node;


using Elrevia.Together.DrawingSurface.Util;

using System.Drawing.Drawing2D;
using System.Collections;

namespace Elrevia.Together.DrawingSurface.Handles {
	public abstract class AbstractHandle : BaseTool, IHandle {
		#region IHandle
		public AbstractHandle(IShape owner) {
			myOwner = owner;
		}

		public bool intersects(Rectangle box) {
			// A box with zero or negative width or height counts as intersecting any handle, so an
			// empty region selects every handle.
			if(box.Width <= 0 || box.Height <= 0)
				return true;
			return DisplayBox.IntersectsWith(box);
		}

		public abstract Rectangle DisplayBox { get; }

		public virtual IShape Owner {
			get { return myOwner; }
		}

		#region Enabled 
		private bool myCanBeEnabled = true;
		public virtual bool CanBeEnabled {
			get { return myCanBeEnabled; }
			set { myCanBeEnabled = value; }
		}
		
		public virtual bool Enabled {
			get { 
				// myEnabled and myVisible start false, so a new handle stays hidden and disabled
				// until the owner sends Selected.
				return CanBeEnabled && myEnabled && Visible;
			}
			set {
				myEnabled = value;
			}
		}
		#endregion Enabled

		public virtual bool Visible { 
			get{ 
				return myVisible && Owner.Visible;
			}
			set {
				myVisible = value;
			}
		}
		
		public bool Selected {
			get {
				return mySelected;
			}
			set {
				mySelected = value;
			}
		}

		public virtual bool containsPoint(int x, int y) {
			return DisplayBox.Contains(x, y);
		}

		public abstract void paint(IDrawingGraphics g);

		public virtual void processOwnerEvent(HandleOwnerEvents hoEvent) {
			// Any other owner event leaves both flags unchanged.
			switch(hoEvent) {
				case HandleOwnerEvents.Selected:
					Enabled = true;
					Visible = true;
					break;

				case HandleOwnerEvents.Deselected:
					Enabled = false;
					Visible = false;
					break;
			}
		}

		public ITool Tool {
			get {
				return this;
			}
		}
		#endregion IHandle

		public string Type {
			get {
				return myType;
			}
			set {
				myType = value;
			}
		}

		private Cursor myCursor = Cursors.Default;
		public virtual Cursor Cursor {
			get {
				return myCursor;
			}
			set {
				myCursor = value;
			}
		}
		
		#region Declarations
		private IShape myOwner;
		private bool myEnabled;
		private bool myVisible;
		private bool mySelected;
		private string myType;

		public virtual void MouseLeaveHandle(MouseEventArgs evt) {
		}
		
		public virtual void MouseEnterHandle(MouseEventArgs evt) {
		}
		#endregion Declarations
	} // class

	
	public abstract class ResizeHandle : AbstractHandle, IResizeHandle {
		public static Color RESIZE_HANDLE_COLOR 
				= Color.FromArgb(140, 0x00, 0x32, 0x8c);
		public static SolidBrush RESIZE_HANDLE_BRUSH 
				= new SolidBrush(RESIZE_HANDLE_COLOR);
		public static int HANDLESIZE = 6;
		/// <summary>
		/// This size is computed once, when the class is initialised; changing HANDLESIZE later
		/// does not change it or the size of existing handles.
		/// </summary>
		public static Size RESIZE_HANDLE_SIZE = 
				new Size(HANDLESIZE, HANDLESIZE);
		public static Pen RESIZE_HANDLE_PEN = DrawingObjectPool.Instance.getPen(Color.Black, 1f, DashStyle.Dash, null);

		private Size mySize = RESIZE_HANDLE_SIZE;

		public ResizeHandle(INodeShape owner, IHandleLocator lctr) 
				: this(owner, owner, lctr) {
		}
		
		public ResizeHandle(INodeShape owner, INodeShape boundsNode, 
				IHandleLocator lctr) : this(owner, boundsNode) {
			// The bounds node supplies the rectangle that the locator measures from, while
			// setNewBounds and SizeChanged act on Owner, so the two may be different shapes.
			locator = lctr;
		}

		public ResizeHandle(INodeShape owner, PointF lctn) 
				: this(owner, owner) {
			location = lctn;
		}

		public ResizeHandle(INodeShape owner, INodeShape boundsNode) 
				: base(owner) {
			myNode = boundsNode;
		}

		#region Enabled
		public override bool Enabled {
			get { 
				// This adds the node's Resizable flag to the base enabled test; the setter is
				// still the inherited one.
				return base.Enabled && myNode.Resizable; 
			}
		}
		#endregion Enabled

		#region Position and size
		PointF location;
		protected System.Drawing.Size maximumSize;
		protected System.Drawing.Size minimumSize;

		protected System.Drawing.Point Location {
			get {
				// A locator takes precedence over the fixed location, which is used only when the
				// locator is null.
				if(locator != null)
					return Point.Round(locator.getLocation(
						myNode.DisplayBox));
				return Point.Round(location); 
			}
		}

		protected Size Size {
			get { 
				return mySize;
			}
			set {
				mySize = value;
			}
		}

		public override Rectangle DisplayBox {
			get {
				Point loc = Location;
				// The box is centred on the handle's location using integer halves: at (50,50)
				// with size 6, the box is (47,47,6,6).
				return new Rectangle(loc.X - (Size.Width / 2), 
					loc.Y - (Size.Height / 2), 
					Size.Width, Size.Height);
			}
		}
		#endregion Position and size

		#region Drawing
		public override void paint(IDrawingGraphics g) {
			Rectangle rect = DisplayBox;
			g.FillEllipse(RESIZE_HANDLE_BRUSH, rect);
		}
		#endregion Drawing

		public override void MouseDown(MouseEventArgs evt) {
			// The node's size limits and bounds are captured once per press. The outline starts
			// out equal to the node bounds, and oldRect is emptied so that nothing is erased on
			// the first drag.
			maximumSize = myNode.MaximumSize;
			minimumSize = myNode.MinimumSize;
			oldRect = Rectangle.Empty;
			nodeBounds = myNode.DisplayBox;
			rect = nodeBounds;
		}

		public override void MouseDrag(MouseEventArgs evt) {
			prepareRects(evt);
			// Drawing the same rectangle twice in XOR mode restores the pixels, so drawing oldRect
			// first erases the previous outline before the new rect is drawn.
			drawRect(oldRect);
			drawRect(rect);
		}

		public override void MouseUp(MouseEventArgs evt) {
			base.MouseUp(evt);
			// This redraws the final outline once more, erasing it, and then resets wasMoved for
			// the next press.
			drawRect(rect);
			wasMoved = false;
		}

        protected abstract void prepareRects(MouseEventArgs evt);

        protected Rectangle nodeBounds;
        protected Rectangle rect;
        protected Rectangle oldRect;
		protected IHandleLocator locator;
		protected INodeShape myNode;
		bool wasMoved;

		virtual protected void drawRect(Rectangle rect) {
			// The first call after a reset only sets wasMoved and draws nothing. On the first drag
			// this skips the erase of oldRect. If the mouse is released without dragging, this
			// also skips the erase on MouseUp.
			if(!wasMoved) {
				wasMoved = true;
				return;
			}
			// An empty outline, or one equal to the untouched node bounds, is never drawn.
			if(!rect.IsEmpty && rect != nodeBounds) {
				DrawingView.getViewGraphics().DrawXORRectangle(
					RESIZE_HANDLE_PEN, rect);
			}
		}

		#region ResizeHandle Members
		public bool SizeChanged {
			get { return Owner.DisplayBox != rect; }
		}

		public void setNewBounds() {
			Owner.Location = rect.Location;
			Owner.Size = rect.Size;
		}
		#endregion ResizeHandle Members
	} // class

	public class ResizeHandleKit {
		public static IList getHandles(INodeShape f) {
			IList handles = new ArrayList();
			// All eight handles use the same shape as both owner and bounds node, and they share
			// the static compass locators.
			handles.Add(new SEResizeHandle(f, RelativeLocator.SE));
			handles.Add(new SWResizeHandle(f, RelativeLocator.SW));
			handles.Add(new NEResizeHandle(f, RelativeLocator.NE));
			handles.Add(new NWResizeHandle(f, RelativeLocator.NW));
			handles.Add(new SResizeHandle(f, RelativeLocator.S));
			handles.Add(new NResizeHandle(f, RelativeLocator.N));
			handles.Add(new EResizeHandle(f, RelativeLocator.E));
			handles.Add(new WResizeHandle(f, RelativeLocator.W));

			return handles;
		}
	}
}
