/*
 * Declares two passes over vertices and edges: removing useless points and optimizing bends.
 */
using com.tormera.modules.impl.nlayout.alg.legacy;
namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
    interface BendsOptimizer
	{
		
		void  removeUselessPoints(VertexL[] vertices, EdgeL[] edges);
		
		void  optimizeBends(VertexL[] vertices, EdgeL[] edges);
	}
}
