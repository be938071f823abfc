/*
 * Counts the distinct packages, other than the measured one, that hold classes the package's
 * classes are export-coupled to.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Communications with other Packages for a package.
	/// </summary>
	public class NOCP:PackageMetric
	{
        
        public override void measure(AptPackage pack, IMetricResult result)
		{
            Hashset packs = new Hashset();
			// The measured package is added first and removed by the final -1, so couplings inside
			// the package add nothing; targets in packages A and B give 3 - 1 = 2.
			packs.Add(pack);
            AptClass[] classes = pack.Classes;
			for (int j = 0; j < classes.Length; j++)
			{
                var imports = getReferenceCache().getExportCouplings(classes[j]);
                while(imports.MoveNext())
                {
                    AptClass importClass = (AptClass)imports.Current;
					packs.Add(importClass.getPackage());
				}
			}
			result.setValue(packs.Count - 1);
		}
	}
}
