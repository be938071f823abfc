/*
 * Declares a predicate that decides whether a conflict between two elements is ignored.
 */
using com.tormera.modules.impl.nlayout.alg.legacy;

namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
    public interface ConflictIgnorer
    {
        bool ignoreConflict(Element e1, Element e2);

    }
}
