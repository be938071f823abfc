/*
 * Points message shapes along a link by finding the segment that holds the link's midpoint,
 * measured by length along the polyline, and giving each message that segment's angle in radians.
 * Both public methods take the same path: directionPoints picks the segment, getDirection turns it
 * into an angle, and the message's setDirection receives the angle together with the caller's
 * fireChanged flag. A message that runs against the link gets the angle turned by π. A link with
 * fewer than two points has no segment, so its messages are left unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using System.Drawing;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Shapes {
    public class ShapeUtils {

        /// <summary>
        /// Every key must be a CMessageShape, because the as-cast below gives null for any other
        /// element; the bool value says whether that message runs forward along the link.
        /// </summary>
        public static void setMessagesDirections(ILinkShape link, SortedList<IDiagramElement, bool> messages, bool fireChanged) {
            if (link.PointCount < 2) {
                return;
            }
            Point sp0 = Point.Empty;
            Point sp1 = Point.Empty;
            directionPoints(link, ref sp0, ref sp1);
            double angle = getDirection(sp0, sp1);
            foreach ( KeyValuePair<IDiagramElement, bool> kv in messages) {
                object messageElement = kv.Key;
                bool forward = kv.Value;
                CMessageShape msg = messageElement as CMessageShape;
                if (forward) {
                	msg.setDirection(angle, fireChanged);
                } else {
                	msg.setDirection(angle + Math.PI, fireChanged);
                }
            }
        }

        public static void setMessageDirection(ILinkShape link, CMessageShape msg, bool forward, bool fireChanged) {
            if (link.PointCount < 2) {
                return;
            }
            Point sp0 = Point.Empty;
            Point sp1 = Point.Empty;
            directionPoints(link, ref sp0, ref sp1);
            double angle = getDirection(sp0, sp1);
            if (forward) {
                msg.setDirection(angle, fireChanged);
            } else {
                msg.setDirection(angle + Math.PI, fireChanged);
            }
        }

        /// <summary>
        /// Two passes: the first sums all segment lengths, and the second walks again until the
        /// running length passes half of that. For points (0,0),(10,0),(10,30) the lengths are 10
        /// and 30 and half is 20, so the second segment is returned. If no segment passes half, for
        /// example when all points coincide, p0 and p1 keep the last segment.
        /// </summary>
        private static void directionPoints(ILinkShape link, ref Point p0, ref Point p1) {
            double len = 0;
            for (int i = 1; i < link.PointCount; i++) {
                p0 = link.getPointAt(i-1);
                p1 = link.getPointAt(i);
                len += getDistance(p0, p1);
            }
            double half = len / 2;
            len = 0;
            double segmentLength = 0;
            for (int i = 1; i < link.PointCount; i++) {
                p0 = link.getPointAt(i-1);
                p1 = link.getPointAt(i);
                segmentLength = getDistance(p0, p1);
                if (len+segmentLength > half) {
                    return;
                }
                len += segmentLength;
            }
        }

        private static double getDistance(Point p0, Point p1) {
            return Math.Sqrt((p0.X - p1.X) * (p0.X - p1.X) + (p0.Y - p1.Y) * (p0.Y - p1.Y));
        }

        /// <summary>
        /// The angle comes from atan(dy/dx) and is shifted by π when the segment runs leftwards.
        /// For (10,0) to (0,10), atan(-1) = -π/4 becomes 3π/4. A vertical segment divides by zero
        /// as doubles, giving ±Infinity and so ±π/2.
        /// </summary>
        private static double getDirection(Point p1, Point p2) {
            double angle = Math.Atan((double)(p2.Y - p1.Y) / (double)(p2.X - p1.X));
            if (p2.X < p1.X)
                angle = Math.PI + angle;
            return angle;
        }
    }
}
