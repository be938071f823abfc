/*
 * Orders the vertices of each level and stores each vertex's index there as absPos. Vertices are
 * bucketed by level, and each level is sorted so that unselected vertices come first by horizontal
 * position, with dummies placed by where their original edge crosses the level. Selected vertices
 * are left at the end with absPos -1. Each selected vertex is then moved, in vertex-array order,
 * to the position where a crossing and distance cost is lowest, and Levels exposes the resulting
 * arrays.
 */
using System;
using System.Drawing;
using VertexL = com.tormera.modules.impl.nlayout.alg.legacy.VertexL;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using geom=com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.increment {
	internal sealed class AbsPosAssigner {
		private VertexL[] myVertices;
		private VertexL[][] myLevels;
		
		
		public VertexL[][] Levels {
			get {
				return myLevels;
			} 
		}
		private int[] levelsCenters;
		private int nLevels = -1;

		public AbsPosAssigner() {	
		}

		public void assignAbsPos(VertexL[] vertices, EdgeL[] edges, int n_Levels) {
			myVertices = vertices;
			nLevels = n_Levels;
			
			createLevels();
			calculateLevelsCenters();
			
			for(int i = 0; i < nLevels; i++) {
				assignNotSelectedAbsPos(i);
			}
			
			for(int i = 0; i < myVertices.Length; i++) {
				VertexL v = myVertices[i];
				if(v.Selected) {
					assignSelectedAbsPos(v);
				}				
			}						
		}

		/// <summary>
		/// Each level counts its vertices and then copies them. A vertex whose level is outside
		/// 0..nLevels-1 is missed by every bucket, and the total check turns that into an
		/// exception.
		/// </summary>
		private void createLevels() {
			myLevels = new VertexL[nLevels][];
			int total = 0;
			for(int i = 0; i < myLevels.Length; i++) {
				int count = 0;
				for(int j = 0; j < myVertices.Length; j++) {
					if(myVertices[j].level == i) {
						count++;
					}
				}
				VertexL[] lv = new VertexL[count];
				int n = 0;
				for(int j = 0; j < myVertices.Length; j++) {
					VertexL v = myVertices[j];
					if(v.level == i) {
						lv[n++] = v;
						total++;
					}
				}
				myLevels[i] = lv;
			}
			if(total != myVertices.Length) {
				throw new SystemException("IAPAS001");
			}			
		}

		//*****************************
		//PART FOR NOT SELECTED VERTICES

		private void calculateLevelsCenters() {
			// A level's centre is the midpoint between the highest top and the lowest bottom of
			// its unselected real vertices. int.MinValue marks a level with none, and dummies on
			// such a level are never reordered against each other.
			levelsCenters = new int[myLevels.Length];
			for(int i = 0; i < myLevels.Length; i++) {
				int minTop = int.MaxValue;
				int maxBottom = int.MinValue;
				VertexL[] lv = myLevels[i];
				foreach(VertexL v in lv) {
					if((!v.Selected) && (!v.isDummy)) {
						minTop = Math.Min(minTop, v.Top);
						maxBottom = Math.Max(maxBottom, v.Bottom);
					}
				}
				levelsCenters[i] = (minTop != int.MaxValue) ? (minTop + maxBottom) / 2 : int.MinValue;
			}
		}
		
		/// <summary>
		/// Exchange sort using lessThan, in which a selected vertex always counts as greater, so
		/// selected vertices collect at the end. Only unselected vertices get an index, so
		/// calculateValue ignores a selected neighbour until it has been inserted.
		/// </summary>
		private void assignNotSelectedAbsPos(int i_Level) {
			VertexL[] lv = myLevels[i_Level];
			for(int i = 0; i < lv.Length - 1; i++) {
				for(int j = i + 1; j < lv.Length; j++) {
					if(lessThan(lv[j], lv[i])) {
						VertexL v = lv[i];
						lv[i] = lv[j];
						lv[j] = v;						
					}
				}
			}
			for(int i = 0; i < lv.Length; i++) {
				VertexL v = lv[i];
				if(!v.Selected) {
					v.absPos = i;
				}
				else {
					v.absPos = -1;
				}					
			}
		}

		/// <summary>
		/// Left + Right is twice the horizontal centre, so two real vertices compare by their
		/// centres. Two dummies compare by the x at which their origin edges cross the level's
		/// centre line, taken from the first segment spanning that height; a horizontal segment
		/// counts as x 0.
		/// </summary>
		private bool lessThan(VertexL v1, VertexL v2) {
			if(v1.Selected) {
				return false;
			}
			if(v2.Selected) {
				return true;
			}
			if((!v1.isDummy) && (!v2.isDummy)) {
				return v1.Left + v1.Right < v2.Left + v2.Right;
			}
			if(v1.isDummy && v2.isDummy) {
				int y = levelsCenters[v1.level];
				if(y == int.MinValue) {
					return false;
				}
				EdgeL e1 = auto.DummyVerticesManager.getOrigin(v1);
				EdgeL e2 = auto.DummyVerticesManager.getOrigin(v2);
				if(e1.PointCount < 2 || e2.PointCount < 2) {
					throw new SystemException("IAPAS002");
				}
				geom.Point p1 = null, p2 = null;
				int i;
				for(i = 0; i < e1.PointCount - 1; i++) {
					p1 = e1.getPointAt(i);
					p2 = e1.getPointAt(i + 1);
					if(Math.Min(p1.Y, p2.Y) <= y && y <= Math.Max(p1.Y, p2.Y)) {
						break;
					}
				}
				int x1 = 0;
				if(p1.Y != p2.Y) {
					x1 = Geometer.calculateIntersectionWithHorizontal(p1.X, p1.Y, p2.X, p2.Y, y);
				}
				for(i = 0; i < e2.PointCount - 1; i++) {
					p1 = e2.getPointAt(i);
					p2 = e2.getPointAt(i + 1);
					if(Math.Min(p1.Y, p2.Y) <= y && y <= Math.Max(p1.Y, p2.Y)) {
						break;
					}
				}
				int x2 = 0;
				if(p1.Y != p2.Y) {
					x2 = Geometer.calculateIntersectionWithHorizontal(p1.X, p1.Y, p2.X, p2.Y, y);
				}
				return x1 < x2;				
			}
			// So one of those is a dummy.
			bool reversed = false;
			if(v1.isDummy) {
				// Now exactly v2 is a dummy.
				// We swap them. The reversed flag is used
				// to keep the order of ends of layoutable
				// edge. Say, there is an edge (A, B) and
				// (v1, v2) are dummy parts of (A, B).
				// After swapping (v1, v2) corresponds to
				// (B, A) and function will return the
				// opposite value? its natural for the
				// function in this case.
				VertexL t = v1;
				v1 = v2;
				v2 = t;
				reversed = true;				
			}
			// The real vertex comes first when the dummy's edge crosses the vertex's centre height
			// to the right of its centre.
			int vCenterX = (v1.Left + v1.Right) / 2;
			int vCenterY = (v1.Top + v1.Bottom) / 2;
			EdgeL e2d = auto.DummyVerticesManager.getOrigin(v2);
			if(e2d.PointCount < 2) {
				throw new SystemException("IAPAS003");
			}
			int pointIndex;
			geom.Point pnt1 = null;
			geom.Point pnt2 = null;
			for(pointIndex = 0; pointIndex < e2d.PointCount - 1; pointIndex++) {
				pnt1 = e2d.getPointAt(pointIndex);
				pnt2 = e2d.getPointAt(pointIndex + 1);
				if(Math.Min(pnt1.Y, pnt2.Y) <= vCenterY && vCenterY <= Math.Max(pnt1.Y, pnt2.Y)) {
					break;
				}
			}
			int x = 0;
			if(pnt1.Y != pnt2.Y) {
				x = Geometer.calculateIntersectionWithHorizontal(pnt1.X, pnt1.Y, pnt2.X, pnt2.Y, vCenterY);
			}
			if(!reversed) {
				return x > vCenterX;
			}
			return x < vCenterX;
		}
		//***************************
		//PART FOR SELECTED VERTICES
		private void assignSelectedAbsPos(VertexL v) {
			// Positions are tried from 0 onward, stopping after the first slot whose predecessor
			// is selected, which includes vertices inserted earlier. v itself lies in the level,
			// so the loop always ends. The lowest cost wins, and a tie keeps the earlier position.
			int level = v.level;
			VertexL[] lv = myLevels[level];
			int bestValue = int.MaxValue;
			int bestPos = -1;
			for(int pos = 0; pos == 0 || !lv[pos - 1].Selected; pos++) {
				int value = calculateValue(v, pos, bestValue);
				if(value < bestValue) {
					bestValue = value;
					bestPos = pos;
				}
			}
			setAbsPos(v, bestPos);
			
		}

		/// <summary>
		/// A placed neighbour on the same level is shifted right if it sits at or after pos; it
		/// costs 0 when adjacent and otherwise its distance plus 3. Example: a neighbour at 4 with
		/// pos 2 is shifted to 5, costing 3 + 3 = 6. For a neighbour on another level, each link
		/// from the level's leading unselected vertices that would cross v's link adds 10. The sum
		/// returns early once it exceeds bestValue.
		/// </summary>
		private int calculateValue(VertexL v, int pos, int bestValue) {
			int level = v.level;
			VertexL[] lv = myLevels[level];
			Link[] links = v.myLinks;
			int lVal = 0;
			for(int i = 0; i < links.Length; i++) {
				VertexL lv2 = links[i].myVertex;
				if(lv2.absPos >= 0 && lv2 != v) {
					int i_lv2 = lv2.level;
					int i_lv2_absPos = lv2.absPos;
					if(i_lv2 == level) {						
						if(i_lv2_absPos >= pos) {
							i_lv2_absPos++;
						}
						int d = Math.Abs(i_lv2_absPos - pos);
						lVal += (d == 1) ? 0 : d + 3;
					}
					else {
						for(int j = 0; !lv[j].Selected; j++) {
							VertexL lv1 = lv[j];
							Link[] l1Links = lv1.myLinks;
							for(int k = 0; k < l1Links.Length; k++) {
								VertexL lv3 = l1Links[k].myVertex;
								if(lv3.level == i_lv2) {
									if((j < pos && lv3.absPos > i_lv2_absPos) || (j >= pos && lv3.absPos < i_lv2_absPos)) {
										lVal += 10;
									}
								}
							}
						}						
					}
					if(lVal > bestValue) {
						return lVal;
					}
				}
			}
			// A link from a vertex left of pos to a same-level vertex at or after pos would be
			// split by v: it adds 4 when the target sits exactly at pos and 1 otherwise.
			if(pos > 0 && !lv[pos].Selected) {
				for(int i = 0; i < pos; i++) {
					VertexL lv1 = lv[i];
					links = lv1.myLinks;
					for(int j = 0; j < links.Length; j++) {
						VertexL lv2 = links[j].myVertex;
						if(lv2.level == level) {
							int d = lv2.absPos - pos;
							if(d >= 0) {
								lVal += (d == 0) ? 4 : 1;
							}						
						}
					}
				}
			}
			return lVal; 
		}

		/// <summary>
		/// v must lie in the trailing block of selected vertices, or an exception is thrown. The
		/// entries from pos up to v's old slot move right by one, with their absPos updated.
		/// </summary>
		private void setAbsPos(VertexL v, int pos) {
			int level = v.level;
			VertexL[] lv = myLevels[level];
			int ind = lv.Length - 1;
			for(; lv[ind].Selected; ind--) {
				if(lv[ind] == v) {
					break;
				}				
			}
			if(lv[ind] != v) {
				throw new SystemException("IAPAS004");
			}
			for(int i = ind; i > pos; i--) {
				lv[i] = lv[i - 1];
				lv[i].absPos = i;
			}
			lv[pos] = v;
			v.absPos = pos;
		}		
	}
}
