/*
 * Supplies a class's executable fragments to AHF as the members it works on.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class MHF : AHF
	{
		override protected internal AptDeclaration[] getMembers(AptClass type)
		{
			return type.ExecutableFragments;
		}
	}
}
