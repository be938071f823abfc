using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> COC - <i>Coupling On Concreate Usage</i> computes the 
	/// number of external classes using any public members of a class.
	/// </summary>
	public class COC : ClassMetricImpl
	{
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureCOC(getReferenceCache(), type));
		}
		
		internal static int measureCOC(IReferenceCache cache, AptClass type)
		{
			Hashset set = new Hashset();
			// The trick, to compensate that it is one more than should
			set.Add(type);
			
			addClients(cache, set, type.Fields);
			addClients(cache, set, type.Methods);
			
			return set.Count - 1;
		}
		
		private static void  addClients(IReferenceCache cache, Hashset set, AptDeclaration[] members)
		{
			for (int i = 0; i < members.Length; ++i)
			{
				// Only public members count as concrete usage.
				if (members[i].Public)
				{
					System.Collections.IEnumerator it = cache.getSelfReferencesScope(members[i]);
					while (it.MoveNext())
					{
						AptClass refType = getTopLevelType((AptDeclaration) it.Current);
						if (refType != null)
							set.Add(refType);
					}
				}
			}
		}
	}
}
