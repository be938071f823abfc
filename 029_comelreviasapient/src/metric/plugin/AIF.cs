using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary> 
	/// <para>AIF - <i>Attribute inheritance factor</i> - inheritance effect based on
	/// attributes, computes the quotient of the sum of all inherited
	/// attributes and the total number of all attributes.
	/// 
	/// <p> Unless constants are to be counted, constant fields
	/// are not counted.
	/// </para>
	/// <para>AIF = the sum of inherited fields over the sum of all fields in all classes.</para>
	/// </summary>
	public class AIF : ProjectMetric
	{
		private bool countConstants;
		private int total;
		private int inherited;
		
		public override void  measure(AptModel model, IMetricResult result)
		{
			// With no classes measured, 0 is reported rather than a zero denominator.
			if (total > 0)
			{
				result.setValue(inherited, total);
			}
			else
			{
				result.setValue(0);
			}
			total = 0;
			inherited = 0;
		}
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			AptVariable[] allFields = type.AllFields;
			AptVariable[] myFields = type.Fields;
			
			// AllFields includes inherited fields, so all minus own is the inherited count.
			int all = allFields.Length; // Size of all fields from all classes.
			int own = myFields.Length; // Size of my fields.
			
			if (type.Interface)
			{
				// Interfaces contribute only their own fields, hence no inherited ones; their
				// constants are always counted.
				all = own;
			}
			else if (!countConstants)
			{
				// Compute all and own with constant stuff removed.
				for (int i = 0; i < allFields.Length; ++i)
					if (isConstant(allFields[i]))
						all--;
				
				for (int i = 0; i < myFields.Length; ++i)
					if (isConstant(myFields[i]))
						own--;
			}
			
			total += all;
			inherited += (all - own);
		}
		
		private static bool isConstant(AptVariable field)
		{
			// Only const fields with a constant initializer count as constants; a const without
			// one is still counted.
			return (field.Const && field.getInitializer() != null && field.getInitializer().Constant);
		}
		
		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			
			// Defaults to true, counting constants unless the parameter turns it off.
			countConstants = descriptor.ParameterRegistry.getBooleanValue("Count constants", true);
		}
	}
}
