/*
 * Moves a vertex so that its bounds stop overlapping the bounds of its sibling vertices.
 * findShapesToControl gathers the siblings, and correctRectShape walks a RectangleStepper around
 * an inflated box covering the overlapped siblings, trying each point it yields as a new position
 * until nothing overlaps. When the container is not resizable and the vertex sits in a real parent
 * vertex, a candidate must also stay inside that parent's bounds. correctVertexShape applies the
 * result by translating the vertex and, when both dimensions differ, resizing it; side-affixed
 * vertices and vertex labels are never moved.
 */
using System;
using System.Drawing;
using System.Collections;

using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.impl.nlayout.util;

namespace com.tormera.modules.impl.nlayout.graph
{

    using Graph = global::com.tormera.modules.nlayout.graph.Graph;
    using Vertex = global::com.tormera.modules.nlayout.graph.Vertex;
    using VertexDescriptor = global::com.tormera.modules.nlayout.graph.VertexDescriptor;

    using GraphElementId = global::com.tormera.modules.nlayout.identification.GraphElementId;

    public abstract class ShapeCorrector
    {
        /// <summary>
        /// Returns Empty for a null vertex; otherwise the corrected bounds, which equal the current
        /// bounds when nothing overlaps.
        /// </summary>
        public static System.Drawing.Rectangle getCorrectShape(Graph parentGraph, Vertex correctedVertex, bool containerIsResizable, System.Collections.IList verticesToIgnore)
        {
            if (correctedVertex == null)
            {
                return System.Drawing.Rectangle.Empty;
            }
            System.Drawing.Rectangle bndsToCorrect = correctedVertex.getBoundsTo(System.Drawing.Rectangle.Empty);
            // A vertex without a parent is passed on with a null parent id.
            return correctRectShape(parentGraph, bndsToCorrect, correctedVertex, correctedVertex.getParent() == null ? null : correctedVertex.getParent().Id, containerIsResizable ,verticesToIgnore);
        }

        public static bool correctVertexShape(Graph parentGraph, Vertex vertex, bool ignoreParentSize, System.Collections.IList verticesToIgnore)
        {
            if (vertex == null)
            {
                return false;
            }
            VertexUtil vertexUtil = VertexUtil.getVertexUtil();
            VertexDescriptor vertexDescr = vertex.getDescriptor();
            if (vertexUtil.isSideAffixed(vertexDescr) || vertexUtil.isVertexLabel(vertexDescr))
            {
                return false;
            }
            bool sizeDidWasChanged = false;
            Rectangle correctBounds = getCorrectShape(parentGraph, vertex, ignoreParentSize, verticesToIgnore);

            // The move is applied as a delta: descriptor at (30,40) and corrected bounds at
            // (30,75) give a translation of (0,35).
            if (correctBounds.X != vertexDescr.X || correctBounds.Y != vertexDescr.Y)
            {
                vertex.applyParallelTranslation(correctBounds.X - vertexDescr.X, correctBounds.Y - vertexDescr.Y);
                sizeDidWasChanged = true;
            }
            // Both width and height must differ for a resize, so a change in only one dimension
            // leaves the size alone.
            if (correctBounds.Width != vertexDescr.Width && correctBounds.Height != vertexDescr.Height)
            {
                vertex.resize(correctBounds.Width, correctBounds.Height);
                sizeDidWasChanged = true;
            }
            return sizeDidWasChanged;
        }

        private static Rectangle correctRectShape(Graph parentGraph, Rectangle shapeToCorrect, Vertex owner, GraphElementId parentId, bool containerIsResizable, System.Collections.IList verticesToIgnore)
        {
            // Margin added around every obstacle box before the stepper walks around it.
            int indentSize = 19;

            Rectangle boundsBleedingFromContainer = System.Drawing.Rectangle.Empty;
            Vertex parent = parentGraph.getVertex(parentId);
            // An Empty container box turns off the containment check in correctRectPosition, which
            // happens for root vertices, vertices directly in the graph, and resizable containers.
            if (parentId == null || parentId.Equals(parentGraph.Id) || containerIsResizable)
            {
                boundsBleedingFromContainer = System.Drawing.Rectangle.Empty;
            }
            else if (parent != null)
            {
                boundsBleedingFromContainer = parent.getBoundsTo(Rectangle.Empty);
            }
            if (parentId == null)
            {
                parentId = parentGraph.Id;
            }

            // Null when the vertex has no parent, or when every sibling is the vertex itself or in
            // the ignore list.
            System.Collections.IList shapesToControl = findShapesToControl(parentGraph, owner, verticesToIgnore);

            //если нет вершин для контроля, то возвращаем фигуру с теми же размерами
            if (CollectionUtil.listIsEmpty(shapesToControl))
            {
                return shapeToCorrect;
            }

            System.Collections.IList intersectedShapes = new System.Collections.ArrayList();
            getIntersectedShapes(shapeToCorrect, shapesToControl, intersectedShapes);

            //если нет пересечений, то фигуру ничего не трогаем.
            if (intersectedShapes.Count == 0)
            {
                return shapeToCorrect;
            }

            // One overlapped sibling at (100,100,50,50) gives a critical area of (81,81,88,88)
            // after the 19-pixel margin on each side.
            Rectangle criticalArea = BoxInfo.joinBoxesTo(intersectedShapes);
            boundRect(ref criticalArea, indentSize);

            // Both values go to the stepper's reset; stayDetectInDirection switches to 17 once the
            // area has been clipped at the origin.
            sbyte neighborContourType = 13;
            sbyte stayDetectInDirection = 13;

            // At most 100 rounds of up to 101 stepper positions each; if none frees the shape, the
            // last accepted position is returned.
            for (int biasesCounter = 0; biasesCounter < 100; biasesCounter++)
            {
                // Coordinates are clipped to zero and the size shrinks by the overshoot: X=-12,
                // Width=88 becomes X=0, Width=76.
                if (criticalArea.X < 0)
                {
                    criticalArea.Width += criticalArea.X;
                    criticalArea.X = 0;
                    stayDetectInDirection = 17;
                }
                if (criticalArea.Y < 0)
                {
                    criticalArea.Height += criticalArea.Y;
                    criticalArea.Y = 0;
                    stayDetectInDirection = 17;
                }
                RectangleStepper iter = new RectangleStepper();
                iter.reset(criticalArea, 10, neighborContourType, stayDetectInDirection, true);

                System.Collections.IList curFixedPositions = new System.Collections.ArrayList();
                int iterNumber;
                for (iterNumber = 0; iter.MoveNext() && iterNumber <= 100; iterNumber++)
                {
                    Point curPixel = (Point)iter.Current;
                    // A rejected candidate leaves shapeToCorrect where it was, so only accepted
                    // moves trigger the overlap check below.
                    bool isNew = correctRectPosition(iter.CurSide, ref shapeToCorrect, curPixel, boundsBleedingFromContainer);
                    if (isNew)
                    {
                        intersectedShapes.Clear();
                        getIntersectedShapes(shapeToCorrect, shapesToControl, intersectedShapes);
                        //если после корректировки оказалось, что нет пересечений,
                        //то нашли наш вариант.
                        if (intersectedShapes.Count == 0)
                        {
                            //можно выходить!!
                            return shapeToCorrect;
                        }
                        Rectangle newCriticalRect = BoxInfo.joinBoxesTo(intersectedShapes);
                        boundRect(ref newCriticalRect, indentSize);
                        //если пересечение есть, то заносим его в список обхода
                        //преграды и запоминаем фигуру как полученную после
                        //корректировки на contuour алгоритме.
                        iter.avoidObstacle(shapeToCorrect.Size, newCriticalRect);
                        curFixedPositions.Add(newCriticalRect);
                    }
                }

                //будем рассматривать прямоугольники, полученные в результате контура
                //как единую преграду
                Rectangle newCriticalBox = BoxInfo.joinBoxesTo(curFixedPositions);
                // Only a non-empty union is inflated; the union is then merged into the critical
                // area so the next round walks a larger contour.
                if (!newCriticalBox.IsEmpty)
                {
                    boundRect(ref newCriticalBox, indentSize);
                }
                BoxInfo.joinBoxes(criticalArea, newCriticalBox, ref criticalArea);
            }

            return shapeToCorrect;
        }

        private static System.Collections.IList findShapesToControl(Graph graph, Vertex guide, System.Collections.IList verticesToIgnore)
        {
            // A vertex without a parent has no siblings to avoid.
            if (guide.getParent() == null)
            {
                return null;
            }
            GraphElementId id = null;
            Vertex parent;
            // A side-affixed vertex is checked against the children of its grandparent, the level
            // its own parent sits on.
            if (VertexUtil.getVertexUtil().isSideAffixed(guide.getDescriptor()))
            {
                parent = guide.getParent().getParent();
                if (parent == null)
                {
                    return null;
                }
                id = parent.Id;
            }
            else
            {
                id = guide.getParent().Id;
            }
            System.Collections.IList children = graph.getChildren(id);
            System.Collections.IList shapesToControl = null;
            for (int i = 0; i < children.Count; i++)
			{
                Vertex curElem = (Vertex)children[i];
				// The vertex itself is skipped by Id, while the ignore list is matched against
				// vertex objects.
				if (!curElem.Id.Equals(guide.Id))
				{
					if (verticesToIgnore == null || !verticesToIgnore.Contains(curElem))
					{
						if (shapesToControl == null)
						{
							shapesToControl = new System.Collections.ArrayList();
						}
						shapesToControl.Add(curElem.getBoundsTo(Rectangle.Empty));
					}
				}
			}
            return shapesToControl;
        }

        private static bool correctRectPosition(sbyte side, ref Rectangle rect, Point curPosition, Rectangle parentBounds)
        {
            int oldX = rect.X, oldY = rect.Y;
            // On the right or bottom side the stepper point becomes the top-left corner; on the
            // left or top it becomes the bottom-right corner, clamped at zero: point (50,20) with
            // a 30x40 shape gives (20,0).
            if (side == BoxInfo.RIGHT_SIDE || side == BoxInfo.BOTTOM_SIDE)
            {
                rect.X = curPosition.X;
                rect.Y = curPosition.Y;
            }
            else if (side == BoxInfo.LEFT_SIDE || side == BoxInfo.TOP_SIDE)
            {
                rect.X = Math.Max(0, curPosition.X - rect.Width);
                rect.Y = Math.Max(0, curPosition.Y - rect.Height);
            }

            // A position leaving the parent bounds is undone, and false tells the caller nothing
            // changed.
            if (!parentBounds.IsEmpty && !boxLiesInBox(parentBounds, rect))
            {
                rect.X = oldX; rect.Y = oldY;
                return false;
            }
            return true;
        }

        private static bool boxLiesInBox(Rectangle outerRect, Rectangle innerRect)
        {
            // Left and right edges of the inner box must both lie within the outer box's
            // horizontal range, and top and bottom within its vertical range, with touching edges
            // allowed.
            return innerRect.X >= outerRect.X && innerRect.X <= outerRect.X + outerRect.Width && innerRect.X + innerRect.Width >= outerRect.X && innerRect.X + innerRect.Width <= outerRect.X + outerRect.Width && innerRect.Y >= outerRect.Y && innerRect.Y <= outerRect.Y + outerRect.Height && innerRect.Y + innerRect.Height >= outerRect.Y && innerRect.Y + innerRect.Height <= outerRect.Y + outerRect.Height;
        }

        /// <summary>
        /// Grows the box by distance on all four sides, so width and height gain twice the
        /// distance.
        /// </summary>
        private static void boundRect(ref Rectangle rect, int distance)
        {
            rect.X -= distance;
            rect.Y -= distance;
            rect.Width += distance * 2;
            rect.Height += distance * 2;
        }

        /// <summary>
        /// Matches are appended without clearing storage, so the caller clears it before a repeated
        /// check.
        /// </summary>
        private static void getIntersectedShapes(Rectangle bounds, System.Collections.IList shapesToControl, System.Collections.IList storage)
        {
            for (int i = 0; i < shapesToControl.Count; i++)
            {
                Rectangle curShape = (Rectangle)shapesToControl[i];
                if (!BoxInfo.boxesIntersect(curShape, bounds))
                {
                    continue;
                }
                storage.Add(curShape);
            }
        }
    }
}
