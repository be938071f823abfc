using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// The field check runs first, so a class with no fields gets no value even if it has methods.
	/// </summary>
	public class LCOM2 : com.elrevia.sapient.core.metric.ClassMetric
	{
		override public void  measure(AptClass type, IMetricResult  result)
		{
			// from CHIDAMBER & KEMERER PAPER - A Metrics Suite for Object Oriented Design
			//
			// LCOM2 : percentage of methods accesing a field averages over all fields.
			//
			// number of unaccessed fields   =  SUM (numberOfMethods - numberOfMethodsAccesingAField)
			//                                  all fields
			// percentage computed :
			// number of unaccessed fields * 100 / (numberOfFields*Number Methods)
			
			AptMethod[] methods = type.ExecutableFragments;
			AptVariable[] fields = type.Fields;
			if (fields.Length == 0)
			{
				// as in McCabe team LCOM metric, we consider only classes with fields
				return ;
			}
			
			long numUnaccessFields = 0;
            int numNotInitializer = 0;
			for (int i = 0; i < methods.Length; i++)
			{
                // Initializers are left out of both the scan and the method count.
                if (methods[i].isInitializer())
                    continue;
                numNotInitializer++;
				for (int j = 0; j < fields.Length; j++)
				{
					if (!isFieldUsed(fields[j], methods[i]))
					{
						numUnaccessFields++;
					}
				}
			}
			
            if (numNotInitializer > 0)
            {
                // Adds 0.5 and truncates to round: 7 unaccessed out of 3 fields and 4 methods is
                // 58.33, reported as 58.
                result.setValue((int)(100.0*numUnaccessFields/(fields.Length*numNotInitializer)+0.5));
            }
		}
		
		private bool isFieldUsed(AptVariable field, AptMethod method)
		{
			if (getReferenceCache().getSimpleReferences(method).Contains(field))
			{
				return true;
			}
			
			if (getReferenceCache().getFieldReferences(method).Contains(field))
			{
				return true;
			}
			
			return false;
		}
	}
}
