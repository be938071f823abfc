/*
 * Counts declarations that are neither public, protected nor private toward the inherited
 * percentage.
 */
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;

namespace com.elrevia.sapient.metric.plugin
{
	public class PPkgM:PercentageMetric
	{
        protected internal override bool isCounted(AptDeclaration decl)
		{
			return !decl.Public && !decl.Protected && !decl.Private;
		}
	}
}
