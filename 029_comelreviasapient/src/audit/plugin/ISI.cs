namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	
	/// <auditrule>
	///   <name>Use of Java 1.1-incompatible interfaces</name>
	///   <abbreviation>ISI</abbreviation>
	///   <group>Implementation</group>
	///   <appliesto>Type references</appliesto>
	///   <category>Portability</category>
	/// 
	///   <description>
	/// 	Class uses interfaces imported from java.sql and/or java.text packages. This
	/// 	practice is discouraged because java.sql and java.text interfaces may not exist
	/// 	in the Java 1.5 implementation.
	///   </description>
	/// 
	/// </auditrule>
	public class ISI : AuditRuleImpl
	{
		/// <summary>
		/// Matched as name prefixes, so any class in these packages or their subpackages counts.
		/// </summary>
		private string[] notPortableJDKInterfaces = new string[]{"java.sql.", "java.text."};
		
		public ISI():base(DECLARATION_GRP)
		{
		}
		
		/// <summary>
		/// 	Checks the class in the code.
		/// 
		/// </summary>
		/// <param name="type">Class which is being checked by this audit rule.</param>
		public override void  visitClass(AptClass type)
		{
			AptClass[] ancestors = type.getAncestors();
			for (int i = 0; i < ancestors.Length; i++)
			{
				string _class = ancestors[i].QualifiedName;
				for (int j = 0; j < notPortableJDKInterfaces.Length; j++)
				{
					// One message per class is enough, so the first matching ancestor ends the
					// check.
					if (_class.StartsWith(notPortableJDKInterfaces[j]))
					{
						message(type, "AuditISI.1", null);
						return ;
					}
				}
			}
		}
	}
}
