/*
 * Provides one shared message bundle for audit code: getMessages() always returns the same object,
 * whose lookups go to a single static PropertyLoader built for BUNDLE_NAME.
 */
using com.elrevia.sapient.core.audit;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.impl
{
	public class Messages
	{
        /// <summary>
        /// Keeps no state and forwards every key to the shared static loader.
        /// </summary>
        public class AnonymousClassIMessagesBundle : com.elrevia.sapient.core.audit.IMessagesBundle
        {
            public string getString(string key)
            {
                return propertyLoader.getString(key);
            }
        }
		private const string BUNDLE_NAME = "Sapient.audit.AuditPluginMessages"; //$NON-NLS-1$

		private static readonly com.elrevia.sapient.util.PropertyLoader propertyLoader = new com.elrevia.sapient.util.PropertyLoader(new Messages(), BUNDLE_NAME);

        private static readonly IMessagesBundle messageBundle = new AnonymousClassIMessagesBundle();

		public static IMessagesBundle getMessages()
		{
			return messageBundle;
		}

		private Messages()
		{
		}
	}
}
