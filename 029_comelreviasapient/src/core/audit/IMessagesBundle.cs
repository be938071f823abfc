/*
 * Returns a message string stored under the given key.
 */
namespace com.elrevia.sapient.core.audit
{
	public interface IMessagesBundle
	{
		string getString(string key);
	}
}
