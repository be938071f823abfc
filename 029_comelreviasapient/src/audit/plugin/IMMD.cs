namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core;
	
	/// <auditrule>
	///   <name>Main method is declared</name>
	///   <abbreviation>IMMD</abbreviation>
	///   <group>Structure</group>
	///   <appliesto>Classes</appliesto>
	///   <category>Other</category>
	/// 
	///   <description>
	/// 	The main method of an application is not declared correctly.
	///   </description>
	/// 
	///   <parameter name="signature" type="Boolean" default="true">
	/// 	Set to <code>true</code> if the main method signature is checked.
	///   </parameter>
	///   <parameter name="position" type="Boolean" default="false">
	/// 	Set to <code>true</code> if the position of the main method is checked.
	///   </parameter>
	/// </auditrule>
	public class IMMD : AuditRuleImpl
	{
		public IMMD():base(DECLARATION_GRP)
		{
		}
		
		/// <summary>
		/// 	Tells if we have to check the main signature
		/// </summary>
		private bool checkSignature;
		public override void  setParameters(IParameterRegistry registry)
		{
			checkSignature = registry.getBooleanValue("signature", true);
			checkPosition = registry.getBooleanValue("position", false);
		}
		
		/// <summary>
		/// 	Tells if we have to check the main position
		/// </summary>
		private bool checkPosition;
		public override void  visitClass(AptClass type)
		{
			AptMethod[] methods = type.Methods;
			for (int i = 0; i < methods.Length; i++)
			{
				if (methods[i].Name.Equals("main"))
				{
					// A nested class that is not static is reported for any "main", whatever its
					// signature, and no further checks run for it.
					if (type.DeclaringClass != null && !type.Static)
					{
						message(methods[i], "AuditIMMD.3", new object[]{type});
					}
					else if ("main(java.lang.String[])".Equals(methods[i].Signature) && methods[i].Static && methods[i].Public && methods[i].ReturnType != null && methods[i].ReturnType.Kind == AptType_Fields.VOID)
					{
						// With the position check on, a correct main must be the last declared
						// method; for five methods only index 4 passes.
						if (checkPosition && i != methods.Length - 1)
						{
							message(methods[i], "AuditIMMD.2", new object[]{methods[i]});
						}
					}
					else if (checkSignature)
					{
						message(methods[i], "AuditIMMD.1", new object[]{methods[i]});
					}
				}
			}
		}
	}
}
