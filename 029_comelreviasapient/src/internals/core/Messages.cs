/*
 * Gives static access to core message strings by key. They come from one PropertyLoader, which is
 * built with the bundle name the first time the class is used.
 */
namespace com.elrevia.sapient.internals.core
{
    using PropertyLoader = com.elrevia.sapient.util.PropertyLoader;

    public class Messages
    {
        private const string BUNDLE_NAME = "Sapient.core.internal.core.CoreMessages";

        private static readonly PropertyLoader resourceBundle;

        private Messages()
        {
        }

        public static string getString(string key)
        {
            return resourceBundle.getString(key);
        }

        static Messages()
        {
            // The private constructor makes this the only place an instance is created; it is
            // handed to PropertyLoader along with the bundle name.
            resourceBundle = new PropertyLoader(new Messages(), BUNDLE_NAME);
        }
    }
}
