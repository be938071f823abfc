/*
 * For a method, counts the distinct classes, other than its own class and its ancestors, whose
 * fields it references or whose getter methods it calls. A method with no declaring class gives 0.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Interface Couplings for a method.
	/// </summary>
	public class NIC:MethodMetric
	{
       
        public override void measure(AptMethod method, IMetricResult result)
		{
			result.setValue(computeResult(method));
		}
		
		private int computeResult(AptMethod method)
		{
			AptClass cls = method.DeclaringClass;
			if (cls == null)
				return 0;

            Hashset classes = new Hashset();
            // The own class is placed in the set and removed again by the final -1; for example,
            // the own class plus two foreign classes gives 3 - 1 = 2.
            classes.Add(cls);
            
            var vars = getReferenceCache().getFieldReferences(method).GetEnumerator();
            AptVariable var;
            while (vars.MoveNext())
            {
                var = (AptVariable)vars.Current;
                if (!cls.isDerivedFrom(var.DeclaringClass))
                    classes.Add(var.DeclaringClass);
            }

			Hashset mrefs = getReferenceCache().getMethodReferences(method);
			AptObject referenced;
			foreach (var item in mrefs)
			{
                referenced = ((AptObject)item);
				if (referenced is AptMethod)
				{
					AptMethod m = (AptMethod) referenced;
					// Among method references only getters count; other calls add nothing.
					if (m.Getter && !cls.isDerivedFrom(m.DeclaringClass))
					{
						classes.Add(m.DeclaringClass);
					}
				}
			}
			
			return classes.Count - 1;
		}
	}
}
