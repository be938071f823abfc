namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents a log structure.
	 *  It formats a message and dispatch it to all the listeners
	 */
	public interface ILog
	{
		/// <summary>
		/// When true, messages are formatted as XML; setXML turns this on and offers no way to turn
		/// it off.
		/// </summary>
		bool isXML ();
        void setXML();
		/// <summary>
		/// Every logged message is passed on to each listener added here.
		/// </summary>
		void addLogListener(ILogListener listener);
		void removeLogListener(ILogListener listener);
		void log(IMessage message);
		void log(int status, string message);
		/// <summary>
		/// The values are filled into the message template before it is dispatched.
		/// </summary>
		void log(string message, object[] values);
	}
}
