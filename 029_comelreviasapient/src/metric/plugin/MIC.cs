/*
 * Counts the top-level classes with sources whose methods are referenced from the measured class's
 * methods and fields. It passes that count together with the number of classes in the top scope
 * minus one; for example, 5 such classes in an 11-class scope give 5 and 10.
 */
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class MIC : ClassMetricImpl
	{
		override public void  measure(AptClass type, IMetricResult result)
		{
			Hashset set = new Hashset();
			AptMethod[] methods = type.ExecutableFragments;
			for (int i = 0; i < methods.Length; i++)
			{
				addType(set, getReferenceCache().getMethodReferences(methods[i]));
			}

			AptVariable[] variables = type.Fields;
			for (int i = 0; i < variables.Length; i++)
			{
				addType(set, getReferenceCache().getMethodReferences(variables[i]));
			}

		    int value = set.Count;
		    int denominator = getTopScope().numClasses() - 1;

		    result.setValue(value, denominator);
		}

        private static void addType(Hashset set, Hashset declSet)
		{
			foreach (AptObject obj in declSet)
			{
				// Non-method references are ignored. Methods of nested classes are attributed to
				// their top-level type, and types without sources are not added.
				if (obj is AptMethod)
				{
					AptClass declClass =
						getTopLevelType(((AptMethod) obj).DeclaringClass);
					if (declClass != null && declClass.hasSources())
					{
						set.Add(declClass);
					}
				}
			}
		}
	}
}
