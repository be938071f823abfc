using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Classes due to NC = 1+ number of (local) nested classes declared
	/// within the class, recursively.
	/// </summary>
	public class NOC:ClassMetric
	{
		/// <summary>
		/// One for the class itself plus all nested classes and enums at any depth; the value is
		/// not aggregated.
		/// </summary>
		public override void  measure(AptClass type, IMetricResult result)
		{
            result.setValue(1 + inners(type));
			result.setNotAggregate();
		}
		
		private int inners(AptClass type)
		{
			int res = 0;
            AptClass[] classes = type.InnerClasses;
			for (int i = 0; i < classes.Length; i++)
			{
				// Each nested class adds itself plus its own nested descendants.
				res += inners(classes[i]) + 1;
			}
            AptEnum[] enums = type.Enums;
			for (int i = 0; i < enums.Length; i++)
			{
				res += inners(enums[i]) + 1;
			}
			return res;
		}
	}
}
