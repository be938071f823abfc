/*
 * Counts the classes of a package that at least one class in another package depends on tightly,
 * using the export couplings from the reference cache. PUR reuses getPIS with the class array it
 * has already read.
 */
using System;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptPackage = com.elrevia.sapient.apt.AptPackage;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using PackageMetric = com.elrevia.sapient.core.metric.PackageMetric;

namespace com.elrevia.sapient.metric.plugin
{
	public class PIS:PackageMetric
	{
		public override void  measure(AptPackage pack, IMetricResult result)
		{
            result.setValue(getPIS(pack, pack.Classes));
		}
		
		protected internal int getPIS(AptPackage pack, AptClass[] types)
		{
			int numCoupled = 0;
			
			for (int i = 0; i < types.Length; i++)
			{
				System.Collections.IEnumerator clients = getReferenceCache().getExportCouplings(types[i]);
				while (clients.MoveNext())
				{
					AptClass client = (AptClass) clients.Current;
					if ((System.Object) (client.getPackage()) != (System.Object) pack)
					{
						numCoupled++;
						// One outside client is enough, and breaking here keeps each class counted
						// at most once.
						break;
					}
				}
			}
			return numCoupled;
		}
	}
}
