namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.core;
	
	/// <auditrule>
	///   <name>Long file</name>
	///   <abbreviation>LF</abbreviation>
	///   <group>Structure</group>
	///   <appliesto>File</appliesto>
	///   <category>Metrics</category>
	/// 
	///   <description>
	/// 	A source file is too long.
	///   </description>
	/// 
	///   <parameter name="max-lines" type="Integer" default="2000">
	/// 	All source files the size of which in lines is greater than this value are reported.
	///   </parameter>
	/// </auditrule>
	public class LF:AuditRuleImpl
	{
		public LF():base(DECLARATION_GRP)
		{
		}
		
		/// <summary>
		/// 			Maximum number of lines in source file
		/// 		
		/// </summary>
		private long maxLines;
		
		public override void  setParameters(IParameterRegistry registry)
		{
			// Read as an integer with 2000 as default; a file is reported only when its last line
			// number exceeds it, so exactly 2000 lines passes.
			maxLines = registry.getIntegerValue("max-lines", 2000);
		}
		
		/// <summary>
		/// 	Checks the file in the code.
		/// 
		/// </summary>
		/// <param name="file">File which is being checked by this audit rule.</param>
		public override void  visitCompilationUnit(AptCompilationUnit file)
		{
			// The end line of the file's position stands for its length, so trailing lines outside
			// that position are not counted.
			if (file.Position.EndLine > maxLines)
			{
				message(file, "AuditLF.1", null);
			}
		}
	}
}
