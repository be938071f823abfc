/*
 * Represents a connector drawn as a polyline through a list of points between a source shape and a
 * destination shape, with optional end decorations and text labels. The point list is the only
 * geometry: bounds, hit regions, painting and moves all come from it. Every edit to the list goes
 * through setPoints, which raises a BOUNDS change. The link subscribes to ShapeChanged on both
 * participants and on each label, and turns their changes into its own change events. Labels live
 * in a two-level sorted map from position to property name to shape; attachLabel and deleteLabel
 * maintain it, and painting and visibility queries flatten it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Elrevia.Together.DrawingSurface.Shapes.Link
{
	public class LinkShape: Shape, ILinkShape
	{
		/// <summary>
		/// Handlers are held as fields so the same delegate instances are used when subscribing to
		/// and unsubscribing from participants and labels.
		/// </summary>
		protected ShapeChangeHandler	myParticipantChanged;
		protected ShapeChangeHandler	myLabelChanged;
		/// <summary>
		/// Polyline vertices stored as boxed Point values; index 0 is the source end and the last
		/// index is the destination end. setPoints may replace this list with a new one.
		/// </summary>
		protected ArrayList				myPoints = new ArrayList();
		/// <summary>
		/// Maps a position key to a SortedList from property name to label shape; it is null when
		/// there are no labels, because deleteLabel drops empty levels.
		/// </summary>
		protected SortedList			labels;
		private IShape					mySrcShape;
		private	IShape					myDestShape;
		private LinkShapeStyle			myLinkStyle;
		private const float				myWidth = 30f;
		private const float				myAngleDegrees = 45f;
		/// <summary>
		/// Tolerance used by findSegment and joinSegments; a point counts as a hit only when it is
		/// strictly closer than 3 units.
		/// </summary>
		public const double				HitDistance = 3D;

		/// <summary>
		/// The path starts as two Point.Empty entries, so PointCount is 2 and both ends sit at
		/// (0,0) until setPoints runs.
		/// </summary>
		public LinkShape()
		{
			myParticipantChanged	= new ShapeChangeHandler(OnParticipantChanged);
			myLabelChanged			= new ShapeChangeHandler(OnLabelChanged);
			Style					= createStyle();
			LinkStyle				= LinkShapeStyle.DefaultLinkStyle;
			myPoints.Add(Point.Empty);
			myPoints.Add(Point.Empty);
			EventsLocked			= false;
			Movable					= true;
			Resizable				= true;
		}

		protected virtual ShapeStyle createStyle()
		{
			return StyleFactory.Instance.createInnerNodeStyle();
		}

		/// <summary>
		/// Chains to the default constructor first, so the handlers exist before the participant
		/// setters subscribe them; both setters dereference the value, so both shapes must be
		/// non-null.
		/// </summary>
		public LinkShape(IShape srcShape, IShape destShape): this()
		{
			SourceShape		= srcShape;
			DestinationShape= destShape;
		}

		public virtual LinkShapeStyle LinkStyle
		{
			get
			{
				return myLinkStyle;
			}
			// Subscribes to the new style's StyleChanged and reports a bounds change at once,
			// since decorations affect the visible area; the value must be non-null.
			set
			{
				myLinkStyle	= value;
				myLinkStyle.StyleChanged += new LinkShapeStyle.LinkStyleChangedHandler(linkStyleChanged);
				linkStyleChanged(true);
			}
		}

		/// <summary>
		/// A bounds-changing style edit marks the BOUNDS category before the general styleChanged
		/// notification.
		/// </summary>
		private void linkStyleChanged(bool boundsChanged)
		{
			if (boundsChanged)
			{
				updateEventCategory(EventCategory.BOUNDS);
			}
			styleChanged();
		}

		/// <summary>
		/// Detaches from both participants; the empty catch lets disposal reach the style reset
		/// even when a participant is null.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			try
			{
				mySrcShape.ShapeChanged				-= myParticipantChanged;
				myDestShape.ShapeChanged			-= myParticipantChanged;
				mySrcShape							= null;
				myDestShape							= null;
			}
			catch
			{
				
			}
			myLinkStyle								= null;
		}

		/// <summary>
		/// For MousePointer requests the link body adds no rectangle. Otherwise the point bounds
		/// are forced to at least 1x1, so a straight horizontal or vertical link still has area,
		/// and are then inflated by the pen width on each side. Example: if Geom.Bounds yields
		/// (10,10,40,0) and the pen is 2 wide, this gives (10,10,40,1) and then (8,8,44,5).
		/// </summary>
		protected override Rectangle getVisibleRectSelf(VisibleRequest visibleRequest)
		{
			switch(visibleRequest)
			{
				case VisibleRequest.MousePointer:
					return Rectangle.Empty;
				default:
					Rectangle linkBounds			= Geom.Bounds(myPoints);
					linkBounds.Width				= Math.Max(linkBounds.Width, 1);
					linkBounds.Height				= Math.Max(linkBounds.Height, 1);
					int penInflate					= (int)getPen().Width;
					linkBounds.Inflate(penInflate, penInflate);
					return linkBounds;
			}
		}

		/// <summary>
		/// Builds open straight segments from the raw points: the first point starts a figure and
		/// each later point adds a line. It expects at least one point.
		/// </summary>
		protected virtual GraphicsPath getGraphicsPath()
		{
			byte[] pathTypes				= new byte[PointCount];
			pathTypes[0]					= (byte)PathPointType.Start;
			for(int i = 1; i < PointCount; i++)
				pathTypes[i]				= (byte)PathPointType.Line;
			return new GraphicsPath(getPointArray(), pathTypes);
		}

		/// <summary>
		/// Three cases are chosen by Geom helpers: an empty path gives an empty region, a
		/// single-point path gives a small ellipse, and any other path is a pen-widened outline.
		/// </summary>
		protected override Region getVisibleRegionSelf(VisibleRequest visibleRequest)
		{
			if (Geom.pathIsEmpty(myPoints))
			{
				Region emptyRegion			= new Region();
				emptyRegion.MakeEmpty();
				return emptyRegion;
			}
			else if (Geom.pathIsPoint(myPoints))
			{
				float pointRadius		= 0;
				switch(visibleRequest)
				{
					case VisibleRequest.MousePointer:
						// For hit testing the ellipse is 6 units across, the same width as the pen
						// used for lines below, so the hit area does not depend on the drawn
						// width.
						pointRadius		= 3*2;
						break;
					default:
						pointRadius		= getPen().Width * 2;
						break;
				}
				GraphicsPath pointPath	= new GraphicsPath();
				// The ellipse's top-left corner is at the point, and its width and height both
				// equal pointRadius.
				pointPath.AddEllipse(((Point)myPoints[0]).X, ((Point)myPoints[0]).Y, pointRadius, pointRadius);
				return new Region(pointPath);
			}
			else
			{
				Pen visiblePen				= null;
				switch(visibleRequest)
				{
					case VisibleRequest.MousePointer:
						// A 6-unit pen gives a band about 3 units each side of the line, in line
						// with HitDistance.
						visiblePen			= new Pen(Color.Black, 6);
						break;
					default:
						visiblePen			= getPen();
						break;
				}
				GraphicsPath linkPath		= getGraphicsPath();
				linkPath.Widen(visiblePen);
				return new Region(linkPath);
			}
		}

		/// <summary>
		/// Always tests against the MousePointer region, whatever request is passed.
		/// </summary>
		protected override bool containsPointSelf(int x, int y, VisibleRequest visibleRequest)
		{
			Region r = getVisibleRegion(VisibleRequest.MousePointer);
			return r.IsVisible(x, y);
		}
		/// <summary>
		/// Wraps a fixed decoration so that its bounds, computed from an end point and its
		/// neighbour, count toward the link's visible area.
		/// </summary>
		private class DecorationVisibleObject: DummyVisibleObject
		{
			private ILinkDecoration			myDecor;
			private Point					myLastPoint;
			private Point					myPenultimatePoint;

			public DecorationVisibleObject(ILinkDecoration decor, Point lastPoint, Point penultimatePoint)
			{
				myDecor						= decor;
				myLastPoint					= lastPoint;
				myPenultimatePoint			= penultimatePoint;
			}
			
			public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				return myDecor.getBounds(myLastPoint, myPenultimatePoint);
			}
		}

		/// <summary>
		/// Wraps an automatic decoration, which computes its own bounds.
		/// </summary>
		private class AutomaticDecorationVisibleObject: DummyVisibleObject
		{
			private IAutomaticLinkDecoration	myDecor;

			public AutomaticDecorationVisibleObject(IAutomaticLinkDecoration decor)
			{
				myDecor						= decor;
			}
			
			public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
			{
				return myDecor.getBounds();
			}
		}

		/// <summary>
		/// Decorations are added only for non-pointer requests, so they enlarge paint bounds but
		/// are not hit targets; labels are added for every request. With fewer than two points,
		/// getPointAt returns Point.Empty for the missing neighbour.
		/// </summary>
		protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
		{
			ArrayList					visibleObjects		= new ArrayList();
			if (visibleRequest != VisibleRequest.MousePointer)
			{
				if (LinkStyle.StartDecoration != null)
				{
					visibleObjects.Add(new DecorationVisibleObject(LinkStyle.StartDecoration, getPointAt(0), getPointAt(1)));
				}
				if (LinkStyle.EndDecoration != null)
				{
					visibleObjects.Add(new DecorationVisibleObject(LinkStyle.EndDecoration, getPointAt(PointCount - 1), getPointAt(PointCount - 2)));
				}
				if (LinkStyle.AutomaticStartDecoration != null)
				{
					visibleObjects.Add(new AutomaticDecorationVisibleObject(LinkStyle.AutomaticStartDecoration));
				}
				if (LinkStyle.AutomaticEndDecoration != null)
				{
					visibleObjects.Add(new AutomaticDecorationVisibleObject(LinkStyle.AutomaticEndDecoration));
				}
			}
			foreach(ITextShape labelShape in LabelShapes)
			{
				visibleObjects.Add(labelShape);
			}
			return visibleObjects;
		}

		/// <summary>
		/// Size, Location and DisplayBox ignore assignment, because geometry comes only from the
		/// points. Reads are recomputed from the paint rectangle each time.
		/// </summary>
		public override Size Size
		{
			set
			{
			}
			get
			{
				return DisplayBox.Size;
			}
		}

		public override Point Location
		{
			set
			{
			}
			get
			{
				return DisplayBox.Location;
			}
		}

		public override Rectangle DisplayBox
		{
			set
			{
			}
			get
			{
				return getVisibleRect(VisibleRequest.Paint);
			}
		}

		public int PointCount
		{
			get
			{
				return myPoints.Count;
			}
		}

		/// <summary>
		/// An out-of-range index returns Point.Empty instead of throwing, so callers can ask for
		/// the neighbours of end points on short paths.
		/// </summary>
		public Point getPointAt(int index)
		{
			if ((index < 0) || (index >= PointCount))
			{
				return Point.Empty;
			}
			return (Point)myPoints[index];
		}

		/// <summary>
		/// Returns false and raises nothing when Geom.pointListsEqual finds the lists equal.
		/// Otherwise willChange comes before the edit and changed(BOUNDS) after it, and
		/// beforeRemovePoints runs while the old points are still in place. The collection is
		/// copied into a new list, so later edits to newPoints do not reach the link; null clears
		/// the path.
		/// </summary>
		public bool setPoints(ICollection newPoints)
		{
			if (Geom.pointListsEqual(myPoints, newPoints))
			{
				return false;
			}
			else
			{
				willChange();
				beforeRemovePoints();
				if (newPoints == null)
				{
					myPoints.Clear();
				}
				else
				{
					myPoints		= new ArrayList(newPoints);
				}
				changed(EventCategory.BOUNDS);
				return true;
			}
		}

		/// <summary>
		/// Returns a new array each call, so changing it does not alter the link.
		/// </summary>
		public Point[] getPointArray()
		{
			Point[] resultArray		= new Point[PointCount];
			myPoints.CopyTo(resultArray, 0);
			return resultArray;
		}

		public Point SourcePoint
		{
			get
			{
				return getPointAt(0);
			}
		}

		/// <summary>
		/// On an empty list this is getPointAt(-1), which is Point.Empty.
		/// </summary>
		public Point DestinationPoint
		{
			get
			{
				return getPointAt(PointCount-1);
			}
		}

		protected virtual void beforeRemovePoints()
		{
		}

		/// <summary>
		/// The point goes in at index sp + 1, between the two points of the hit segment. The
		/// return is sp + 1, so a miss gives 0.
		/// </summary>
		public virtual int splitSegment(int x, int y)
		{
			int sp							= findSegment(x, y);
			if (sp != -1)
			{
				ArrayList tempPoints		= new ArrayList(myPoints);
				tempPoints.Insert(sp + 1, new Point(x, y));
				setPoints(tempPoints);
			}
			return sp + 1;
		}

		/// <summary>
		/// Only interior points are candidates, so both end points always stay; the first interior
		/// point closer than HitDistance is removed and true is returned. Example: with points
		/// (0,0),(10,0),(20,0) and Euclidean distance, a click at (11,1) is about 1.41 from (10,0),
		/// which leaves (0,0),(20,0).
		/// </summary>
		public virtual bool joinSegments(int x, int y)
		{
			for(int i = 1; i < PointCount - 1; i++)
			{
				Point pnt				= getPointAt(i);
				if (Geom.Length(x, y, pnt.X, pnt.Y) < HitDistance)
				{
					ArrayList tempPoints = new ArrayList(myPoints);
					tempPoints.RemoveAt(i);
					setPoints(tempPoints);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the index i of the first segment from point i to point i+1 closer than
		/// HitDistance, scanning from the source end, or -1. Example: with points
		/// (0,0),(10,0),(10,10), a click at (10,5) is 5 from segment 0 and 0 from segment 1, so it
		/// returns 1 and splitSegment inserts at 2.
		/// </summary>
		protected int findSegment(int x, int y)
		{
			for (int i = 0; i < PointCount - 1; i++)
			{
				Point p1				= getPointAt(i);
				Point p2				= getPointAt(i+1);
				if (Geom.DistanceFromSegmentToPoint(p1, p2, new Point(x, y)) < HitDistance)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Registers paint as a delegate on the link's layer rather than calling it here, then adds
		/// the labels, then any subclass artifacts.
		/// </summary>
		public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			ls.put(new Paint(paint), getPaintLayer(parentLayer));
			putLabels(ls, g, parentLayer);
			putArtifacts(ls, g, parentLayer);
		}

		protected virtual void putArtifacts(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
		}

		/// <summary>
		/// Builds a new Pen from the style on each call; a custom dash takes LinePattern, and
		/// highlighting adds 1 to the width, so a width of 1 becomes 2.
		/// </summary>
		protected Pen getPen()
		{
			Pen resultPen			= new Pen(Style.ForegroundColor);
			if (Style.LineStyle == DashStyle.Custom)
			{
				resultPen.DashPattern	= Style.LinePattern;
			}
			resultPen.Width			= Style.LineWidth;
			if (Highlighted)
			{
				resultPen.Width		= resultPen.Width + 1;
			}
			return resultPen;
		}

		/// <summary>
		/// Moves the ends so the drawn line stops at the decorations. Fixed decorations shorten an
		/// end through advanceLinkEndPoint, using the neighbouring raw point. Automatic decorations
		/// are checked afterwards and replace the end with their attach point, so they take over
		/// when both kinds are set. The stored points are not changed.
		/// </summary>
		protected PointF[] getLinkPoints()
		{
			PointF[] pointsArray	= new PointF[PointCount];
			for(int i = 0; i < pointsArray.Length; i++)
			{
				pointsArray[i]		= Geom.convert(getPointAt(i));
			}
			if (LinkStyle.StartDecoration != null)
			{
				pointsArray[0]		= Geom.convert(LinkStyle.StartDecoration.advanceLinkEndPoint(getPointAt(0), getPointAt(1)));
			}
			if (LinkStyle.EndDecoration != null)
			{
				pointsArray[pointsArray.Length-1] = 
					Geom.convert(LinkStyle.EndDecoration.advanceLinkEndPoint(getPointAt(PointCount - 1), getPointAt(PointCount - 2)));
			}
			if (LinkStyle.AutomaticStartDecoration != null)
			{
				pointsArray[0]		= LinkStyle.AutomaticStartDecoration.getLinkAttachPoint();
			}
			if (LinkStyle.AutomaticEndDecoration != null)
			{
				pointsArray[pointsArray.Length-1] = LinkStyle.AutomaticEndDecoration.getLinkAttachPoint();
			}
			return pointsArray;
		}

		/// <summary>
		/// Lines are drawn through the adjusted points, and the decorations are painted on top.
		/// </summary>
		protected virtual void paint(IDrawingGraphics g)
		{
			PointF[] converted		= getLinkPoints();
			g.DrawLines(getPen(), converted);
			paintDecor(g);
		}

		private void putLabels(ILayerSet ls, IDrawingGraphics g, int parentLayer)
		{
			foreach(ITextShape labelShape in LabelShapes)
			{
				labelShape.putPaint(ls, g, getPaintLayer(parentLayer));
			}
		}

		/// <summary>
		/// Fixed decorations receive the raw end point and its neighbour, while automatic
		/// decorations place themselves.
		/// </summary>
		protected virtual void paintDecor(IDrawingGraphics g)
		{
			Point			tail;
			Point			head;
			Point			last;
			if (LinkStyle.StartDecoration != null)
			{
				tail		= getPointAt(0);
				head		= getPointAt(1);
				LinkStyle.StartDecoration.paint(g, tail, head, Style.ForegroundColor);
			}
			if (LinkStyle.EndDecoration != null)
			{
				head		= getPointAt(PointCount - 2);
				last		= getPointAt(PointCount - 1);
				// The last point is passed as the tail, so the end marker sits at the destination.
				LinkStyle.EndDecoration.paint(g, last, head, Style.ForegroundColor);
			}
			if (LinkStyle.AutomaticStartDecoration != null)
			{
				LinkStyle.AutomaticStartDecoration.paint(g, Style.ForegroundColor);
			}
			if (LinkStyle.AutomaticEndDecoration != null)
			{
				LinkStyle.AutomaticEndDecoration.paint(g, Style.ForegroundColor);
			}
		}

		/// <summary>
		/// Sealed so that every move goes through setPoints; an empty offset returns early and
		/// raises no change. Example: an offset of (5,-2) moves (10,10) to (15,8).
		/// </summary>
		public sealed override void moveBy(Point offset)
		{
			if (offset.IsEmpty == true)
			{
				return;
			}
			ArrayList					movedPoints			= new ArrayList();
			for(int i = 0; i < PointCount; i++)
			{
				Point p				= getPointAt(i);
				p.Offset(offset.X, offset.Y);
				movedPoints.Add(p);
			}
			setPoints(movedPoints);
		}

		/// <summary>
		/// Only CHANGED events from a participant are handled, and willChange is raised before the
		/// overridable hook.
		/// </summary>
		private void OnParticipantChanged(ShapeEventType type, IShape shape, int category)
		{
			if (type == ShapeEventType.CHANGED)
			{
				willChange();
				processParticipantChanged(shape, category);
			}
		}

		protected virtual void processParticipantChanged(IShape shape, int category)
		{
			updateEventCategoryOnParticipantChanged(shape, category);
		}

		/// <summary>
		/// A participant's BOUNDS change becomes LINK_PARTICIPANT_CHANGED only while the link is
		/// visible. INVISIBLE wins over VISIBLE when both are present, and VISIBLE is forwarded
		/// only while the link and both participants are visible.
		/// </summary>
		protected virtual void updateEventCategoryOnParticipantChanged(IShape shape, int category)
		{
			if (checkCategory(category, EventCategory.BOUNDS))
			{
				if (Visible == true)
				{
					updateEventCategory(EventCategory.LINK_PARTICIPANT_CHANGED);
				}
			}
			if (checkCategory(category, EventCategory.INVISIBLE))
			{
				updateEventCategory(EventCategory.INVISIBLE);
			}
			else if (checkCategory(category, EventCategory.VISIBLE))
			{
				if (Visible == true)
				{
					updateEventCategory(EventCategory.VISIBLE);
				}
			}
		}
		/// <summary>
		/// The setter unsubscribes the previous shape before subscribing the new one, so a replaced
		/// source no longer drives this link.
		/// </summary>
		public IShape SourceShape
		{
			get
			{
				return mySrcShape;
			}
			set
			{
				if (mySrcShape != null)
				{
					mySrcShape.ShapeChanged	-= myParticipantChanged;
				}
				mySrcShape					= value;
				mySrcShape.ShapeChanged		+=myParticipantChanged;
			}
		}

		public IShape DestinationShape
		{
			get
			{
				return myDestShape;
			}
			set
			{
				if (myDestShape != null)
				{
					myDestShape.ShapeChanged-= myParticipantChanged;
				}
				myDestShape					= value;
				myDestShape.ShapeChanged	+= myParticipantChanged;
			}
		}

		/// <summary>
		/// The link reports visible only when it and both participants are visible, so the getter
		/// needs both participants set.
		/// </summary>
		public override bool Visible
		{
			get
			{
				return	base.Visible 
					&& SourceShape.Visible
					&& DestinationShape.Visible;
			}
			set
			{
				base.Visible				= value;
			}
		}

		/// <summary>
		/// Flattens the map in key order, first by position and then by property name, into a new
		/// list on each read.
		/// </summary>
		public ICollection LabelShapes
		{
			get
			{
				ArrayList					labelShapes		= new ArrayList();
				if (labels != null)
				{
					for(int i = 0; i < labels.Count; i++)
					{
						SortedList			byPropName		= (SortedList)labels.GetByIndex(i);
						for(int j = 0; j < byPropName.Count; j++)
						{
							INodeShape		label			= (INodeShape)byPropName.GetByIndex(j);
							labelShapes.Add(label);
						}
					}
				}
				return labelShapes;
			}
		}

		/// <summary>
		/// A STYLE change that makes the label resize is reported as category 3 instead of the
		/// label's own category.
		/// </summary>
		protected virtual void OnLabelChanged(ShapeEventType type, IShape shape, int category)
		{
			if (type == ShapeEventType.CHANGED)
			{
				willChange();
				int labelCategory		= category;
				if (checkCategory(category, EventCategory.STYLE) && updateLabelSize((INodeShape)shape))
				{
					labelCategory		= 3;
				}
				changed(labelCategory);
			}
		}

		/// <summary>
		/// Any exception from setToPreferredSize is caught and reported as false, meaning no
		/// resize.
		/// </summary>
		protected bool updateLabelSize(INodeShape labelShape)
		{
			try
			{
				return labelShape.setToPreferredSize();
			}
			catch
			{
			}
			return false;
		}

		protected virtual ITextShape attachLabel(string propertyName, string propertyValue)
		{
			return attachLabel(propertyName, propertyValue, null);			
		}

		/// <summary>
		/// Returns null when there are no labels or no entry at that position.
		/// </summary>
		private IShape getLabelShape(string propertyName, int position)
		{
			if ((labels != null)&&(labels[position] != null))
			{
				return ((SortedList)labels[position])[propertyName] as ITextShape;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The label's style takes the link's Style as its owner style.
		/// </summary>
		private void setLabelStyle(string propertyName, int position, IShape labelShape)
		{ 
			labelShape.Style.setOwnerStyle(Style, true);
		}

		/// <summary>
		/// Creates the outer map and the per-position map when they are missing, then stores or
		/// overwrites the shape under the property name.
		/// </summary>
		private void setLabelShape(string propertyName, int position, IShape shape)
		{
			if (labels == null)
			{
				labels					= new SortedList();
			}
			SortedList byPropName		= labels[position] as SortedList;
			if (byPropName == null)
			{
				byPropName				= new SortedList();
				labels[position]		= byPropName;
			}
			byPropName[propertyName]	= shape;
		}

		/// <summary>
		/// A null or whitespace-only value deletes the label and returns null. An existing label at
		/// the property's position gets the new text and is resized. Otherwise the supplied shape,
		/// or a new TextShape styled from the link, gets the text, is subscribed to label changes
		/// and is unlocked. The entry is then stored, and the link reports BOUNDS in every case.
		/// </summary>
		protected virtual ITextShape attachLabel(string propertyName, string propertyValue, ITextShape newLabelShape)
		{
			int position					= getLabelPosition(propertyName);
			ITextShape labelShape			= null;
			willChange();
			if ((propertyValue == null)||(propertyValue.Trim().Length == 0))
			{
				deleteLabel(propertyName);
			}
			else
			{
				labelShape					= getLabelShape(propertyName, position) as ITextShape;
				if (labelShape != null)
				{
					labelShape.Text			= propertyValue;
					updateLabelSize(labelShape);
				}
				else
				{
					if (newLabelShape == null)
					{
						labelShape			= new TextShape();
						setLabelStyle(propertyName, position, labelShape);
					}
					else
					{
						labelShape			= newLabelShape;
					}
					labelShape.Text			= propertyValue;
					updateLabelSize(labelShape);
					labelShape.ShapeChanged	+= myLabelChanged;
					labelShape.EventsLocked	= false;
				}
				setLabelShape(propertyName, position, labelShape);
			}
			changed(EventCategory.BOUNDS);
			return labelShape;
		}

		/// <summary>
		/// Removes the property's label and prunes empty levels, so labels becomes null once the
		/// last one is gone.
		/// </summary>
		private void deleteLabel(string propertyName)
		{
			int position					= getLabelPosition(propertyName);
			if (labels == null) 
				return;
			SortedList byPropName			= labels[position] as SortedList;
			if (byPropName == null) 
				return;

			byPropName.Remove(propertyName);
			if (byPropName.Count == 0)
			{
				labels.Remove(position);
			}
			if (labels.Count == 0)
			{
				labels						= null;
			}
		}

		/// <summary>
		/// Does nothing here; overrides may place labels.
		/// </summary>
		public virtual void updateLabelPositions()
		{

		}

		/// <summary>
		/// Searches every position in key order and returns the first match, or null.
		/// </summary>
		protected ITextShape findLabelByPropName(string propName)
		{
			if (labels != null)
			{
				for(int i = 0; i < labels.Count; i++)
				{
					SortedList byPropName	= (SortedList)labels.GetByIndex(i);
					ITextShape foundLabel	= byPropName[propName] as ITextShape;
					if (foundLabel != null)
					{
						return foundLabel;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Pairs a label with its position key, as built by GetLabelsInfos.
		/// </summary>
		public class LinkLabelInfo:ILinkLabelInfo
		{
			private INodeShape				label;
			private int						position;

			public LinkLabelInfo(INodeShape label, int position)
			{
				this.label					= label;
				this.position				= position;
			}

			public INodeShape getLabel()
			{
				return label;
			}

			public int getPosition()
			{
				return position;
			}
		}

		/// <summary>
		/// Produces one entry per label, in the same order as LabelShapes.
		/// </summary>
		public virtual ICollection GetLabelsInfos()
		{
			ArrayList						labelInfos	= new ArrayList();
			if (labels != null)
			{
				for(int i = 0; i < labels.Count; i++)
				{
					SortedList				byPropName	= (SortedList)labels.GetByIndex(i);
					for(int j = 0; j < byPropName.Count; j++)
					{
						labelInfos.Add(new LinkLabelInfo((INodeShape)byPropName.GetByIndex(j), (int)labels.GetKey(i)));
					}
				}
			}
			return labelInfos;
		}

		/// <summary>
		/// Chooses the position key a label is stored under; this version returns -1 for every
		/// property, so all labels share one bucket unless a subclass overrides it.
		/// </summary>
		protected virtual int getLabelPosition(string propertyName)
		{
			return -1;
		}
		
		protected static int HIGHLIGHT_PEN_WIDTH = 3;
	}
}
