/*
 * Audit rule base that supplies the shared message bundle and carries a lock analyzer assigned
 * from outside.
 */
using System.Resources;

using com.elrevia.sapient.core.audit;
using com.elrevia.sapient.dataflow.fsa;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.impl
{	
	public class AuditRuleImpl : com.elrevia.sapient.core.audit.AuditRule
	{
		
		/// <summary>
		/// Bit 13, above DATAFLOW_REQ's bit 12, so both flags can be ORed into a group.
		/// </summary>
		public const int RESOURCE_LOCK_REQ = 1 << 13;
		
		private audit.sync.LockAnalyzer lockAnalyzer;
		
		public override IMessagesBundle MessagesBundle
		{
			get	{return Messages.getMessages();	}
		}
				
		public audit.sync.LockAnalyzer LockAnalyzer
		{
			get	{return lockAnalyzer;}
			set { this.lockAnalyzer = value; }
		}

		public AuditRuleImpl(int group) : base(group)
		{
		}
	}
}
