/*
 * Measures how much room the icons attached to an edge, or to every edge of a group, take up
 * around that edge. Each method scans an edge's icons and keeps only those with a given HorPos:
 * near the source end, near the destination end, or medium. For some methods it also filters on
 * VertPos. Near-end icons are summed per side, medium icons give a total width and the bands above
 * and under the line, and the group variants take the maximum over their member edges.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public class IconSpacing
	{
		
		
		/// The constant used in the call of {@link #calculateInjectionIconsSpace} and
		/// {@link #calculateMediumIconsHeight}.
		/// The constant used in the call of {@link #calculateInjectionIconsSpace} and
		/// {@link #calculateMediumIconsHeight}.
		/// The constant used in the call of {@link #calculateInjectionIconsSpace} and
		/// {@link #calculateMediumIconsHeight}.
		/// The constant used in the call of {@link #calculateInjectionIconsSpace} and
		/// {@link #calculateMediumIconsHeight}.
		public const int Above = 1;
		public const int Under = 2;
		public const int Left = 3;
		public const int Right = 4;
		
		
		
		/// <summary>
		/// Sums the extents of the icons at one end (the source end when srcFlag is set, otherwise
		/// the destination end) that can occupy side where. Returns -1 when no icon qualifies, so
		/// callers can tell this from icons of zero size. Example: for Above, an AboveLeft icon of
		/// height 10 plus an OnPos icon of height 7 gives 10 + ((7+1)/2+1) = 15.
		/// </summary>
		public static int calculateInjectionIconsSpace(EdgeL edge, bool srcFlag, int where)
		{
			int w = -1;
			
			for (int i = 0; i < edge.IconCount; i++)
			{
				Icon icon = edge.getIconAt(i);
				int hor = icon.HorPos;
				if ((srcFlag && (hor != Icon.NearSrcPos)) || (!srcFlag && (hor != Icon.NearDstPos)))
					continue;
				int vert = icon.VertPos;
				// Only icons placed on the opposite side are skipped. Aside, On and any other
				// VertPos count for every side, and an unknown where value filters nothing.
				switch (where)
				{
					
					case Left: 
						if (vert == Icon.AboveRightPos)
							continue;
						else if (vert == Icon.UnderRightPos)
							continue;
						
						break;
					
					case Right: 
						if (vert == Icon.AboveLeftPos)
							continue;
						else if (vert == Icon.UnderLeftPos)
							continue;
						
						break;
					
					case Above: 
						if (vert == Icon.UnderLeftPos)
							continue;
						else if (vert == Icon.UnderRightPos)
							continue;
						break;
					
					case Under: 
						if (vert == Icon.AboveLeftPos)
							continue;
						else if (vert == Icon.AboveRightPos)
							continue;
						break;
					
					}
				
				// Directed icons always contribute Height. Other icons contribute Height for Above
				// or Under and Width for Left or Right.
				int add;
				if (icon.Directed)
					add = icon.Height;
				else if ((where == Above) || (where == Under))
					add = icon.Height;
				else
					add = icon.Width;
				
				// An icon on the line counts about half its extent, rounded up, plus one; for
				// example, 9 becomes 6.
				if (vert == Icon.OnPos)
					add = (add + 1) / 2 + 1;
				
				// The first qualifying icon turns the -1 sentinel into 0 before its extent is
				// added.
				if (w == - 1)
					w = 0;
				w += add;
			}
			
			return w;
		}
		
		
		/// <summary>
		/// Unlike the edge version, this takes a maximum rather than a sum. It compares each edge's
		/// destination-end sum (srcFlag false) with the extent of each single medium icon on that
		/// side, and stays -1 if nothing qualifies.
		/// </summary>
		public static int calculateInjectionIconsSpace(EdgesGroup group, int where)
		{
			int w = - 1;
			
			
			int len = group.myEdges.Length;
			for (int j = 0; j < len; j++)
			{
				EdgeL edge = group.myEdges[j];
				w = System.Math.Max(w, IconSpacing.calculateInjectionIconsSpace(edge, false, where));
				for (int i = 0; i < edge.IconCount; i++)
				{
					Icon icon = edge.getIconAt(i);
					int hor = icon.HorPos;
					if (hor != Icon.MediumPos)
						continue;
					
					int vert = icon.VertPos;
					switch (where)
					{
						
						case Left: 
							if (vert == Icon.AboveRightPos)
								continue;
							else if (vert == Icon.UnderRightPos)
								continue;
							
							break;
						
						case Right: 
							if (vert == Icon.AboveLeftPos)
								continue;
							else if (vert == Icon.UnderLeftPos)
								continue;
							
							break;
						
						case Above: 
							if (vert == Icon.UnderLeftPos)
								continue;
							else if (vert == Icon.UnderRightPos)
								continue;
							break;
						
						case Under: 
							if (vert == Icon.AboveLeftPos)
								continue;
							else if (vert == Icon.AboveRightPos)
								continue;
							break;
						
						}
					
					int add;
					if (icon.Directed)
						add = icon.Height;
					else if ((where == Above) || (where == Under))
						add = icon.Height;
					else
						add = icon.Width;
					
					if (vert == Icon.OnPos)
						add = (add + 1) / 2 + 1;
					
					w = System.Math.Max(w, add);
				}
			}
			
			return w;
		}
		
		
		/// <summary>
		/// Total width of all medium icons on the edge; 0 when there are none.
		/// </summary>
		public static int calculateMediumIconsSpace(EdgeL edge)
		{
			int w = 0;
			for (int i = 0; i < edge.IconCount; i++)
			{
				Icon icon = edge.getIconAt(i);
				if (icon.HorPos == Icon.MediumPos)
					w += icon.Width;
			}
			
			return w;
		}
		
		
		/// <summary>
		/// Chooses the overload by runtime type; any other EdgeBase throws with code ICSP001.
		/// </summary>
		public static int calculateMediumIconsHeight(EdgeBase edgeBase, int where)
		{
			if (edgeBase is EdgeL)
				return calculateMediumIconsHeight((EdgeL) edgeBase, where);
			else if (edgeBase is EdgesGroup)
				return calculateMediumIconsHeight((EdgesGroup) edgeBase, where);
			else
				throw new System.SystemException("ICSP001");
		}
		
		public static int calculateMediumIconsHeight(EdgesGroup group, int where)
		{
			EdgeL[] edges = group.myEdges;
			int rez = 0;
			for (int i = 0; i < edges.Length; i++)
			{
				rez = System.Math.Max(rez, IconSpacing.calculateMediumIconsHeight(edges[i], where));
			}
			
			return rez;
		}
		
		/// <summary>
		/// Keeps the tallest medium icon above, under and on the line. Directed icons use the
		/// larger of height and width.
		/// </summary>
		public static int calculateMediumIconsHeight(EdgeL edge, int where)
		{
			int above = 0;
			int under = 0;
			int on = 0;
			
			for (int i = 0; i < edge.IconCount; i++)
			{
				Icon icon = edge.getIconAt(i);
				if (icon.HorPos != Icon.MediumPos)
					continue;
				int h = icon.Height;
				if (icon.Directed)
					h = System.Math.Max(h, icon.Width);
				
				switch (icon.VertPos)
				{
					
					case Icon.AboveLeftPos: 
					case Icon.AboveRightPos: 
						above = System.Math.Max(above, h);
						break;
					
					case Icon.UnderLeftPos: 
					case Icon.UnderRightPos: 
						under = System.Math.Max(under, h);
						break;
					
					case Icon.AsidePos: 
						above = System.Math.Max(above, h);
						under = System.Math.Max(under, h);
						break;
					
					case Icon.OnPos: 
						on = System.Math.Max(on, h);
						break;
					
					// A medium icon with any other VertPos stops the calculation with code
					// ICSP002.
					default: 
						throw new System.SystemException("ICSP002");
					
					}
			}
			
			int rez = 0;
			// A positive where counts only the top band, a negative one only the bottom band, and
			// zero counts both. Each band gets half the tallest on-line icon if that is larger;
			// for example, above 8, under 0, on 12 with where 0 gives 8 + 6 = 14.
			if (where >= 0)
			{
				// TOP or MIDDLE
				rez += System.Math.Max(above, on / 2);
			}
			if (where <= 0)
			{
				// BOTTOM or MIDDLE
				rez += System.Math.Max(under, on / 2);
			}
			
			return rez;
		}
		
		
		/// <summary>
		/// Tallest near-source icon, with directed icons measured by Width instead of Height; 0
		/// when there is none.
		/// </summary>
		public static int calculateSrcIconHeight(EdgeL edge)
		{
			int w = 0;
			for (int i = 0; i < edge.IconCount; i++)
			{
				Icon icon = edge.getIconAt(i);
				if (icon.HorPos != Icon.NearSrcPos)
					continue;
				int add = (icon.Directed)?icon.Width:icon.Height;
				w = System.Math.Max(w, add);
			}
			
			return w;
		}
		
		
		/// <summary>
		/// Same as calculateSrcIconHeight, but for icons near the destination end.
		/// </summary>
		public static int calculateDstIconHeight(EdgeL edge)
		{
			int w = 0;
			for (int i = 0; i < edge.IconCount; i++)
			{
				Icon icon = edge.getIconAt(i);
				if (icon.HorPos != Icon.NearDstPos)
					continue;
				int add = (icon.Directed)?icon.Width:icon.Height;
				w = System.Math.Max(w, add);
			}
			
			return w;
		}
	}
}
