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
			Hashset setus = new Hashset();
			// Seeding with the type itself keeps its own class out of the count; the result
			// subtracts this one entry.
			setus.Add(type); // my trick to compute it really fast!! it will be 1 more that it should be
			
			AptMethod[] methods = type.ExecutableFragments;
			
			for (int i = 0; i < methods.Length; ++i)
				resultForMethods(methods[i], setus);
			
			AptVariable[] vars = type.Fields;
			for (int i = 0; i < vars.Length; ++i)
				resultForVars(vars[i], setus);
			
			result.setValue(setus.Count - 1); // it is one more than should
		}
		
		private void  resultForMethods(AptMethod method, Hashset setus)
		{
			AptClass thisType = method.DeclaringClass;
			
			addReferences(thisType, getReferenceCache().getFieldReferences(method).GetEnumerator(), setus);
			addReferences(thisType, getReferenceCache().getPropertyReferences(method).GetEnumerator(), setus);
		}
		
		private void  resultForVars(AptVariable var, Hashset setus)
		{
			AptClass thisType = var.DeclaringClass;
			
			addReferences(thisType, getReferenceCache().getFieldReferences(var).GetEnumerator(), setus);
			addReferences(thisType, getReferenceCache().getPropertyReferences(var).GetEnumerator(), setus);
		}
		
		private static void  addReferences(AptClass thisType, System.Collections.IEnumerator it, Hashset setus)
		{
			while (it.MoveNext())
			{
				AptDeclaration objectDecl = (AptDeclaration) it.Current;
				AptClass objectType = objectDecl.DeclaringClass;
				// Fields of this class or its ancestors are not foreign and are skipped.
				if (objectType != null && !thisType.isDerivedFrom(objectType))
					setus.Add(objectType);
			}
		}
	}
}
