/*
 * Looks up localized strings by key from the caller's resource provider. The two-argument form
 * returns the default when the lookup gives null.
 */
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.Sdr.Utils {
    internal class ResourceGate {
        internal static string loadString(string key) {
            return ResourcesAccess.ResManager.CallerResourceProvider().GetString(key);
        }

        internal static string loadString(string key, string def) {
            string res = ResourcesAccess.ResManager.CallerResourceProvider().GetString(key);
            if (res != null)
                return res;
            return def;
        }
    }
}
