using System.Collections;

namespace com.tormera.modules.impl.nlayout.alg.legacy
{
    /// <summary>
    /// One layout engine (auto, incremental or semi-automatic) over lists of VertexL and EdgeL.
    /// </summary>
    public interface AbstractLayouter
    {
        void doLayout(ArrayList verticesArray, ArrayList edgesArray);
    }
}
