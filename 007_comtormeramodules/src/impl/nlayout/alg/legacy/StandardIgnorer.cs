using System;

using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using com.tormera.modules.impl.nlayout.alg.legacy.service;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public sealed class StandardIgnorer : ConflictIgnorer
	{
		/// <summary>
		/// Returns true when an overlap between two elements is expected: parts of one edge, an
		/// icon with its own segment or the end vertex it sits near, or an edge with its own end
		/// vertex.
		/// </summary>
		public bool ignoreConflict(Element e1, Element e2)
		{
			object o1 = e1.Object;
			object o2 = e2.Object;
			if (o1 is EdgeL && o2 is EdgeL)
				return o1 == o2;
			// Swap so that an icon, if present, is always o1.
			if (o2 is Icon)
			{
				object o3 = o1;
				o1 = o2;
				o2 = o3;
			}
			if (o1 is Icon)
			{
				Icon icon = (Icon)o1;
				if (o2 is EdgeL)
				{
					if (icon.Parent != o2)
						return false;
					EdgeL edge = (EdgeL)o2;
					int segment = icon.Segment;
					com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point segp1 = edge.getPointAt(segment);
					com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point segp2 = edge.getPointAt(segment + 1);
					// Picks the element that belongs to the edge, not the icon.
					Element el = e1.Object == o2 ? e1 : e2;
					if (el is Line)
					{
						Line l = (Line)el;
						bool c1 = l.X1 == segp1.X & l.Y1 == segp1.Y;
						bool c2 = l.X2 == segp2.X & l.Y2 == segp2.Y;
						if (c1)
						{
							if (c2)
								return true;
						}
						bool c3 = l.X1 == segp2.X & l.Y1 == segp2.Y;
						bool c4 = l.X2 == segp1.X & l.Y2 == segp1.Y;
						if (c3)
						{
							if (c4)
								return true;
						}
						// A line sharing just one end with the icon's segment is ignored only if
						// it does not cross the icon.
						return (c1 || c3 || c4 || c2) && !Geometer.lineCrossGRectangle(l, icon);
					}
					if (el is com.tormera.modules.impl.nlayout.alg.legacy.geometry.Point)
					{
						return (el.Equals(segp1) || el.Equals(segp2));
					}
					throw new System.SystemException("STDI001");
				}
				if (o2 is VertexL)
				{
					int hPos = icon.HorPos;
					if (hPos == Icon.NearSrcPos)
						return icon.Parent.vertex1 == o2;
					if (hPos == Icon.NearDstPos)
						return icon.Parent.vertex2 == o2;
				}
				else return false;
			}
			VertexL v;
			EdgeL e;
			if (o1 is VertexL && o2 is EdgeL)
			{
				v = (VertexL)o1;
				e = (EdgeL)o2;
			}
			else if (o1 is EdgeL && o2 is VertexL)
			{
				v = (VertexL)o2;
				e = (EdgeL)o1;
			}
			else return false;
			if (v == e.vertex1 || v == e.vertex2)
				return true;
			return false;
		}
	}
}
