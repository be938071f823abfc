/*
 * Decides whether a conflict between two geometric elements is ignored, judged by the objects that
 * own them. Two pieces of the same edge are ignored. An icon is ignored against its own edge's
 * segment, adjoining pieces or end vertex. An edge is ignored against its own endpoint vertices.
 * Every other pairing counts as a real conflict.
 */
using System;

using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using com.tormera.modules.impl.nlayout.alg.legacy.service;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public sealed class StandardIgnorer : ConflictIgnorer
	{
		public bool ignoreConflict(Element e1, Element e2)
		{
			object owner1 = e1.Object;
			object owner2 = e2.Object;
			// Pieces of the same edge never conflict, and pieces of two different edges always do.
			if (owner1 is EdgeL && owner2 is EdgeL)
				return owner1 == owner2;
			// Swap so that an icon, if present, is always owner1.
			if (owner2 is Icon)
			{
				object swap = owner1;
				owner1 = owner2;
				owner2 = swap;
			}
			if (owner1 is Icon)
			{
				Icon icon = (Icon)owner1;
				if (owner2 is EdgeL)
				{
					if (icon.Parent != owner2)
						return false;
					EdgeL edge = (EdgeL)owner2;
					// The icon belongs to the segment between points Segment and Segment + 1 of
					// its edge.
					int segment = icon.Segment;
					com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point segp1 = edge.getPointAt(segment);
					com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point segp2 = edge.getPointAt(segment + 1);
					// Picks whichever element belongs to the edge, because the swap above may have
					// changed the order.
					Element el = e1.Object == owner2 ? e1 : e2;
					if (el is Line)
					{
						Line l = (Line)el;
						bool startAtSegStart = l.X1 == segp1.X & l.Y1 == segp1.Y;
						bool endAtSegEnd = l.X2 == segp2.X & l.Y2 == segp2.Y;
						if (startAtSegStart)
						{
							if (endAtSegEnd)
								return true;
						}
						bool startAtSegEnd = l.X1 == segp2.X & l.Y1 == segp2.Y;
						bool endAtSegStart = l.X2 == segp1.X & l.Y2 == segp1.Y;
						if (startAtSegEnd)
						{
							if (endAtSegStart)
								return true;
						}
						// A line that only shares an end with the icon's segment, such as the next
						// segment, is ignored only if it does not cross the icon's rectangle.
						return (startAtSegStart || startAtSegEnd || endAtSegStart || endAtSegEnd) && !Geometer.lineCrossGRectangle(l, icon);
					}
					if (el is com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)
					{
						return (el.Equals(segp1) || el.Equals(segp2));
					}
					// An edge element that is neither a Line nor a Point throws.
					throw new System.SystemException("STDI001");
				}
				if (owner2 is VertexL)
				{
					// An icon near the source or destination ignores only that end vertex.
					// MediumPos falls through and ends as a conflict, because owner1 is an Icon.
					int hPos = icon.HorPos;
					if (hPos == Icon.NearSrcPos)
						return icon.Parent.vertex1 == owner2;
					if (hPos == Icon.NearDstPos)
						return icon.Parent.vertex2 == owner2;
				}
				else return false;
			}
			VertexL v;
			EdgeL e;
			if (owner1 is VertexL && owner2 is EdgeL)
			{
				v = (VertexL)owner1;
				e = (EdgeL)owner2;
			}
			else if (owner1 is EdgeL && owner2 is VertexL)
			{
				v = (VertexL)owner2;
				e = (EdgeL)owner1;
			}
			else return false;
			// An edge touching one of its own endpoint vertices is not a conflict.
			if (v == e.vertex1 || v == e.vertex2)
				return true;
			return false;
		}
	}
}
