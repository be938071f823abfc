/*
 * Counts methods that both have overridden targets and carry the Override flag. A class with no
 * first superclass gets no value; unlike NOAM, a superclass flagged Object is not excluded.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Overridden Methods for a class.
	/// </summary>
	public class NOOM:ClassMetric
	{
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			AptClass[] csuper = type.getSuperClass();
			AptClass superClass = (csuper.Length > 0)?csuper[0]:null;
			if (superClass == null)
				return ;
			
			int cnt = 0;
			AptMethod[] methods = type.Methods;
			for (int i = 0; i < methods.Length; i++)
			{
				if (methods[i].getOverridden().Length > 0 && methods[i].Override)
				{
					cnt++;
				}
			}
			result.setValue(cnt);
		}
	}
}
