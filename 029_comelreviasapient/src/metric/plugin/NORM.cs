/*
 * Counts the distinct methods, declared in classes the subject does not derive from, that the
 * cache reports among the subject's method and property references.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary>
	/// Number Of Remote Methods = number of methods of non-ancestor classes invoked by the class.
	/// </summary>
	public class NORM:ClassMetric
	{
        public override void measure(AptClass subject, IMetricResult result)
		{
			// The set holds methods, so a remote method referenced many times counts once.
			Hashset set = new Hashset();
			AptMethod[] methods = subject.ExecutableFragments;
			for (int i = 0; i < methods.Length; i++)
			{
				
				Hashset refs = getReferenceCache().getMethodReferences(subject);
                refs.AddRange(getReferenceCache().getPropertyReferences(subject));
                AptObject referenced;
                foreach (var item in refs)
				{
                    referenced = (AptObject)item;
					if (referenced is AptMethod)
					{
						AptMethod m = (AptMethod) referenced;
						// Methods of the class itself or of its ancestors are left out.
						if (!subject.isDerivedFrom(m.DeclaringClass))
						{
							set.Add(m);
						}
					}
				}
			}
			result.setValue(set.Count);
		}
	}
}
