/*
 * Lifecycle contract with startup to begin a plugin and shutdown to end it.
 */
namespace com.elrevia.sapient.core.misc
{
	public interface IPlugin
	{
		void startup();
		void shutdown();
	}
}
