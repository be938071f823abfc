/*
 * Traversal record wrapping an edge, exposed through the Edge property.
 */
namespace com.tormera.modules.nlayout.graph.structure 
{
	public interface TraversedEdge : TraversedGraphElement 
	{
		Edge Edge 
		{
			get;	
		}
	}
}
