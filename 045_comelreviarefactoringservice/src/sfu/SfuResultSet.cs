/*
 * Holds one search's outcome as three enumerable groups (references, overrides, derived), along
 * with the parameters it ran with, a cancellation flag and a Clear method.
 */
using System.Collections;

namespace com.elrevia.refactoring.service.sfu
{
    public interface SfuResultSet
    {

        SfuParameters Parameters
        {
            get;
        }

        IEnumerable ReferenceSearchResults
        {
            get;
        }

        IEnumerable OverridesSearchResults
        {
            get;
        }

        IEnumerable DerivedSearchResults
        {
            get;
        }

        bool Cancelled
        {
            get;
        }

        void Clear();

    }
}
