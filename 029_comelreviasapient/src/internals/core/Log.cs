/*
 * Passes each log message to every registered listener, which are kept in a Hashset. The two
 * shorter overloads wrap their arguments in a Message. One uses an explicit status; the other uses
 * status 1 and carries values to format. The XML flag can be switched on but not back off.
 */
namespace com.elrevia.sapient.internals.core
{
    using ILog = com.elrevia.sapient.core.ILog;
    using ILogListener = com.elrevia.sapient.core.ILogListener;
    using IMessage = com.elrevia.sapient.core.IMessage;
    using Message = com.elrevia.sapient.core.Message;
    using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;
    using System.Collections;

    using com.elrevia.sapient.util;

    public class Log : ILog
    {
        private bool myIsXML;
        private Hashset listeners = new Hashset();

        public void addLogListener(ILogListener listener)
        {
            listeners.Add(listener);
        }

        public void removeLogListener(ILogListener listener)
        {
            listeners.Remove(listener);
        }

        public void log(IMessage message)
        {
            // Listeners run one after another on the caller's thread; a listener that throws stops
            // delivery to those not yet reached.
            IEnumerator iter = listeners.GetEnumerator();
            while (iter.MoveNext())
            {
                ILogListener listener = (ILogListener) iter.Current;
                listener.receive(message);
            }
        }

        public void log(int status, string message)
        {
            log(new Message(status, message));
        }

        public void log(string message, object[] values)
        {
            log(new Message(1, message, values));
        }

        public bool isXML()
        {
            return myIsXML;
        }

        /// <summary>
        /// One-way switch: nothing in this class sets myIsXML back to false.
        /// </summary>
        public void setXML()
        {
            myIsXML = true;
        }
    }
}
