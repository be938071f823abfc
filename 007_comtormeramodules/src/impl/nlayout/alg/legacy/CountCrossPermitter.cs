/*
 * Allows line crossings up to a budget. Each call counts one crossing and permits it while
 * crossCounter stays at or below maxCrossings.
 */
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public sealed class CountCrossPermitter : CrossPermitter
	{
		
		public int maxCrossings; 
		public int crossCounter;      
		
		
		public bool permitCrossing(Line l1,Line l2)
		{
			return (++crossCounter) <= maxCrossings;
		}//permitCrossing
		
	}//CountCrossPermitter
	
}//namespace
