/*
 * Serves as the abstract base for drawing-surface shapes, with subclasses supplying their own
 * geometry, hit test and child list through the abstract methods. Bounds, regions and hit tests
 * combine the shape's own result with the results of the child objects that subclasses return.
 * Changes are collected as OR-ed bit flags in an event category and reported through ShapeChanged
 * by changed(), which clears the flags. Events start locked, so nothing is raised until
 * EventsLocked is set to false. The attached style's StyleChanged event feeds back into changed()
 * with the STYLE category.
 */
using System;
using System.Drawing;
using System.Collections;

using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface.Shapes {
	


	public abstract class Shape : IShape
	{
		#region Public

		public const int INIT_LEVEL = 0;

// events

		public event ShapeChangeHandler ShapeChanged;
		public event ShapeDisposeHandler ShapeDisposed;

// IVisibleObject implementation

		public Rectangle getVisibleRect(VisibleRequest visibleRequest)
		{
			return getVisibleRect(visibleRequest, true);
		}

		/// <summary>
		/// Starts from the shape's own rectangle and folds in each child's full rectangle, passing
		/// scanChildShapes down so the whole subtree is covered.
		/// </summary>
		public Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
		{
			Rectangle rect = getVisibleRectSelf(visibleRequest);
			ICollection vos = getChildVisibleObjects(visibleRequest, scanChildShapes, true);
			if (vos != null) {
				foreach(IVisibleObject vo in vos) {
					rect = Geom.UnionRects(rect, vo.getVisibleRect(visibleRequest, scanChildShapes));
				}
			}
			return rect;
		}

		public Region getVisibleRegion(VisibleRequest visibleRequest)
		{
			return getVisibleRegion(visibleRequest, true);
		}

		/// <summary>
		/// The children's regions are unioned into the Region object returned by
		/// getVisibleRegionSelf, so that object is changed in place and returned.
		/// </summary>
		public Region getVisibleRegion(VisibleRequest visibleRequest, bool scanChildShapes)
		{
			Region region = getVisibleRegionSelf(visibleRequest);
			ICollection vos = getChildVisibleObjects(visibleRequest, scanChildShapes, true);
			if (vos != null) {
				foreach(IVisibleObject vo in vos) {
					region.Union(vo.getVisibleRegion(visibleRequest, scanChildShapes));
				}
			}
			return region;
		}

		public bool containsPoint(int x, int y, VisibleRequest visibleRequest)
		{
			return containsPoint(x, y, visibleRequest, true);
		}

		/// <summary>
		/// The shape's own area is tested first, so children are only queried on a miss. The first
		/// child that contains the point ends the search.
		/// </summary>
		public bool containsPoint(int x, int y, VisibleRequest visibleRequest, bool scanChildShapes)
		{
			if (containsPointSelf(x, y, visibleRequest)) return true;
			ICollection vos = getChildVisibleObjects(visibleRequest, scanChildShapes, true);
			if ((vos != null) && (vos.Count > 0))
				foreach(IVisibleObject vo in vos) {
					if (vo.containsPoint(x, y, visibleRequest, scanChildShapes)) return true;
				}
			return false;
		}

// IGeomObject implementation

		public abstract Size Size {get;set;}
		public abstract Point Location {get;set;}
		public abstract Rectangle DisplayBox {get;set;}

		/* 
		 * X
		 */
		public int X {
			get {
				return Location.X;
			}
			// Location is a Point struct, so the copy is edited and assigned back. For example, X
			// = 5 on location (3,4) assigns (5,4). An equal value skips the Location setter
			// entirely.
			set {
				Point pt = Location;
				if (pt.X != value) {
					pt.X = value;
					Location = pt;
				}
			}
		}

		/* 
		 * Y
		 */
		public int Y {
			get {
				return Location.Y;
			}
			set {
				Point pt = Location;
				if (pt.Y != value) {
					pt.Y = value;
					Location = pt;
				}
			}
		}

		/* 
		 * Width
		 */
		public int Width {
			get {
				return Size.Width;
			}
			// Works the same way as X, but on the Size struct.
			set {
				Size sz = Size;
				if (sz.Width != value) {
					sz.Width = value;
					Size = sz;
				}
			}
		}

		/* 
		 * Height
		 */
		public int Height {
			get {
				return Size.Height;
			}
			set {
				Size sz = Size;
				if (sz.Height != value) {
					sz.Height = value;
					Size = sz;
				}
			}
		}

		public abstract void moveBy(Point offset);

// IComparable interface


		public int CompareTo(Object obj)
		{
			return 0;
		}

// IShape implementation

		public virtual int Level { get {return 0;} }

		public virtual bool UserSize {
			get {
				return myUserSize;
			}
			set {
				// The request is silently ignored unless the shape is Resizable. A change raises
				// PROPERTY_CHANGED.
				if ((Resizable) && (myUserSize != value)) {
					myUserSize = value;
					changed(EventCategory.PROPERTY_CHANGED);
				}
			}
		}
		
		public virtual bool UserLocation {
			get {
				return myUserLocation;
			}
			set {
				// The request is ignored unless the shape is Movable.
				if ((Movable) && (myUserLocation != value)) {
					myUserLocation = value;
					changed(EventCategory.PROPERTY_CHANGED);
				}
			}
		}

		public virtual int getPaintLayer(int parentLayer)
		{
			// Layers are relative to the parent. For example, parent layer 10 with shift 2 gives
			// layer 12.
			return (parentLayer + PaintLayerShift);
		}

		public virtual int PaintLayerShift {
			get { return myLayerShift; }
			set { myLayerShift = value; }
		}

		public virtual void enableDecorator(IShapeDecorator decorator, bool enable)
		{
			// The table is created lazily and maps each decorator to its enable flag. Enabling or
			// disabling the same decorator again just overwrites its entry.
			if (Decorators == null)
				Decorators = new Hashtable(2, 1f);
			Decorators[decorator] = enable;
		}

		public System.Collections.ICollection getDecorators()
		{
			// Returns a copy of the keys, which covers disabled decorators too. It returns null,
			// not an empty list, when no decorator was ever registered.
			if (Decorators != null)
				return new System.Collections.ArrayList(Decorators.Keys);
			else
				return null;
		}

		public abstract void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer);

		public object Constraints {
			get { return myConstraints; }
			internal set { myConstraints = value; }
		}

		public bool EventsLocked {
			get { return myEventsLocked; }
			set { myEventsLocked = value; }
		}

		public virtual void changed()
		{
			fireShapeChanged();
		}

		/// <summary>
		/// The category is OR-ed into the pending flags before firing, so it is included in the
		/// next ShapeChanged.
		/// </summary>
		public virtual void changed(int eventCategory)
		{
			updateEventCategory(eventCategory);
			changed();
		}

		public virtual void willChange()
		{
			// Reports the categories pending at this moment, which may be 0, and does not clear
			// them.
			fireShapeWillChange(this, ShapeEventCategory);
		}

		public virtual void Dispose()
		{
			// The StyleChanged handler is unhooked before the style reference is dropped.
			if (myStyle != null)
				myStyle.StyleChanged -= new StyleChangedHandler(styleChanged);
			myStyle = null;
			// ShapeDisposed is raised even while EventsLocked is true.
			fireShapeDisposed();
		}

		/*
		 * handles
		 */
		public virtual void addHandles(ArrayList handles)
		{
		}

		public virtual bool IsHandleContainer {
			get { return false; }
		}

		protected virtual void putHandles(ICollection handles, ILayerSet ls, IDrawingGraphics g, int layer)
		{
			// Nothing is painted when the graphics mode has the NO_INNER_HANDLES bit set.
			// Otherwise each visible handle's paint method is queued on the given layer.
			if (((g.Mode & PaintMode.NO_INNER_HANDLES) == 0) && (handles != null))	// paint handles only if permitted
				foreach(IHandle h in handles)
					if (h.Visible)
						ls.put(new Paint(h.paint), layer);
		}


		public bool Highlighted {
			get { return myHighlighted; }
			set {
				if (myHighlighted != value) {
					// WILL_CHANGE is sent before the flag flips, and the VIEW change is sent after
					// OnHighlighted has run.
					willChange();
					myHighlighted = value; 
					OnHighlighted(myHighlighted);
					changed(EventCategory.VIEW);
				}
			}
		}

		protected virtual void OnHighlighted(bool highlighted) {}

		public virtual Pen HighlightPen {
			get {
				// Falls back to a 2-pixel pen that is shared by every shape with no pen of its
				// own.
				if (myHighlightPen == null)
					return myDefaultHighlightPen;
				else
					return myHighlightPen;
			}
			set { myHighlightPen = value; }
		}

		public virtual ShapeStyle Style {
			get {return myStyle;}
			set {
				// Removing a new delegate built from the same method detaches the earlier
				// subscription. A non-null style is expected, because its event is subscribed to
				// at once.
				if (myStyle != null)
					myStyle.StyleChanged -= new StyleChangedHandler(styleChanged);
				myStyle = value;
				myStyle.StyleChanged += new StyleChangedHandler(styleChanged);
				styleChanged();
			}
		}

		public virtual bool Visible {
			get { return myVisible; }
			set {
				if (value != myVisible) {
					myVisible = value;
					// The VISIBLE or INVISIBLE flag is chosen from the new value and then fired
					// through changed().
					if (myVisible) 
						updateEventCategory(EventCategory.VISIBLE);
					else
						updateEventCategory(EventCategory.INVISIBLE);
					changed();
				}
			}
		}

		public bool Movable {
			get { return myMovable; }
			set { myMovable = value; }
		}

		public bool Resizable {
			get { return myResizable; }
			set { myResizable = value; }
		}

		public bool Connectable {
			get { return myConnectable; }
			set { myConnectable = value; }
		}

		public void resetEventCategory()
		{
			ShapeEventCategory = 0;
		}

		public void resetSubshapeEventCategory()
		{
			SubShapeEventCategory = 0;
		}

		public virtual Point getConnectionPoint(Point fromPoint)
		{
			return fromPoint;
		}

		public virtual void traverse(IShapeOperator oper, IShape parent, bool checkTraversable)
		{
			// The base shape has no children, so only this shape is visited and checkTraversable
			// is not consulted.
			oper.execute(this, parent);
		}

		public virtual bool IsTraversable {
			get { return myTraversable; }
			set { myTraversable = value; }
		}

		#endregion // Public

		#region Protected

		protected void fireShapeChanged()
		{
			// The pending categories are copied and both counters are zeroed before handlers run.
			// A handler that triggers more changes therefore starts a fresh batch. While events
			// are locked, or when nothing is pending, the flags stay and keep accumulating.
			if ((ShapeChanged != null) && (! EventsLocked) && (ShapeEventCategory != 0)) {
				int category = ShapeEventCategory;
				ShapeEventCategory = 0;
				SubShapeEventCategory = 0;
				ShapeChanged(ShapeEventType.CHANGED, this, category);
			}
		}

		protected void fireShapeWillChange(IShape source, int category)
		{
			if ((ShapeChanged != null) && (! EventsLocked)) 
				ShapeChanged(ShapeEventType.WILL_CHANGE, source, category);
		}

		protected void fireSubShapeChanged(IShape source, int category)
		{
			// Only the pending sub-shape flags are cleared. The category passed in is what gets
			// reported.
			if ((ShapeChanged != null) && (! EventsLocked) && (SubShapeEventCategory != 0)) {
				SubShapeEventCategory = 0;
				ShapeChanged(ShapeEventType.SUB_CHANGED, source, category);
			}
		}

		protected void fireShapeDisposed()
		{
			if (ShapeDisposed != null)
				ShapeDisposed(this);
		}

		protected int ShapeEventCategory {
			get { return myEventCategory; }
			set { myEventCategory = value; }
		}

		protected int SubShapeEventCategory {
			get { return mySubShapeEventCategory; }
			set { mySubShapeEventCategory = value; }
		}

		public virtual void updateEventCategory(int category)
		{
			// Flags accumulate by OR. For example, STYLE then VIEW before a fire gives one event
			// carrying both bits.
			ShapeEventCategory |= category;
		}

		protected void updateSubShapeEventCategory(int category)
		{
			SubShapeEventCategory |= category;
		}

		protected bool checkCategory(int category, int categories)
		{
			// True when any bit is shared. For example, 6 & 4 = 4, which gives true.
			return ((category & categories) > 0);
		}

		protected virtual void styleChanged()
		{
			changed(EventCategory.STYLE);
		}

		#endregion // Protected

		#region Private Abstracts

		protected abstract Rectangle getVisibleRectSelf(VisibleRequest visibleRequest);

		protected abstract Region getVisibleRegionSelf(VisibleRequest visibleRequest);

		protected abstract bool containsPointSelf(int x, int y, VisibleRequest visibleRequest);

		protected abstract ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, 
			bool onlyOutside);

		#endregion // Private Abstracts

		#region Protected Data

		protected Hashtable Decorators {
			get { return myDecorators; }
			set { myDecorators = value; }
		}

		#endregion // Protected Data

		#region Private

		/// <summary>
		/// Starts locked, so a new shape raises no change events until it is unlocked.
		/// </summary>
		private bool myEventsLocked = true;

		private Pen myHighlightPen;
		private ShapeStyle myStyle;
		private bool myMovable;
		private bool myResizable;
		private bool myConnectable;
		private bool myUserSize;
		private bool myUserLocation;

		/// <summary>
		/// Pending flags for this shape's own changes, cleared on each fire.
		/// </summary>
		private int myEventCategory;			// this shape
		/// <summary>
		/// Pending flags for changes reported from sub-shapes.
		/// </summary>
		private int mySubShapeEventCategory;

		private Hashtable myDecorators;
		private object myConstraints;

		protected Shape()
		{
		}

		private static int HIGHLIGHT_PEN_WIDTH = 2;
		private static Pen myDefaultHighlightPen = new Pen(Color.FromArgb(0, 61, 170), HIGHLIGHT_PEN_WIDTH);

		private bool myVisible = true;

		private bool myTraversable = true;

		private bool myHighlighted;
		private int myLayerShift;

		/// <summary>
		/// Shared, read-only reference to an empty list. Adding to it would affect every user.
		/// </summary>
		protected static readonly IList    EMPTY_COLLECTION   = new ArrayList(0);

		#endregion // Private

		#region Inner Classes

		/// <summary>
		/// Has zero size at the origin and ignores all setters and moves.
		/// </summary>
		protected class DummyVisibleObject : IVisibleObject {

// IVisibleObject implementation

			public virtual Rectangle getVisibleRect(VisibleRequest visibleRequest)
			{
				return getVisibleRect(visibleRequest, true);
			}

			public virtual Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				return Rectangle.Empty;
			}

			public virtual Region getVisibleRegion(VisibleRequest visibleRequest)
			{
				return getVisibleRegion(visibleRequest, true);
			}

			public virtual Region getVisibleRegion(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				return new Region(getVisibleRect(visibleRequest, scanChildShapes));
			}

			public virtual bool containsPoint(int x, int y, VisibleRequest visibleRequest)
			{
				return containsPoint(x, y, visibleRequest, true);
			}

			public virtual bool containsPoint(int x, int y, VisibleRequest visibleRequest, bool scanChildShapes)
			{
				// The rectangle is empty with width and height of 0, so Contains is false for
				// every point.
				return getVisibleRect(visibleRequest, scanChildShapes).Contains(x, y);
			}

// IGeomObject implementation

			public virtual Rectangle DisplayBox {
				get {return Rectangle.Empty;}
				set {}
			}

			public virtual Size Size {
				get {return Size.Empty;}
				set {}
			}

			public virtual Point Location {
				get {return Point.Empty;}
				set {}
			}

			public virtual int X {
				get {return 0;}
				set {}
			}

			public virtual int Y {
				get {return 0;}
				set {}
			}

			public virtual int Width {
				get {return 0;}
				set {}
			}

			public virtual int Height {
				get {return 0;}
				set {}
			}

			public virtual void moveBy(Point offset)
			{
			}
		}

		#endregion // Inner Classes
	}
}
