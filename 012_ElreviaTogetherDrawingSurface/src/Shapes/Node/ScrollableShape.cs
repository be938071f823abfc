/*
 * Container node that shows an inner content shape through a vertical scrolling window. Children
 * belong in ContentContainer, the default container of the one ContainerNodeShape the constructor
 * adds. layout sizes the content to its preferred height, reserving 10 pixels of width for the
 * scroll handle when the content is taller than the box. Offset clamps the scroll position and
 * moves the content up by it. Paint callbacks placed around the children clip them to the box and
 * draw the handle afterwards.
 */
using System.Drawing;
using System.Collections;


namespace Elrevia.Together.DrawingSurface.Shapes.Node
{
	/// <summary>
	/// Description of ScrollableShape.
	/// </summary>
	public class ScrollableShape : ContainerNodeShape
	{
		public ScrollableShape() : base()
		{
		    this.Style = StyleFactory.Instance.createInnerNodeStyle();
			myContentShape = new ContainerNodeShape();
            myContentShape.Style = StyleFactory.Instance.createInnerNodeStyle();
            this.DefaultContainer.add(myContentShape);
			
			MinimumSize = Size.Empty;
		}

        private ContainerNodeShape myContentShape;
        
        public ILayoutableShapeContainer ContentContainer
        {
            get {
                return myContentShape.DefaultContainer;
            }
        }

        public bool IsContentEmpty
        {
            get { return ContentContainer.IsEmpty; }
        }

        private int myOffset;
        private ScrollHandle myScrollHandle;
        
        protected override void addSelfHandles(ArrayList handles)
        {
            if (myScrollHandle != null)
            {
                handles.Add(myScrollHandle);
            }
        }
		
		public override Size getMinimumSize(Size size) {
		    Size minSize = base.getMinimumSize (size);
		    // Minimum height is zero so the box can be shorter than its content, which is then
		    // scrolled.
		    minSize.Height = 0;
		    return minSize;
		}
        
        protected override void putChildren(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            // Both callbacks go on the same layer around the children. paintBeforeChildren saves
            // the clip and paintAfterChildren restores it, so they must stay in this order.
            ls.put(new Paint(paintBeforeChildren), getPaintLayer(parentLayer));
            base.putChildren(ls, g, parentLayer);
            ls.put(new Paint(paintAfterChildren), getPaintLayer(parentLayer));
        }

        private Rectangle myOldClip;
        
        private void paintBeforeChildren(IDrawingGraphics g)
        {
            myOldClip = g.GetClip();
            g.IntersectClip(DisplayBox);
        }
        
        private void paintAfterChildren(IDrawingGraphics g)
        {
            g.SetClip(myOldClip);
            if (myScrollHandle != null)
            {
                myScrollHandle.paint(g);
            }
        }
        
        /// <summary>
        /// Returns is scroll visible? (Scroll visible also when content too large for containing)
        /// </summary>
        public bool ScrollVisible
        {
            // Needs the flag from the last layout, non-empty content and the user setting.
            get { return scrollVisible && !IsContentEmpty && ShowScroll; }
        }

        private bool scrollVisible = false;
        
        private bool myShowScroll = false;
        /// <summary>
        /// User selected.
        /// </summary>
        public bool ShowScroll
        {
            get { return myShowScroll; }
            set { 
                myShowScroll = value;
                // Uses the overflow flag from the last layout, so the handle appears without a new
                // layout.
                updateScrollHandle(ScrollVisible);
                
            }
        }
        
        public override void layout()
        {
            bool oldNotify = this.EventsLocked;
            // Events are suppressed during layout and a single VIEW update is sent at the end.
            this.EventsLocked = true;
            scrollVisible = false;
            
            Size subSize = getSizeForContainer(DefaultContainer.Insets, Size);
            int height = ContentShape.getPreferredSize(subSize).Height;
            // Example: box height 100 with content preferring 150 narrows the content by 10 and
            // re-measures, because narrower text may grow taller. Content preferring 80 is
            // stretched to 100.
            if (Size.Height < height) {
                subSize.Width -= 10;
                
                height = (ContentShape.getPreferredSize(subSize)).Height;
                scrollVisible = true;
            } else if (Size.Height > height)
            {
                height = Size.Height;
            }
            updateScrollHandle(ScrollVisible);
            
            subSize.Height = height;
            ContentShape.Size = subSize;
            
            
            // Reassigning the stored offset clamps it against the new content height and
            // repositions the content.
            Offset = myOffset;
            ContentShape.layout();
            this.EventsLocked = oldNotify;
            updateEventCategory(EventCategory.VIEW);
        }
        
        private Size getSizeForContainer(Insets ins, Size size)
        {
            Insets insets = GeomFigure.correctInsets(ins, size, false);
            // The available size is the box size minus the insets after GeomFigure.correctInsets
            // adjusts them.
            return new Size(size.Width - insets.width, size.Height - insets.height);
        }
        
        public override Rectangle getVisibleBounds(ILayoutableShapeContainer container)
        {
            Rectangle bounds = base.getVisibleBounds(container);
            if (ScrollVisible)
            {
                // The 10 pixels reserved for the scroll handle are excluded from the visible area.
                bounds = new Rectangle(bounds.Location, 
                    new Size(bounds.Width - 10, bounds.Height));
            }
            return bounds;
        }
        public virtual int Offset
        {
            get {
                return myOffset;
            }
            set {
                int off = value;
                // With box height 100 and content 250 the offset stays in 0..150: 200 becomes 150
                // and -5 becomes 0. Content no taller than the box always gives 0.
                if (off < 0 || Size.Height >= ContentShape.Size.Height)
                {
                	off = 0;
                }
                else if (off > ContentShape.Size.Height - Size.Height)
                {
                	off = ContentShape.Size.Height - Size.Height;
                }
                myOffset = off;
                bool oldLocked = EventsLocked;
                EventsLocked = true;
                // The content's top is placed offset pixels above this shape's top.
                ContentShape.Location = new Point(ContentShape.Location.X, Location.Y - myOffset);
                EventsLocked = oldLocked;
                ShapeEventCategory = 4;
                changed();
            }
        }

        public void setMaxOffset()
        {
            // Scrolls to the bottom, or to 0 when the content fits.
            Offset = ContentShape.Size.Height - Size.Height;
        }

        public Rectangle ContentBox
        {
            get { return ContentShape.DisplayBox; }
        }

        public virtual void scrollToShape(IShape shape)
        {
            Rectangle shapeBox = shape.DisplayBox;
            Rectangle thisBox = DisplayBox;
            // The offset moves by the distance between the shape's center and the view's center.
            // Example: view at Y 0 height 100 (center 50), shape at Y 130 height 20 (center 140),
            // offset 0 gives 90, then clamped.
            Offset = shapeBox.Y + shapeBox.Height / 2 - thisBox.Y - thisBox.Height / 2 + myOffset;
        }

        protected ContainerNodeShape ContentShape
        {
            get { return this.myContentShape; }
        }
		
        private void updateScrollHandle(bool show)
        {
            if (show)
            {
                // A new handle is created on each call that shows it; hiding drops it, so
                // addSelfHandles and painting skip it.
                myScrollHandle = new ScrollHandle(this);
                myScrollHandle.Visible = true;
                myScrollHandle.Enabled = true;
            }
            else
            {
                myScrollHandle = null;
            }
            
        }
	}
}
