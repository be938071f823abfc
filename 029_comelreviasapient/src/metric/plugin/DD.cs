/*
 * Counts the packages, other than the class's own, that hold classes it is import-coupled to.
 */
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
    public class DD : ClassMetric
    {
        public DD()
        {
        }

        public override void measure(AptClass type, IMetricResult result)
        {
            Hashset packages = new Hashset();
            // The own package is added first and subtracted at the end; example: own package A
            // with couplings into A, B and B gives {A, B}, so 1.
            packages.Add(type.getPackage());
            IEnumerator couplings = getReferenceCache().getImportCouplings(type);
            while (couplings.MoveNext())
            {
                AptClass coupled = (AptClass)couplings.Current;
                packages.Add(coupled.getPackage());
            }
            result.setValue(packages.Count - 1);
        }
    }
}
