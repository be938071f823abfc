using System.Collections;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> AID - <i> Access of import data</i> computes
	/// the number of distinct fields and properties referenced in a method body
	/// whose declaring class is not a class the method's class is derived from.
	/// </summary>
	public class AID : MethodMetric
	{
		public override void  measure(AptMethod method, IMetricResult result)
		{
			int count = 0;
			
			AptClass thisType = method.DeclaringClass;
			
			if (thisType != null)
			{
				count += countReferences(thisType, getReferenceCache().getFieldReferences(method).GetEnumerator());
				count += countReferences(thisType, getReferenceCache().getPropertyReferences(method).GetEnumerator());
			}			
			result.setValue(count);
		}
		
		private static int countReferences(AptClass thisType, IEnumerator it)
		{
			// A set, so a field read several times in the method counts once.
			Hashset set = new Hashset();
			
			while (it.MoveNext())
			{
				AptObject refer = (AptObject) it.Current;
				AptClass declType = ((AptDeclaration) refer).DeclaringClass;
				
				// Fields of the class itself or of its ancestors are local, not imported, and are
				// skipped.
				if (declType != null && !thisType.isDerivedFrom(declType))
					set.Add(refer);
			}
			
			return set.Count;
		}
	}
}
