/*
 * Computes, per class, the ratio of declarations accepted by the subclass's isCounted to all
 * fields, properties and non-initializer executable fragments. Subclasses differ only in
 * isCounted. Example: 2 fields, 1 property and 3 methods, of which 4 pass, give setValue(4, 6).
 */
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
using AptVariable = com.elrevia.sapient.apt.AptVariable;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptProperty = com.elrevia.sapient.apt.AptProperty;
using ClassMetric = com.elrevia.sapient.core.metric.ClassMetric;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;

namespace com.elrevia.sapient.metric.plugin
{
	public abstract class PercentageMetric : ClassMetric
	{
		public override void  measure(AptClass subject, IMetricResult result)
		{
			int count = 0;
			
			AptVariable[] fields = subject.Fields;
			var denominator = fields.Length;
			for (int i = 0; i < fields.Length; i++)
			{
				if (isCounted(fields[i]))
				{
					count++;
				}
			}

			AptProperty[] properties = subject.Properties;
			denominator += properties.Length;
			for (int i = 0; i < properties.Length; i++)
			{
				if (isCounted(properties[i]))
				{
					count++;
				}
			}

			AptMethod[] methods = subject.ExecutableFragments;
			for (int i = 0; i < methods.Length; i++)
			{
				// Initializers are left out of both the numerator and the denominator.
				if (!(methods[i].isInitializer()))
				{
					if (isCounted(methods[i]))
					{
						count++;
					}
					denominator++;
				}
			}
		    // A class with no countable members gets no value, which avoids a zero denominator.
		    if (denominator > 0)
		        result.setValue(count, denominator);
		}

		protected abstract internal bool isCounted(AptDeclaration decl);
	}
}
