/*
 * Counts public fields, properties and methods toward the percentage computed by PercentageMetric.
 */
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;

namespace com.elrevia.sapient.metric.plugin
{
	public class PPubM:PercentageMetric
	{
        protected internal override bool isCounted(AptDeclaration decl)
		{
			return decl.Public;
		}
	}
}
