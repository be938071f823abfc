/*
 * Base log message holding a severity, a message text or template key, optional substitution
 * values, an optional wrapped exception and a property table created on first use.
 */
namespace com.elrevia.sapient.core
{
	using Util = com.elrevia.sapient.util.Util;
	
	public class Message : IMessage
	{
		public virtual int Status
		{
			get
			{
				return severity;
			}
			
		}
		public virtual System.Exception Exception
		{
			get
			{
				return exception;
			}
			
		}
		private int severity;
		protected internal System.String message;
		private System.Collections.Hashtable properties;
		protected internal System.Object[] values;
		private System.Exception exception;
		
		public Message(int severity, System.String message, System.Object[] values, System.Exception exception)
		{
			this.severity = severity;
			this.message = message;
			this.values = values;
			// A non-null exception is stored through Util.wrapException rather than as it was
			// passed.
			if (exception != null)
				this.exception = Util.wrapException(exception);
		}
		
		public Message(int severity, System.String message, System.Object[] values):this(severity, message, values, null)
		{
		}
		
		public Message(int severity, System.String message):this(severity, message, null, null)
		{
		}
		
		/// <summary>
		/// Formats the text as a template with the values. The overloads without a formatter, and
		/// ToString, return the raw text, and the isXML flag is ignored here.
		/// </summary>
		public virtual System.String getMessage(ITemplateFormatter m)
		{
			return m.format(message, values);
		}
		
		public virtual System.String getMessage(ITemplateFormatter m, bool isXML)
		{
			return getMessage(m);
		}
		
		public virtual System.String getMessage()
		{
			return message;
		}
		
		public virtual System.String getMessage(bool isXml)
		{
			return message;
		}
		
		/// <summary>
		/// Returns null until setProperty has created the table. Setting the same id again replaces
		/// its value.
		/// </summary>
		public System.Object getProperty(System.String id)
		{
			
			if (properties != null)
				return properties[id];
			else
				return null;
		}
		
		public void  setProperty(System.String id, System.Object val)
		{
			
			if (properties == null)
                properties = new System.Collections.Hashtable();
			
            properties[id] = val;
		}
		
		public override System.String ToString()
		{
			return message;
		}
	}
}
