/*
 * Runs the incremental layout. Components are found and renumbered by the average horizontal
 * position of their unselected vertices, then handled one by one, each starting from a shared
 * RightBound that is recalculated after it. A component without selected vertices is only adjusted
 * when it does not fit the lines already recorded. A component with selected vertices is
 * transposed when needed, laid out, transposed back and optionally adjusted. Every component is
 * then added to the lines manager, and vertices without links are placed last.
 */
using System.Collections;


using nlGeom = com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using nlAuto = com.tormera.modules.impl.nlayout.alg.legacy.auto;
using nlLayout = com.tormera.modules.impl.nlayout.alg.legacy;

using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.auto;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

using service=com.tormera.modules.impl.nlayout.alg.legacy.service.layout;

namespace com.tormera.modules.impl.nlayout.alg.legacy.increment {
	public sealed class Layouter : AbstractLayouter, service.layout.Layouter {
		
		private Optioner myOptioner;
	
		private ComponentsManager myComponentsManager;
		private LonelyVerticesLayouter myLonelyVerticesLayouter;
		private com.tormera.modules.impl.nlayout.alg.legacy.auto.ComponentLayouter myAutoComponentLayouter;
		private ComponentLayouter myComponentLayouter;

		private LinesManager myLinesManager;

		private ArrayList myVerticesArray;
		private ArrayList myEdgesArray;
		
		private VertexL[] myVertices;
		private EdgeL[] myEdges;

		public Layouter(Optioner optioner) {
			myOptioner = optioner;
			myComponentsManager = new ComponentsManager(myOptioner);
			myLonelyVerticesLayouter = new LonelyVerticesLayouter(myOptioner);
			myAutoComponentLayouter = new com.tormera.modules.impl.nlayout.alg.legacy.auto.ComponentLayouter(myOptioner);
			myComponentLayouter = new ComponentLayouter(myOptioner);
			myLinesManager = new LinesManager(myOptioner);
		}

		public void doLayout(ArrayList verticesArray, ArrayList edgesArray) {

			myVerticesArray = verticesArray;
			myEdgesArray = edgesArray;

			myComponentsManager.start(myVerticesArray, myEdgesArray);
			myComponentsManager.countAdjacentLinks();
			myComponentsManager.selectComponents();

			arrangeComponentsAndLonelyVertices();

			int orientation = myOptioner.orientation;
			// ortoReverse is true for every orientation other than 1 and 2.
			bool ortoReverse = (orientation != 2 && orientation != 1);

			myLinesManager.clear();

			RightBound startX = new RightBound(myOptioner, myOptioner.startX);
			int startY = myOptioner.startY;
		
			for(int i = 0; i < myComponentsManager.ComponentCount; i++) {
				myComponentsManager.chooseComponent(i);
				myVertices = myComponentsManager.Vertices;
				myEdges = myComponentsManager.Edges;

				// Detect, which vertices are 'editted'
				int cntSel = 0;
				int cntAll = 0;
				for (int j = 0; j < myVertices.Length; j++) {
					if (myVertices[j].Selected) {
						cntSel++;
					}
					cntAll++;
				}

				if (cntSel == 0) {					
					// The component is not being modified
					if(!myComponentsManager.isCorrectWith(myLinesManager)) {
						myComponentsManager.adjustComponent(startX, 1);
					}
				}
				else {
				
					myComponentsManager.buildLinksList();
				
					if(ortoReverse) {
						myComponentsManager.transponateComponent();
					}

					// Now the component in LEFT-RIGHT orientation
					AbstractComponentLayouter layouter = (cntAll - cntSel > 1) ? (AbstractComponentLayouter) myComponentLayouter : myAutoComponentLayouter;

					// Layout the component
					if(!ortoReverse) {
						layouter.doLayout(myVertices, myEdges, startX, startY);
					}
					else {
						// Because the component is transposed, the axes swap: startY seeds a new
						// bound, and the largest x of the shared bound becomes the start
						// coordinate.
						layouter.doLayout(myVertices, myEdges, new RightBound(myOptioner, startY), startX.getMaxX(0, int.MaxValue));
					}

					// Retranspose it back, if needed
					if(ortoReverse) {
						myComponentsManager.transponateComponent();
					}

					// The component is now complete
					// The last step must be to check, if it needs adjusting (to meet minimal line lengths
					if(myOptioner.adjustComponents) {
						myComponentsManager.adjustComponent(startX, 0);
					}
				}
				// Every component, changed or not, is recorded here so that later components are
				// checked against its lines.
				Service.addToLinesManager(myLinesManager, myVertices, myEdges, true);
			
				myComponentsManager.calculateNewRightBound(startX);
			
			}

			myLonelyVerticesLayouter.layoutLonelyVerticesForIncremental(myVerticesArray, startX, myLinesManager);
		}

		/// <summary>
		/// Components are ranked by the average Left + Right of their linked, unselected vertices,
		/// multiplied by 100 to keep two decimals through integer division; a sum of 30 over 4
		/// vertices gives 750 rather than 7. A component with no such vertex ranks last. compIdx
		/// maps each old number to its rank, and every linked vertex's myComponent is rewritten to
		/// that rank.
		/// </summary>
		private void arrangeComponentsAndLonelyVertices() {

			// sort components by the average of their left-and-right paddings

			int nVert = myVerticesArray.Count;
			int nComp = myComponentsManager.ComponentCount;
			int[] totalPad = new int[nComp];
			int[] count = new int[nComp];
			int i;
			for(i = 0; i < nComp; i++) {
				totalPad[i] = 0;
				count[i] = 0;
			}
			for(i = 0; i < nVert; i++) {
				VertexL v = (VertexL) myVerticesArray[i];
				if(v.myNumberOfLinks != 0 && !v.Selected) {
					int comp = v.myComponent;
					totalPad[comp] += v.Left + v.Right;
					count[comp]++;
				}
			}
			for(i = 0; i < nComp; i++) {
				if(count[i] != 0) {
					totalPad[i] = 100 * totalPad[i] / count[i];
				}
				else {
					totalPad[i] = int.MaxValue;
				}
			}
			int[] nComps = new int[nComp];
			for(i = 0; i < nComps.Length; i++) {
				nComps[i] = i;
			}
			int j;
			int temp;
			for(i = 0; i < totalPad.Length - 1; i++) {
				for(j = i + 1; j < totalPad.Length; j++) {
					if(totalPad[j] < totalPad[i]) {
						temp = totalPad[i];
						totalPad[i] = totalPad[j];
						totalPad[j] = temp;
						temp = nComps[i];
						nComps[i] = nComps[j];
						nComps[j] = temp;						
					}
				}
			}
			int[] compIdx = new int[nComp];
			for(i = 0; i < nComps.Length; i++) {
				compIdx[nComps[i]] = i;
			}
			for(i = 0; i < nVert; i++) {
				VertexL v = (VertexL) myVerticesArray[i];
				if(v.myNumberOfLinks != 0) {
					v.myComponent = compIdx[v.myComponent];
				}
			}

			// Vertices without links are sorted among their own slots by Left + Right, with
			// selected ones last. Linked vertices keep their places because only pairs of unlinked
			// vertices are swapped.
			for(i = 0; i < nVert - 1; i++) {
				for(j = i + 1; j < nVert; j++) {
					VertexL v1 = (VertexL) myVerticesArray[i];
					if(v1.myNumberOfLinks == 0) {
						VertexL v2 = (VertexL) myVerticesArray[j];
						if(v2.myNumberOfLinks == 0) {
							int pad1 = (v1.Selected) ? int.MaxValue : v1.Left + v1.Right;
							int pad2 = (v2.Selected) ? int.MaxValue : v2.Left + v2.Right;
							if(pad2 < pad1) {
								myVerticesArray[i] = v2;
								myVerticesArray[j] = v1;
							}
						}
					}
				}
			}
		}	

	}
}
