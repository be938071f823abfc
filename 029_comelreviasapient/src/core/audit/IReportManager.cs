using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.core.audit
{
	/// <summary>
	/// Gathers the audit messages of a run and prints them.
	/// </summary>
	public interface IReportManager
	{
		/**
		 * Reports an audit message in the current context pushed in the inspector.
		 */
		IAuditMessage message(AuditRule audit, IAuditMessage parentMsg, AptPosition pos, string msg, object[] values, bool isSubMessage);
		
		/**
		 * Prints all the messages reported during a Sapient process.
		 */
		void printMessages(IProject project);
	}
}
