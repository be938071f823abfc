/*
 * Variant of TRAp where each source ancestor scores 1 if the method uses any of its fields or
 * non-initializer methods, and 0 otherwise. The value is therefore 100 times the average number of
 * such ancestors a method touches. base.measure runs the walk and reaches this RDA through the
 * virtual call.
 */
using System;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptVariable = com.elrevia.sapient.apt.AptVariable;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{
	public class TRAu:TRAp
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			base.measure(type, result);
			if (numMethods > 0)
			{
				result.setValue((int) (100 * sumRDA / numMethods + 0.5));
			}
			else
			{
				result.setValue(0);
			}
		}
		
		protected internal override double RDA(AptMethod method, AptClass ancestor)
		{
			Hashset usedMems = getReferenceCache().getUsedMembers(method);
			AptVariable[] fields = ancestor.Fields;
			for (int i = 0; i < fields.Length; ++i)
			{
				if (usedMems.Contains(fields[i]))
					return 1;
			}
			
			AptMethod[] methods = ancestor.ExecutableFragments;
			for (int i = 0; i < methods.Length; ++i)
			{
				if (methods[i].isInitializer())
					continue;
				if (usedMems.Contains(methods[i]))
					return 1;
			}
			
			return 0;
		}
	}
}
