using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> 
	/// <para>CIW - <i>Class interface weight</i> - Returns the number of public methods and fields.</para>
	/// </summary>
	public class CIW : ClassMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureCIW(type));
		}
		
		/// <summary>
		/// Counts only direct members; inner classes and inherited members are excluded.
		/// </summary>
		internal static int measureCIW(AptClass type)
		{
			int cnt = 0;
			
			//inner classes must not be included
			
			AptVariable[] vars = type.Fields;
			for (int i = 0; i < vars.Length; ++i)
				if (vars[i].Public)
				{
					cnt++;
				}
			
			AptMethod[] methods = type.Methods;
			for (int i = 0; i < methods.Length; ++i)
				if (methods[i].Public)
				{
					cnt++;
				}
			
			return cnt;
		}
	}
}
