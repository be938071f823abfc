/*
 * Measures package coupling as the number of unordered pairs of same-package classes linked by an
 * import coupling, divided by all possible pairs n(n-1)/2. Both numbers are passed to the result
 * as numerator and denominator. Pairs are keyed by class name.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary>
	/// Package Coupling - the number of pairs of classes from the package
	/// that are in relation, divided by the number of all possible pairs
	/// of classes from the package
	/// </summary>
	public class PC:PackageMetric
	{
		private class Pair
		{
			private string first;
			private string second;
			
			internal Pair(string theFirst, string theSecond)
			{
				first = theFirst;
				second = theSecond;
			}
			
			/// <summary>
			/// Order is ignored, so (A,B) equals (B,A); the XOR hash is symmetric, so both orders
			/// hash the same and the set keeps one.
			/// </summary>
			public  override bool Equals(System.Object anObject)
			{
				if (this == anObject)
					return true;
				if (anObject is Pair)
					return (first.Equals(((Pair) anObject).first) && second.Equals(((Pair) anObject).second)) || (first.Equals(((Pair) anObject).second) && second.Equals(((Pair) anObject).first));
				return false;
			}
			
			public override int GetHashCode()
			{
				return first.GetHashCode() ^ second.GetHashCode();
			}
		}
		
		public override void  measure(AptPackage pkg, IMetricResult result)
		{
			Hashset pairs = new Hashset();
			AptClass[] classes = pkg.Classes;
			int numberOfAll = classes.Length;
			for (int i = 0; i < numberOfAll; i++)
			{
                var imports = getReferenceCache().getImportCouplings(classes[i]);
                while(imports.MoveNext())
				{
                    AptClass importClass = (AptClass)imports.Current; 
                    // Only couplings that stay inside the package form pairs.
                    if (importClass.getPackage() == pkg)
					{
						pairs.Add(new Pair(classes[i].Name, importClass.Name));
					}
				}
			}
			int numberOfEligible = pairs.Count;
			// For example, 4 classes give 6 possible pairs, and 3 coupled pairs give 3 over 6; a
			// package with 0 or 1 classes gives a denominator of 0.
			int numberOfAllPairs = numberOfAll * (numberOfAll - 1) / 2;
			result.setValue(numberOfEligible, numberOfAllPairs);
		}
	}
}
