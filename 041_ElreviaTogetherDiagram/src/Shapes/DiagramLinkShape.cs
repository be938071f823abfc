/*
 * Abstract diagram link that joins a source and a destination element under a parent element,
 * adding selection, hiding, editing handles and optional rounded corners to the base link shape.
 * Handles are built lazily by addHandles once the route has at least two points, and they are
 * dropped before points are removed so they are rebuilt with fresh indices. Setting Selected turns
 * the handles on or off and brackets the update with willChange and changed. The constructor
 * subscribes to the parent's ShapeChanged event and Dispose unsubscribes, and the handler passes
 * visibility categories on to the link's own change. When Orthogonal and SmoothAngles are both
 * true and the route has more than two points, getGraphicsPath and paint replace each inner corner
 * with Bézier curves built by getBezierPoints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.Diagram.Shapes
{
    public abstract class DiagramLinkShape : LinkShape, IDLink
    {

        public abstract string Kind
        {
            get;
        }

        /// <summary>
        /// Wraps a handle so that visibility scanning reports the handle's display box as the
        /// visible area, which lets handles that reach past the line still count as part of the
        /// link's visible region.
        /// </summary>
        private class HandleVisibleObject : DummyVisibleObject
        {
            private IHandle handle;
            public HandleVisibleObject(IHandle handle)
            {
                this.handle = handle;
            }
            public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
            {
                return this.handle.DisplayBox;
            }
        }


        public event ElementChanged ViewChanged;

        public event ElementChanged SelectionChanged;

        /// <summary>
        /// Offset used on each side of an inner corner when rounding it; segments too short for the
        /// full offset get a smaller one in getBezierPoints.
        /// </summary>
        private static int DELTA_ANGLE = 20;
        /// <summary>
        /// Length kept straight at the start of the first segment before the first curve begins.
        /// </summary>
        private static int MIN_DIST = 15;
        /// <summary>
        /// Threshold of 40: a segment longer than this can take the full 20 offset at both of its
        /// corners.
        /// </summary>
        private static int MIN_ANGLE2 = DELTA_ANGLE * 2;
        private int id;
        private IDElement parent;
        private bool selected;
        private bool hidden;
        /// <summary>
        /// Null until addHandles builds it, and reset to null by beforeRemovePoints; pointTouched
        /// and SubSelectedPointIndices read this field directly instead of going through
        /// addHandles.
        /// </summary>
        private ArrayList handles;

        /// <summary>
        /// Dashed black pen that OnSelected assigns to label elements as their highlight pen while
        /// the link is selected.
        /// </summary>
        public static Pen LABEL_SELECTION_PEN;

        static DiagramLinkShape()
        {
            LABEL_SELECTION_PEN = new Pen(Color.Black);
            LABEL_SELECTION_PEN.DashStyle = DashStyle.Dash;
        }

        /// <summary>
        /// The parent is dereferenced right away, so it must not be null; the handler attached here
        /// is removed in Dispose, and the link's style takes the diagram's style as its owner.
        /// </summary>
        public DiagramLinkShape(int id, IDElement parent, IDElement source, IDElement dest) :
            base (source, dest)
        {
            this.id = id;
            this.parent = parent;
            this.parent.ShapeChanged += new ShapeChangeHandler(this.OnParentChanged);
            this.Connectable = true;
            this.Style.setOwnerStyle(parent.Diagram.Style, true);
        }

        /// <summary>
        /// Both this and SmoothAngles must be overridden to return true before getGraphicsPath and
        /// paint switch to rounded corners.
        /// </summary>
        public virtual bool Orthogonal
        {
            get
            {
                return false;
            }
        }
        public virtual bool ContainsMoveOverHandles
        {
            get
            {
                return false;
            }
        }

        public virtual IShapeInplace BaseShapeInplace
        {
            get
            {
                return null;
            }
        }

        public virtual IShapeInplace getShapeInplace(Point p)
        {
            return null;
        }

        public virtual IDElement getPaintPredecessor()
        {
            return null;
        }

        /// <summary>
        /// The layer is derived from the parent's layer through the base overload, so a link is
        /// drawn relative to the element that holds it.
        /// </summary>
        public virtual int getPaintLayer()
        {
            return getPaintLayer(this.Parent.getPaintLayer());
        }

        public string ShapeView
        {
            get
            {
                return "Top";
            }
        }

        public virtual string ShapePosition
        {
            get
            {
                return "Absolute";
            }
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        public IDElement Parent
        {
            get
            {
                return parent;
            }
        }

        public IDDrawing Diagram
        {
            get
            {
                return parent.Diagram;
            }
        }

        public virtual IDElementContainerSet ElementContainer
        {
            get
            {
                return null;
            }
        }

        public virtual void setContainerOrdered(IDElement oneOfContainedElements, bool value)
        {
        }

        public ILinkShape LinkShape
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Yields null when the source shape is not an IDElement, because of the as cast;
        /// Destination behaves the same way.
        /// </summary>
        public IDElement Source
        {
            get
            {
                return SourceShape as IDElement;
            }
        }

        public IDElement Destination
        {
            get
            {
                return DestinationShape as IDElement;
            }
        }


        public System.Drawing.Point getChildOffset(IDElement de)
        {
            return Point.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call, so OnSelected finds no labels to highlight
        /// through this method.
        /// </summary>
        public System.Collections.Generic.IList<IDNode> getNodeLabels()
        {
            return new List<IDNode>();
        }

        public IDElement Anchor
        {
            get
            {
                return Parent;
            }
        }

        public override bool IsTraversable
        {
            get
            {
                return true;
            }
        }

        public virtual bool SmoothAngles
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates compare by target and method;
        /// parent is cleared afterwards, so Parent, Diagram, Hidden, Visible and getPaintLayer must
        /// not be used after Dispose.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            parent.ShapeChanged -= new ShapeChangeHandler(this.OnParentChanged);

            parent = null;
        }

        /// <summary>
        /// Adds one visible object for each handle whose Visible flag is set, which updateHandle
        /// ties to selection; calling addHandles here may build the handle list for the first time.
        /// </summary>
        protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
        {
            ArrayList list = new ArrayList();
            list.AddRange(base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside));

            ArrayList handles = new ArrayList();
            this.addHandles(handles);
            foreach (IHandle handle in handles)
            {
                if (handle.Visible)
                {
                    list.Add(new HandleVisibleObject(handle));
                }
            }

            return list;
        }

        /// <summary>
        /// Does nothing unless the link is selected and its handles exist; only inner points take
        /// part, because the first and last point indices are skipped. A hit handle toggles, and
        /// without ctrl every other inner handle is cleared, so with handles 1 and 2 selected,
        /// touching handle 3 leaves 1, 2 and 3 selected with ctrl but only 3 without it.
        /// </summary>
        public virtual void pointTouched(Point p, bool ctrl)
        {
            if (this.handles == null || !this.Selected)
            {
                return;
            }

            this.willChange();
            foreach (LazyLinkHandle handle in this.handles)
            {
                if (handle.Index != 0 && handle.Index != this.PointCount - 1)
                {
                    if (handle.containsPoint(p.X, p.Y))
                    {
                        handle.Selected = !handle.Selected;
                    }
                    else if (!ctrl)
                    {
                        handle.Selected = false;
                    }
                }
            }
            // The STYLE category is raised after the loop, which is enough to repaint the handles
            // with their new sub-selection.
            this.changed(EventCategory.STYLE);
        }


        /// <summary>
        /// Reports point indices, not list positions, because handle positions in the list shift
        /// when the source handle is left out.
        /// </summary>
        public virtual ICollection SubSelectedPointIndices
        {
            get
            {
                ArrayList selectedIndices = new ArrayList();

                foreach (LazyLinkHandle handle in this.handles)
                {
                    if (handle.Selected)
                    {
                        selectedIndices.Add(handle.Index);
                    }
                }

                return selectedIndices;
            }
        }

        public bool Selected
        {
            get
            {
                return this.selected;
            }
            set
            {
                // The field is set first because OnSelected and updateHandle read the field, not
                // the argument; SelectionChanged is raised only after changed has run.
                if (this.selected != value)
                {
                    this.selected = value;
                    this.willChange();
                    this.OnSelected(selected);
                    this.changed(EventCategory.STYLE);
                    if (SelectionChanged != null)
                        SelectionChanged(this);
                }
            }
        }

        /// <summary>
        /// Applies the new selection state to every handle, building the handle list if needed, and
        /// then highlights or clears each label returned by getNodeLabels.
        /// </summary>
        protected virtual void OnSelected(bool selected)
        {
            ArrayList handles = new ArrayList();
            this.addHandles(handles);
            foreach (AbstractHandle handle in handles)
            {
                this.updateHandle(handle, selected);
            }

            // Highlight also the labels
            IList<IDNode> labels = this.getNodeLabels();
            foreach (IDElement element in labels)
            {
                element.HighlightPen = selected ? LABEL_SELECTION_PEN : null;
                element.Highlighted = selected;
            }
        }

        /// <summary>
        /// Enabled and Visible follow the selected field while state only decides whether the
        /// handle's own selection is cleared; both callers in this class pass the field's value, so
        /// the two agree.
        /// </summary>
        protected void updateHandle(IHandle handle, bool state)
        {
            handle.Enabled = selected;
            handle.Visible = selected;
            if (!state)
            {
                handle.Selected = false;
            }
        }

        
        public override bool IsHandleContainer
        {
            get
            {
                return true;
            }
        }

        public virtual bool Selectable
        {
            get
            {
                return true;
            }
        }

        public bool Hidden
        {
            get
            {
                // A hidden parent hides the link even when its own flag is false, but the setter
                // compares only the link's own flag.
                return this.hidden || this.Parent.Hidden;
            }
            set
            {
                if (value != this.hidden)
                {
                    // The subclass hook runs before ShapeUtil is told about the change.
                    this.hidden = value;
                    this.OnHidden(this.hidden);
                    ShapeUtil.OnHiddenChanged(this, this.hidden);
                }
            }
        }

        protected virtual void OnHidden(bool hidden)
        {
        }

        public override bool Visible
        {
            get
            {
                // The link counts as visible only when the base shape and the parent are visible
                // and the link is not hidden directly or through its parent.
                return base.Visible && this.Parent.Visible && !this.Hidden;
            }
        }

        /// <summary>
        /// Only Change events are handled; their visibility categories are passed into the link's
        /// pending update before changed() sends it.
        /// </summary>
        protected virtual void OnParentChanged(ShapeEventType type, IShape shape, int category)
        {
            if (type == ShapeEventType.Change)
            {
                this.checkVisibilityCategories(category);
                this.changed();
            }
        }

        protected override void updateEventCategoryOnParticipantChanged(IShape shape, int category)
        {
            // Participant changes outside HIDDEN and SHOWN become a LINK_PARTICIPANT_CHANGED
            // update, but only while the link is visible.
            if (this.checkCategory(category, EventCategory.BOUNDS) && !this.checkCategory(category, ExtendedEventCategory.HIDDEN) && !this.checkCategory(category, ExtendedEventCategory.SHOWN) && this.Visible)
            {
                this.updateEventCategory(EventCategory.LINK_PARTICIPANT_CHANGED);
            }
            // This runs for every participant change, whether or not the link is visible at that
            // moment.
            this.checkVisibilityCategories(category);
            // An end hidden or shown takes the link out of the layout or back in at once, as a
            // parent's change does; else it is told only with the link's next change.
            if (this.checkCategory(category, ExtendedEventCategory.SHOWN | ExtendedEventCategory.HIDDEN))
                this.changed();
        }

        /// <summary>
        /// INVISIBLE and HIDDEN are always passed on, but VISIBLE and SHOWN are passed on only
        /// while the link itself is visible, so an end that becomes visible does not announce a
        /// link whose parent or own flag still hides it.
        /// </summary>
        protected void checkVisibilityCategories(int category)
        {
            // Just in case some attributes are set before constructing the view,
            // and the view is not set after that ==> no one will update the layout
            if (this.checkCategory(category, EventCategory.INVISIBLE))
            {
                this.updateEventCategory(EventCategory.INVISIBLE);
            }
            else if (this.checkCategory(category, EventCategory.VISIBLE) && this.Visible)
            {
                this.updateEventCategory(EventCategory.VISIBLE);
            }

            if (this.checkCategory(category, ExtendedEventCategory.HIDDEN))
            {
                this.updateEventCategory(ExtendedEventCategory.HIDDEN);
            }
            else if (this.checkCategory(category, ExtendedEventCategory.SHOWN) && this.Visible)
            {
                this.updateEventCategory(ExtendedEventCategory.SHOWN);
            }

        }


        public virtual bool IsBoundsPersistent
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Sealed so every subclass goes through the lazy build: the list is created before
        /// constructHandles because addHandle returns early while the field is null, and it is
        /// built only once until beforeRemovePoints clears it.
        /// </summary>
        public override sealed void addHandles(ArrayList handles)
        {
            if (this.handles == null && this.PointCount >= 2)
            {
                this.handles = new ArrayList(this.PointCount);
                constructHandles();
            }
            handles.AddRange(this.handles);
        }

        /// <summary>
        /// Inner points always get a handle and the end points get one only if the matching
        /// property allows it; with four points and no source handle, handles exist for indices 1,
        /// 2 and 3, held at list positions 0, 1 and 2, because addHandle clamps the requested
        /// position.
        /// </summary>
        protected virtual void constructHandles()
        {
            for (int i = 0; i < this.PointCount; i++)
            {
                if ((i == 0 && this.HasSourceHandle)
                    || (i == this.PointCount - 1 && this.HasDestHandle)
                    || (i > 0 && i < this.PointCount - 1))
                {
                    this.addLazyHandle(i, this.getLinkHandleType(i));
                }
            }
        }

        protected virtual bool HasSourceHandle
        {
            get
            {
                return true;
            }
        }

        protected virtual bool HasDestHandle
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// With three points, index 0 maps to Route_Link_Source, 1 to Move_Link and 2 to
        /// Route_Link_Dest, and an index outside the route gives null; with a single point, index 0
        /// is treated as the source because that test comes first.
        /// </summary>
        protected String getLinkHandleType(int index)
        {
            if (index < 0 || index > this.PointCount - 1)
            {
                return null;
            }
            if (index == 0)
            {
                return "Route_Link_Source";
            }
            if (index == this.PointCount - 1)
            {
                return "Route_Link_Dest";
            }
            return "Move_Link";
        }


        protected void addLazyHandle(int index, String type)
        {
            LazyLinkHandle handle = new LazyLinkHandle(this, index, type);
            this.addHandle(handle, index);
        }

        /// <summary>
        /// A negative position is ignored and a position past the end is clamped to an append, and
        /// each new handle takes on the link's current selection state.
        /// </summary>
        protected void addHandle(IHandle handle, int index)
        {
            if (this.handles == null || index < 0)
            {
                return;
            }
            if (index > this.handles.Count)
            {
                index = this.handles.Count;
            }
            this.handles.Insert(index, handle);
            this.updateHandle(handle, this.selected);
        }

        /// <summary>
        /// Dropping the list makes the next addHandles build handles that match the new point
        /// count, since each LazyLinkHandle keeps the index it was created with.
        /// </summary>
        protected override void beforeRemovePoints()
        {
            this.handles = null;
        }

        public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            base.putPaint(ls, g, parentLayer);

            // Paint handles if selected
            if ((g.Mode & PaintMode.NO_SELECTION) == 0 && this.Selected)
            {
                ArrayList handles = new ArrayList();
                this.addHandles(handles);
                this.putHandles(handles, ls, g, this.getPaintLayer(parentLayer));
            }
        }

        /// <summary>
        /// Only label shapes that are ITextShape add their Text, and the result is an empty
        /// collection when there are none.
        /// </summary>
        public virtual StringCollection getLabelCollection()
        {
            StringCollection labels = new StringCollection();
            foreach (INodeShape shape in LabelShapes)
            {
                if (shape is ITextShape)
                {
                    labels.Add((shape as ITextShape).Text);
                }
            }

            return labels;
        }



        /// <summary>
        /// The order matters: the style is updated, then the subclass hook runs, and only then is
        /// ViewChanged raised, so listeners see the finished view.
        /// </summary>
        public virtual void updateView()
        {
            this.updateStyle();
            this.doSpecificUpdate();
            this.fireViewChanged();
        }

        protected virtual void doSpecificUpdate()
        {
        }

        protected void fireViewChanged()
        {
            if (this.ViewChanged != null)
            {
                this.ViewChanged(this);
            }
        }

        protected virtual void updateStyle()
        {
        }

        protected void attachLabel(String propertyName)
        {
        }

        protected void setLineColor(Color color)
        {
            this.Style.ForegroundColor = color;
        }

        protected void setOldStyleStartDecoration(String decor)
        {
             LinkStyle.setOldStyleStartDecoration(decor);
        }

        protected void setOldStyleEndDecoration(String decor)
        {
            LinkStyle.setOldStyleEndDecoration(decor);
        }

        protected void setStartDecoration(String decor)
        {
            LinkStyle.setStartDecoration(decor);
        }

        protected void setEndDecoration(String decor)
        {
            LinkStyle.setEndDecoration(decor);
        }

        public virtual Size SourceBoxSize
        {
            get
            {
                return Size.Empty;
            }
        }

        public virtual Point SourceBoxLocation
        {
            set
            {
            }
        }

        public virtual Size DestinationBoxSize
        {
            get
            {
                return Size.Empty;
            }
        }

        public virtual Point DestinationBoxLocation
        {
            set
            {
            }
        }

        /// <summary>
        /// Falls back to the base path unless rounding is switched on and there are more than two
        /// points. The path is a straight line from the first point to the first Bézier point, then
        /// the Bézier chain, then a line between the last point and the last Bézier point.
        /// </summary>
        protected override GraphicsPath getGraphicsPath()
        {
            if (!this.Orthogonal || !this.SmoothAngles)
            {
                return base.getGraphicsPath();
            }

            PointF[] PI = this.getLinkPoints();
            if (PI.Length <= 2)
            {
                return base.getGraphicsPath();
            }

            PointF[] points = this.getBezierPoints(PI);
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(PI[0].X, PI[0].Y, points[0].X, points[0].Y);
            gp.AddBeziers(points);
            gp.AddLine(PI[PI.Length - 1].X, PI[PI.Length - 1].Y, points[points.Length - 1].X, points[points.Length - 1].Y);

            return gp;
        }

        /// <summary>
        /// Draws the same three pieces as getGraphicsPath, with the same fallbacks, so the drawn
        /// line matches the path the shape reports.
        /// </summary>
        protected override void paint(IDrawingGraphics g)
        {
            if (!(this.Orthogonal && this.SmoothAngles))
            {
                base.paint(g);
                return;
            }

            PointF[] PI = this.getLinkPoints();
            if (PI.Length <= 2)
            {
                base.paint(g);
                return;
            }

            PointF[] points = this.getBezierPoints(PI);
            Pen p = getPen();
            g.DrawLine(p, PI[0].X, PI[0].Y, points[0].X, points[0].Y);
            g.DrawBeziers(p, points);
            g.DrawLine(p, PI[PI.Length - 1].X, PI[PI.Length - 1].Y, points[points.Length - 1].X, points[points.Length - 1].Y);
        }

        /// <summary>
        /// Builds one Bézier point array for all inner corners: with nr inner corners it holds
        /// 6*nr-2 points, which is 3k+1 as AddBeziers and DrawBeziers need. Each corner becomes a
        /// curve whose control points sit on the corner itself, and consecutive corners are joined
        /// by a curve whose control points lie on the shared segment, so that stretch stays
        /// straight.
        /// </summary>
        protected PointF[] getBezierPoints(PointF[] pts)
        {
            int nr = pts.Length - 2;
            int numPoints = nr * 6 - 2;

            PointF[] res = new PointF[numPoints];
            float d = Geom.distance(pts[0], pts[1]);
            // On the first segment, a length d over 35 puts the curve start 20 from the corner;
            // for d = 25 the offset is max(25 - 15, 1) = 10, which keeps 15 straight next to the
            // start point.
            res[0] = d > MIN_DIST + DELTA_ANGLE ? 
                Geom.getPointOnSegment(pts[1], pts[0], (float)DELTA_ANGLE) : 
                Geom.getPointOnSegment(pts[1], pts[0], (float)Math.Max(d - MIN_DIST, 1));

            int index = 1;
            float dist = 0;
            PointF pt = PointF.Empty;

            for (int i = 1; i <= nr; i++)
            {
                res[index++] = pts[i];
                d = Geom.distance(pts[i], pts[i + 1]);
                // A segment shared by two corners gives each of them 20 when it is over 40 long,
                // otherwise a third of its length; for d = 30 each corner takes 10, which leaves
                // 10 straight in the middle.
                dist = d > MIN_ANGLE2 ? DELTA_ANGLE : (float)Math.Max((d / 3), 1);
                pt = Geom.getPointOnSegment(pts[i], pts[i + 1], dist);
                res[index++] = pt;
                res[index++] = pt;
                // With one inner corner, numPoints is 4, and the loop stops here after the start
                // point, the corner and the doubled point on the last segment, which forms a
                // single cubic.
                if (index == numPoints)
                {
                    break;
                }
                // The repeated points make the connecting curve between two corners a straight run
                // from this point to the matching point near the next corner.
                res[index++] = pt;
                pt = Geom.getPointOnSegment(pts[i + 1], pts[i], dist);
                res[index++] = pt;
                res[index++] = pt;
            }

            return res;
        }

        protected PointF[] getBezierPoints2(PointF[] pts)
        {
            // A route of L points asks for 2L-1 entries, rounded up to the next 3k+1 size: L = 4
            // gives 7 and needs no padding, while L = 5 gives 9, which becomes 13 with a padding
            // count of 4.
            int nr = pts.Length + pts.Length - 1;
            int numPoints = nr;
            if (nr % 3 != 1)
            {
                numPoints = (nr / 3 + 1) * 3 + 1;
            }

            int diff = numPoints - nr; // cat trebuie sa mai adaug la curba

            PointF[] res = new PointF[numPoints];

            float d = Geom.distance(pts[0], pts[1]);
            // Start and end control points are placed 10 along the first and last segments, or at
            // the neighbouring point when a segment is 10 or shorter, with a second control point
            // halfway toward that neighbour.
            res[0] = d > 10 ? Geom.getPointOnSegment(pts[0], pts[1], 10) : pts[1];
            d = Geom.distance(res[0], pts[1]);
            res[1] = d > 5 ? Geom.getPointOnSegment(res[0], pts[1], d / 2) : pts[1];

            d = Geom.distance(pts[pts.Length - 1], pts[pts.Length - 2]);
            res[numPoints - 1] = d > 10 ? Geom.getPointOnSegment(pts[pts.Length - 1], pts[pts.Length - 2], 10) : pts[pts.Length - 2];
            d = Geom.distance(res[numPoints - 1], pts[pts.Length - 2]);
            res[numPoints - 2] = d > 5 ? Geom.getPointOnSegment(res[numPoints - 1], pts[pts.Length - 2], d / 2) : res[numPoints - 1];

            // Chooses the middle inner point, so L = 5 gives p = 2, and L = 6 also gives p = 2
            // after the even-length decrement; the padding points are added on the segment that
            // follows it.
            int p = pts.Length / 2;
            if (pts.Length % 2 == 0) p--;
            int j = 1;
            int i;
            for (i = 1; i < pts.Length - 2; i++)
            {
                // Apart from the padding position, each inner point is followed by one midpoint
                // toward the next point, or by a copy of the point itself when that segment is 5
                // or shorter.
                res[++j] = pts[i];
                if (diff == 0 || i != p)
                {
                    d = Geom.distance(pts[i], pts[i + 1]);
                    res[++j] = d > 5 ? Geom.getPointOnSegment(pts[i], pts[i + 1], d / 2) : pts[i];
                }
                else
                {
                    // additional points
                    int add = diff + 1;
                    // The segment is divided by add + 1 to get the offset passed for the first
                    // extra point.
                    d = Geom.distance(pts[i], pts[i + 1]) / (add + 1);
                    for (int k = 0; k < add; k++)
                    {
                        res[++j] = Geom.getPointOnSegment(pts[i], pts[i + 1], d);
                        d += d;
                    }
                }
            }

            // After the loop, i equals pts.Length - 2, so this stores the last inner point just
            // before the two end control points set earlier.
            res[++j] = pts[i];

            return res;
        }
    }
}
