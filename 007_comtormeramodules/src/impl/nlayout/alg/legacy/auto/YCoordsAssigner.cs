/*
 * Gives each level of vertices its y positions from the top down. A level starts below the lowest
 * extended bottom of the level before it, plus nSpaceV and room for medium-position icons on the
 * edges between the two levels. Inside a level, each vertex is aligned to the top, bottom or
 * centre of the tallest vertex's band. The level, and each non-dummy vertex, may be moved by
 * paging. The array overload must run first, because it sets myLevels for the per-level overload.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	
	
	internal sealed class YCoordsAssigner
	{
		
		
		private Optioner myOptioner;      
		/// <summary>
		/// Created only when paging is on, and used only under that same flag.
		/// </summary>
		private Paging myPaging;         

		
		private VertexL[][] myLevels;    

		
		public YCoordsAssigner(Optioner optioner)
		{
			myOptioner=optioner;
			if(myOptioner.pagingFlag){
				myPaging=new Paging(myOptioner);
			}
		}//YCoordsAssigner
 
		
		public void assignYCoords(VertexL[] vertices,EdgeL[] edges,VertexL[][] levels,
			int startY)
		{
			
			this.myLevels=levels;
			
			
			int nextStartY=startY;
			for(int level=0;level<myLevels.Length;level++){
				assignYCoords(level,nextStartY);
				VertexL[] verticesArray=myLevels[level];
				int max=Int32.MinValue;
				
				// An empty level throws here, after the per-level call has already run for it.
				if(verticesArray.Length == 0)
				  throw new System.SystemException("YCAS001");
				for(int n=0;n<verticesArray.Length;n++){
					VertexL v=verticesArray[n];
					max=System.Math.Max(max,v.Bottom+v.bottomExt);
				}
				// The next level starts nSpaceV below this level's lowest Bottom+bottomExt.
				nextStartY=max+myOptioner.nSpaceV;
			}
		}//assignYCoords
		
		
		public void assignYCoords(int level,
			int startY)
		{
			VertexL[] levelVertices=myLevels[level];
			
			
			if(level > 0){
				// Takes the larger of two sums, one counted from the upper level looking down and
				// one from this level looking up. Both cover the edges between the two levels, one
				// from each side. A directed icon adds width plus height, for example 10+6=16, and
				// an undirected one adds only its height.
				int min=calculateExpandForMediumIcons(level-1,1);
				int max=calculateExpandForMediumIcons(level,-1);
				startY+=System.Math.Max(min,max);
			}
			
			
			int maxlevelHeight=0;
			int maxTopExt=0,maxBottomExt=0;
			
			for(int v=0;v<levelVertices.Length;v++){
				VertexL vertex=levelVertices[v];
				maxlevelHeight=System.Math.Max(maxlevelHeight,vertex.Height);
				maxTopExt=System.Math.Max(maxTopExt,vertex.topExt);
				maxBottomExt=System.Math.Max(maxBottomExt,vertex.bottomExt);
			}

			
			if(myOptioner.pagingFlag){
				int height=maxlevelHeight+maxTopExt+maxBottomExt;
				startY=myPaging.paginate(startY,height,startY,Int32.MaxValue,true);
			}
			for(int v=0;v<levelVertices.Length;v++){
				VertexL vertex=levelVertices[v];
				// Dummy vertices are always centred and are left out of per-vertex paging.
				int just=vertex.isDummy ? Optioner.LevelAlignCenter : myOptioner.levelsJustification;
				
				 
				// Counts neighbours: one above subtracts 1 and one below adds 1. Example: two
				// links up and one down gives -1, so the vertex is top-aligned. A tie is centred.
				if(just == Optioner.LevelAlignEnterance){
					int entranceDirection=0;
					foreach(Link link in vertex.myLinks){
						int neighbourLevel=link.myVertex.level;
						if(neighbourLevel<level){
							entranceDirection--;
						}else if(neighbourLevel>level){
							entranceDirection++;
						}
					}
					
					
					switch(entranceDirection<0?-1:(entranceDirection>0?1:0)){
						case -1:
							just=Optioner.LevelAlignTop;
							break;
						case 1:
							just=Optioner.LevelAlignBottom;
							break;
						default:
							just=Optioner.LevelAlignCenter;
							break;
					}
				}//if
				
				
				{
				int h=vertex.Height;
				int y = 0;
				switch(just)
				{
					case Optioner.LevelAlignTop:
						y=startY+maxTopExt;
						break;
					case Optioner.LevelAlignBottom:
						y=startY+maxTopExt+maxlevelHeight-h;
						break;
					case Optioner.LevelAlignCenter:
						// Example: startY=100, maxTopExt=10, band 40 and h=25 give
						// 100+10+(15>>1)=117.
						y=startY+maxTopExt+((maxlevelHeight-h)>>1);
						break;
					default:
						throw new System.SystemException("YCAS002");
				}//switch
				
				if(myOptioner.pagingFlag && (!vertex.isDummy)){
					int height=h+(vertex.topExt)+(vertex.bottomExt);
					// Pages the box including topExt and bottomExt, then adds topExt back to get
					// the vertex's own top.
					y=myPaging.paginate(y-(vertex.topExt),height,startY,Int32.MaxValue,true)+(vertex.topExt);
				}
				
				vertex.Y=y;
				}
			}//for
		}//assignYCoords
		
		
		
		private int calculateExpandForMediumIcons(int level,int direction)
		{
			VertexL[] levelVertices=myLevels[level];
			int expand=0;
			for(int i=0;i<levelVertices.Length;i++){
				VertexL vertex=levelVertices[i];
				for(int j=0;j<vertex.myLinks.Length;j++){
					Link link=vertex.myLinks[j];
					if(link.myVertex.level==level+direction){
						EdgeL edge=link.myEdge;
						for(int k=0;k<edge.IconCount;k++){
							Icon icon=edge.getIconAt(k);
							int pos=icon.HorPos;
							if(pos==Icon.HorPosMedium){
								bool directed=icon.Directed;
								int add=directed ? icon.Width+icon.Height : icon.Height;
								expand+=add;
							}//if
						}//for k
					}//if
				}//for j
			}//for i
			return expand;
		}//calculateExpandForMediumIcons
		
	}//YCoordsAssigner
	
}//namespace
