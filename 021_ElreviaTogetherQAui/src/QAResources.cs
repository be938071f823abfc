/*
 * Looks up localized strings from a resource provider that is fetched once, when the class is
 * first used.
 */
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.QAui {
    internal class QAResources {
        private QAResources() {}

        private static string test = "";

        private static IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();

        internal static string GetString(string key) {
            // Each overload puts the static test field in front of the result. The overloads with
            // parameters fill {0} to {2} of the looked-up text through string.Format.
            return test + provider.GetString(key);
        }
        internal static string GetString(string key, string p) {
            return test + string.Format(provider.GetString(key), p);
        }
        internal static string GetString(string key, string p1, string p2) {
            return test + string.Format(provider.GetString(key), p1, p2);
        }
        internal static string GetString(string key, string p1, string p2, string p3) {
            return test + string.Format(provider.GetString(key), p1, p2, p3);
        }
    }
}
