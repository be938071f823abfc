/*
 * Supplies the layout, painting and view-mapping pieces used by interaction diagrams. ISLayout
 * measures and places activation bars inside a container, measuring each bar with a GetSize
 * callback that returns either its minimum or its preferred size. The message decoration classes
 * work out their geometry from the two endpoints before they draw, and MessageSTShape picks one of
 * them by a synchronization string and draws it on a short fixed-length line. The link viewmaps
 * choose which shape to create and build their satellite lists lazily in static fields. The object
 * viewmaps create node shapes and pass child additions and removals on to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DiagramInteraction.Layout;
using Elrevia.Together.DiagramInteraction.Shapes;
using Elrevia.Together.DiagramInteraction.Shapes.MessageDecorations;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Layout
{
    /// <summary>
    /// Measuring callback: it receives the child shape and a size hint and returns the size that
    /// getLayoutSize should count for that child.
    /// </summary>
    public delegate Size GetSize(NodeShape shape, Size size);
}

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    /// <summary>
    /// Lays out ActivationShape children. Only their X position and width are changed; each keeps
    /// its own Y position and height.
    /// </summary>
    public class ISLayout : IShapeLayout
    {
        #region Instance level fields

        /// <summary>
        /// True for an object lifeline, where bars sit near the centre of the container; false for
        /// an environment, where bars sit 5 pixels from the left edge.
        /// </summary>
        private bool myForObject = true;
        /// <summary>
        /// Extra horizontal shift, in pixels, added to the X position of any bar whose Branched
        /// flag is set.
        /// </summary>
        private int branchOffset = 25;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Defaults to object mode, so bars are centred.
        /// </summary>
        public ISLayout() : this(true)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Always reports a fixed layout policy, whatever the children are.
        /// </summary>
        public bool FixedLayoutPolicy
        {
            get { return true; }
        }

        #endregion

        #region Instance level methods

        /// <summary>
        /// The forObject flag is fixed for the life of the layout and controls both measuring and
        /// placement through getXPosition.
        /// </summary>
        public ISLayout(bool forObject)
        {
            myForObject = forObject;
        }

        public Size getMinimumLayoutSize(IShapeCollection container, Size size)
        {
            return getLayoutSize(container, size,
                delegate(NodeShape shape, Size sz) { return shape.getMinimumSize(sz); }
            );
        }

        /// <summary>
        /// Returns a constant 19000 by 19000 and ignores the container and the size hint.
        /// </summary>
        public Size getMaximumLayoutSize(IShapeCollection container, Size size)
        {
            return new Size(19000, 19000);
        }

        public Size getPreferredLayoutSize(IShapeCollection container, Size size)
        {
            return getLayoutSize(container, size,
                delegate(NodeShape shape, Size sz) { return shape.getPreferredSize(sz); }
            );
        }

        /// <summary>
        /// Starts the width at the given width and only ever widens it. The height is the sum of
        /// the child heights plus a 20-pixel gap. An empty container gives Size.Empty. The foreach
        /// casts every child to ActivationShape, so the container must hold only activation bars.
        /// </summary>
        private Size getLayoutSize(IShapeCollection container, Size size, GetSize getSize)
        {
            if (container.IsEmpty) return Size.Empty;

            Size parentSize = size;

            int maxWidth = size.Width; // Max computed width of children
            int sumTotalHeight = 0; // Add height of all children

            foreach (ActivationShape activation in container.Shapes)
            {
                // Null entries are skipped and add neither width nor height.
                if (activation == null) continue;

                // A bar is measured from its own size: given the container's, a nested bar would
                // take the lifeline's width and widen it on every pass.
                Size shapeSize = getSize(activation, activation.Size);

                if (myForObject)
                {
                    // Keeps half of the width at least the child width minus 5. For example, with
                    // maxWidth 20 and a bar 16 wide, 10 < 11, so maxWidth becomes (16 - 5) * 2 + 5
                    // = 27.
                    if (maxWidth / 2f < shapeSize.Width - 5f)
                    {
                        maxWidth = (int) ((shapeSize.Width - 5f)*2 + 5);
                    }
                }
                else
                {
                    // this is not a object; it is a closed/open environment;
                    // these are the width calculations:
                    int xp = getXPosition(parentSize.Width, activation.Branched);
                    // The environment needs room for the offset plus the bar. With a parent width
                    // of 30 and a bar 30 wide, an unbranched bar (x 5) needs 35 and a branched bar
                    // (x 30) needs 60.
                    if (maxWidth < xp + shapeSize.Width)
                        maxWidth = xp + shapeSize.Width;
                }


                // Heights are added as if the bars were stacked, even though layout keeps each
                // bar's own Y.
                sumTotalHeight += shapeSize.Height;
            }

            // Add a space after the bottom child.
            return new Size(maxWidth, sumTotalHeight + 20);
        }

        /// <summary>
        /// Gives the X offset from the container's left edge. In object mode it is (contentWidth -
        /// 10) / 2, truncated; in environment mode it is 5. branchOffset is added when the bar is
        /// branched. Example: a width of 50 gives 20, or 45 when branched. The cast truncates
        /// toward zero, so a width of 9 gives 0.
        /// </summary>
        private int getXPosition(int contentWidth, bool branched)
        {
            int x = 0;
            if (myForObject)
            {
                x = (int) ((contentWidth - 10)/2f);
            }
            else
            {
                x = 5;
            }
            if (!branched) return x;
            // branched
            return (x + branchOffset);
        }

        /// <summary>
        /// Places bars relative to the container's current bounds. Each bar takes its preferred
        /// width and the X from getXPosition, while its Y and height stay as they were. An empty
        /// container is left untouched.
        /// </summary>
        public void layout(IShapeCollection container)
        {
            if (container.IsEmpty) return;

            Rectangle parent = container.getBounds();

            Point parentLocation = parent.Location;
            Size parentSize = parent.Size;

            int w;
            int h;
            Point p;
            int xp;
            foreach (ActivationShape activation in container.Shapes)
            {
                if (activation == null) continue;

                // Width comes from PreferredSize but height from the current Size, so this pass
                // never resizes a bar vertically.
                Size shapeSize = activation.PreferredSize;
                w = shapeSize.Width;
                h = activation.Size.Height;
                p = activation.Location;
                xp = getXPosition(parentSize.Width, activation.Branched);
                activation.Location = new Point(parentLocation.X + xp, p.Y);
                activation.Size = new Size(w, h);
            }
        }

        #endregion
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes.MessageDecorations
{
    /// <summary>
    /// Half arrow: a single barb drawn from the tip at p1, with no opposite barb and no filled
    /// head.
    /// </summary>
    public class AsynchroDecor : ArrowDecor
    {
        private Point arrowEnd;

        public AsynchroDecor() : base(0.25, 14.0, 1.0)
        {
        }

        protected override void calcGeometry(Point p1, Point p2)
        {
            // Direction is the angle from p1 toward p2 with the Y axis flipped. For example, p2
            // straight to the right of p1 gives 0, and p2 straight below p1 gives -PI/2.
            Direction = Math.PI/2 - Math.Atan2(p2.X - p1.X, p1.Y - p2.Y);
            // The barb end lies OuterRadius from p1, turned by -Angle from Direction.
            arrowEnd = getPointRelative(p1, OuterRadius, Direction - Angle);
        }

        public override void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground)
        {
            // Geometry is recomputed on every paint, so the barb follows the endpoints of the
            // current call.
            calcGeometry(p1, p2);
            setColor(foreground);
            g.DrawLine(Pen, p1.X, p1.Y, arrowEnd.X, arrowEnd.Y);
        }
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes.MessageDecorations
{
    /// <summary>
    /// Inherits all geometry and drawing from ArrowDecor; only the constructor arguments set it
    /// apart.
    /// </summary>
    public class CallDecor : ArrowDecor
    {
        public CallDecor() : base(0.25, 14.0, 12.0)
        {
        }
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes.MessageDecorations
{
    /// <summary>
    /// The base arrow plus a small circle of radius 3, centred 20 pixels from p1 and turned by cA
    /// from Direction.
    /// </summary>
    public class NowaitDecor : ArrowDecor
    {
        private RectangleF circle;
        /// <summary>
        /// Angular offset of the circle centre, in radians, from the message direction.
        /// </summary>
        private double cA = System.Math.Atan(0.175);
        private const float radius = 3f;
        private const float distance = 20f;

        public NowaitDecor() : base(0.25, 14.0, 1.0)
        {
        }

        protected override void calcGeometry(Point p1, Point p2)
        {
            // The base step runs first, and the circle then uses Direction as it stands after that
            // step.
            base.calcGeometry(p1, p2);
            Point cp = getPointRelative(p1, distance, Direction + cA);
            circle = new RectangleF(cp.X - radius, cp.Y - radius, 2*radius, 2*radius);
        }

        public override void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground)
        {
            base.paint(g, p1, p2, foreground);
            // The circle is drawn from the rectangle stored by calcGeometry during this paint.
            g.DrawEllipse(Pen, circle);
        }

        /// <summary>
        /// Recomputes the circle the same way calcGeometry does, using Direction as it stands after
        /// base.getBounds, so the returned rectangle covers the circle as well as the arrow.
        /// </summary>
        public override Rectangle getBounds(Point p1, Point p2)
        {
            Rectangle baseBounds = base.getBounds(p1, p2);
            Point cp = getPointRelative(p1, distance, Direction + cA);
            circle = new RectangleF(cp.X - radius, cp.Y - radius, 2*radius, 2*radius);
            return Rectangle.Union(baseBounds, Rectangle.Round(circle));
        }
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes.MessageDecorations
{
    /// <summary>
    /// The base arrow plus two short crossing strokes placed just beyond OuterRadius from p1.
    /// </summary>
    public class SynchroDecor : ArrowDecor
    {
        private Point left1;
        private Point left2;
        private Point right1;
        private Point right2;
        /// <summary>
        /// cI and cO are radial distances added to OuterRadius; ciA and coA are angular offsets in
        /// radians on either side of Direction.
        /// </summary>
        private double cI = 3.0;
        private double cO = 8.0;
        private double ciA = 0.20;
        private double coA = 0.17;

        public SynchroDecor() : base(0.25, 14.0, 1.0)
        {
        }

        protected override void calcGeometry(Point p1, Point p2)
        {
            base.calcGeometry(p1, p2);
            // Inner points lie OuterRadius + 3 away and outer points OuterRadius + 8 away. The
            // left points are turned one way from Direction and the right points the other way.
            left1 = getPointRelative(p1, OuterRadius + cI, Direction - ciA);
            left2 = getPointRelative(p1, OuterRadius + cO, Direction - coA);
            right1 = getPointRelative(p1, OuterRadius + cI, Direction + ciA);
            right2 = getPointRelative(p1, OuterRadius + cO, Direction + coA);
        }

        public override void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground)
        {
            base.paint(g, p1, p2, foreground);
            // Each stroke joins an inner point on one side to an outer point on the other side, so
            // the two strokes cross.
            g.DrawLine(Pen, left1.X, left1.Y, right2.X, right2.Y);
            g.DrawLine(Pen, left2.X, left2.Y, right1.X, right1.Y);
        }
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes.MessageDecorations
{
    /// <summary>
    /// A bent stroke from p1 out to p22, then on to p11, with the base arrow built on the p11 to
    /// p22 segment.
    /// </summary>
    public class WaitDecor : ArrowDecor
    {
        private double cI = 8.0;
        private double cO = 20.0;
        /// <summary>
        /// p22 sits perpendicular to the message direction (PI/2); p11 sits at the smaller angle
        /// atan(0.4).
        /// </summary>
        private double ciA = Math.PI/2;
        private double coA = Math.Atan(0.4);
        private Point p11;
        private Point p22;

        public WaitDecor() : base(0.25, 14.0, 1.0)
        {
        }

        protected override void calcGeometry(Point p1, Point p2)
        {
            // Direction is computed here from the real endpoints, the same way AsynchroDecor does
            // it, before the two bend points are placed.
            Direction = Math.PI/2 - Math.Atan2(p2.X - p1.X, p1.Y - p2.Y);
            p22 = getPointRelative(p1, cI, Direction + ciA);
            p11 = getPointRelative(p1, cO, Direction + coA);
            // The base geometry is given p11 and p22 rather than the message endpoints, so the
            // arrow head sits on the bent stroke.
            base.calcGeometry(p11, p22);
        }

        public override void paint(IDrawingGraphics g, Point p1, Point p2, Color foreground)
        {
            base.paint(g, p1, p2, foreground);
            // The two lines join p1 to p22 and p22 to p11, using the points stored by
            // calcGeometry.
            g.DrawLine(Pen, p1.X, p1.Y, p22.X, p22.Y);
            g.DrawLine(Pen, p22.X, p22.Y, p11.X, p11.Y);
        }

        /// <summary>
        /// Repeats the bend-point math without calling calcGeometry. It then collects the arrow
        /// outline at p11, pointing along p11 to p22, together with both bend points, and returns
        /// their bounding box.
        /// </summary>
        public override Rectangle getBounds(Point p1, Point p2)
        {
            Direction = Math.PI/2 - Math.Atan2(p2.X - p1.X, p1.Y - p2.Y);
            p22 = getPointRelative(p1, cI, Direction + ciA);
            p11 = getPointRelative(p1, cO, Direction + coA);
            IList l = Outline(p11, Math.PI/2 - Math.Atan2(p22.X - p11.X, p11.Y - p22.Y));
            l.Add(p11);
            l.Add(p22);
            return Geom.Bounds(l);
        }
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    /// <summary>
    /// Maps message links onto shapes. The container is always the diagram itself, and the concrete
    /// shape depends on the diagram view type.
    /// </summary>
    public class MessageLinkViewmap : LinkViewmap
    {
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public MessageLinkViewmap()
        {
        }

        /// <summary>
        /// The link argument is ignored; every message link is owned by the diagram.
        /// </summary>
        override public Reference resolveContainer(Reference link, IDiagramDrawing diagram)
        {
            return diagram.DiagramReference;
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent,
            IDiagramElement source, IDiagramElement dest)
        {
            IDiagramLink toolbarItem = null;
            // Sequence diagrams get SMessageLinkShape; any other view type gets CMessageLinkShape.
            if ("Sequence" == parent.Diagram.DiagramViewtype)
            {
                toolbarItem = new SMessageLinkShape(reference, parent, source, dest);
            }
            else
            {
                toolbarItem = new CMessageLinkShape(reference, parent, source, dest);
            }
            return toolbarItem;
        }

        #region Satellite providers

        /// <summary>
        /// This list will be filled with diagram element factory
        /// viewmaps; there should be one viewmap for each satellite
        /// in the metamodel. 
        /// </summary>
        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            // Built on the first call and then shared. Every caller receives the same list
            // instance, so changes made by one caller are seen by all.
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label",
                    SMessageLinkShape.LabelSatellitePropertyProvider.Instance,
                    0));
                // The send-time and receive-time satellites have no property provider, unlike the
                // label and constraint entries.
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$send_time",
                    null,
                    1));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$receive_time",
                    null,
                    5));
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$constraint",
                    SMessageLinkShape.ConstraintSatellitePropertyProvider.Instance,
                    3));
            }

            return ourSatelliteViewmaps;
        }

        #endregion

        #region Message label generation

        /// <summary>
        /// Builds the message label from element properties. The sequence number is read from
        /// ElementReference; everything else comes from ElementEntity. Example: number 2, iteration
        /// i&lt;3, return x, arguments a,b, operation get() and no condition or label give
        /// "2:*[i&lt;3] x:=get(a,b)".
        /// </summary>
        internal static String generateMessageLabel(IDiagramElement diagel)
        {
            String mnumber = diagel.ElementReference.getPropertyValue("@SequenceNumber");
            String mrepeat = diagel.ElementEntity.getPropertyValue("@Iteration");
            String mcond = diagel.ElementEntity.getPropertyValue("$condition");
            String mreturn = diagel.ElementEntity.getPropertyValue("@Return");
            String margs = diagel.ElementEntity.getPropertyValue("@Arguments");
            String desc = diagel.ElementEntity.getPropertyValue("@label");
            String moper = diagel.ElementEntity.getPropertyValue("@Operation");

            // Each non-empty part gets its decoration. Empty parts are appended as they are: null
            // adds nothing, but whitespace-only text is kept.
            if (!isEmpty(mnumber))
            {
                mnumber += ":";
            }
            if (!isEmpty(mrepeat))
            {
                mrepeat = "*[" + mrepeat + "]";
            }
            if (!isEmpty(mcond))
            {
                mcond = "[" + mcond + "]";
            }
            if (!isEmpty(mreturn))
            {
                mreturn += ":=";
            }
            if (!isEmpty(margs))
            {
                margs = "(" + margs + ")";
            }

            StringBuilder label = new StringBuilder();
            label.Append(mnumber);
            label.Append(mrepeat);
            label.Append(mcond);
            // The space separates the prefix from the assignment or call part, and only appears
            // when there is a return value or arguments. An operation alone, as in "2:get()", gets
            // no space.
            if ((!isEmpty(mreturn)) || (!isEmpty(margs)))
            {
                label.Append(" ");
            }
            label.Append(mreturn);
            // With no operation, a localized placeholder and the arguments appear only when there
            // is a return value or arguments; otherwise nothing is added here.
            if (isEmpty(moper))
            {
                if ((!isEmpty(mreturn)) || (!isEmpty(margs)))
                {
                    label.Append(
                        Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("MessageLinkViewmap.undefined"));
                    label.Append(margs);
                }
            }
            else
            {
                String operationWithArgs = moper;
                if (!isEmpty(margs))
                {
                    // margs already carries its surrounding parentheses, so it replaces the
                    // operation's own parameter list.
                    operationWithArgs = ReplaceArguments(moper, margs);
                }
                label.Append(operationWithArgs);
            }
            if (!isEmpty(desc))
            {
                // A non-empty description follows the call as a " //" suffix.
                label.Append(" //").Append(desc);
            }

            return label.ToString();
        }

        /// <summary>
        /// Treats null and whitespace-only strings as empty.
        /// </summary>
        public static bool isEmpty(String str)
        {
            return ((str == null) || (str.Trim().Length == 0));
        }

        /// <summary>
        /// Replaces everything from the first "(" to the first ")" with args. Example: get() with
        /// (a,b) gives get(a,b). When either bracket is missing, or "(" is the very first
        /// character, args is appended instead, so run becomes run(a,b).
        /// </summary>
        private static String ReplaceArguments(String operation, String args)
        {
            String ret = operation;
            int start = operation.IndexOf("(");
            int end = operation.IndexOf(")");
            if ((start > 0) && (end > 0))
            {
                ret = operation.Substring(0, start) + args +
                      operation.Substring(end + 1);
            }
            else
            {
                ret = operation + args;
            }

            return ret;
        }

        #endregion
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    /// <summary>
    /// A small node that draws a 25-unit line through its origin in a given direction, plus the
    /// decoration chosen by the synchronization string.
    /// </summary>
    public class MessageSTShape : NodeShape
    {
        public MessageSTShape(string synchro)
        {
            // The decoration is chosen before the endpoints are computed; directionChanged then
            // sets them for the initial direction of 0.
            this.Syncronization = synchro;
            this.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle();
            this.directionChanged();
        }

        #region Message synchronisation property

        public string Syncronization
        {
            set
            {
                // The change is bracketed by willChange and changed(SIZE), because a new
                // decoration alters the bounds and therefore the preferred size.
                this.willChange();
                mySynchronization = value;
                this.setDecoration();
                this.changed(EventCategory.SIZE);
            }
            get { return mySynchronization; }
        }

        private String mySynchronization;

        #endregion

        #region Message direction property

        public double Direction
        {
            get { return myDirection; }
        }

        /// <summary>
        /// Accepts only finite values that differ from the current direction. It recomputes the
        /// endpoints and returns true only when it updates them.
        /// </summary>
        internal bool setDirection(double val)
        {
            if ((!Double.IsNaN(val)) &&
                (val != Double.NegativeInfinity) &&
                (val != Double.PositiveInfinity) &&
                (myDirection != val))
            {
                myDirection = val;
                directionChanged();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Puts sDir half the length along the direction and eDir half the length the opposite way,
        /// relative to the origin. Direction 0 gives sDir (12, 0) and eDir (-12, 0), since the
        /// casts truncate 12.5 and -12.5.
        /// </summary>
        private void directionChanged()
        {
            int dx = (int) (length*0.5d*Math.Cos(myDirection + Math.PI));
            int dy = (int) (length*0.5d*Math.Sin(myDirection + Math.PI));
            int x1 = (int) (length*0.5d*Math.Cos(myDirection));
            int y1 = (int) (length*0.5d*Math.Sin(myDirection));
            this.sDir = new Point(x1, y1);
            this.eDir = new Point(dx, dy);
        }

        /// <summary>
        /// Total length of the drawn message line.
        /// </summary>
        private double length = 25.0;
        private Point sDir = Point.Empty;
        private Point eDir = Point.Empty;
        private double myDirection;

        #endregion

        #region Sizez

        /// <summary>
        /// The preferred size is the size of the computed bounds and does not depend on the hint.
        /// </summary>
        protected override Size getOptimizedPreferredSize(Size size)
        {
            return this.getBounds().Size;
        }

        #endregion

        /// <summary>
        /// Bounds relative to the line's midpoint: the decoration box joined with the line's box,
        /// grown by 3 on every side. It needs a decoration, so the synchronization must be one of
        /// the five ids that getDecoration recognises.
        /// </summary>
        private Rectangle getBounds()
        {
            Rectangle decBounds = this.myDecoration.getBounds(sDir, eDir);
            // calculate bounds
            int xBL = sDir.X <= eDir.X ? sDir.X : eDir.X;
            int yBL = sDir.Y <= eDir.Y ? sDir.Y : eDir.Y;
            int xBR = sDir.X >= eDir.X ? sDir.X : eDir.X;
            int yBR = sDir.Y >= eDir.Y ? sDir.Y : eDir.Y;
            Rectangle rect = System.Drawing.Rectangle.FromLTRB(xBL, yBL, xBR, yBR);

            Rectangle newBounds = System.Drawing.Rectangle.Union(decBounds, rect);
            newBounds.Inflate(3, 3);
            return newBounds;
        }

        #region Painting

        /// <summary>
        /// Drawing is deferred: a delegate for paintLink is queued on this shape's paint layer.
        /// </summary>
        public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            ls.put(new Paint(paintLink), getPaintLayer(parentLayer));
        }

        private void paintLink(IDrawingGraphics g)
        {
            Color col = this.Style.ForegroundColor;

            Rectangle bounds = getBounds();
            int dx;
            int dy;
            Point p1;
            Point p2;

            // Shifts the origin-relative points so that the top-left corner of the bounds lands on
            // Location, keeping the drawing inside the area reported by getOptimizedPreferredSize.
            dx = Location.X - bounds.X;
            dy = Location.Y - bounds.Y;
            p1 = sDir;
            p2 = eDir;
            p1.Offset(dx, dy);
            p2.Offset(dx, dy);

            // draw line
            g.DrawLine(new Pen(col), p1.X, p1.Y, p2.X, p2.Y);
            // draw decorator
            this.myDecoration.paint(g, p1, p2, col);
        }

        #endregion

        #region Decorators

        private ILinkDecoration myDecoration;

        private void setDecoration()
        {
            myDecoration = MessageSTShape.getDecoration(mySynchronization);
        }

        /// <summary>
        /// Returns a new decoration on every call. Any other id, including null, matches no case
        /// and gives null.
        /// </summary>
        public static ILinkDecoration getDecoration(string id)
        {
            ILinkDecoration lastDecoration = null;
            switch (id)
            {
                case "call":
                    lastDecoration = (new CallDecor());
                    break;
                case "synchronous":
                    lastDecoration = (new SynchroDecor());
                    break;
                case "asynchronous":
                    lastDecoration = (new AsynchroDecor());
                    break;
                case "wait":
                    lastDecoration = (new WaitDecor());
                    break;
                case "nowait":
                    lastDecoration = (new NowaitDecor());
                    break;
            }

            return lastDecoration;
        }

        #endregion
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    /// <summary>
    /// Maps return links onto ReturnLinkShape, always owned by the diagram, with one satellite for
    /// the returned value.
    /// </summary>
    public class ReturnLinkViewmap : LinkViewmap
    {
        private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

        public ReturnLinkViewmap()
        {
        }

        override public Reference resolveContainer(Reference link, IDiagramDrawing diagram)
        {
            return diagram.DiagramReference;
        }

        protected override IDiagramElement createShape(Reference reference, IDiagramElement parent,
            IDiagramElement source, IDiagramElement dest)
        {
            return new ReturnLinkShape(reference, parent, source, dest);
        }

        #region Satellite providers

        /// <summary>
        /// This list will be filled with diagram element factory
        /// viewmaps; there should be one viewmap for each satellite
        /// in the metamodel. 
        /// </summary>
        public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
        {
            // Created once on first use and then shared by all callers.
            if (ourSatelliteViewmaps == null)
            {
                ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
                ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@Return",
                    null,
                    0));
            }

            return ourSatelliteViewmaps;
        }

        #endregion
    }

    /// <summary>
    /// A return message link drawn with an arrow at the end and its own dashed, coloured style.
    /// </summary>
    public class ReturnLinkShape : DiagramLinkShape
    {
        public ReturnLinkShape(Reference reference, IDiagramElement parent, IDiagramElement src, IDiagramElement dest)
            : base(reference, parent, src, dest)
        {
            // Replaces the end decoration on LinkStyle after the base constructor has run.
            this.LinkStyle.EndDecoration = new ArrowDecor(0.4, 12.0, 2.0);
        }

        protected override ShapeStyle createStyle()
        {
            return new TheLinkStyle();
        }

        #region Stero Layering

        /// <summary>
        /// Reports one level above what the base class gives, so the link is stacked above links at
        /// the base level.
        /// </summary>
        public override int Level
        {
            get { return base.Level + 1; }
        }

        #endregion

        #region Style Provider

        /// <summary>
        /// The style defaults live in one static table that every instance shares.
        /// </summary>
        private class TheLinkStyle : DynamicShapeStyle
        {
            static TheLinkStyle()
            {
                // The table has capacity 3 and load factor 1.0, and holds the line style and the
                // foreground colour.
                table = new System.Collections.Hashtable(3, 1.0f);
                table[ShapeStyleProperties.LineStyle] = DashStyle.Custom;
                table[ShapeStyleProperties.ForeColor] = System.Drawing.Color.FromArgb(50, 50, 0);
            }

#pragma warning disable 108,114
            /// <summary>
            /// Returns the same static table on every call, for every instance.
            /// </summary>
            protected override System.Collections.Hashtable getInitialState()
#pragma warning restore 108,114
            {
                return table;
            }

            #region private data

            private static System.Collections.Hashtable table;

            #endregion
        }

        #endregion
    }
}

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    /// <summary>
    /// Creates SequenceObjectShape nodes. Adding and removing children casts the parent to
    /// SequenceObjectShape, so any other parent type throws InvalidCastException.
    /// </summary>
    public class SequenceObjectViewmap : MutableNodeViewmap
    {
        public SequenceObjectViewmap()
        {
        }

        override public bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((SequenceObjectShape) parent).addDiagramElement(child);
        }

        override public bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((SequenceObjectShape) parent).removeDiagramElement(child);
        }

        protected override IDiagramElement createTopShape(OpenAPI3.Model.Elements.Reference reference, IDiagramElement parent)
        {
            return new SequenceObjectShape(reference, parent);
        }
    }

    /// <summary>
    /// Only the created shape is overridden; child handling comes from MutableNodeViewmap.
    /// </summary>
    public class CollaborationObjectViewmap : MutableNodeViewmap
    {
        public CollaborationObjectViewmap()
        {
        }

        protected override IDiagramElement createTopShape(OpenAPI3.Model.Elements.Reference reference, IDiagramElement parent)
        {
            return new CollaborationObjectShape(reference, parent);
        }
    }
}
