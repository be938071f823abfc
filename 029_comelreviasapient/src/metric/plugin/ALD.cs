using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> ALD <i>Access to Local Data</i> computes the number of distinct
	/// inherited fields (attributes) and simple references used in a method.
	/// </summary>
	public class ALD : MethodMetric
	{
		public override void  measure(AptMethod method, IMetricResult result)
		{
			AptClass clazz = method.DeclaringClass;

            if (clazz == null)
				result.setValue(0);
			else
				result.setValue(computeResult(method));
		}
		
		private int computeResult(AptMethod method)
		{
			Hashset set = new Hashset();
			
			AptClass declType = method.DeclaringClass;
			
			foreach (AptVariable var in getReferenceCache().getFieldReferences(method))
			{
				AptClass varDeclClazz = var.DeclaringClass;
				// Fields count only when declared in this class or an ancestor.
				if (varDeclClazz != null && declType.isDerivedFrom(varDeclClazz))
					set.Add(var);
			}
			
			foreach (AptVariable var in getReferenceCache().getSimpleReferences(method))
			{
				// Simple references are added without the derivation check.
				set.Add(var);
			}
			
			return set.Count;
		}
	}
}
