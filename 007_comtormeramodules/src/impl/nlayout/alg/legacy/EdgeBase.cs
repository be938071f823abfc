/*
 * Base for edges and edge groups. It holds the target vertex (vertex2), the side and offset where
 * the edge meets it, and a processed flag. From these it computes the target injection point on
 * vertex2's boundary: Up and Down use x = Left + offset at Top or Bottom, while Left and Right use
 * y = Top + offset at that side. Any other inject value throws.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	
	public class EdgeBase : Processible
	{
		
		public const int InjectUnknown=-1;
		public const int InjectLeft=1;
		public const int InjectRight=2;
		public const int InjectUp=3;
		public const int InjectDown=4;
		/// <summary>
		/// Side-order names that reuse the inject codes, so both kinds of name compare equal.
		/// </summary>
		public const int TOP_LEFT_SIDES=InjectUp;
		public const int LEFT_TOP_SIDES=InjectLeft;
		public const int RIGHT_BOTTOM_SIDES=InjectRight;
		public const int BOTTOM_RIGHT_SIDES=InjectDown;
		// Routing way of a horizontal link: above (up) or below (down) the level.
		public const int TOP_ONLY_USE=EdgeL.WayUp;
		public const int BOTTOM_ONLY_USE=EdgeL.WayDown;
		
		/// <summary>
		/// Set by process and cleared by unprocess. It can be read only through Processed.
		/// </summary>
		private bool myProcessedFlag;
		public VertexL vertex2;
		public int dstOffset;    
		public int dstInject;    
		public int aboveSpace;   
		public int underSpace;   
		public int minY;         
		public int maxY;         
		
		private int y;
		
		public int tempInt;
		public bool tempFlag;
		
		public virtual bool Processed
		{
			get{
				return myProcessedFlag;
			}
		}//Processed
	
		/// <summary>
		/// Example: vertex2 with Left=100 and Bottom=80, InjectDown and dstOffset=20 gives
		/// (120,80). The point's owner is set to this edge.
		/// </summary>
		public virtual Point DstInjectionPoint
		{
			get{
				int x;
				int y;
				switch(dstInject){
					case InjectUp:
						x=vertex2.Left+dstOffset;
						y=vertex2.Top;
						break;
					case InjectDown:
						x=vertex2.Left+dstOffset;
						y=vertex2.Bottom;
						break;
					case InjectLeft:
						x=vertex2.Left;
						y=vertex2.Top+dstOffset;
						break;
					case InjectRight:
						x=vertex2.Right;
						y=vertex2.Top+dstOffset;
						break;
					default:
						throw new System.SystemException("EDGB001");
				}//switch
				return new Point(x,y,this);
			}
		}//DstInjectionPoint
		
		/// <summary>
		/// Returns the same x as DstInjectionPoint without creating a Point.
		/// </summary>
		public virtual int DstInjectionX
		{
			get{
				switch(dstInject){
					case InjectUp:
					case InjectDown:
						return vertex2.Left+dstOffset;
					case InjectLeft:
						return vertex2.Left;
					case InjectRight:
						return vertex2.Right;
					default:
						throw new System.SystemException("EDGB002");						
				}//switch
			}
		}//DstInjectionX
		
		
		public virtual int DstInjectionY
		{
			get{
				switch(dstInject){
					case InjectUp:
						return vertex2.Top;
					case InjectDown:
						return vertex2.Bottom;
					case InjectLeft:
					case InjectRight:
						return vertex2.Top+dstOffset;
					default:
						throw new System.SystemException("EDGB003");
				}//switch
			}
		}//DstInjectionY
		
		
		public int Y
		{
			get{
				return y;
			}
			set{
				y=value;
			}
		}//Y
		
		
		public void process()
		{
			myProcessedFlag=true;
		}//process
		
		
		public void unprocess()
		{
			myProcessedFlag=false;
		}//unprocess
	}//EdgeBase
}//namespace
