using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> 
	/// <para>ChC - <i>Changing Classes</i> - computes the number of classes having methods that can potentially be executed in response to a message received by methods of the class.
	/// </para>
	/// </summary>
	public class ChC : ClassMetricImpl
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			Hashset set = new Hashset();
			// To compensate it being one more later.
			set.Add(type);
			
			AptVariable[] fields = type.Fields;
			for (int i = 0; i < fields.Length; ++i)
			{
				System.Collections.IEnumerator refs = getReferenceCache().getSelfReferencesScope(fields[i]);
				while (refs.MoveNext())
				{
					// Null top-level types are added too, and then counted as one class.
					set.Add(getTopLevelType((AptDeclaration) refs.Current));
				}
			}
			
			AptMethod[] methods = type.ExecutableFragments;
			for (int i = 0; i < methods.Length; ++i)
			{
				System.Collections.IEnumerator refs = getReferenceCache().getSelfReferencesScope(methods[i]);
				while (refs.MoveNext())
				{
					set.Add(getTopLevelType((AptDeclaration) refs.Current));
				}
				
				AptMethod[] overriders = methods[i].getOverriders();
				// Classes holding overriders count as changed by this class's methods.
				if (overriders != null)
					for (int j = 0; j < overriders.Length; ++j)
					{
						set.Add(getTopLevelType(overriders[j]));
					}
			}
			
			result.setValue(set.Count - 1);
		}
	}
}
