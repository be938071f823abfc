/*
 * Lays out a graph component by component along a shared right boundary. doLayout has the
 * components manager split the input. For each component, it loads the vertices and edges, lays
 * them out with ComponentLayouter, optionally adjusts them and grows the boundary. Vertices
 * handled as lonely are placed last, against the final boundary. Orientations other than 1 and 2
 * lay each component out transposed and transpose it back.
 */
using System.Collections;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	public sealed class Layouter: AbstractLayouter, global::com.tormera.modules.impl.nlayout.alg.legacy.service.layout.Layouter
	{
		private Optioner myOptioner;
		private ComponentsManager myComponentsManager;
		private ComponentLayouter myComponentLayouter;
		private LonelyVerticesLayouter myLonelyVerticesLayouter;
		private ArrayList myVerticesArray;
		private ArrayList myEdgesArray;
		private VertexL[] myVertices;
		private EdgeL[] myEdges;
		
		
		public Layouter(Optioner optioner)
		{
			this.myOptioner = optioner;
			myComponentsManager = new ComponentsManager(myOptioner);
			myComponentLayouter = new ComponentLayouter(myOptioner);
			myLonelyVerticesLayouter = new LonelyVerticesLayouter(myOptioner);
		}

		public void doLayout(ArrayList verticesArray,ArrayList edgesArray)
		{
			this.myVerticesArray = verticesArray;
			this.myEdgesArray = edgesArray;
			myComponentsManager.start(myVerticesArray, myEdgesArray);
			myComponentsManager.countAdjacentLinks();
			myComponentsManager.selectComponents();
			
			
			int orientation = myOptioner.orientation;
			bool useTransponate = orientation != 2 &&
				orientation != 1;
			RightBound rightBound = new RightBound(myOptioner, myOptioner.startX);
			// currTop stays startY for every component; placement varies only through rightBound.
			int currTop = myOptioner.startY;
			for (int i = 0; i < myComponentsManager.ComponentCount; i++)
			{
				myComponentsManager.chooseComponent(i);
				myComponentsManager.buildLinksList();
				myVertices = myComponentsManager.Vertices;
				myEdges = myComponentsManager.Edges;
				if (useTransponate)
				{
					myComponentsManager.transponateComponent();
				}
				if (! useTransponate)
				{
					myComponentLayouter.doLayout(
						myVertices,
						myEdges,
						rightBound,
						currTop);
				}
				else
				{
					// While transposed the axes swap: a fresh boundary starts at the current top,
					// and the component's top is the shared boundary's largest x.
					myComponentLayouter.doLayout(
						myVertices,
						myEdges,
						new RightBound(myOptioner, currTop),
						rightBound.getMaxX(0, int.MaxValue));
				}
				if (useTransponate)
				{
					myComponentsManager.transponateComponent();
				}
				// Adjustment and the boundary update run after transposing back, so they see the
				// component in its final orientation.
				if (myOptioner.adjustComponents)
				{
					myComponentsManager.adjustComponent(rightBound, 0);
				}
				myComponentsManager.calculateNewRightBound(rightBound);
			}
			myLonelyVerticesLayouter.layoutLonelyVertices(myVerticesArray, rightBound);
		}
	}
}
