/*
 * Base for class metrics that filter members by visibility. setDescriptor reads four Count
 * parameters, each defaulting to true, and isEligible maps a member's modifiers to one of them.
 * Until setDescriptor runs, every flag is false.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public abstract class MemberMetric : com.elrevia.sapient.core.metric.ClassMetric
	{
		protected internal bool countPublic;
		protected internal bool countProtected;
		protected internal bool countPackage;
		protected internal bool countPrivate;
		
		
		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
            base.setDescriptor(descriptor);
            countPublic = descriptor.ParameterRegistry.getBooleanValue("Count public", true);
            countProtected = descriptor.ParameterRegistry.getBooleanValue("Count protected", true);
            countPackage = descriptor.ParameterRegistry.getBooleanValue("Count package", true);
            countPrivate = descriptor.ParameterRegistry.getBooleanValue("Count private", true);
		}
		
		/// <summary>
		/// Public is checked first. Protected internal and plain protected both use countProtected,
		/// internal alone uses countPackage, and members with no access flag also fall to
		/// countPackage.
		/// </summary>
		protected internal bool isEligible(AptDeclaration member)
		{
			if (member.Public)
			{
				return countPublic;
			}
			else if (member.Protected && member.Internal)
			{
				return countProtected;
			}
			else if (member.Protected)
			{
				return countProtected;
			}
			else if (member.Internal)
			{
				return countPackage;
			}
			else if (member.Private)
			{
				return countPrivate;
			}
			else
			{
				return countPackage;
			}
		}
	}
}
