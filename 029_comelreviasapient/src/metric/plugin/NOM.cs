/*
 * Counts a class's members, either its own or all including ancestors depending on configuration.
 * Constants, constructors and destructors are skipped unless enabled, and the rest pass through
 * the inherited isEligible filter. setDescriptor reads the three options, and all of them default
 * to off.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Members for a class, including the 'own' members and those 
	/// inherited ones, if it's the case. Constructors and constants are counted only if configured.
	/// </summary>
	public class NOM:MemberMetric
	{
		private bool countAncestors;
		private bool countConstructors;
		private bool countConstants;
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			int numMethods;
			if (countAncestors)
			{
				numMethods = measure(type.AllMembers);
			}
			else
			{
				numMethods = measure(type.getMembers());
			}
			result.setValue(numMethods);
		}
		
		private int measure(AptDeclaration[] members)
		{
			int numMethods = 0;
			for (int i = 0; i < members.Length; i++)
			{
				AptDeclaration decl = members[i];
				// && binds tighter than ||, so the test is (static and final) or const; for
				// example, a static final field is skipped while constants are off.
				if ((decl.Static && decl.Final || decl.Const) && !countConstants)
					continue;
				// Destructors follow the same option as constructors.
				if ((decl.Kind == AptObject_Fields.CONSTRUCTOR_DECLARATION || decl.Kind == AptObject_Fields.DESTRUCTOR_DECLARATION) && !countConstructors)
					continue;
				if (isEligible(decl))
				{
					numMethods++;
				}
			}
			return numMethods;
		}
		
		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			countAncestors = descriptor.ParameterRegistry.getBooleanValue("Include ancestors", false);
			countConstructors = descriptor.ParameterRegistry.getBooleanValue("Include constructors", false);
			countConstants = descriptor.ParameterRegistry.getBooleanValue("Include constants", false);
		}
	}
}
