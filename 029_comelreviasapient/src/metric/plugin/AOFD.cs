using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> AOFD <i> Access of Foreign Data </i> computes the number of distinct
	/// foreign classes whose fields or properties are accessed in the type body.
	/// </summary>
	public class AOFD : ClassMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			Hashset set = new Hashset();
			// Seeding with the type itself keeps its own class out of the count; the result
			// subtracts this one entry.
			set.Add(type); // my trick to compute it really fast!! it will be 1 more that it should be
			
			AptMethod[] methods = type.ExecutableFragments;
			
			for (int i = 0; i < methods.Length; ++i)
				resultForMethods(methods[i], set);
			
			AptVariable[] vars = type.Fields;
			for (int i = 0; i < vars.Length; ++i)
				resultForVars(vars[i], set);
			
			result.setValue(set.Count - 1); // it is one more than should
		}
		
		private void  resultForMethods(AptMethod method, Hashset set)
		{
			AptClass thisType = method.DeclaringClass;
			
			addReferences(thisType, getReferenceCache().getFieldReferences(method).GetEnumerator(), set);
			addReferences(thisType, getReferenceCache().getPropertyReferences(method).GetEnumerator(), set);
		}
		
		private void  resultForVars(AptVariable var, Hashset set)
		{
			AptClass thisType = var.DeclaringClass;
			
			addReferences(thisType, getReferenceCache().getFieldReferences(var).GetEnumerator(), set);
			addReferences(thisType, getReferenceCache().getPropertyReferences(var).GetEnumerator(), set);
		}
		
		private static void  addReferences(AptClass thisType, System.Collections.IEnumerator it, Hashset set)
		{
			while (it.MoveNext())
			{
				AptDeclaration objectDecl = (AptDeclaration) it.Current;
				AptClass objectType = objectDecl.DeclaringClass;
				// Fields of this class or its ancestors are not foreign and are skipped.
				if (objectType != null && !thisType.isDerivedFrom(objectType))
					set.Add(objectType);
			}
		}
	}
}
