namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	
	/// <auditrule>
	///   <name>Loop body executed only once</name>
	///   <abbreviation>LBEEO</abbreviation>
	///   <group>Implementation</group>
	///   <appliesto>Control statements</appliesto>
	///   <category>Other</category>
	/// 
	///   <description>
	/// 	A loop statement is executed no more than once.
	///   </description>
	/// 
	///   <tutorial id="AuditLBNE.tut"/>
	/// </auditrule>
	public class LBEEO:AuditRuleImpl
	{
		public LBEEO():base(STATEMENT_GRP | DATAFLOW_REQ)
		{

		}
		
		public override void  visitLoopStatement(AptLoopStatement loop)
		{
			// The executed-once decision comes from the model's loop analysis; this rule only
			// reports it.
			if (loop.ExecutedOnceLoop)
			{
				message(loop, "AuditLBEEO.1", null);
			}
		}
	}
}
