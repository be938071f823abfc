/*
 * Declares a router that routes or removes single edges and is configured through setters for a
 * layouting queue, vertex levels, and top and bottom values for each level.
 */
using com.tormera.modules.impl.nlayout.alg.legacy;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
    interface LinkRouter
    {
        void route(EdgeL e);

        void remove(EdgeL e);

        LayoutingQueue LayoutingQueue
        {
            set;
        }
        VertexL[][] Levels
        {
            set;
        }
        int[] LevelsTop
        {
            set;
        }
        int[] LevelsBottom
        {
            set;
        }
    }
}
