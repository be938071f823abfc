/*
 * Declares a layouter that positions the given vertices and edges from a starting x bound and a
 * starting y.
 */
using com.tormera.modules.impl.nlayout.alg.legacy;



namespace com.tormera.modules.impl.nlayout.alg.legacy
{
    public interface AbstractComponentLayouter
    {
        void doLayout(VertexL[] vertices, EdgeL[] edges, RightBound startX, int startY);

    }
}
