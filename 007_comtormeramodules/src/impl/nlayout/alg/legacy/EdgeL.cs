/*
 * A layout edge from vertex1 to vertex2. It keeps an ordered list of bend points and a list of
 * icons, plus injection data for both ends, and it exposes them through the LayoutLink interface.
 * Points added through addPoint, insertPointAt or setPointAt get this edge as their Object, and
 * icons get it as their Parent. The injection helpers find where each end meets its vertex
 * boundary. addToLinesManager and removeFromLinesManager register the edge's segments and interior
 * points with a LinesManager, or take them out again.
 */
using System;
using System.Collections;
using com.tormera.modules.impl.nlayout.alg.legacy.service.layout;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	
	public class EdgeL : EdgeBase, LayoutLink, LayoutElement
	{
		
		public const int WayUnknown=-1;
		public const int WayUp=1;
		public const int WayDown=2;
		public const int WayLeftUpConner=3;
		public const int WayRightUpConner=4;
		public const int WayLeftDownConner=5;
		public const int WayRightDownConner=6;
		public const int NO=InjectUnknown;
		public const int L=InjectLeft;
		public const int R=InjectRight;
		public const int TL=InjectUp;
		public const int BL=InjectDown;
		
		 
		
		public const int Unknown=0;
		public const int Vertical=1;
		public const int Horizontal=2;
		
		
		/// <summary>
		/// Synchronized ArrayLists with an initial capacity of 10. getPointAt and getIconAt cast
		/// their elements to Point and Icon.
		/// </summary>
		private System.Collections.ArrayList myPointsArray=System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		private System.Collections.ArrayList myIconsArray=System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
		
		
		private Object myUserObject;
		
		
		public VertexL vertex1;  
		public int srcOffset;    
		public int srcInject;    
		public int way;          
		public EdgesGroup myGroup;
		public Point srcFantom;   
		public Point dstFantom;   
		public bool srcChange;    
		public bool dstChange;    
		public int srcWas;       
		public int dstWas;       
		
		
		private bool myIsVertical;   
		private bool myIsReversed;   
		private int myGroupId;       
		private bool myIsYLink;      
		
		private bool mySelectionFlag;
		
		private Point mySelectedPoint;
		
		
		public string myDebugName="";
		
		
		public virtual LayoutNode FromNode
		{
			get{
				return vertex1;
			}
			set{
				vertex1=(VertexL)value;
			}
		}//FromNode
		
		public virtual LayoutNode ToNode
		{
			get{
				return vertex2;
			}
			set{
				vertex2=(VertexL)value;
			}
		}//ToNode
		
		/// <summary>
		/// The get returns Unknown when the vertical flag is off. Otherwise it returns Horizontal
		/// when the reversed flag is set, and Vertical when it is not. The set ignores any other
		/// value.
		/// </summary>
		public virtual int Directed
		{
			get{
				if(!myIsVertical){
					return Unknown;
				}
				return myIsReversed ? Horizontal : Vertical;
			}
			set{
				switch(value){
					case Unknown:
						myIsVertical=false;
						break;
					case Vertical:
						myIsVertical=true;
						myIsReversed=false;
						break;
					case Horizontal:
						myIsVertical=true;
						myIsReversed=true;
						break;
				default: return;
				}
			}
		}//Directed

		public virtual bool YLink
		{
			get{
				return myIsYLink;
			}
			set{
				myIsYLink=value;
			}
		}//YLink

		public virtual int GroupId
		{
			get	{
				return myGroupId;
			}
			set	{
				myGroupId=value;
			}
		}//GroupId
		
		/// <summary>
		/// A GroupId of 0 means the edge is not groupable.
		/// </summary>
		public virtual bool Groupable
		{
			get{
				return myGroupId!=0;
			}
		}//Groupable

		public virtual int PointCount
		{
			get	{
				return myPointsArray.Count;
			}
		}//PointCount

		public virtual int IconCount
		{
			get{
				return myIconsArray.Count;
			}
		}//IconCount
		
		public virtual bool Selected
		{
			get{
				return mySelectionFlag;
			}
			set{
				mySelectionFlag=value;
			}
		}//Selected
		
		/// <summary>
		/// The setter casts to Point, so another LayoutPoint type throws.
		/// </summary>
		public virtual LayoutPoint SelectedPoint	{
			get	{
				return mySelectedPoint;
			}
			set	{
				mySelectedPoint=(Point)value;
			}
		}//SelectedPoint
		
		public virtual Object UserObject
		{
			get{
				return myUserObject;
			}
			set{
				myUserObject=value;
			}
		}//UserObject
		
		
		public virtual VertexL From
		{
			get{
				return vertex1;
			}
			set{
				vertex1=value;
			}
		}//From
		
		public virtual VertexL To
		{
			get{
				return vertex2;
			}
			set{
				vertex2=value;
			}
		}//To		
	 
		
		public virtual Point SrcInjectionPoint
		{
			get{
				int x;
				int y;
				switch(srcInject){
					case InjectUp:
						x=vertex1.Left+srcOffset;
						y=vertex1.Top;
						break;
					case InjectDown:
						x=vertex1.Left+srcOffset;
						y=vertex1.Bottom;
						break;
					case InjectLeft:
						x=vertex1.Left;
						y=vertex1.Top+srcOffset;
						break;
					case InjectRight:
						x=vertex1.Right;
						y=vertex1.Top+srcOffset;
						break;
					default:
						throw new System.SystemException("EDG001");
				}//switch
				return new Point(x,y,this);
			}
		}//SrcInjectionPoint

		public virtual int SrcInjectionX
		{
			get{
				switch(srcInject){
					case InjectUp:
					case InjectDown:
						return vertex1.Left+srcOffset;
					case InjectLeft:
						return vertex1.Left;
					case InjectRight:
						return vertex1.Right;
					default:
						throw new System.SystemException("EDG003");						
				}//switch
			}
		}//SrcInjectionX
		
		public virtual int SrcInjectionY
		{
			get{
				switch(srcInject){
					case InjectUp:
						return vertex1.Top;
					case InjectDown:
						return vertex1.Bottom;
					case InjectLeft:
					case InjectRight:
						return vertex1.Top+srcOffset;
					default:
						throw new System.SystemException("EDG004");
				}//switch
			}
		}//SrcInjectionY
		
		
		/// <summary>
		/// Changes only the vertical flag. The reversed flag is kept for the next time Directed
		/// reads true.
		/// </summary>
		public void setVertical(bool isInh)
		{
			myIsVertical=isInh;
		}//setVertical
		
		
		
		/// <summary>
		/// A null point is still added but gets no owner. A non-null point must be a Point, or the
		/// cast throws.
		/// </summary>
		public void addPoint(LayoutPoint p)
		{
			myPointsArray.Add(p);
			if(p != null){
				((Point)p).Object=this;
			}
		}//addPoint
		
		
		/// <summary>
		/// The icon is added before its Parent is set.
		/// </summary>
		public void addIcon(LayoutIcon i)
		{
			myIconsArray.Add(i);
			((Icon)i).Parent=this;
		}//addIcon
		
		
		
		public bool isVertical()
		{
			return myIsVertical;
		}//isVertical
		
		
		public LayoutPoint getPoint(int i)
		{
			return (LayoutPoint)myPointsArray[i];
		}//getPoint
		
		
		public LayoutIcon getIcon(int i)
		{
			return (LayoutIcon)myIconsArray[i];
		}//getIcon
		
		
		
		public Point getPointAt(int i)
		{
			return (Point)myPointsArray[i];
		}//getPointAt
		
		
		public Icon getIconAt(int i)
		{
			return (Icon)myIconsArray[i];
		}//getIconAt
		
		
		
		public void resetPoints()
		{
			myPointsArray.Clear();
		}//resetPoints
		
		
		public void insertPointAt(int i,Point p)
		{
			myPointsArray.Insert(i,p);
			if(p != null){
				p.Object=this;
			}
		}//insertPointAt
		
		
		/// <summary>
		/// The removed point keeps its Object reference to this edge.
		/// </summary>
		public void deletePointAt(int i)
		{
			myPointsArray.RemoveAt(i);
		}//deletePointAt
		
		
		public void setPointAt(int i,Point p)
		{
			myPointsArray[i]=p;
			if(p != null){
				p.Object=this;
			}
		}//setPointAt
		
		
		
		public void resetIcons()
		{
			myIconsArray.Clear();
		}//resetIcons
		
		
		public void deleteIconAt(int i)
		{
			myIconsArray.RemoveAt(i);
		}//deleteIconAt
		
		
		
		
	 
		
		/// <summary>
		/// Combines SrcInjectionPoint and DstInjectionPoint and picks the end with srcFlag.
		/// Example: srcFlag false, vertex2 with Right=60 and Top=40, InjectRight and dstOffset=5
		/// gives (60,45).
		/// </summary>
		public Point getInjectionPoint(bool srcFlag)
		{
			VertexL vertex=srcFlag ? vertex1 : vertex2;
			int offset=srcFlag ? srcOffset : dstOffset;
			int inject=srcFlag ? srcInject : dstInject;
			int x=0;
			int y=0;
			switch(inject){
				case InjectUp:
					x=vertex.Left+offset;
					y=vertex.Top;
					break;
				case InjectDown:
					x=vertex.Left+offset;
					y=vertex.Bottom;
					break;
				case InjectLeft:
					x=vertex.Left;
					y=vertex.Top+offset;
					break;
				case InjectRight:
					x=vertex.Right;
					y=vertex.Top+offset;
					break;
				default:
					throw new System.SystemException("EDG002");
			}//switch
			return new Point(x,y,this);
		}//getInjectionPoint
		
		
		public int getInjectionX(bool srcFlag)
		{
			VertexL vertex=srcFlag ? vertex1 : vertex2;
			int inject=srcFlag ? srcInject : dstInject;
			switch(inject){
				case InjectUp:
				case InjectDown:
					return vertex.Left+(srcFlag ? srcOffset : dstOffset);
				case InjectLeft:
					return vertex.Left;
				case InjectRight:
					return vertex.Right;
				default:
					throw new System.SystemException("EDG005");
			}//switch
		}//getInjectionX
		
		
		public int getInjectionY(bool srcFlag)
		{
			VertexL vertex=srcFlag ? vertex1 : vertex2;
			int inject=srcFlag ? srcInject : dstInject;
			switch(inject){
				case InjectUp:
					return vertex.Top;
				case InjectDown:
					return vertex.Bottom;
				case InjectLeft:
				case InjectRight:
					return vertex.Top+(srcFlag ? srcOffset : dstOffset);
				default:
					throw new System.SystemException("EDG006");
			}//switch
		}//getInjectionY
		
		
		
		
		
		/// <summary>
		/// With n points it adds n-1 segments and the n-2 interior points; the first and last
		/// points are skipped. Example: 4 points give 3 lines and points 1 and 2. With fewer than 2
		/// points nothing is added.
		/// </summary>
		public void addToLinesManager(LinesManager linesManager)
		{
			for(int c=PointCount,i1=0;i1<c-1;i1++){
				Point p1=getPointAt(i1);
				Point p2=getPointAt(i1+1);
				
				
				if(i1 != 0){
					linesManager.add(p1);
				}//if
				
				
				Line line=new Line(p1.X,p1.Y,p2.X,p2.Y,this);
				linesManager.add(line);
			}//for
		}//addToLinesManager
		
		
		/// <summary>
		/// Builds new Line objects from the current points rather than reusing those added earlier.
		/// </summary>
		public void removeFromLinesManager(LinesManager linesManager)
		{
			for(int c=PointCount,i1=0;i1<c-1;i1++){
				Point p1=getPointAt(i1);
				Point p2=getPointAt(i1+1);
				
				
				if(i1 != 0){
					linesManager.remove(p1);
				}
				
				
				Line line=new Line(p1.X,p1.Y,p2.X,p2.Y,this);
				linesManager.remove(line);
			}//for
		}//removeFromLinesManager
		
		
		
		public override  string ToString()
		{
			return ("edge "+myDebugName);
		}//toString
 
	}//EdgeL
	
}//namespace
