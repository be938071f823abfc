/*
 * Draws a small in/out arrow icon beside a diagram node and turns a press on it into link
 * creation. While no link tool is active, mouse moves over the handle pick which side of the owner
 * it sits on, limited by a bitmask of allowed sides and by the visible area of the view. A switch
 * between two real sides waits for a 500 ms PositionTimer. DisplayBox and paint both start from
 * getIntersectionPoint, so both follow PositionSide and Alignment. Once pressed, a Create_Link
 * tool is built lazily and receives the mouse and key events until it stops being Activatable.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.OpenAPI3.Undo;
using Elrevia.Together.InternalAPI.Diagram;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
    public class CreateLinkHandle : AbstractHandle {

        #region PositionTimer class

        /// <summary>
        /// Delays a side change: each Tick applies NewPosition to the handle, wrapped in the
        /// owner's willChange/changed(STYLE) calls so the owner is redrawn. The timer does not stop
        /// itself; setPosition, HOE_HIDE and deactivate stop it.
        /// </summary>
        private class PositionTimer : Timer {
            private CreateLinkHandle myHandle;
            private Position myPosition = Position.TOP;

            public PositionTimer(CreateLinkHandle handle) {
                myHandle = handle;
                // The delay in milliseconds before a hovered side replaces the current one.
                Interval = 500;
                Tick += new EventHandler(PositionTimer_Tick);
            }
            private void PositionTimer_Tick(object sender, EventArgs e) {
                myHandle.Owner.willChange();
                myHandle.PositionSide = NewPosition;
                myHandle.Owner.changed(EventCategory.STYLE);
            }
            public Position NewPosition { get { return myPosition; } set { myPosition = value; } }
        }


        #endregion


        private static Image ourOutImage;
        private static Image ourInImage;
        /// <summary>
        /// Gap between an aligned icon and its anchor point, also added to the box length for
        /// non-centered alignments.
        /// </summary>
        private static int ourGap = 1;
        /// <summary>
        /// Space between the owner's edge and the icon; the handle box includes it, so the box
        /// touches the owner.
        /// </summary>
        private static int ourDistance = 4;
        private static Size ourIconSize;
        //x================= setup class ================x
        static CreateLinkHandle() {
            ourInImage = ResManager.CoreResourceProvider().GetBitmap("female-2");
            ourOutImage = ResManager.CoreResourceProvider().GetBitmap("male-2");
            // Takes the larger width and the larger height of the two bitmaps, so both images are
            // drawn into the same box.
            ourIconSize = new Size(Math.Max(ourInImage.Width, ourOutImage.Width),
                    Math.Max(ourInImage.Height, ourOutImage.Height));
            // Length of the strip along a side reserved for the icon, e.g. 33 for 16-pixel-high
            // icons and a gap of 1; paint centers this strip on the anchor.
            ourSideLength = 2 * ourIconSize.Height + ourGap;
        }

        /// <summary>
        /// When set, the handle slides along its side following the mouse, clamped to the owner;
        /// otherwise it sits at the side's midpoint.
        /// </summary>
        private bool myDynamicPosition;
        private bool myOutgoing = true;
        /// <summary>
        /// Only sides whose bit is set here can be chosen; getPosition masks its visibility result
        /// back to this value.
        /// </summary>
        private int myPossiblePositions = 15; // 1111 binary, => TOP RIGHT BOTTOM LEFT
        private BaseCreateLinkTool myCreateLinkTool;
        /// <summary>
        /// Default NONE keeps the box empty and paint a no-op until a side is chosen.
        /// </summary>
        private Position myPosition;
        private PositionAlignment myAlignment;
        /// <summary>
        /// Recorded only while hovering with no link tool active.
        /// </summary>
        private Point myMousePoint = Point.Empty;

        private PositionTimer myPositionTimer;
        private static int ourSideLength;

        //x================= constructor ================x
        public CreateLinkHandle(IDiagramNode node, bool outgoing, PositionAlignment pal,
                int posiblePositions): this(node, outgoing, pal) {
            // Goes through the property so the handle also gets an initial side from the new mask.
            PosiiblePositions = posiblePositions;
        }

        public CreateLinkHandle(IDiagramNode node, bool outgoing,
                PositionAlignment pal): base((IShape)node) {
            myOutgoing = outgoing;
            myAlignment = pal;
            Cursor = Cursors.Hand;
        }


        //x================= properties ================x
        public bool Outgoing {
            get { return myOutgoing; }
        }
        public bool DynamicPosition {
            get { return myDynamicPosition; }
            set { myDynamicPosition = value; }
        }
        internal Position PositionSide { get { return myPosition; } set { myPosition = value; } }
        public PositionAlignment Alignment { get { return myAlignment; } }
        public int PosiiblePositions {
            get { return myPossiblePositions; }
            set {
                myPossiblePositions = value;
                // Picks a side at once; a mask of 0 yields NONE and the handle is not drawn.
                PositionSide = getSuitablePosition(value);
            }
        }
        private Position getSuitablePosition(int value) {
            // The current side is tried first so it is kept while still allowed, then RIGHT, LEFT,
            // TOP, BOTTOM. Example: value 12 (BOTTOM|LEFT) with current TOP gives LEFT. A current
            // side of NONE never matches because its value is 0.
            Position[] all = new Position[] { PositionSide, Position.RIGHT,
                Position.LEFT, Position.TOP, Position.BOTTOM };
            foreach(Position p in all) {
                if (((int)p & value) > 0) {
                    return p;
                }
            }
            return Position.NONE;
        }
        //x========== other methods ==========x
        private Point getIntersectionPoint(Rectangle ownerBox) {
            int x = 0; int y = 0;
            // For TOP and LEFT the anchor lies outside the owner by the icon width plus
            // ourDistance, for BOTTOM and RIGHT on the owner's edge; along the side it is the
            // midpoint or the clamped mouse. NONE gives (0,0).
            switch(PositionSide) {
                case Position.TOP:
                    x = DynamicPosition ? getXDependingOnMouse(ownerBox) : ownerBox.X + ownerBox.Width / 2;
                    // Icon width is used vertically because paint rotates the image for the top
                    // and bottom sides.
                    y = ownerBox.Y - ourIconSize.Width - ourDistance;
                    break;
                case Position.BOTTOM:
                    x = DynamicPosition ? getXDependingOnMouse(ownerBox) : ownerBox.X + ownerBox.Width / 2;
                    y = ownerBox.Y + ownerBox.Height;
                    break;
                case Position.RIGHT:
                    x = ownerBox.X + ownerBox.Width;
                    y = DynamicPosition ? getYDependingOnMouse(ownerBox) : ownerBox.Y + ownerBox.Height / 2;
                    break;
                case Position.LEFT:
                    x = ownerBox.X - ourIconSize.Width - ourDistance;
                    y = DynamicPosition ? getYDependingOnMouse(ownerBox) : ownerBox.Y + ownerBox.Height / 2;
                    break;
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Clamps the mouse X so the icon stays within the owner's width: for CENTER the limits are
        /// half an icon height in from each edge, otherwise a full height plus the gap, matching
        /// the shift in correctBoundsWithAlignment. Example: box X=100, width 80, height 16, gap 1:
        /// CENTER gives 108..172, others 117..163. If the box is too narrow, the lower limit wins
        /// because it is tested first.
        /// </summary>
        private int getXDependingOnMouse(Rectangle ownerBox) {
            int x = MousePoint.X;
            int offset = (int)Alignment == 0
                ? ownerBox.X + ourIconSize.Height / 2
                : ownerBox.X + ourIconSize.Height + ourGap;
            if (x < offset)
                return offset;
            offset = (int)Alignment == 0
                ? ownerBox.X + ownerBox.Width - ourIconSize.Height / 2
                : ownerBox.X + ownerBox.Width - ourIconSize.Height - ourGap;
            if (x > offset)
                return offset;
            return x;
        }
        /// <summary>
        /// Same clamping as getXDependingOnMouse, applied to Y for the left and right sides.
        /// </summary>
        private int getYDependingOnMouse(Rectangle ownerBox) {
            int y = MousePoint.Y;
            int offset = (int)Alignment == 0
                ? ownerBox.Y + ourIconSize.Height / 2
                : ownerBox.Y + ourIconSize.Height + ourGap;
            if (y < offset)
                return offset;
            offset = (int)Alignment == 0
                ? ownerBox.Y + ownerBox.Height - ourIconSize.Height / 2
                : ownerBox.Y + ownerBox.Height - ourIconSize.Height - ourGap;
            if (y > offset)
                return offset;
            return y;
        }

        //x====== overriden methods =====x
        public override Rectangle DisplayBox {
            get {
                if (PositionSide == Position.NONE) {
                    return Rectangle.Empty;
                }
                Rectangle owner = ((IVisibleObject)Owner).DisplayBox;

                Point p = getIntersectionPoint(owner);

                int x = p.X;
                int y = p.Y;                
                int w = 0;
                int h = 0;

                // The box reaches the icon width plus ourDistance outward and one icon height
                // along the side. Example: height 16, gap 1, anchor X=140 on TOP: TOP_LEFT gives
                // x=123 width 17, CENTER x=132 width 16, BOT_RIGHT x=140 width 17.
                switch(PositionSide) {
                    case Position.TOP:
                    case Position.BOTTOM:                        
                        w = ourIconSize.Height;
                        h = ourIconSize.Width + ourDistance;
                        correctBoundsWithAlignment(ref x, ref w);
                        break;
                    case Position.RIGHT:
                    case Position.LEFT:
                        w = ourIconSize.Width + ourDistance;
                        h = ourIconSize.Height;
                        correctBoundsWithAlignment(ref y, ref h);
                        break;
                }
                return new Rectangle(x, y, w, h);
            }
        }

        /// <summary>
        /// The first argument is the coordinate along the side and the second the length along it.
        /// TOP_LEFT ends the box at the anchor, CENTER centers it there, BOT_RIGHT starts it there;
        /// the non-centered cases grow it by ourGap.
        /// </summary>
        private void correctBoundsWithAlignment(ref int x, ref int y) {
            switch(Alignment) {
                case PositionAlignment.TOP_LEFT:
                    x += -ourIconSize.Height - ourGap;
                    y += ourGap;
                    break;
                case PositionAlignment.CENTER:
                    x += -ourIconSize.Height / 2;
                    break;
                case PositionAlignment.BOT_RIGHT:
                    y += ourGap;
                    break;
            }
        }


        /// <summary>
        /// Pivot for rotating or mirroring the icon: outside the owner at ourDistance from the
        /// edge, moved back half of ourSideLength along the side. NONE gives Point.Empty, but paint
        /// returns before calling this.
        /// </summary>
        private PointF getInitLocationForTransformation() {
            Rectangle owner = ((IVisibleObject)Owner).DisplayBox;
            switch(PositionSide) {
                case Position.TOP:
                    Point p = getIntersectionPoint(owner);
                    return new PointF(p.X - ourSideLength / 2, owner.Y - ourDistance);
                case Position.BOTTOM:
                    Point p2 = getIntersectionPoint(owner);
                    return new PointF(p2.X - ourSideLength / 2, owner.Y + owner.Height + ourDistance);
                case Position.RIGHT:
                    return new PointF(owner.X + owner.Width + ourDistance, getIntersectionPoint(owner).Y - ourSideLength / 2);
                case Position.LEFT:
                    return new PointF(owner.X - ourDistance, getIntersectionPoint(owner).Y - ourSideLength / 2);
            }
            return Point.Empty;
        }

        public override void paint(IDrawingGraphics g) {
            if (PositionSide == Position.NONE) {
                return;
            }

            PointF location = getInitLocationForTransformation();
            g.SaveState();

            //  /!\ we need to save the current matrix and mofidy it a little.
            //      the old one is there to guarantee a correct handle painting (zoomed)
            System.Drawing.Drawing2D.Matrix curTr = g.Transform;

            // The icon is drawn as for the right side; this matrix moves the pivot to the origin,
            // turns it and moves it back. TOP rotates by -90 degrees so the image extends upward,
            // BOTTOM mirrors then rotates so it extends downward, LEFT mirrors so it extends
            // leftward.
            System.Drawing.Drawing2D.Matrix tr = new System.Drawing.Drawing2D.Matrix();
            tr.Translate(-location.X, -location.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            switch(PositionSide) {
                case Position.TOP:
                    tr.Rotate(-90, System.Drawing.Drawing2D.MatrixOrder.Append);
                    break;
                case Position.BOTTOM:
                    tr.Scale(-1, 1, System.Drawing.Drawing2D.MatrixOrder.Append);
                    tr.Rotate(-90, System.Drawing.Drawing2D.MatrixOrder.Append);
                    break;
                case Position.LEFT:
                    tr.Scale(-1, 1, System.Drawing.Drawing2D.MatrixOrder.Append);
                    break;
            }
            tr.Translate(location.X, location.Y, System.Drawing.Drawing2D.MatrixOrder.Append);

            // The view's scale (Elements[0] and [3]) and offset are appended last so the handle
            // follows zoom and scrolling; other terms of the old matrix are not carried over.
            tr.Scale(curTr.Elements[0], curTr.Elements[3], System.Drawing.Drawing2D.MatrixOrder.Append);
            tr.Translate(curTr.OffsetX, curTr.OffsetY, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.Transform = tr;

            // TOP_LEFT puts the icon at the strip's start, CENTER in its middle, BOT_RIGHT past
            // one height and two gaps. Integer division happens before conversion, e.g. 33/2 -
            // 16/2 = 8.
            float verticalDelta = 0;
            switch(Alignment) {
                case PositionAlignment.CENTER:
                    verticalDelta = ourSideLength / 2 - ourIconSize.Height / 2;
                    break;
                case PositionAlignment.BOT_RIGHT:
                    verticalDelta = ourIconSize.Height + 2 * ourGap;
                    break;
            }
            g.DrawImage(Outgoing ? ourOutImage : ourInImage, location.X,
                    location.Y + verticalDelta, ourIconSize.Width,
                    ourIconSize.Height);

            g.RestoreState();
        }
        /// <summary>
        /// HOE_SHOW creates the timer that setPosition needs; HOE_HIDE clears the side and drops
        /// the timer, so a later show starts with no pending switch.
        /// </summary>
        public override void processOwnerEvent(HandleOwnerEvents hoEvent) {
            switch(hoEvent) {
                case HandleOwnerEvents.HOE_SHOW:
                    Enabled = true;
                    Visible = true;
                    myPositionTimer = new PositionTimer(this);
                    break;
                case HandleOwnerEvents.HOE_HIDE:
                    PositionSide = Position.NONE;
                    Enabled = false;
                    Visible = false;
                    if (myPositionTimer != null) {
                        myPositionTimer.Stop();
                        myPositionTimer = null;
                    }
                    break;
            }
        }
        public override void MouseDown(MouseEventArgs evt) {
            base.MouseDown(evt);
            // Built for the registration class of the owner's model element and given the
            // direction and the owner as source node; kept while it stays Activatable.
            if (myCreateLinkTool == null) {
                myCreateLinkTool =
                        (BaseCreateLinkTool)CreateToolUtil.createTool("Create_Link",
                            ((Element)((IDiagramElement)Owner).ElementEntity).getMetaInfo().TheRegistrationClass,
                            (IDiagramView)DrawingView);
                myCreateLinkTool.OutgoingLink = Outgoing;
                myCreateLinkTool.SourceNode = Owner as IDiagramNode;
            }
            myCreateLinkTool.MouseDown(evt);
        }
        public override void MouseMove(MouseEventArgs evt) {
            // While a link is being created, plain moves count as drags for the tool.
            if (myCreateLinkTool != null) {
                myCreateLinkTool.MouseDrag(evt);
            }
            else {
                MousePoint = new Point(evt.X, evt.Y);
                setPosition();
            }
        }
        public override void MouseDrag(MouseEventArgs evt) {
            if (myCreateLinkTool != null) {
                myCreateLinkTool.MouseDrag(evt);
            }
        }
        public override void MouseUp(MouseEventArgs evt) {
            // A tool that is no longer Activatable is dropped, so the next press builds a fresh
            // one.
            myCreateLinkTool.MouseUp(evt);
            if (myCreateLinkTool != null && (!myCreateLinkTool.Activatable)) {
                myCreateLinkTool = null;
            }
        }
        public override void DragOver(DragEventArgs evt) {
        }
        public override void DragDrop(DragEventArgs evt) {
        }
        public override bool KeyDown(KeyEventArgs evt) {
            return myCreateLinkTool.KeyDown(evt);
        }
        public override void deactivate() {
            base.deactivate();
            // The tool is deactivated only when still Activatable but is dropped either way.
            if ((myCreateLinkTool != null) && myCreateLinkTool.Activatable) {
                myCreateLinkTool.deactivate();
            }
            myCreateLinkTool = null;
            PositionSide = Position.NONE;
            if (myPositionTimer != null) {
                myPositionTimer.Stop();
                myPositionTimer = null;
            }
        }

        private void setPosition() {
            // A switch between two real sides is delayed: the timer restarts with the new side
            // unless it already targets it, so small moves in one zone don't restart the 500 ms.
            // Example: handle on RIGHT, mouse enters the top third, timer starts with TOP;
            // returning to the right third before the tick stops it.
            Position newPos = getPosition();
            if (Enabled && Visible) {
                if (newPos != Position.NONE && newPos != PositionSide) {
                    if (!myPositionTimer.Enabled ||
                            newPos != myPositionTimer.NewPosition) {
                        myPositionTimer.Stop();
                        myPositionTimer.NewPosition = newPos;
                        myPositionTimer.Start();
                    }
                }
                else {
                    myPositionTimer.Stop();
                    // A sliding handle follows the mouse, so the owner is told to repaint on each
                    // move.
                    if (DynamicPosition) {
                        //make changes to repaint gui
                        Owner.willChange();
                        Owner.changed(EventCategory.STYLE);
                    }
                }
            }
            //it is not necessary to repaint yet - it will be done somewhere in the middle
            //of paintHandle, but doing it now is a trigger for more positioning
            if (!Enabled || !Visible || PositionSide == Position.NONE || newPos == Position.NONE) {
                // No delay when the handle is hidden, has no side yet, or no side fits.
                PositionSide = newPos;
            }
        }

        private Position getPosition() {
            int possiblePositions = myPossiblePositions;
            // Handle depth: ourDistance plus icon width plus one pixel, scaled by the zoom below.
            int handleLen = ourDistance + ourIconSize.Width + 1;
            int dist = ZoomHelper.roundScale(handleLen, DrawingView.ZoomFactor);
            Rectangle bounds = ZoomHelper.roundScale(((IVisibleObject)Owner).DisplayBox, DrawingView.ZoomFactor);
            Rectangle visibleBounds = DrawingView.ControlVisibleBounds;
            visibleBounds.Offset(DrawingView.DrawingOffset);
            if (bounds.X - dist < visibleBounds.X) {
                // XOR toggles, so a side that was not allowed would be switched on here; the AND
                // below removes it again.
                possiblePositions ^= (int)Position.LEFT;
            }
            if (bounds.Y - dist < visibleBounds.Y) {
                possiblePositions ^= (int)Position.TOP;
            }
            if (bounds.Right + dist > visibleBounds.Right) {
                possiblePositions ^= (int)Position.RIGHT;
            }
            if (bounds.Bottom + dist > visibleBounds.Bottom) {
                possiblePositions ^= (int)Position.BOTTOM;
            }


            // Example: allowed 5 (TOP|BOTTOM), owner near the left edge: 5 ^ 8 = 13, then 13 & 5 =
            // 5.
            possiblePositions &= myPossiblePositions;

            // First only the current side's axis is tested, so a handle on LEFT stays left or
            // right while the mouse is in those thirds; then both axes; then any remaining allowed
            // side.
            Position pos = getPosition(true, possiblePositions);
            if (pos == Position.NONE) {
                pos = getPosition(false, possiblePositions);
            }
            if (pos == Position.NONE) {
                pos = getSuitablePosition(possiblePositions);
            }
            return pos;
        }

        /// <summary>
        /// Splits the owner into thirds. Example: X=100, Width=90, horDiv=30: mouse X 120 gives
        /// LEFT, 200 gives RIGHT, 145 falls to the vertical test. With checkCurrentPosition, an
        /// axis is tested only if the current side lies on it, so side NONE yields NONE.
        /// </summary>
        private Position getPosition(bool checkCurrentPosition, int possiblePositions) {
            const int noPositions = 3;
            int horDiv = ((IVisibleObject)Owner).Width / noPositions;
            if (!checkCurrentPosition || ((PositionSide & (Position.RIGHT | Position.LEFT)) != 0)) {
                if (MousePoint.X < ((IVisibleObject)Owner).X + horDiv) {
                    if ((possiblePositions & (int)Position.LEFT) > 0) {
                        return Position.LEFT;
                    }
                }
                else if (MousePoint.X > ((IVisibleObject)Owner).X + (noPositions - 1) * horDiv) {
                    if ((possiblePositions & (int)Position.RIGHT) > 0) {
                        return Position.RIGHT;
                    }
                }
            }
            int verDiv = ((IVisibleObject)Owner).Height / noPositions;
            if (!checkCurrentPosition || ((PositionSide & (Position.TOP | Position.BOTTOM)) != 0)) {
                if (MousePoint.Y < ((IVisibleObject)Owner).Y + verDiv) {
                    if ((possiblePositions & (int)Position.TOP) > 0) {
                        return Position.TOP;
                    }
                }
                else if (MousePoint.Y > ((IVisibleObject)Owner).Y + (noPositions - 1) * verDiv) {
                    if ((possiblePositions & (int)Position.BOTTOM) > 0) {
                        return Position.BOTTOM;
                    }
                }
            }
            return Position.NONE;
        }

        //x================= properties ================x
        private Point MousePoint {
            get { return myMousePoint; }
            set { myMousePoint = value; }
        }
        #region Nested types: Position, PositionAlignment
        /// <summary>
        /// Only three distinct values exist; the other names alias them, so a cast to 0 means
        /// CENTER.
        /// </summary>
        public enum PositionAlignment {
            CENTER = 0,
            TOP_LEFT = 1,
            BOT_RIGHT = 2,
            TOP = TOP_LEFT,
            LEFT = TOP_LEFT,
            ZERO = CENTER,
            Dynamic = CENTER,
            ALONG_BORDER = CENTER,
            PA_LEFT = TOP_LEFT,
            BOTTOM_RIGHT = BOT_RIGHT,
            SELF = CENTER,
            Center = CENTER,
            HORIZONTAL = CENTER,
            RIGHT = BOT_RIGHT
        }
        /// <summary>
        /// Single-bit values so sides combine into masks; NONE is 0 and matches no mask.
        /// </summary>
        public enum Position {
            NONE,
            TOP = 1,
            RIGHT = 2,
            BOTTOM = 4,
            LEFT = 8
        }
        #endregion
    }
}
