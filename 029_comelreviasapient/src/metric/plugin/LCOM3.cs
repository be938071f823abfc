/*
 * For each field, counts the distinct non-initializer methods the reference cache lists for it and
 * adds that count to value. Fields with at least one such method are counted into denominator, and
 * nonEmptySet gathers every such method. With size methods in nonEmptySet, the result is
 * 100*value/denominator - 100*size over 100 - 100*size. Nothing is set when fewer than two methods
 * touch fields.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class LCOM3 : com.elrevia.sapient.core.metric.ClassMetric
	{
		override public void  measure(AptClass type, IMetricResult  result)
		{
			Hashset set = new Hashset();
			Hashset methodSet = new Hashset();
			Hashset nonEmptySet = new Hashset();
			AptVariable[] fields = type.Fields;
			AptMethod[] methods = type.ExecutableFragments;
            int i=0; 
			for (; i < methods.Length; i++)
                if (!methods[i].isInitializer())
                {
                    methodSet.Add(methods[i]);
                }                
			int value = 0;
            int denominator = 0;
			
			for (i = 0; i < fields.Length; i++)
			{
				bool nonEmpty = false;
				
				IEnumerator e = getReferenceCache().getSelfReferencesDeclaringMethod(fields[i]);
				while (e.MoveNext())
				{
					AptMethod meth = (AptMethod)e.Current;
					if ((meth != null) && methodSet.Contains(meth))
					{
						set.Add(meth);
						nonEmptySet.Add(meth);
						if (!nonEmpty)
						{
							denominator++;
							nonEmpty = true;
						}
					}
				}
				// set is cleared after each field, so a method counts once per field it uses.
				value = value+set.Count;
				set.Clear();
			}
			
			int size = nonEmptySet.Count;
			
			if (size >= 2 && denominator >= 1)
			{                
				// Example: f1 is used by m1 and m2, and f2 by m2. That gives value 3, denominator
				// 2 and size 2, so the result is 150 - 200 = -50 over -100.
				result.setValue((100*value/denominator - 100*size), 100 - 100*size);
			}
			return ;
		}
	}
}
