/*
 * Lays out one component incrementally in a fixed order. Levels are assigned, then dummy vertices
 * are added, and from that point the manager's vertex and edge arrays are used. Positions within
 * levels are assigned next, and the auto layouter's incremental pass computes the coordinates
 * last. The DummyVerticesManager instance is shared with that auto layouter, and each step reads
 * what the previous step wrote into the vertices.
 */
using VertexL = com.tormera.modules.impl.nlayout.alg.legacy.VertexL;
using AbstractComponentLayouter = com.tormera.modules.impl.nlayout.alg.legacy.AbstractComponentLayouter;

namespace com.tormera.modules.impl.nlayout.alg.legacy.increment {
	public sealed class ComponentLayouter : AbstractComponentLayouter {
		
		private Optioner myOptioner;
		
		private LevelsAssigner myLevelsAssigner;
		private com.tormera.modules.impl.nlayout.alg.legacy.auto.DummyVerticesManager myDummyVerticesManager;
		private AbsPosAssigner myAbsPosAssigner;
		private com.tormera.modules.impl.nlayout.alg.legacy.auto.ComponentLayouter myAutoComponentLayouter;
		
		private VertexL[] myVertices;
		private EdgeL[] myEdges;
		private VertexL[][] myLevels;

		private RightBound myStartX;
		private int myStartY;		

		public ComponentLayouter(Optioner optioner) {
			myOptioner = optioner;
			myLevelsAssigner = new LevelsAssigner(myOptioner);
			myDummyVerticesManager = new com.tormera.modules.impl.nlayout.alg.legacy.auto.DummyVerticesManager();
			myAbsPosAssigner = new AbsPosAssigner();
			myAutoComponentLayouter = new com.tormera.modules.impl.nlayout.alg.legacy.auto.ComponentLayouter(myOptioner, myDummyVerticesManager);
		}

		public void doLayout(VertexL[] vertices, EdgeL[] edges , RightBound startX, int startY) {
			myVertices = vertices;
			myEdges = edges;
			myStartX = startX;
			myStartY = startY;
			myLevelsAssigner.assignLevels(myVertices, myEdges);
			myDummyVerticesManager.start(myVertices, myEdges);
			myDummyVerticesManager.createDummyVertices();
			myVertices = myDummyVerticesManager.Vertices;
			myEdges = myDummyVerticesManager.Edges;
			myAbsPosAssigner.assignAbsPos(myVertices, myEdges, myLevelsAssigner.LevelCount);
			myLevels = myAbsPosAssigner.Levels;
			myAutoComponentLayouter.doLayoutForIncrement(myVertices, myEdges, myLevels, myStartX, myStartY);		
		}				
	}
}
