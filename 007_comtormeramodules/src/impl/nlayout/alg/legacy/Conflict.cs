/*
 * Records an unordered pair of layout elements for use as a hash key. Each element is stored as
 * its owning object plus a kind code for point, vertical, horizontal or other line, Rectangle, or
 * GRectangle. Equals accepts the pair in either order, and the summed hash is the same for both
 * orders. setElements lets one instance be reused, for example as a lookup key.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	
	public sealed class Conflict
	{
		
		private const int APoint=1;
		private const int AVerticalLine=2;
		private const int AHorizontalLine=3;
		private const int AnotherLine=4;
		private const int ARectangle=5;
		private const int AGRectangle=6;
		private Object obj1;
		private Object obj2;
		private int kind1;
		private int kind2;
		private int myHashCode;
		
		
		public Conflict()
		{
		}//Conflict
		
		
		public Conflict(Element e1,Element e2)
		{
			this.obj1=e1.Object;
			this.obj2=e2.Object;
			this.kind1=calculateKind(e1);
			this.kind2=calculateKind(e2);
			// A sum, so swapping e1 and e2 leaves the value unchanged, which Equals needs.
			myHashCode=obj1.GetHashCode()+obj2.GetHashCode()+kind1+kind2;
		}//Conflict
	 
		
		public void setElements(Element e1,Element e2)
		{
			this.obj1=e1.Object;
			this.obj2=e2.Object;
			this.kind1=calculateKind(e1);
			this.kind2=calculateKind(e2);
			myHashCode=obj1.GetHashCode()+obj2.GetHashCode()+kind1+kind2;
		}//setElements
		
		
		public override bool Equals(Object obj)
		{
			if(obj is Conflict){
				Conflict c=(Conflict)obj;
				if(myHashCode==c.myHashCode){
					// Objects are compared by reference, and a match in the same or the swapped
					// order counts.
					if(((obj1==c.obj1) && (obj2==c.obj2) && (kind1==c.kind1) && (kind2==c.kind2))
						|| ((obj2==c.obj1) && (obj1==c.obj2) && (kind2==c.kind1) && (kind1==c.kind2)))
					{
						return true;
					}
				}
			}//if
			return false;
		}//equals
		
		
		public override int GetHashCode()
		{
			return myHashCode;
		}//GetHashCode
		
		
		private static int calculateKind(Element e)
		{
			
			if(e is Point){
				return APoint;
			}//if
			
			
			if(e is Line){
				Line l=(Line)e;
				// When X1==X2 and also Y1==Y2, this check comes first, so a zero-length line
				// counts as vertical.
				if(l.X1==l.X2){
					return AVerticalLine;
				}
				if(l.Y1==l.Y2){
					return AHorizontalLine;
				}
				return AnotherLine;
			}//if
			
			
			if(e is Rectangle){
				return ARectangle;
			}//if
			
			
			if(e is GRectangle){
				return AGRectangle;
			}//if
			
			
			// Any other element type throws.
			throw new System.SystemException("CFLT001");
		}//calculateKind
		
	}//Conflict
	
}//namespace
