using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary> 
	/// <para>CBO - <i>Coupling between Objects</i> computes the number of external classes
	/// referenced in a class. Two classes are coupled if at least one of
	/// them refers to the other.
	/// 
	/// <p> CBO = number of other external classes referenced in a class.
	/// 
	/// <p> Classes without a package, classes of java.lang and System and
	/// classes the class is derived from are not counted.
	/// </para>
	/// </summary>
	public class CBO : ClassMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(CBO.measureCBO(getReferenceCache(), type));
		}
		
		/// <summary> <para>Does the computation of this metric.</para></summary>
		/// <param name="cache">The reference cache to use.</param>
		/// <param name="type">The type to compute it for.</param>
		public static int measureCBO(IReferenceCache cache, AptClass type)
		{
			int count = 0;
			
			// Each coupled class appears once per iteration as given by the cache; duplicates are
			// not filtered here.
			System.Collections.IEnumerator it = cache.getImportCouplings(type);
			while (it.MoveNext())
			{
				AptClass cls = (AptClass) it.Current;
				// Classes without a package are skipped before isLangClass, which would otherwise
				// read a null package.
				if (cls.getPackage() != null && !isLangClass(cls))
				{
					if (!type.isDerivedFrom(cls))
					{
						count++;
					}
				}
			}
			
			return count;
		}
		
		private static bool isLangClass(AptClass cls)
		{
			return cls.getPackage().QualifiedName.Equals("java.lang") || cls.getPackage().QualifiedName.Equals("System");
		}
	}
}
