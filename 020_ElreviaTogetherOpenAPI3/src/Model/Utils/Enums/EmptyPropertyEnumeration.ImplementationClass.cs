/*
 * Empty property enumeration whose typed next always returns null.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	internal class EmptyPropertyEnumeration : EmptyEnumeration, PropertyEnumeration, Enumeration
	{
		public Property next()
		{
			return null;
		}
	}
}
