using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;
using System.Collections;
using System.Collections.Generic;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{

	/// <summary>
	/// Measures how much a class depends on its subtypes: each non-private member's dependency on
	/// each subtype is summed, then averaged over the non-private members.
	/// </summary>
	public class TRDu : ClassMetric
	{
		public override void measure(AptClass type,IMetricResult result)
		{
			Hashset set = new Hashset();
			Utilat.computeSubtypeClosure(set,type);
			double wrdD = 0.0;
			AptVariable[] vars = type.Fields;
			wrdD += countRDD(vars,set);
			AptMethod[] methods = type.ExecutableFragments;
			wrdD += countRDD(methods,set);
			int nm = numUsableMembers(vars,methods);
			if (nm > 0)
			{
				// Scaled by 100 and rounded half up, e.g. a sum of 1.5 over 4 members gives
				// (int)(37.5 + 0.5) = 38.
				result.setValue((int) (100.0 * wrdD / nm + 0.5));
			}
			else
			{
				// A class with no non-private fields or non-initializer methods scores 0 rather
				// than dividing by zero.
				result.setValue(0);
			}
		}

		/// <summary>
		/// Adds RDD for every member against every subtype in the closure, so the sum can exceed
		/// the member count.
		/// </summary>
		private double countRDD(AptDeclaration[] members,Hashset types)
		{
			double nr = 0.0;
			var members_length = members.Length;
			for (int j = 0;j < members_length;j++)
			{
				IEnumerator it = types.GetEnumerator();
				
				while(it.MoveNext())
				{
					AptClass cl = (AptClass)it.Current;
					if (cl.CompilationUnit == null)
					{ // skip types in the type hierarchy without source code
						continue;
					}
					nr += RDD(members[j],cl);
				}
			}
			return nr;
		}

		/// <summary>
		/// Returns the relative direct dependency (RDD) of a given member
		/// of a given enclosing class.  The value of RDD will be 0.0 if the
		/// member is not referenced by the class, 1.0 if the member is referenced in
		/// one or more bodies.  
		/// </summary>
		protected internal virtual double RDD(AptDeclaration member,AptClass d)
		{
			// Only the subtype's own executable fragments are scanned; initializers never count as
			// a reference.
			AptMethod[] methods = d.ExecutableFragments;
			var methods_length = methods.Length;
			for (int i = 0;i < methods_length;i++)
			{
				if (methods[i].isInitializer())
				{
					continue;
				}
				Hashset refs = base.getReferenceCache().getUsedMembers(methods[i]);
				if (refs.Contains(member))
				{
					return 1.0;
				}
			}
			return 0.0;
		}
		
		/// <summary>
		/// Private members and initializers are left out of the denominator, but countRDD still
		/// sums RDD for them.
		/// </summary>
		private static int numUsableMembers(AptVariable[] fields,AptMethod[] methods)
		{
			int count = 0;
			var fields_length = fields.Length;
			for (int i = 0;i < fields_length;i++)
			{
				if (!fields[i].Private)
				{
					count++;
				}
			}
			var methods_length = methods.Length;
			for (int i = 0;i < methods_length;i++)
			{
				if (!(methods[i].Private || methods[i].isInitializer()))
				{
					count++;
				}
			}
			return count;
		}
	}
}
