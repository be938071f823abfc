/*
 * Merged enumeration fixed to Reference items so that it satisfies ReferenceEnumeration; next
 * returns the base class's typed result.
 */
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	internal class MergedReferenceEnumeration : MergedEnumeration<Reference, ReferenceEnumeration>, ReferenceEnumeration, Enumeration
	{
		public MergedReferenceEnumeration(List<ReferenceEnumeration> enums)
			: base(enums)
		{
		}

		public override Reference next()
		{
			return base.next();
		}
	}
}
