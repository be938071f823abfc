/*
 * Counts a class's methods that override nothing. It only runs when the class has a first
 * superclass that is not flagged Object, and otherwise returns without setting a value.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	
	/// <summary>
	/// Number of Added Methods for a class.
	/// </summary>
	public class NOAM:ClassMetric
	{
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			AptClass[] parents = type.getSuperClass();
			AptClass superClass = (parents.Length > 0)?parents[0]:null;
			if (superClass == null || superClass.Object)
				return ;
			
			int cnt = 0;
			AptMethod[] methods = type.Methods;
			int language = type.Language;
			for (int i = 0; i < methods.Length; i++)
			{
				// Language code 1 decides through the list of overridden methods; every other
				// language uses the Override flag.
				if (language == 1)
				{
					if (methods[i].getOverridden().Length == 0)
					{
						cnt++;
					}
				}
				else
				{
					if (!methods[i].Override)
					{
						cnt++;
					}
				}
			}
			result.setValue(cnt);
		}
	}
}
