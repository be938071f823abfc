/*
 * Collects into a set the methods outside a class that reference its fields or executable
 * fragments, plus every overrider of those fragments, and reports how many distinct methods there
 * are.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary> 
	/// <para>CM - <i>Changing Methods</i> - computes the number of other class methods that have potentially been responed to by any method of the class.
	/// </para>
	/// </summary>
	public class CM : ClassMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(changingMethods(type, getReferenceCache()).Count);
		}
		
		public static Hashset changingMethods(AptClass type, IReferenceCache cache)
		{
			Hashset set = new Hashset();
			
			AptVariable[] fields = type.Fields;
			for (int i = 0; i < fields.Length; ++i)
			{
				addMethod(cache.getSelfReferencesDeclaringMethod(fields[i]), type, set);
			}
			
			AptMethod[] methods = type.ExecutableFragments;
			for (int i = 0; i < methods.Length; ++i)
			{
				addMethod(cache.getSelfReferencesDeclaringMethod(methods[i]), type, set);
				
				// Overriders go into the set as found, without the check that addMethod applies.
				AptMethod[] overriders = methods[i].getOverriders();
				if (overriders != null)
					for (int j = 0; j < overriders.Length; ++j)
					{
						set.Add(overriders[j]);
					}
			}
			
			return set;
		}
		
		private static void  addMethod(System.Collections.IEnumerator refs, AptClass type, Hashset set)
		{
			while (refs.MoveNext())
			{
				AptMethod reference = (AptMethod) refs.Current;
				
				// Null entries and methods declared in the measured class itself are skipped, and
				// the set keeps a method that is found twice from counting twice.
				if (reference != null && reference.DeclaringClass != type)
					set.Add(reference);
			}
		}
	}
}
