using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	/// <summary>
	/// Barycentre of a vertex from neighbour positions on the level above, the level below and both
	/// together, scaled by 1000 to keep integer precision.
	/// </summary>
	public sealed class Bary
	{
		
		
		private int up;
		private int down;
		private int full;
		
		
		public Bary()
		{
		}//Bary
 
		
		/// <summary>
		/// A positive direction uses only the level below, a negative direction only the level above, and
		/// zero uses both.
		/// </summary>
		public void calculateFor(VertexL v,int direction)
		{
			
			// -1 means no neighbours on that side; comparisons treat negative values as undefined.
			up=down=full=-1;
			
			
			
			int upsum=0;
			int downsum=0;
			int upcounter=0;
			int downcounter=0;
			
			
			
			int level=v.level;;
			
			
			foreach(Link link in v.myLinks){
				VertexL from=link.myVertex;
				int adjasentLevel=from.level;
				
				
				if((direction >= 0) && (adjasentLevel == level+1)){
					downsum+=from.absPos;
					downcounter++;
				}else if((direction <= 0) && (adjasentLevel == level-1)){
					upsum+=from.absPos;
					upcounter++;
				}//if
			}//foreach
			
			if(upcounter != 0){
				// For example neighbours at 2 and 5 give (1000*7)/2 = 3500.
				up=(1000*upsum)/upcounter;
			}//if
			if(downcounter != 0){
				down=(1000*downsum)/downcounter;
			}//if
			if(upcounter+downcounter != 0){
				full=(1000*(upsum+downsum))/(upcounter+downcounter);
			}//if
		}//calculateFor
		
		
		
		/// <summary>
		/// Missing values count as equal; when only one side is defined on both, that side is
		/// compared, otherwise the combined value is.
		/// </summary>
		public bool equalTo(Bary other)
		{
			if(((up < 0)) || ((other.up < 0))){
				if(((down < 0)) || ((other.down < 0))){
					return true;
				}//if
				return down == other.down;
			}else{
				if(((down < 0)) || ((other.down < 0))){
					return up == other.up;
				}else{
					return full == other.full;
				}//if
			}//if
		}//equalTo
		
		
		
		/// <summary>
		/// Returns false when no side is defined on both barycentres, so such vertices never
		/// reorder.
		/// </summary>
		public bool lessThan(Bary other)
		{
			if(((up < 0)) || ((other.up < 0))){
				if(((down >= 0)) && ((other.down >= 0))){
					return down < other.down;
				}
				return false;
			}else{
				if(((down < 0)) || ((other.down < 0))){
					return up < other.up;
				}else{
					return full < other.full;
				}//if
			}//if
		}//lessThan
		
		
		
		public bool greaterThan(Bary other)
		{
			return other.lessThan(this);
		}//greaterThan
		
	}//Bary
	
}//namespace
