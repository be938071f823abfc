/*
 * Holds one shared progress indicator. Instance lazily creates the single PIHelper,
 * InitializeProgressIndicator starts an IDE progress indicator and stores it, and
 * ProgressIndicator returns it until DisposeProgressIndicator clears the reference.
 */
using static Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess;
using Elrevia.Together.OpenAPI3.IDECore.Progress;

namespace Elrevia.Together.Diagram.Core {
    internal class PIHelper {

        private IIdeProgress myIndicator = null;

        private static PIHelper myPIHelper = null;

        internal static PIHelper Instance {
            get {
                if (myPIHelper == null) {
                    myPIHelper = new PIHelper();
                }
                return myPIHelper;
            }
        }

        private PIHelper() {
            // No code here
        }

        public IIdeProgress InitializeProgressIndicator(int total, string pattern, bool animated) {
            myIndicator = IdeProgressIndicator.Start(false, total, pattern, 0, animated);
            return myIndicator;
        }

        public IIdeProgress ProgressIndicator {
            get { return myIndicator; }
        }

        public void DisposeProgressIndicator() {
            // Only the stored reference is cleared; the indicator itself is not stopped here.
            myIndicator = null;
        }

    }
}
