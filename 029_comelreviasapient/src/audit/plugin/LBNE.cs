namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	
	/// <auditrule>
	///   <name>Loop body is never executed</name>
	///   <abbreviation>LBNE</abbreviation>
	///   <group>Implementation</group>
	///   <appliesto>Control statements</appliesto>
	///   <category>Other</category>
	/// 
	///   <description>
	/// 	The body of a loop statement is never executed.
	///   </description>
	/// 
	///   <tutorial id="AuditLBNE.tut"/>
	/// </auditrule>
	public class LBNE:AuditRuleImpl
	{
		public LBNE():base(STATEMENT_GRP | DATAFLOW_REQ)
		{

		}
		
		public override void  visitLoopStatement(AptLoopStatement loop)
		{
			// Unreachable loops are skipped, since a zero-iteration result for them would say
			// nothing about their condition.
			if (loop.Reachable && loop.ZeroIterationsLoop)
			{
				message(loop, "AuditLBNE.1", null);
			}
		}
	}
}
