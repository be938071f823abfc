/*
 * Declares a predicate that decides whether two lines may cross.
 */
using com.tormera.modules.impl.nlayout.alg.legacy;

namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
    public interface CrossPermitter
    {
        bool permitCrossing(Line l1, Line l2);

    }
}
