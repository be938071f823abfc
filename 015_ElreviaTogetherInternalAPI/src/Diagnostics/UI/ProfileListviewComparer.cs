using System.Windows.Forms;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics.Profile;

namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
    /// <summary>
    /// Comparator for sorting clockings stored in list view items.
    /// </summary>
    internal class ProfileListviewComparer : IComparer
    {
        public enum SortKind { Name, Calls, Time, PerOneCall }
        SortKind m_enSortKind;                  // Selected sorting mode for profile clockings.

        public SortKind SortBy
        {
            get
            {
                return m_enSortKind;
            }
            set
            {
                m_enSortKind = value;
            }
        }

        /// <summary>
        /// Compares the clockings held in the tags of two list view items.
        /// </summary>
        /// <param name="x">First object to compare (must be ListViewItem).</param>
        /// <param name="y">Second object to compare (must be ListViewItem).</param>
        /// <returns>
        /// -1 if the first clocking is smaller than the second, 0 if equal, 1 if larger.
        /// </returns>
        public int Compare(object x, object y)
        {
            // Stays 0 when either tag is not a TgClocking, so items without a clocking compare as
            // equal to everything.
            int nComparisonResult = 0;

            // Both arguments must be ListViewItem; anything else yields null and the next line
            // throws.
            ListViewItem lvikeyX = x as ListViewItem;
            ListViewItem lvikeyY = y as ListViewItem;

            TgClocking tgclkeyX = lvikeyX.Tag as TgClocking;
            TgClocking tgclkeyY = lvikeyY.Tag as TgClocking;

            if(tgclkeyX != null && tgclkeyY != null)
            {
                switch(m_enSortKind)
                {
                    case SortKind.Name:
                        // Uses the current culture's string comparison, case-sensitive, with null
                        // names sorting first.
                        nComparisonResult = string.Compare(tgclkeyX.Name, tgclkeyY.Name);
                        break;
                    case SortKind.Calls:
                        // Explicit comparisons instead of subtraction avoid overflow on large
                        // counts and work for any numeric type.
                        if(tgclkeyX.Calls < tgclkeyY.Calls)
                            nComparisonResult = -1;
                        else
                            if(tgclkeyX.Calls > tgclkeyY.Calls)
                            nComparisonResult = 1;
                        else
                            nComparisonResult = 0;

                        break;
                    case SortKind.Time:
                        if(tgclkeyX.ExpendedTime < tgclkeyY.ExpendedTime)
                            nComparisonResult = -1;
                        else
                            if(tgclkeyX.ExpendedTime > tgclkeyY.ExpendedTime)
                            nComparisonResult = 1;
                        else
                            nComparisonResult = 0;
                        break;
                    // Sorts by average time per call, so rarely called but slow entries rise above
                    // frequently called cheap ones.
                    case SortKind.PerOneCall:
                        if(tgclkeyX.TimePerCall < tgclkeyY.TimePerCall)
                            nComparisonResult = -1;
                        else
                            if(tgclkeyX.TimePerCall > tgclkeyY.TimePerCall)
                            nComparisonResult = 1;
                        else
                            nComparisonResult = 0;
                        break;
                }
            }

            return nComparisonResult;
        }
    }
}
