/*
 * Computes a project-wide ratio of overridden methods to possible overrides. Each class measure
 * adds to two instance counters: one for methods that override a method of a non-interface source
 * class, and one that, for every other non-private method, adds the number of subtypes that could
 * override it. The project measure then reports the ratio and resets both counters for the next
 * run.
 */
using System;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptModel = com.elrevia.sapient.apt.AptModel;
using AptPackage = com.elrevia.sapient.apt.AptPackage;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using ProjectMetric = com.elrevia.sapient.core.metric.ProjectMetric;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{
	public class PF : ProjectMetric
	{
		/// <summary>
		/// Both counters add up over the class measures until the project value is set, so it
		/// depends on every class being measured first.
		/// </summary>
		private int numOverriden;
		private int maxOverriden;
		public override void  measure(AptModel model, IMetricResult result)
		{
            // With no possible overrides the value is 0, which avoids a zero denominator.
            if (maxOverriden > 0)
                result.setValue(numOverriden, maxOverriden);
            else
                result.setValue(0);
            numOverriden = 0;
            maxOverriden = 0;
		}
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			if (type.Interface)
				return ;
			Hashset types = null;
			int numClassChildren = - 1;
			int numPackageChildren = - 1;
			AptMethod[] methods = type.Methods;
			for (int i = 0; i < methods.Length; i++)
			{
				if (methods[i].Private)
					continue;
				if (isOverriden(methods[i]))
				{
					// Static overriding methods are counted in neither counter.
					if (!methods[i].Static)
						numOverriden++;
				}
				else
				{
					// The subtype closure is computed at most once per class, and only when a
					// non-overriding method needs it; -1 marks it as not yet computed.
					if (numClassChildren < 0)
					{
						types = new Hashset();
						Utilat.computeSubtypeClosure(types, type);
						numClassChildren = types.Count;
					}
					// Internal methods add the subtypes in the same package to the maximum;
					// non-internal methods add the size of the subtype closure.
					if (methods[i].Internal)
					{
						// Example: for a closure of 3 classes, 1 of them in this package, each
						// non-internal method adds 3 and each internal method adds 1.
						if (numPackageChildren < 0)
						{
							numPackageChildren = 0;
							AptPackage p = type.getPackage();
							System.Collections.IEnumerator typesIt = types.GetEnumerator();
							while (typesIt.MoveNext())
							{
								AptClass inner = (AptClass) typesIt.Current;
								if ((System.Object) (inner.getPackage()) == (System.Object) p)
									numPackageChildren++;
							}
						}
						maxOverriden += numPackageChildren;
					}
					else
						maxOverriden += numClassChildren;
				}
			}
		}
		
		/// <summary>
		/// A method counts as overriding only if one of the methods it overrides is declared in a
		/// non-interface class that has a compilation unit.
		/// </summary>
		private static bool isOverriden(AptMethod method)
		{
			AptMethod[] overridden = method.getOverridden();
			for (int i = 0; i < overridden.Length; i++)
			{
				AptClass parentClass = overridden[i].DeclaringClass;
                if (parentClass != null && !parentClass.Interface && parentClass.CompilationUnit != null)
					return true;
			}
			return false;
		}
	}
}
