/*
 * A node shape that holds child shapes in one or more layoutable containers and makes them act as
 * part of itself. Each registered container raises add and remove events, and this shape then
 * subscribes to or unsubscribes from that child's changes. Child changes flow back in through
 * OnChildShapeChanged. Moves and layout-relevant changes become layout requests, and these travel
 * upward until a LayoutRoot shape re-lays itself out. Sizing, painting, hit objects, handles,
 * moves and traversal all walk ContainerList and then each container's Shapes.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;
namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
	public class ContainerNodeShape : NodeShape, IContainerShape
	{
		// Fields ===========================================================
		private IList myContainers;
		/// <summary>
		/// The default container; it is also an entry in ContainerList, so it takes part in every
		/// walk over that list.
		/// </summary>
		private ILayoutableShapeContainer myContainer;
		/// <summary>
		/// One delegate instance is kept so that the -= in containerChanged removes exactly the
		/// handler that += added.
		/// </summary>
		private ShapeChangeHandler shapeChangeHandler;
		private bool myLayoutRoot;

		// constructors =====================================================
		public ContainerNodeShape()
			: this(true)
		{
		}

		public ContainerNodeShape(bool createFigure)
			: base(createFigure)
		{
			this.shapeChangeHandler = new ShapeChangeHandler(this.OnChildShapeChanged);
		}
		public ContainerNodeShape(ILayoutableShapeContainer container) : this(true)
		{
			this.DefaultContainer = container;
		}

		/// <summary>
		/// The getter creates a stack-layout container on first use through the setter, so it is
		/// registered and subscribed like any other. The setter unregisters the previous one first.
		/// A null value leaves the field null, so the next get creates a fresh default.
		/// </summary>
		public virtual ILayoutableShapeContainer DefaultContainer
		{
			get
			{
				if (this.myContainer == null)
				{
					this.DefaultContainer = new SimpleLayoutableShapeContainer(this, new StackLayout(), LCFlags.None);
				}
				return this.myContainer;
			}
			set
			{
				if (this.myContainer != null)
				{
					this.removeShapeContainer(this.myContainer);
				}

				this.myContainer = value;
				this.addShapeContainer(value);
			}
		}

		/// <summary>
		/// This shape subscribes to a child's changes when the child is added and unsubscribes when
		/// it is removed. Change category ADD marks an added shape and REMOVE a removed one.
		/// </summary>
		private void containerChanged(ContainerEventType type, IShapeContainer container, IShape shape)
		{
			switch (type)
			{
				case ContainerEventType.SHAPE_ADDED:
					shape.ShapeChanged += this.shapeChangeHandler;
					this.changed(EventCategory.ADD);
					break;
				case ContainerEventType.SHAPE_REMOVED:
					shape.ShapeChanged -= this.shapeChangeHandler;
					this.changed(EventCategory.REMOVE);
					break;
			}
		}


		// get set methods ==================================================
		protected IList ContainerList
		{
			// The list is created lazily with capacity 1, since most shapes have just the default
			// container.
			get
			{
				if (this.myContainers == null)
				{
					this.myContainers = new ArrayList(1);
				}
				return this.myContainers;
			}
		}

		public void addShapeContainer(ILayoutableShapeContainer lsc)
		{
			if (lsc != null)
			{
				this.ContainerList.Add(lsc);
				lsc.ContainerChanged += new ContainerEventHandler(this.containerChanged);
			}
		}

		public void removeShapeContainer(ILayoutableShapeContainer lsc)
		{
			if (lsc == null)
            {
				return;
            }
			this.ContainerList.Remove(lsc);
			// A new delegate over the same target and method compares equal, so this removes the
			// handler added in addShapeContainer.
			lsc.ContainerChanged -= new ContainerEventHandler(this.containerChanged);
		}

		public virtual bool IsEmpty
		{
			get
			{
				return this.ShapeCount == 0;
			}
		}


		/// <summary>
		/// The total across all containers, recomputed on each call; IsEmpty and the early exits in
		/// moves, handles and traversal depend on it.
		/// </summary>
		public virtual int ShapeCount
		{
			get
			{
				int shapeCount = 0;
				foreach (ILayoutableShapeContainer lc in this.ContainerList)
				{
					shapeCount += lc.ShapeCount;
				}
				return shapeCount;
			}
		}

		/// <summary>
		/// Events are locked so that each child's move does not report back into this shape
		/// part-way through. The previous lock state is restored rather than cleared, so nested
		/// locking still holds.
		/// </summary>
		protected virtual void childrenMoveBy(Point offset)
		{
			if (offset.IsEmpty || this.IsEmpty)
			{
				return;
			}
			bool lockd = this.EventsLocked;
			this.EventsLocked = true;
			foreach (ILayoutableShapeContainer lc in this.ContainerList)
			{
				foreach (IShape s in lc.Shapes)
				{
					s.moveBy(offset);
				}
			}
			this.EventsLocked = lockd;
		}

		/// <summary>
		/// Called by NodeShape's Location setter with the difference between the new and old
		/// location. For example, a move from (10,10) to (15,30) moves every child by (5,20), so
		/// the children keep their positions relative to this shape.
		/// </summary>
		protected override void afterMove(Point offset)
		{
			this.childrenMoveBy(offset);
			this.resetSubshapeEventCategory();
		}

		public virtual Rectangle getVisibleBounds(ILayoutableShapeContainer container)
		{
			if (!this.Visible)
            {
				return Rectangle.Empty;
            }
			Rectangle rect = this.DisplayBox;
			// Rectangle.Intersect leaves an empty rectangle when the display box and the container
			// bounds do not overlap.
			rect.Intersect(container.getBounds());
			return rect;
		}

		/// <summary>
		/// For each container laid out inside the owner, the figure's insets are taken off the
		/// offered size (an empty size means no constraint). The container's minimum layout is then
		/// measured and the insets are added back, corrected for that layout size. Each dimension
		/// takes the largest result. For example, a layout minimum of 40x20 with insets of 10x6
		/// gives 50x26; a second container at 30x40 raises the result to 50x40. The figure's own
		/// minimum, from the base class, is a floor.
		/// </summary>
		public override Size getMinimumSize(Size size)
		{
			Size minSize = Size.Empty;
			foreach (ILayoutableShapeContainer lc in this.ContainerList)
			{
				if (!lc[LCFlags.LayoutOutsideOwner])
				{
					Insets insets = this.GeomFigure.correctInsets(lc.Insets, size, false);
					Size newSize = size;
					if (!size.IsEmpty)
					{
						newSize.Width -= insets.width;
						newSize.Height -= insets.height;
					}
					Size layoutSize = lc.getMinimumLayoutSize(newSize);
					insets = this.GeomFigure.correctInsets(lc.Insets, layoutSize, true);
					layoutSize.Width += insets.width;
					layoutSize.Height += insets.height;
					if (layoutSize.Width > minSize.Width)
					{
						minSize.Width = layoutSize.Width;
					}
					if (layoutSize.Height > minSize.Height)
					{
						minSize.Height = layoutSize.Height;
					}
				}
			}
			Size figureSize = base.getMinimumSize(size);
			if (minSize.Width < figureSize.Width)
			{
				minSize.Width = figureSize.Width;
			}
			if (minSize.Height < figureSize.Height)
			{
				minSize.Height = figureSize.Height;
			}
			return minSize;
		}

		public override Size getMaximumSize(Size size)
		{
			// The container measure is reached only when the base reports an empty maximum.
			// NodeShape returns fixed limits until a maximum is set, and then returns the stored
			// value.
			Size maxSize = base.getMaximumSize(size);
			//	if there is a maximum size, then we return it
			if (!maxSize.IsEmpty)
			{
				return maxSize;
			}
			maxSize = Size.Empty;
			foreach (ILayoutableShapeContainer lc in this.ContainerList)
			{
				if (!lc[LCFlags.LayoutOutsideOwner])
				{
					Insets insets = this.GeomFigure.correctInsets(lc.Insets, size, false);
					Size newSize = size;
					if (!size.IsEmpty)
					{
						newSize.Width -= insets.width;
						newSize.Height -= insets.height;
					}
					Size layoutSize = lc.getMaximumLayoutSize(newSize);
					insets = this.GeomFigure.correctInsets(lc.Insets, layoutSize, true);
					layoutSize.Width += insets.width;
					layoutSize.Height += insets.height;
					if (layoutSize.Width > maxSize.Width)
					{
						maxSize.Width = layoutSize.Width;
					}
					if (layoutSize.Height > maxSize.Height)
					{
						maxSize.Height = layoutSize.Height;
					}
				}
			}
			return maxSize;
		}
		/// <summary>
		/// This uses the same inset arithmetic as getMinimumSize. It starts from the base result,
		/// which is empty in NodeShape, so the largest container preferred size usually decides.
		/// </summary>
		protected override Size getOptimizedPreferredSize(Size size)
		{
			Size prefSize = base.getOptimizedPreferredSize(size);

			foreach (ILayoutableShapeContainer lc in this.ContainerList)
			{
				if (!lc[LCFlags.LayoutOutsideOwner])
				{
					Insets insets = this.GeomFigure.correctInsets(lc.Insets, size, false);
					Size newSize = size;
					if (!size.IsEmpty)
					{
						newSize.Width -= insets.width;
						newSize.Height -= insets.height;
					}
					Size layoutSize = lc.getPreferredLayoutSize(newSize);
					insets = this.GeomFigure.correctInsets(lc.Insets, layoutSize, true);
					layoutSize.Width += insets.width;
					layoutSize.Height += insets.height;
					if (layoutSize.Width > prefSize.Width)
					{
						prefSize.Width = layoutSize.Width;
					}
					if (layoutSize.Height > prefSize.Height)
					{
						prefSize.Height = layoutSize.Height;
					}
				}
			}
			return prefSize;
		}

		/// <summary>
		/// Sealed, so subclasses add their own handles through addSelfHandles instead. This keeps
		/// the child handles collected after the shape's own.
		/// </summary>
		public sealed override void addHandles(ArrayList handles)
		{
			this.collectHandles(handles);
		}

		protected void collectHandles(ArrayList handles)
		{
			this.addSelfHandles(handles);
			if (!this.IsEmpty)
			{

				foreach (ILayoutableShapeContainer lc in this.ContainerList)
				{
					foreach (IShape s in lc.Shapes)
					{
						// Hidden children and children that are handle containers add no handles
						// here.
						if (s.Visible && !s.IsHandleContainer)
						{
							s.addHandles(handles);
						}
					}
				}
			}
		}

		protected virtual void addSelfHandles(ArrayList handles)
		{

		}

		protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
		{
			ArrayList addList = new ArrayList();
			addList.AddRange(base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside));
			switch (visibleRequest)
			{
				case VisibleRequest.Paint:
				case VisibleRequest.MousePointer:
					if (scanChildShapes)
					{
						foreach (ILayoutableShapeContainer lc in this.ContainerList)
						{
							// With onlyOutside, only containers flagged ObjectsOutsideOwner
							// contribute, so children that stay inside the owner's bounds are
							// skipped.
							if (!onlyOutside || (onlyOutside && lc[LCFlags.ObjectsOutsideOwner]))
							{
								foreach (IShape s in lc.Shapes)
								{
									if (s.Visible)
									{
										addList.Add(s);
									}
								}
							}
						}
					}
					break;
			}
			return addList;
		}

		public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			this.putShadow(ls, g, parentLayer);
			this.putBackground(ls, g, parentLayer);
			this.putBorder(ls, g, parentLayer);
			// Children are painted after the border and before decorators and highlight, so
			// decorators and highlight lie over the children.
			this.putChildren(ls, g, parentLayer);
			this.putDecorators(ls, g, parentLayer);
			this.putHighlight(ls, g, parentLayer);
		}

		protected virtual void putChildren(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			foreach (ILayoutableShapeContainer lc in this.ContainerList)
			{
				foreach (IShape child in lc.Shapes)
				{
					if (this.IsChildShapeViewable(lc, child, g))
					{
						child.putPaint(ls, g, this.getPaintLayer(parentLayer));
					}
				}
			}
		}

		protected virtual bool IsChildShapeViewable(ILayoutableShapeContainer lc, IShape shape)
		{
			// Children with zero width or height are not painted even when they are visible.
			return shape.Visible && shape.Width > 0 && shape.Height > 0;
		}

		/// <summary>
		/// The graphics-aware overload lets subclasses take the drawing context into account; by
		/// default it ignores it.
		/// </summary>
		protected virtual bool IsChildShapeViewable(ILayoutableShapeContainer lc, IShape shape, IDrawingGraphics g)
		{
			return this.IsChildShapeViewable(lc, shape);
		}


		public virtual void layout()
		{
			this.willChange();
			this.doLayout();
			// The base changed() is called here, not this class's override, so finishing a layout
			// does not run the layout check again.
			base.changed();
		}

		/// <summary>
		/// Events stay locked for the whole pass. A root first sizes itself to its preferred size,
		/// which is measured from the children, and then each container arranges its shapes. Nested
		/// container shapes that are not roots then lay out recursively; roots are skipped because
		/// they handle their own layout. The number passed to updateEventCategory is used as given.
		/// </summary>
		protected virtual void doLayout()
		{
			bool lockd = this.EventsLocked;
			this.EventsLocked = true;
			if (this.LayoutRoot)
			{
				this.setToPreferredSize();
			}

			foreach (ILayoutableShapeContainer lc in this.ContainerList)
			{
				lc.layout();
				if (lc.ShapeCount > 0)
				{
					foreach (IShape s in lc.Shapes)
					{
						IContainerShape cs = s as IContainerShape;
						if (cs != null && !cs.LayoutRoot)
						{
							cs.layout();
						}
					}
				}
			}

			this.EventsLocked = lockd;
			this.updateEventCategory(4352);
		}

        public bool LayoutRoot
        {
            get
            {
                return this.myLayoutRoot;
            }
            set
            {
                this.myLayoutRoot = value;
            }
        }

		/// <summary>
		/// Nothing happens while events are locked. A layout root re-lays itself out when a child
		/// has asked for layout (LAYOUT_REQUEST) or its own change needs it. A non-root shape instead
		/// marks LAYOUT_REQUEST so the request passes on to its parent.
		/// </summary>
		public override void changed()
		{
			if (this.EventsLocked)
			{
				return;
			}

			// The child-side flag is read before the branch, because a root consumes it through
			// doLayout while a non-root copies it into its own category.
			bool subChildLayout = this.checkCategory(this.SubShapeEventCategory, EventCategory.LAYOUT_REQUEST);
			if (this.LayoutRoot)
			{
				bool childLayout = this.checkForLayoutDemand(this.ShapeEventCategory);
				if (subChildLayout || childLayout)
				{
					this.doLayout();
				}
			}
			else if (subChildLayout)
			{
				this.ShapeEventCategory |= EventCategory.LAYOUT_REQUEST;
			}
			base.changed();
		}

		public override void traverse(IShapeOperator oper, IShape parent, bool checkTraversable)
		{
			base.traverse(oper, parent, checkTraversable);
			if (this.ShapeCount > 0)
			{
				foreach (ILayoutableShapeContainer lc in this.ContainerList)
				{
					foreach (IShape s in lc.Shapes)
					{
						if (!checkTraversable || (checkTraversable && s.IsTraversable))
						{
							s.traverse(oper, this, checkTraversable);
						}
					}
				}
			}
		}

		/// <summary>
		/// Dispatches each event type to an overridable handler; other types are ignored.
		/// </summary>
		private void OnChildShapeChanged(ShapeEventType type, IShape shape, int category)
		{
			switch (type)
			{
				case ShapeEventType.WILL_CHANGE:
					this.onChildShapeWillChange(shape, category);
					break;
				case ShapeEventType.CHANGED:
					this.onChildShapeChanged(shape, category);
					break;
				case ShapeEventType.SUB_CHANGED:
					this.onSubShapeChanged(shape, category);
					break;
			}
		}
		/// <summary>
		/// For example, a child that only moves reports LOCATION; this shape then records
		/// LAYOUT_REQUEST, so the nearest layout root re-lays out around the new position.
		/// </summary>
		protected virtual void onChildShapeChanged(IShape shape, int category)
		{
			int subCategory = category;
			// A child's move (LOCATION), or a change that needs layout, is promoted to
			// LAYOUT_REQUEST for this container.
			if (this.checkForLayoutDemand(category) || this.checkCategory(category, EventCategory.LOCATION))
			{
				subCategory = EventCategory.LAYOUT_REQUEST;
			}

			this.onSubShapeChanged(shape, subCategory);
		}

		protected virtual void onChildShapeWillChange(IShape shape, int category)
		{
			this.fireShapeWillChange(shape, category);
		}

		/// <summary>
		/// The category is recorded first, so that changed() and later handling can see it. A
		/// layout root acts on a layout request at once. Anything else is passed to listeners with
		/// this shape as the source, which lets requests bubble up through non-root parents.
		/// </summary>
		protected virtual void onSubShapeChanged(IShape shape, int category)
		{
			this.updateSubShapeEventCategory(category);
			if (this.LayoutRoot && this.checkCategory(category, EventCategory.LAYOUT_REQUEST))
			{
				this.changed();
			}
			else
			{
				this.fireSubShapeChanged(this, category);
			}
		}

		protected virtual bool checkForLayoutDemand(int category)
		{
			// Tests the category against a fixed mask; subclasses can override this to widen or
			// narrow what triggers layout.
			return this.checkCategory(category, 250);
		}
	}
}
