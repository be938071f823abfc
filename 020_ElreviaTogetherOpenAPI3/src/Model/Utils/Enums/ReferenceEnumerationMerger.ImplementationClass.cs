/*
 * Public entry point that wraps a list of reference enumerations in one merged enumeration, read
 * in list order.
 */
using System.Collections.Generic;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	public abstract class ReferenceEnumerationMerger
	{
		public static Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration createMerged(List<Elrevia.Together.OpenAPI3.Model.Enums.ReferenceEnumeration> enums)
		{
			return new MergedReferenceEnumeration(enums);
		}
	}
}
