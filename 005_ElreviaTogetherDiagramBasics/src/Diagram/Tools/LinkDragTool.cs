/*
 * Drags either a whole link segment or one bend point, working on a copy of the link's points.
 * setData must run first; a handle selects bend-point mode at its index, none selects edge mode,
 * and MouseDown then picks the segment under the press. Each drawOutlines call asks
 * Diagram.calculateLink for a new path and draws it as an XOR outline; moveElements writes the
 * last path to the link shape. DragLinkCommand applies a stored path under an undo context for its
 * diagram.
 */
using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
    public class LinkDragTool : BaseDragTool {
        private const int ChangeTypeNone = 0;
        private const int ChangeTypeBreakPoint = 1;
        private const int ChangeTypeEdge = 2;

        private Point[] myPoints = null;
        private int segNo = 0;
        private IDiagramLink myLink;

        private Point[] myOriginalLinkPoints;
        private int myChangeType = ChangeTypeEdge;
        private int myInitChangeType = ChangeTypeEdge;

        public LinkDragTool() {
        }

        public override void setData(params object[] data) {
            LazyLinkHandle handle = data[0] as LazyLinkHandle;
            myLink = data[1] as IDiagramLink;
            // Without a shape myPoints stays null, which makes MouseDown and drawOutline do
            // nothing.
            if (myLink.LinkShape == null) {
                return;
            }

            myPoints = myLink.LinkShape.getPointArray();
            // Kept unchanged so drawOutline can compare the current path with the starting one.
            myOriginalLinkPoints = myPoints.Clone() as Point[];

            if (handle != null) {
                myInitChangeType = ChangeTypeBreakPoint;
                segNo = handle.Index;
            }
            else {
                myInitChangeType = ChangeTypeEdge;
            }
            myChangeType = myInitChangeType;
        }

        public override void MouseDown(System.Windows.Forms.MouseEventArgs evt) {
            base.MouseDown(evt);
            if (myPoints == null) {
                return;
            }

            // The loop doesn't stop, so the last segment within 3 pixels of the anchor wins; if
            // none is that close, segNo keeps its earlier value.
            for (int i = 0; i < myPoints.Length - 1; i++) {
                if (Geom.DistanceFromSegmentToPoint(
                        myPoints[i], myPoints[i + 1], Anchor) < 3) {
                    segNo = i;
                }
            }
        }

        protected override void moveElements(params object[] data) {
            if (myLink.LinkShape == null) {
                return;
            }
            myLink.LinkShape.setPoints(myPoints);
        }

        protected override void drawOutlines(Point delta) {
            Point[] edgePoints = null;

            if (myInitChangeType == ChangeTypeEdge) {
                // Reset on each call because an earlier call may have fallen back to
                // ChangeTypeNone.
                myChangeType = ChangeTypeEdge;//first we shall always try an horizontal structure

                // First tries moving the segment by the vertical offset only, when there is one.
                if (LastPoint.Y != Anchor.Y) {
                    edgePoints = Diagram.calculateLink(myLink,
                            new Point(0, LastPoint.Y - Anchor.Y), segNo,
                                myChangeType,
                                    false);
                }
                // A result with the same first and last points as the link counts as a failure, so
                // the horizontal offset is tried next.
                if ((edgePoints == null) || AreEdgePointsEquals(edgePoints, myLink.LinkShape.getPointArray())) {
                    if (LastPoint.X != Anchor.X) {
                        edgePoints = Diagram.calculateLink(myLink,
                                new Point(LastPoint.X - Anchor.X, 0), segNo,
                                    myChangeType,
                                        false);
                    }
                    if ((edgePoints == null) || AreEdgePointsEquals(edgePoints, myLink.LinkShape.getPointArray())) {//try lazy break point because this type failled
                        myChangeType = ChangeTypeNone;
                        // Last resort: a free break point at the mouse position.
                        edgePoints = Diagram.calculateLink(myLink, LastPoint, segNo, myChangeType,
                                true);
                    }
                }
            }
            else {//if this it's not a new edge created, then  create a new break point
                edgePoints = Diagram.calculateLink(myLink, LastPoint, segNo, myChangeType, true);
            }

            // A null result keeps the previous path on screen.
            if (edgePoints != null) {
                myPoints = edgePoints;
            }

            drawOutline();

            IsOutlinesDrawn = true;
        }

        protected override void clearOutlines() {
            // Drawing the same XOR outline a second time erases it, so myPoints must be unchanged
            // since it was drawn.
            if (IsOutlinesDrawn) {
                drawOutline();
                IsOutlinesDrawn = false;
            }
        }

        /// <summary>
        /// Only the endpoints are compared.
        /// </summary>
        private bool AreEdgePointsEquals(Point[] first, Point[] second) {
            return (first[0] == second[0] && first[first.Length - 1] == second[second.Length - 1]);
        }


        protected override string UndoCommandDescription {
            get {
                return ResManager.CoreResourceProvider().GetString("Command.DragLink.Text");
            }
        }

        protected virtual void drawOutline() {
            if (myPoints == null) {
                return;
            }
            // In edge mode the whole path is drawn, otherwise only what Geom.getPathsDifference
            // returns for the original and current points.
            Point[] delta = myChangeType == ChangeTypeEdge ? myPoints : Geom.getPathsDifference(myOriginalLinkPoints, myPoints);
            if (delta != null) {
                DrawingView.getViewGraphics().DrawXORPolygon(MovedPen, delta);
            }
        }

        #region nested type: DragLinkCommand
        private class DragLinkCommand : IUndoableCommand {
            private Point[] myPoints;
            private IDiagramLink myLink;
            private string myDescription;

            public DragLinkCommand(ReferenceCollection diagram, IDiagramLink link,
                    Point[] points) {
                myLink = link;
                myPoints = points;
                myDescription = ResManager.CoreResourceProvider().GetString("Command.DragLink.Text");
                // The undo contexts are held per instance, so each command keeps the context of
                // its own diagram.
                myUndoContexts = new IUndoContext[1];
                myUndoContexts[0] = UndoContext.CreateContextForDiagram(diagram);
            }

            #region IUndoableCommand Members

            public string Description {
                get { return myDescription; }
            }
            private IUndoContext[] myUndoContexts;
            public IUndoContext[] GetUndoContexts() {
                return myUndoContexts;
            }

            /// <summary>
            /// Reapplies the stored points to the link shape.
            /// </summary>
            public void Execute() {
                myLink.LinkShape.setPoints(myPoints);
            }

            #endregion
        }
        #endregion
    }
}
