/*
 * Scores how much each method of a class uses the members of its source ancestors. measure walks
 * the first-superclass chain for every non-initializer method, adds RDA for each ancestor that has
 * a compilation unit, and reports the rounded average times 100. RDA divides the ancestor's used
 * fields and methods by all of them, weighting abstract methods by kf. TRAu overrides RDA and
 * reads sumRDA and numMethods after base.measure.
 */
using System;
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptVariable = com.elrevia.sapient.apt.AptVariable;
using ClassMetric = com.elrevia.sapient.core.metric.ClassMetric;
using IAnalyzerDescriptor = com.elrevia.sapient.core.IAnalyzerDescriptor;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> TRA - TRAp
	/// A high percent value of TRA indicates a good use of current attributes and
	/// methods. Thus depth inheritance level is an indicator for evaluation of the
	/// descendant's behavior. TRA = 100 is an ideal case.
	/// </summary>
	public class TRAp:ClassMetric
	{
		/// <summary>
		/// Weight of abstract ancestor methods, (100 - Stability factor) / 100, so the default of
		/// 50 gives 0.5; it stays 0 until setDescriptor runs.
		/// </summary>
		private double kf;
		protected internal double sumRDA;
		protected internal int numMethods;
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			// Reset for each class, since these fields outlive a call and TRAu reads them
			// afterwards.
			sumRDA = 0;
			numMethods = 0;
			
			AptMethod[] methods = type.ExecutableFragments;
			for (int i = 0; i < methods.Length; ++i)
			{
				if (methods[i].isInitializer())
					continue;
				numMethods++;
				Hashset ignore = new Hashset();
				AptClass[] parents = type.getSuperClass();
				AptClass ancestor = (parents.Length > 0 ? parents[0] : null);
				while (ancestor != null)
				{
					// The ignore set stops the walk if the superclass chain loops back.
					if (ignore.Contains(ancestor))
						break;
					ignore.Add(ancestor);
					if (ancestor.CompilationUnit != null)
						sumRDA += RDA(methods[i], ancestor);
					
					parents = ancestor.getSuperClass();
					ancestor = (parents.Length > 0 ? parents[0] : null);
				}
			}
			
			if (numMethods > 0)
			{
				// Adding 0.5 before truncation rounds to the nearest integer: sumRDA 1.25 over 2
				// methods gives 62.5, reported as 63.
				result.setValue((int) (100 * sumRDA / numMethods + 0.5));
			}
			else
			{
				result.setValue(0);
			}
		}
		
		protected internal virtual double RDA(AptMethod method, AptClass ancestor)
		{
			double ancestorAttrsMeths = 0;
			double numUsedAncestorAttrsMeths = 0;
			
			Hashset usedMems = getReferenceCache().getUsedMembers(method);
			
			AptVariable[] fields = ancestor.Fields;
			for (int i = 0; i < fields.Length; ++i)
			{
				if (usedMems.Contains(fields[i]))
					numUsedAncestorAttrsMeths++;
				ancestorAttrsMeths++;
			}
			
			AptMethod[] methods = ancestor.ExecutableFragments;
			for (int i = 0; i < methods.Length; ++i)
			{
				if (methods[i].isInitializer())
					continue;
				bool bAbstract = methods[i].Abstract;
				if (usedMems.Contains(methods[i]))
				{
					if (bAbstract)
						numUsedAncestorAttrsMeths += kf;
					else
						numUsedAncestorAttrsMeths++;
				}
				if (bAbstract)
					ancestorAttrsMeths += kf;
				else
					ancestorAttrsMeths++;
			}
			
			// Example with kf 0.5: 2 fields, 1 concrete method and 1 abstract method weigh 3.5;
			// using one field and the abstract method weighs 1.5, so RDA is about 0.43. An
			// ancestor without members gives 0.
			return (ancestorAttrsMeths > 0 ? numUsedAncestorAttrsMeths / ancestorAttrsMeths : 0);
		}
		
        /// <summary>"Stability factor"</summary>
        public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			kf = (100 - descriptor.ParameterRegistry.getIntegerValue("Stability factor", 50))/100.0;
		}
	}
}
