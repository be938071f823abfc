/*
 * Audit message contract that extends IMessage with a source position, a severity, the reporting
 * analyzer, attached auto fixes, a suppression fix and nested sub-messages. Severity values come
 * from IAuditMessage_Fields, ordered info 0, warning 1, error 2.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.core.plugin.audit
{
	public interface IAuditMessage : IMessage
	{
		AptPosition Position { get; }
		int Severity { get; }
		IAnalyzerDescriptor Analyzer { get; }
		AutoFix[] AutoFixes { get; }
		AutoFix SuppressionFix { get; }
		IAuditMessage[] SubMessages { get; }
		/**
		 * Whether a message should be filtered out or not together with its sub messages.
		 * 
		 */
		bool LinkedSubMessages { get; set; }

		void addAutoFix(AutoFix fix);
		string getMessage();
		string getMessage(bool isXml);

		bool addSubMessage(IAuditMessage msg);
	}

	public struct IAuditMessage_Fields
	{
		public const int SEVERITY_INFO = 0;
		public const int SEVERITY_WARNING = 1;
		public const int SEVERITY_ERROR = 2;
		/// <summary>
		/// Key for the message's property bag, read and written through getProperty and
		/// setProperty.
		/// </summary>
		public const string  PROP_SUPPRESSED = "SUPPRESSED";
    }
}
