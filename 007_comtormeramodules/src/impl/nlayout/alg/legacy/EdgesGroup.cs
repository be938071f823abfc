/*
 * Groups several EdgeL edges under one id and reuses EdgeBase's target and injection fields for
 * the whole group.
 */
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public sealed class EdgesGroup : EdgeBase
	{
		
		public int id;            
		public EdgeL[] myEdges;	        
		public int mostLeft;      
		public int mostRight;     
	}//EdgesGroup
	
}//namespace
