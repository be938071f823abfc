/*
 * Reports how many imports the class's compilation unit has; a class without a compilation unit
 * gets no value set.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Imported Entities. 
	/// </summary>
	public class NOIS:MemberMetric
	{
        public override void measure(AptClass type, IMetricResult result)
		{
            AptCompilationUnit unit = type.CompilationUnit;
			if (unit != null)
			{
				result.setValue(unit.Imports.Length);
			}
		}
	}
}
