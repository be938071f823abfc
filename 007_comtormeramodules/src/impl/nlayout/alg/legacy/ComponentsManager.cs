/*
 * Splits a graph, given as lists of vertices and edges, into connected components and then works
 * on one component at a time. It counts each vertex's edges, labels the components, copies one
 * component into arrays, and builds each vertex's adjacency links. It can then measure that
 * component, place it against a RightBound, shift or transpose it, or check it against a
 * LinesManager. All shared state is kept on the vertices (myNumberOfLinks, myComponent, index,
 * myLinks, tempInt). The calls must run in this order: start, countAdjacentLinks,
 * selectComponents, chooseComponent, buildLinksList, and only then the geometry methods.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	
	public sealed class ComponentsManager 
	{
		
		
		/// <summary>
		/// Shared layout options. adjustComponent reads pagingFlag and pageWidth, and
		/// transponateComponent swaps the page size and the start coordinates stored here.
		/// </summary>
		private Optioner myOptioner;

		
		/// <summary>
		/// The whole graph, exactly as passed to start. Component labels are written into these
		/// vertices.
		/// </summary>
		private System.Collections.ArrayList myVerticesArray;
		private System.Collections.ArrayList myEdgesArray;

		
		/// <summary>
		/// The vertices and edges of the component picked by chooseComponent. They stay null until
		/// that call, and every method from buildLinksList onward reads them.
		/// </summary>
		private VertexL[] myVertices;
		private EdgeL[] myEdges;
		
		
		/// <summary>
		/// Components are numbered 0 to componentCount-1. Vertices with no edges are labelled -1
		/// and are not counted.
		/// </summary>
		private int componentCount;
		
		
		public int ComponentCount{
			get{return componentCount;}
		}//ComponentCount
		
		public VertexL[] Vertices{
			get{return myVertices;}
		}//Vertices
		
		public EdgeL[] Edges{
			get { return myEdges; }
		}//Edges
		
		
		public ComponentsManager(Optioner optioner)
		{
			myOptioner=optioner;
		}//ComponentsManager
 

		
		/// <summary>
		/// Stores both lists as given; nothing is copied or checked.
		/// </summary>
		public void start(System.Collections.ArrayList verticesArray,System.Collections.ArrayList edgesArray)
		{
			
			myVerticesArray=verticesArray;
			myEdgesArray=edgesArray;
		}//start
		
		
		/// <summary>
		/// A self-loop counts once. This matches the single link that buildLinksList makes for it,
		/// so the myLinks arrays are sized exactly.
		/// </summary>
		public void countAdjacentLinks()
		{
			
			for(int i=0;i < myVerticesArray.Count;i++)
			{
				VertexL v=(VertexL)myVerticesArray[i];
				v.myNumberOfLinks=0;
			}//for
			
			
			for(int i=0;i < myEdgesArray.Count;i++)
			{
				EdgeL e=(EdgeL)myEdgesArray[i];
				e.vertex1.myNumberOfLinks++;
				if(e.vertex1 != e.vertex2)
					e.vertex2.myNumberOfLinks++;
			}//for
		}//countAdjacentLinks

		
		public void selectComponents()
		{
			
			int i;
			for(i=0;i<myVerticesArray.Count;i++){
				((VertexL)myVerticesArray[i]).myComponent=i;
			}
			
			// Each vertex starts labelled with its own index. Each pass lowers the larger endpoint
			// label of every edge to the smaller one, and passes repeat until nothing changes.
			// Each component then carries its lowest vertex index, because no smaller label can
			// reach it.
			bool again=true;
			while(again)
			{
				again=false;
				for(int j=0;j<myEdgesArray.Count;j++)
				{
					EdgeL link=(EdgeL)myEdgesArray[j];
					VertexL v1=link.vertex1;
					VertexL v2=link.vertex2;
					int component1=v1.myComponent;
					int component2=v2.myComponent;
					if(component1 != component2)
					{
						if(component1 < component2){ 
							v2.myComponent=component1;
						}else{
							v1.myComponent=component2;
						}
						again=true;
					}//if
				}//for
			}//while
			
			
			// Renumbers the labels densely in scan order. Example: vertex 0 is isolated, 1-2 are
			// joined and 3-4 are joined, giving labels -1,1,1,3,3. At j=1 label 1 becomes 0, and
			// at j=3 label 3 becomes 1, so componentCount ends at 2.
			componentCount=0;
			for(int j=0;j<myVerticesArray.Count;j++)
			{
				VertexL v1=(VertexL)myVerticesArray[j];
				if(v1.myNumberOfLinks == 0)
				{
					v1.myComponent=-1;
					continue;
				}
				
				int c1=v1.myComponent;
				if(c1 >= componentCount)
				{
					
					
					if(c1 > componentCount)
					{
						for(int ii=j;ii<myVerticesArray.Count;ii++)
						{
							VertexL v=(VertexL)myVerticesArray[ii];
							if(v.myComponent == c1)
								v.myComponent=componentCount;
						}//for
					}//if
					componentCount++;
				}//if
			}//for
		}//selectComponents
		
		
		/// <summary>
		/// Uses two passes, a count and then a fill, to size the arrays exactly. Each chosen
		/// vertex's index is set to its position in myVertices. An edge is picked by vertex1's
		/// label alone, since both endpoints share a label after selectComponents.
		/// </summary>
		public void chooseComponent(int i_Component)
		{
			
			int n1=0;
			int i;
			for(i=0;i<myVerticesArray.Count;i++){
				VertexL v=(VertexL)myVerticesArray[i];
				if(v.myComponent == i_Component){
					n1++;
				}
			}//for
			
			
			myVertices=new VertexL[n1];
			int n=0;
			for(i=0;i<myVerticesArray.Count;i++){
				VertexL v=(VertexL)myVerticesArray[i];
				if(v.myComponent == i_Component){
					myVertices[n]=v;
					v.index=n;
					n++;
				}//if
			}//for
			
			
			n1=0;
			for(int j=0;j<myEdgesArray.Count;j++){
				EdgeL l=(EdgeL)myEdgesArray[j];
				if(l.vertex1.myComponent == i_Component){
					n1++;
				}//if
			}//for
			
			
			myEdges=new EdgeL[n1];
			n=0;
			for(int j=0;j<myEdgesArray.Count;j++){
				EdgeL l=(EdgeL)myEdgesArray[j];
				if(l.vertex1.myComponent == i_Component){
					myEdges[n++]=l;
				}//if
			}//for
		}//chooseComponent
		
		
		
		public void buildLinksList()
		{
			
			for(int i=0;i<myVertices.Length;i++)
			{
				// tempInt is reset to 0 here and then used as each vertex's fill cursor in the
				// loop below.
				myVertices[i].myLinks=new Link[myVertices[i].myNumberOfLinks];
				myVertices[i].tempInt=0;
			}//for
			
			
			for(int i=0;i<myEdges.Length;i++)
			{
				
				EdgeL tempLink=myEdges[i];
				VertexL v1=tempLink.vertex1;
				VertexL v2=tempLink.vertex2;
				
				
				// The source gets a link to vertex2 with iDirected 1, or 0 for a self-loop, and a
				// self-loop gets no second link. The target gets a link back with iDirected -1.
				Link tempL1=new Link();
				v1.myLinks[v1.tempInt++]=tempL1;
				tempL1.myVertex=v2;
				tempL1.myEdge=tempLink;
				tempL1.iDirected=(v1 == v2) ? 0 : 1;
				
				
				if(v1 != v2){
					
					Link tempL2=new Link();
					v2.myLinks[v2.tempInt++]=tempL2;
					tempL2.myVertex=v1;
					tempL2.myEdge=tempLink;
					tempL2.iDirected=-1;
				}//if
			}//for
		}//buildLinksList
		
		
		
		
		/// <summary>
		/// The box covers the vertex boxes plus every bend point and icon box of the component's
		/// edges. Width and height are max minus min.
		/// </summary>
		public Rectangle calculateComponentBoundingRect()
		{
			
			int minX=Int32.MaxValue;
			int maxX=Int32.MinValue;
			int minY=Int32.MaxValue;
			int maxY=Int32.MinValue;
			
			for(int i=0;i < myVertices.Length;i++)
			{
				VertexL v=myVertices[i];
				minX=System.Math.Min(minX,v.Left);
				maxX=System.Math.Max(maxX,v.Right);
				minY=System.Math.Min(minY,v.Top);
				maxY=System.Math.Max(maxY,v.Bottom);
			}//for
			
			
			
			for(int i=0;i < myEdges.Length;i++)
			{
				EdgeL l=myEdges[i];
				
				
				for(int pc=l.PointCount,j=0;j < pc;j++)
				{
					Point p=l.getPointAt(j);
					minX=System.Math.Min(minX,p.X);
					maxX=System.Math.Max(maxX,p.X);
					minY=System.Math.Min(minY,p.Y);
					maxY=System.Math.Max(maxY,p.Y);
				}//for
				
				
				
				for(int ic=l.IconCount,j=0;j < ic;j++)
				{
					Icon icon=l.getIconAt(j);
					minX=System.Math.Min(minX,icon.Left);
					maxX=System.Math.Max(maxX,icon.Right);
					minY=System.Math.Min(minY,icon.Top);
					maxY=System.Math.Max(maxY,icon.Bottom);
				}//for
			}//for
			
			
			return new Rectangle(minX,minY,maxX-minX,maxY-minY);
		}//calculateComponentBoundingRect
		
		
		
		/// <summary>
		/// Adds every vertex, edge and edge icon of this component to the RightBound passed in, so
		/// a later component can be placed against it.
		/// </summary>
		public void calculateNewRightBound(RightBound old)
		{
			
			for(int i=0;i < myVertices.Length;i++)
			{
				old.add(myVertices[i]);
			}//for
			
			
			for(int i=0;i < myEdges.Length;i++)
			{
				EdgeL l=myEdges[i];
				old.add(l);
				
				
				for(int j=0;j < l.IconCount;j++)
				{
					old.add(l.getIconAt(j));
				}//for
			}//for
		}//calculateNewRightBound
		
		
		
		/// <summary>
		/// The shift is the largest calculateShift over all elements, and it is applied
		/// horizontally only.
		/// </summary>
		public int adjustComponent(RightBound startX,int whereTo)
		{
			
			int max=Int32.MinValue;
			
			for(int i=0;i < myVertices.Length;i++)
			{
				max=System.Math.Max(max,startX.calculateShift(myVertices[i]));
			}//for
			
			
			
			for(int i=0;i < myEdges.Length;i++)
			{
				EdgeL l=myEdges[i];
				max=System.Math.Max(max,startX.calculateShift(l));
				
				
				for(int j=0;j < l.IconCount;j++)
				{
					max=System.Math.Max(max,startX.calculateShift(l.getIconAt(j)));
				}//for
			}//for
			
			
			
			
			// If whereTo asks for one sign but the needed shift has the other, max is returned
			// with no rounding and no shift.
			if((whereTo > 0) && (max < 0)){
				return max;
			}
			if((whereTo < 0) && (max > 0)){
				return max;
			}
			
			
			// Rounds up to a whole number of pages. Example: max=130 with pageWidth=100 gives 200,
			// and max=-130 gives -100.
			if(myOptioner.pagingFlag){
				max=((int)System.Math.Ceiling(((double)max)/((double)myOptioner.pageWidth)))*myOptioner.pageWidth;
			}//if
			
			
			
			if(max != 0){
				shiftComponent(max,0);
			}//if
			
			return max;
		}//adjustComponent
		
		
		
		
		
		public void shiftComponent(int shiftx,int shifty)
		{
			Service.shift(myVertices,myEdges,shiftx,shifty);
		}//shiftComponent
		
		
			
		
		/// <summary>
		/// Swaps the page width and height and startX and startY, besides the coordinates. A second
		/// call restores all of them.
		/// </summary>
		public void transponateComponent()
		{
			
			Service.transponate(myVertices,myEdges);
				
			
			int temp=myOptioner.pageWidth;
			myOptioner.pageWidth=myOptioner.pageHeight;
			myOptioner.pageHeight=temp;
			
			
			int startx=myOptioner.startX;
			myOptioner.startX=myOptioner.startY;
			myOptioner.startY=startx;
		}//transponateComponent
		
		
		
		/// <summary>
		/// Returns false at the first element the LinesManager rejects. It checks vertices, then
		/// each edge segment, each bend point except the first and last, and each icon, the same
		/// set that EdgeL.addToLinesManager registers.
		/// </summary>
		public bool isCorrectWith(LinesManager linesManager)
		{
			
			for(int i=0;i < myVertices.Length;i++)
			{
				VertexL vertex=myVertices[i];
				if(!linesManager.isCorrect(vertex)){
					return false;
				}//if
			}//for
			
			
			for(int i=0;i < myEdges.Length;i++)
			{
				EdgeL link=myEdges[i];
				int pointCount=link.PointCount;
				
				
				for(int j=0;j < pointCount-1;j++)
				{
					Point p1=link.getPointAt(j);
					Point p2=link.getPointAt(j+1);
					
					
					if(j != 0){
						if(!linesManager.isCorrect(p1)){
							return false;
						}
					}
					
					
					Line line=new Line(p1.X,p1.Y,p2.X,p2.Y,link);
					if(!linesManager.isCorrect(line)){
						return false;
					}
				}//for
				
				
			
				for(int j=0;j < link.IconCount;j++)
				{
					Icon icon=link.getIconAt(j);
					if(!linesManager.isCorrect(icon)){
						return false;
					}
				}//for
			}//for
			
			
			return true;
		}//isCorrectWith
		
	}//ComponentsManager
	
}//namespace
