/*
 * Holds the single process-wide IHyperlinkManager. The setter stores a value only while none is
 * stored, so once a manager is set, later assignments are ignored; assigning null first leaves the
 * slot open.
 */
namespace Elrevia.Together.HyperLinks
{
    /// <summary>
    /// Access to HyperLinkManager
    /// </summary>
    public abstract class HyperlinkManagerAccess
    {
        /// <summary>
        /// Get or Set HyperLinkManager.
        /// </summary>
        public static IHyperlinkManager HyperlinkManager
        {
            get
            {
                return ourHyperlinkManager;
            }

            set
            {
                if (ourHyperlinkManager == null)
                {
                    ourHyperlinkManager = value;
                }
            }
        }

        private static IHyperlinkManager ourHyperlinkManager;
    }
}
