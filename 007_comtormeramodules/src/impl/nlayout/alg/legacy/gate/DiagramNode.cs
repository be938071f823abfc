/*
 * A minimal node type. Its Object property returns null, and it has no state.
 */
using System;
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
namespace com.tormera.modules.impl.nlayout.alg.legacy.gate
{
    public class DiagramNode
    {
        public virtual System.Object Object
        {
            get
            {
                return null;
            }
        }

        public DiagramNode()
        {
        }
    }
}
