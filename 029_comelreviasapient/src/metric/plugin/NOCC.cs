using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary>
	/// Number of Children Classes for a given class.
	/// </summary>
	public class NOCC:ClassMetric
	{
        /// <summary>
        /// Counts every class in the subtype closure of the type, whatever depth the helper
        /// reaches.
        /// </summary>
        public override void measure(AptClass type, IMetricResult result)
        {
            Hashset res = new Hashset();
            Utilat.computeSubtypeClosure(res, type);
            result.setValue(res.Count);
        }
	}
}
