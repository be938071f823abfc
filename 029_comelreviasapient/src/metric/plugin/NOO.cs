/*
 * Counts a class's methods. With countInherited on it counts all methods, including inherited
 * ones, but for a class that is not an interface it subtracts the methods declared in interfaces.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Operations.
	/// </summary>
	public class NOO:ClassMetric
	{
	    private bool countInherited = false;

		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			countInherited = descriptor.ParameterRegistry.getBooleanValue("countInherited", false);
		}
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			if (countInherited)
			{
				AptMethod[] methods = type.AllMethods;
				int count = methods.Length;
				// For example, a class with 10 methods, 2 of them declared in interfaces, reports
				// 8; an interface keeps the full count.
				if (!type.Interface)
				{
					for (int i = 0; i < methods.Length; i++)
					{
						AptClass cl = methods[i].DeclaringClass;
						if (cl.Interface)
						{
							count--;
						}
					}
				}
				result.setValue(count);
			}
			else
			{
				result.setValue(type.Methods.Length);
			}
		}
	}
}
