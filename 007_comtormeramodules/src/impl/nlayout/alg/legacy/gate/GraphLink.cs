/*
 * A minimal link type. PointsArray returns a new empty System.Drawing.Point array on every read.
 */
using com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using System.Drawing;
namespace com.tormera.modules.impl.nlayout.alg.legacy.gate
{
    public class GraphLink
    {
        public virtual System.Drawing.Point[] PointsArray
        {
            get
            {
                return new System.Drawing.Point[0];
            }
        }

        public GraphLink()
        {
        }
    }
}
