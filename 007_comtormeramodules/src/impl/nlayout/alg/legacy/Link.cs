/*
 * Mutable record pairing a vertex, an edge and a direction code, all public fields.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	public sealed class Link
	{
		public Link()
		{
		}

		public Link(VertexL v, EdgeL e, int i_Directed)
		{
			myVertex = v;
			myEdge = e;
			iDirected = i_Directed;
		}

		public VertexL myVertex;
		public EdgeL myEdge;
		public int iDirected;
	}
}
