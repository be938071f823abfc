/*
 * Counts the distinct classes outside a package that the package's classes are export-coupled to,
 * as the reference cache reports them.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Communication Couplings for a package.
	/// </summary>
	public class NCC:PackageMetric
	{
        public override void measure(AptPackage pack, IMetricResult result)
		{
			result.setValue(measureNCC(getReferenceCache(), pack));
		}
		
		internal static int measureNCC(IReferenceCache cache, AptPackage pack)
		{
            // The set drops repeats, so a foreign class coupled from three classes of the package
            // counts once.
            Hashset _export = new Hashset();
            AptClass[] classes = pack.Classes;
			for (int j = 0; j < classes.Length; j++)
			{
                var cclasses = cache.getExportCouplings(classes[j]);
                while(cclasses.MoveNext())
				{
                    AptClass importClass = (AptClass)cclasses.Current;
                    // Targets in the same package are not counted.
                    if (importClass.getPackage() != pack)
                    {
                        _export.Add(importClass);
                    }
                }
			}
            return _export.Count;
		}
	}
}
