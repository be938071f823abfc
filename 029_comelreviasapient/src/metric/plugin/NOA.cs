/*
 * Counts a class's fields after filtering by visibility, with inherited fields and constants
 * optionally included. setDescriptor reads the flags: all four visibilities default to on, and
 * ancestors and constants default to off. countAttributes is static and takes every flag as an
 * argument, so it can be called with any fixed set of flags without an instance.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of attributes for a class, including inheritance-wise
	/// or not. 
	/// </summary>
	public class NOA:ClassMetric
	{
		private bool countPublic;
		private bool countProtected;
		private bool countPackage;
		private bool countPrivate;
		private bool countInherited;
		private bool countConstants;
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(countAttributes(type, countPublic, countProtected, countPackage, countPrivate, countInherited, countConstants));
		}
		
		public static int countAttributes(AptClass type, bool countPublic, bool countProtected, bool countPackage, bool countPrivate, bool countInherited, bool countConstants)
		{
			int res = 0;
			// AllFields is used when ancestors are counted, Fields when only the class's own
			// fields are.
			AptVariable[] fields = (countInherited)?type.AllFields:type.Fields;
			for (int i = 0; i < fields.Length; i++)
			{
				AptVariable var = fields[i];
				// A field passes when any one of its visibility flags matches an enabled option.
				if ((var.Public && countPublic) || (var.Protected && countProtected) || (var.Internal && countPackage) || (var.Private && countPrivate))
				{
					// With constants off, both const fields and static final fields are skipped;
					// for example, under the default flags a public static final field adds
					// nothing.
					if (countConstants || (!var.Const && !(var.Final && var.Static)))
					{
						res++;
					}
				}
			}
			return res;
		}
		
		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			countPublic = descriptor.ParameterRegistry.getBooleanValue("Count public", true);
			countProtected = descriptor.ParameterRegistry.getBooleanValue("Count protected", true);
			countPackage = descriptor.ParameterRegistry.getBooleanValue("Count package", true);
			countPrivate = descriptor.ParameterRegistry.getBooleanValue("Count private", true);
			countInherited = descriptor.ParameterRegistry.getBooleanValue("Count ancestors", false);
			countConstants = descriptor.ParameterRegistry.getBooleanValue("Count constants", false);
		}
	}
}
