/*
 * A minimal node type. Its ShapeType property returns null, and it has no state.
 */
using System;
namespace com.tormera.modules.impl.nlayout.alg.legacy.gate
{
    public class RwiDesignNodeImpl
    {
        public virtual Object ShapeType
        {
            get
            {
                return null;
            }
        }

        public RwiDesignNodeImpl()
        {
        }
    }
}
