using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> AIUR - <i>Average inheritance usage ratio</i> computes the 
	/// average of the inheritance usage ratios of a class over all
	/// its ancestors, the root Object class excluded.
	/// </summary>
	public class AIUR : IUR
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			int refers = 0;
			double member = 0.0;
			AptClass[] parents = type.getSuperClass(); //Get the parents of type.
			AptClass parent = parents.Length > 0?parents[0]:null;
			
			if (parent == null || parent.Object)
			{
				return ; //Don't Calculate java lang Object
			}

            // Remembers visited parents to stop on a cyclic hierarchy instead of looping forever.
            Hashset set = new Hashset();

            set.Add(parent);
			while (!parent.Object)
			{
				//compute the usage ratio for these parents.
				refers++;
				member += getUIR(type, parent);
				parents = parent.getSuperClass();
				parent = parents.Length > 0?parents[0]:null;
				if (parent == null || set.Contains(parent))
					break;
				
                set.Add(parent);
			}
			
			// Averages the per-ancestor percentages, rounding half up; two ancestors at 50 and 100
			// give 75.
			result.setValue(refers > 0?((int) (member / refers + 0.5)):100);
						
		}
	}
}
