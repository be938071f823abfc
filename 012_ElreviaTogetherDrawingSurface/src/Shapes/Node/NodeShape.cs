/*
 * A basic diagram node with a location, a size and an owned geometric figure that does the
 * drawing, hit regions, insets and connection points. Size and location changes go through
 * willChange and changed with a category. Size is clamped by correctSize between the minimum and
 * maximum from getMinimumSize and getMaximumSize, so subclasses change clamping by overriding
 * those. Painting does not draw at once: each part is put into a layer set as a Paint delegate to
 * run later. The nested visible objects report the extra areas used by shadow, decorators and
 * highlight.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;

namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
	public class NodeShape : Shape, INodeShape
	{
		private bool myTransparent;
		/// <summary>
		/// These flags record whether a minimum, maximum or preferred size was set explicitly;
		/// getMaximumSize uses the maximum flag to tell "no limit set" from a stored value.
		/// </summary>
		private bool minimumSet;
		private bool maximumSet;
		private bool preferredSet;
		private bool userLocation;
		private AbstractFigure myGeomFigure;
		private Size myMinimumSize = Size.Empty;
		private Size myPreferredSize = Size.Empty;
		private Size myMaximumSize = Size.Empty;
		private Size mySize = Size.Empty;
		private Point myLocation = Point.Empty;
		public NodeShape()
			: this(true)
		{
		}

		/// <summary>
		/// With createFigure false no figure exists. Members such as GeomFigure painting,
		/// getVisibleRegionSelf and getConnectionPoint use the figure, so a subclass has to assign
		/// GeomFigure before they run.
		/// </summary>
		public NodeShape(bool createFigure)
		{
			if (createFigure)
			{
				this.GeomFigure = new RectangleFigure();
			}
		}

		public override void Dispose()
		{
			if (this.myGeomFigure != null)
			{
				this.myGeomFigure.Dispose();
			}
			this.myGeomFigure = null;
			base.Dispose();
		}

		/// <summary>
		/// Only paint requests add objects: a shadow object when the style asks for a drop shadow,
		/// one object per decorator marked visible, and always a highlight object. The scan flags
		/// do not matter at this level.
		/// </summary>
		protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
		{
			ArrayList childObjects = new ArrayList();

			switch (visibleRequest)
			{
				case VisibleRequest.Paint:
					if (this.Style.NeedDropShadow)
					{
						childObjects.Add(new ShadowVisibleObject(this));
					}

					if (this.Decorators != null)
					{
						IDictionaryEnumerator enumerator = this.Decorators.GetEnumerator();
						while (enumerator.MoveNext())
						{
							bool visible = (bool)enumerator.Value;
							if (visible)
							{
								childObjects.Add(new DecoratorVisibleObject(enumerator.Key as IShapeDecorator, this));
							}
						}
					}

					childObjects.Add(new HighlightVisibleObject(this));
					break;
			}

			return childObjects;
		}

		protected override Rectangle getVisibleRectSelf(VisibleRequest visibleRequest)
		{
			switch (visibleRequest)
			{
				case VisibleRequest.Paint:
					break;
				case VisibleRequest.MousePointer:
					break;
			}

			// Every request kind gets the display box.
			return this.DisplayBox;
		}

		/// <summary>
		/// An empty size, or a figure path with no points, gives an empty region instead of a
		/// region built from the path.
		/// </summary>
		protected override Region getVisibleRegionSelf(VisibleRequest visibleRequest)
		{
			if (this.Size.IsEmpty)
			{
				Region region = new Region();
				region.MakeEmpty();
				return region;
			}

			GraphicsPath path = this.GeomFigure.getGraphicsPathClone();
			if (path.PointCount > 0)
			{
				return new Region(path);
			}
			else
			{
				Region region = new Region();
				region.MakeEmpty();
				return region;
			}
		}

		protected override bool containsPointSelf(int x, int y, VisibleRequest visibleRequest)
		{
			Rectangle rect = this.getVisibleRectSelf(visibleRequest);
			// A one-pixel margin is added on each side. For a box at (10,10) sized 20x20, x values
			// from 9 through 30 count as hits, since Rectangle.Contains excludes the right and
			// bottom edges.
			rect.Inflate(1, 1);
			return rect.Contains(x, y);
		}
		public override System.Drawing.Size Size
		{
			get
			{
				return this.mySize;
			}
			set
			{
				// The equality test uses the requested value before clamping. An unchanged request
				// fires no events.
				if (this.mySize.Equals(value))
				{
					return;
				}

				this.willChange();

				this.mySize = this.correctSize(value);
				this.changed(EventCategory.SIZE);
			}
		}

		public override System.Drawing.Point Location
		{
			get
			{
				return this.myLocation;
			}
			set
			{
				if (this.myLocation.Equals(value))
				{
					return;
				}

				Point oldLocation = this.myLocation;
				this.willChange();
				this.myLocation = value;
				// The offset is worked out before changed(LOCATION) fires, so afterMove (which
				// moves children in containers) runs while the change is still open.
				this.afterMove(new Point(this.myLocation.X - oldLocation.X, this.myLocation.Y - oldLocation.Y));
				this.changed(EventCategory.LOCATION);
			}
		}

		/// <summary>
		/// Sealed and routed through Location, so every move runs afterMove and the change events.
		/// An empty offset does nothing.
		/// </summary>
		public sealed override void moveBy(Point offset)
		{
			if (!offset.IsEmpty)
			{
				Point point = this.Location;
				point.Offset(offset.X, offset.Y);
				this.Location = point;
			}
		}

		public override Rectangle DisplayBox
		{
			get
			{
				return new Rectangle(this.Location, this.Size);
			}
			set
			{
				// Events are locked while location and size are set, so that one changed() fires
				// for both instead of one per property. The earlier lock state is restored
				// afterwards.
				this.willChange();
				bool myPosting = this.EventsLocked;
				this.EventsLocked = true;
				this.Location = value.Location;
				this.Size = value.Size;
				this.EventsLocked = myPosting;
				this.changed();
			}
		}

		/// <summary>
		/// Returns the box that can be used to paint the background.
		/// </summary>
		/// <value>
		/// Rectangle of the background box.
		/// </value>
		public virtual Rectangle BackgroundBox
		{
			get
			{
				return this.DisplayBox;
			}
		}

		protected virtual void afterMove(Point offset)
		{
		}

		/// <summary>
		/// Returns the rectangle used for attaching a link.
		/// By default the display box.
		/// </summary>
		/// <value>
		/// The link attach rectangle.
		/// </value>
		public virtual Rectangle LinkAttachBox
		{
			get
			{
				return new Rectangle(this.Location, this.Size);
			}
		}

		/// <summary>
		/// The minimum is applied first and the maximum second, so the maximum wins if they
		/// conflict. For example, a minimum of 50x20 and a maximum of 100x80 turn a request of
		/// 30x90 into 50x80. An empty minimum or maximum skips that step.
		/// </summary>
		private Size correctSize(Size sizeToCorrect)
		{
			Size newSize = sizeToCorrect;

			Size sizeMin = this.getMinimumSize(sizeToCorrect);
			if (!sizeMin.IsEmpty)
			{
				if (newSize.Width < sizeMin.Width)
				{
					newSize.Width = sizeMin.Width;
				}

				if (newSize.Height < sizeMin.Height)
				{
					newSize.Height = sizeMin.Height;
				}
			}

			Size sizeMax = this.getMaximumSize(sizeToCorrect);
			if (!sizeMax.IsEmpty)
			{
				if (newSize.Width > sizeMax.Width)
				{
					newSize.Width = sizeMax.Width;
				}
				if (newSize.Height > sizeMax.Height)
				{
					newSize.Height = sizeMax.Height;
				}
			}

			return newSize;
		}

		public override bool UserSize
		{
			get
			{
				return base.UserSize;
			}
			set
			{
				base.UserSize = value;
			}
		}

		public override bool UserLocation
		{
			get
			{
				return this.userLocation;
			}
			set
			{
				this.userLocation = value;
			}
		}

		public virtual Size MinimumSize
		{
			get
			{
				Size minSize = Size.Empty;
				// With a user-set size, the current size is offered as the measuring hint; the
				// base implementation ignores the hint and returns the stored minimum.
				if (this.UserSize)
				{
					minSize = this.Size;
				}
				return this.getMinimumSize(minSize);
			}
			set
			{
				this.myMinimumSize = value;
				this.minimumSet = true;
				Size size = this.Size;
				// Setting a minimum does not resize the shape. It only signals SIZE when the
				// current size falls below the new minimum in some dimension.
				if (size.Width < this.myMinimumSize.Width || this.Size.Height < this.myMinimumSize.Height)
				{
					this.changed(EventCategory.SIZE);
				}
			}
		}

		public virtual Size getMinimumSize(Size size)
		{

			return this.myMinimumSize;
		}

		public Size MaximumSize
		{
			get
			{
				Size maxSize = Size.Empty;
				if (this.UserSize)
				{
					maxSize = this.Size;
				}
				return this.getMaximumSize(maxSize);
			}
			set
			{
				this.myMaximumSize = value;
				this.maximumSet = true;
				Size size = this.Size;
				if (size.Width > this.myMaximumSize.Width || this.Size.Height > this.myMaximumSize.Height)
				{
					this.changed(EventCategory.SIZE);
				}
			}
		}

        /// <summary>
        /// Until a maximum is set this returns the fixed limits from ViewConstants. After that it
        /// returns the stored value, even an empty one, and correctSize treats an empty value as no
        /// limit.
        /// </summary>
        public virtual Size getMaximumSize(Size size)
        {
            if (!this.maximumSet)
            {
                return new Size(ViewConstants.MAX_SIZE_W, ViewConstants.MAX_SIZE_H);
            }
            return this.myMaximumSize;
        }

		public virtual Size PreferredSize
		{
			get
			{
				Size size = Size.Empty;
				return this.getPreferredSize(size);
			}
			set
			{
				this.myPreferredSize = value;
				this.preferredSet = true;
				this.changed(EventCategory.SIZE);
			}
		}

		public virtual Size getPreferredSize(Size size)
		{
			return this.getPreferredSize(size, true);
		}

		/// <summary>
		/// A user-set size wins and is only clamped. Otherwise the measured size is raised in each
		/// dimension to the explicit preferred size. For example, a measure of 60x20 with a
		/// preferred size of 40x30 gives 60x30, which is then clamped if checkMinMax is set.
		/// </summary>
		protected virtual Size getPreferredSize(Size size, bool checkMinMax)
		{
			if (this.UserSize)
			{
				return this.correctSize(this.Size);
			}
			Size prefSize = this.getOptimizedPreferredSize(size);

			if (prefSize.Width < this.myPreferredSize.Width)
			{
				prefSize.Width = this.myPreferredSize.Width;
			}
			if (prefSize.Height < this.myPreferredSize.Height)
			{
				prefSize.Height = this.myPreferredSize.Height;
			}
			if (checkMinMax)
			{
				prefSize = this.correctSize(prefSize);
			}

			return prefSize;
		}

		protected virtual Size getOptimizedPreferredSize(Size size)
		{
			return Size.Empty;
		}

		/// <summary>
		/// Returns true only when the size actually changed. Assigning Size clamps the value again.
		/// </summary>
		public virtual bool setToPreferredSize()
		{
			Size prefSize = this.PreferredSize;
			if (!this.Size.Equals(prefSize))
			{
				this.Size = prefSize;
				return true;
			}
			return false;
		}


		/// <summary>
		/// Shadow, background, border, decorators and highlight are queued in that order on the
		/// same layer. The highlight goes one layer up so that it draws over the rest.
		/// </summary>
		public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			this.putShadow(ls, g, parentLayer);
			this.putBackground(ls, g, parentLayer);
			this.putBorder(ls, g, parentLayer);
			this.putDecorators(ls, g, parentLayer);
			this.putHighlight(ls, g, parentLayer);
		}

		protected virtual void putShadow(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			ls.put(new Paint(this.paintShadow), this.getPaintLayer(parentLayer));
		}

		protected virtual void paintShadow(IDrawingGraphics g)
		{
			if (this.Transparent)
			{
				return; // do not paint transparent objects
			}
			// No shadow is drawn when the shape is transparent, the style cannot or need not drop
			// a shadow, or the graphics mode asks for no shadows.
			if (!this.Style.CanDropShadow || !this.Style.NeedDropShadow)
			{
				return;  // do not paint the shadow if it has not to
			}

			if ((g.Mode & PaintMode.NO_SHADOWS) != 0)
			{
				return;
			}

			this.GeomFigure.paint(g, 1);
		}

		protected virtual void putBackground(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			ls.put(new Paint(this.paintBackground), this.getPaintLayer(parentLayer));
		}

		protected virtual void paintBackground(IDrawingGraphics g)
		{
			if (this.Transparent)
			{
				return;
			}

			this.GeomFigure.paint(g, 2);
		}
		protected virtual void putBorder(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			ls.put(new Paint(this.paintBorder), this.getPaintLayer(parentLayer));
		}

		protected virtual void paintBorder(IDrawingGraphics g)
		{
			if (!this.Style.NeedDrawBorder)
			{
				return; // do not paint the border if it not must
			}

			this.GeomFigure.paint(g, 3);
		}
		protected virtual void putDecorators(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			ls.put(new Paint(this.paintDecorators), this.getPaintLayer(parentLayer));
		}

		protected virtual void paintDecorators(IDrawingGraphics g)
		{
			if (this.Decorators == null)
			{
				return;
			}

			// Decorators maps each decorator to a boxed bool that marks it visible; only entries
			// set to true are painted.
			IDictionaryEnumerator enumerator = this.Decorators.GetEnumerator();
			while (enumerator.MoveNext())
			{
				bool visible = (bool)enumerator.Value;
				if (visible)
				{
					IShapeDecorator decorator = enumerator.Key as IShapeDecorator;
					decorator.paint(this, g);
				}
			}
		}
		protected virtual void putHighlight(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			ls.put(new Paint(this.paintHighlight), this.getPaintLayer(parentLayer) + 1);
		}

		private Rectangle getHighlightBounds()
		{
			Rectangle rect = this.DisplayBox;

			// For example, a border pen 1 wide and a highlight pen 2 wide give an extent of 5. A
			// box of (10,10,100,50) then becomes (5,5,110,60). Pen widths are truncated to whole
			// pixels.
			int extent = (int)this.GeomFigure.BorderPen.Width + 2 + (int)this.HighlightPen.Width;
			return new Rectangle(rect.X - extent, rect.Y - extent, rect.Width + 2 * extent, rect.Height + 2 * extent);
		}

		protected void paintHighlight(IDrawingGraphics g)
		{
			if (this.Highlighted)
			{
				this.GeomFigure.paintHighlightBorder(g, this.getHighlightBounds(), this.HighlightPen);
			}
		}


		public override Point getConnectionPoint(Point fromPoint)
		{
			// Links attach against LinkAttachBox, which subclasses can override to differ from the
			// display box.
			return this.myGeomFigure.getConnectionPoint(fromPoint, this.LinkAttachBox);
		}

		public AbstractFigure LayoutFigure
		{
			get
			{
				return this.GeomFigure;
			}
		}

		public virtual AbstractFigure GeomFigure
		{
			get
			{
				return this.myGeomFigure;
			}
			set
			{
				// Null, or a figure equal to the current one, is ignored. Otherwise the old figure
				// is disposed, the new one gets this shape as owner, and a BOUNDS change fires.
				if (value != null && !value.Equals(this.myGeomFigure))
				{
					if (this.myGeomFigure != null)
					{
						this.myGeomFigure.Dispose();
					}

					this.myGeomFigure = value;
					this.myGeomFigure.Owner = this;
					this.changed(EventCategory.BOUNDS);
				}
			}
		}

		public Insets correctInsets(Insets containerInsets)
		{
			// Insets are corrected against the current size, with the same false flag that the
			// sizing code uses when it subtracts insets.
			return this.GeomFigure.correctInsets(containerInsets, this.Size, false);
		}

		public virtual bool Transparent
		{
			get
			{
				return this.myTransparent;
			}
			set
			{
				this.myTransparent = value;
			}
		}

		protected bool PreferredSet
		{
			get
			{
				return this.preferredSet;
			}
		}

		protected bool MinimumSet
		{
			get
			{
				return this.minimumSet;
			}
		}

		protected bool MaximumSet
		{
			get
			{
				return this.maximumSet;
			}
		}
		// inner classes ====================================================
		class HighlightVisibleObject : DummyVisibleObject
		{
			private NodeShape myShape;
			public HighlightVisibleObject(NodeShape s)
			{
				this.myShape = s;
			}

			public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				Rectangle rect = this.myShape.getHighlightBounds();
				// The highlight area grows once more by the pen width. The example box's highlight
				// bounds of (5,5,110,60) become (3,3,114,64), which leaves room for the stroke.
				rect.Inflate((int)this.myShape.HighlightPen.Width, (int)this.myShape.HighlightPen.Width);
				return rect;
			}
		}

		class DecoratorVisibleObject : DummyVisibleObject
		{
			private IShapeDecorator myDecor;
			private NodeShape myShape;

			public DecoratorVisibleObject(IShapeDecorator d, NodeShape s)
			{
				this.myDecor = d;
				this.myShape = s;
			}
			public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				return this.myDecor.getBounds(this.myShape);
			}
		}

		class ShadowVisibleObject : DummyVisibleObject
		{
			NodeShape myShape;

			public ShadowVisibleObject(NodeShape s)
			{
				this.myShape = s;
			}
			public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				Rectangle rect = this.myShape.getVisibleRectSelf(visibleRequest);
				// The shadow area is the shape's own area shifted by ShadowDistance along both
				// axes.
				rect.Offset(this.myShape.Style.ShadowDistance, this.myShape.Style.ShadowDistance);
				return rect;
			}
			public override Region getVisibleRegion(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				Region region = this.myShape.getVisibleRegionSelf(visibleRequest);

				Matrix translateMatrix = new Matrix();
				translateMatrix.Translate(this.myShape.Style.ShadowDistance, this.myShape.Style.ShadowDistance);

				region.Transform(translateMatrix);
				return region;
			}
		}
	}
}
