/*
 * Assigns levels for incremental layout. Unselected vertices are grouped by vertical overlap, each
 * selected vertex then gets a level from the base class's shift search, and the base class's
 * adjustLevels runs last.
 */
using System;
using VertexL = com.tormera.modules.impl.nlayout.alg.legacy.VertexL;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using geom=com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.increment {
	internal sealed class LevelsAssigner : auto.LevelsAssigner {

		public LevelsAssigner(Optioner optioner) : base(optioner) {
																  }

		public override void assignLevels(VertexL[] vertices, EdgeL[] edges) {	
			myVertices = vertices;
			myEdges = edges;
			assignNotSelected();
			assignSelected();
			adjustLevels();					
																				 }
		
		/// <summary>
		/// Every level starts at int.MinValue as the unassigned mark. Each round takes the topmost
		/// unassigned vertex and scans the rest in array order, adding each vertex whose top is at
		/// or above the level's shrinking bottom. Example: A spans 0..40, and if B at 30..35 is
		/// scanned first it joins and lowers the bottom to 35, so C at 38..60 then stays out.
		/// </summary>
		private void assignNotSelected() {
			int nNotSelected = 0;
			for(int i = 0; i < myVertices.Length; i++) {
				VertexL v = myVertices[i];
				v.level = int.MinValue;
				if(!v.Selected) {
					nNotSelected++;
				}
			}
			int level = 0;
			int nAssigned = 0;
			while(nAssigned < nNotSelected) {
				int minTop = int.MaxValue;
				VertexL vmt = null;
				for(int i = 0; i < myVertices.Length; i++) {
					VertexL v = myVertices[i];
					if(!v.Selected && v.level == int.MinValue) {
						int t = v.Top;
						if(minTop > t) {
							minTop = t;
							vmt = v;
						}
					}
				}
				vmt.level = level;
				nAssigned++;
				int lastBottom = vmt.Bottom;
				for(int i = 0; i < myVertices.Length; i++) {
					VertexL v = myVertices[i];
					if(!v.Selected && v.level == int.MinValue) {
						int t = v.Top;
						int b = v.Bottom;
						if(t <= lastBottom) {
							v.level = level;
							nAssigned++;
							lastBottom = Math.Min(lastBottom, b);
						}
					}
				}
				level++;
			}
			minLevel = 0;
			maxLevel = level - 1;
		}
		
		private void assignSelected() {
			for(int i = 0; i < myVertices.Length; i++) {
				VertexL v = myVertices[i];
				if(v.Selected) {
					assignLevel(v);
				}
			}
		}
		
		/// <summary>
		/// The level is set to 0 before the bounds are computed, and the chosen shift is stored as
		/// the level itself. An empty shift range is widened to one level beyond each current
		/// extreme, which lets the vertex open a new level.
		/// </summary>
		private void assignLevel(VertexL v) {
			v.level = 0;
			calculateNodeLevelShiftBounds(v);
			if(minShift > maxShift) {
				minShift = minLevel - 1;
				maxShift = maxLevel + 1;
			}
			int lvl = getOptimumNodeLevelShift(v);
			v.level = lvl;
			minLevel = Math.Min(minLevel, lvl);
			maxLevel = Math.Max(maxLevel, lvl);
		}		
	}
}
