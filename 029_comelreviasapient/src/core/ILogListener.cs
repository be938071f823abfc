namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents a log listener.
	 */
	public interface ILogListener
	{
		/// <summary>
		/// Called once for each message the log dispatches.
		/// </summary>
		void receive(IMessage message);
	}
}
