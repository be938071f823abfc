namespace com.elrevia.sapient.audit.impl
{
using TypeKind = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;

	using AptExpression=com.elrevia.sapient.apt.AptExpression;
	using AptDeclaration=com.elrevia.sapient.apt.AptDeclaration;
	using HTMLTemplateFormatter=com.elrevia.sapient.core.misc.template.HTMLTemplateFormatter;
	using AptIntegralDomain=com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	
	public class AuditTemplateFormatter:HTMLTemplateFormatter
	{
		public AuditTemplateFormatter(int language):base(language)
		{
		}
		
		public override System.String format(bool isQualified, char key, System.Object printObject)
		{
			switch (key)
			{
				
				case 'C' :  // shift operators for integral values
					// Unboxing to Int32 throws InvalidCastException for values of other types, and
					// substValues catches it. For example, the value 121 gives ">>".
					switch (((System.Int32) printObject))
					{
						
						case 120:  return "<<";
						
						case 121:  return ">>";
						
						case 122:  return ">>>";
						
						default: 
							return null;
						
					}
				
				case 'T' :  // 'TypeKind'
					switch (((System.Int32) printObject))
					{
						
						case TypeKind.INT:  return "int";
						
						case TypeKind.LONG:  return "long";
						
						default: 
							return null;
						
					}
				
				case 'I' :  // 'AptNumericalDomain'
					AptIntegralDomain numDomain = (AptIntegralDomain) printObject;
					return "[" + numDomain.LowValue + ":" + numDomain.HighValue + "]";
				
				case 'R' :  // 'AptReferenceExpression'
					return base.format(isQualified, 'd', ((AptExpression) printObject).ReferencedDeclaration);
				
				default: 
					return base.format(isQualified, key, printObject);
				
				
			}
		}
	}
}
