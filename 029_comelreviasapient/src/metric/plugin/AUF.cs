using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> AUF <i>any use of field</i> computes the external use of the public fields
	/// and methods of a class relative to COC * CIW.
    /// </summary>
	public class AUF : ClassMetricImpl
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			int sum = numUsed(type, type.Fields);
			sum += numUsed(type, type.Methods);
			
			// Divides by COC times CIW, which is 0 when no public members or no external users
			// exist.
			result.setValue(sum, COC.measureCOC(getReferenceCache(), type) * CIW.measureCIW(type));
		}
		
		private int numUsed(AptClass parent, AptDeclaration[] members)
		{
			int cnt = 0;
			
			for (int i = 0; i < members.Length; ++i)
			{
				if (members[i].Public)
				{
					Hashset set = new Hashset();
					
					System.Collections.IEnumerator it = getReferenceCache().getSelfReferencesScope(members[i]);
					while (it.MoveNext())
					{
						AptClass refType = getTopLevelType((AptDeclaration) it.Current);
						// Uses from inside the class or its nested classes are not external.
						if (refType != null && refType != parent)
							set.Add(refType);
					}
					
					cnt += set.Count;
				}
			}
			
			return cnt;
		}
	}
}
