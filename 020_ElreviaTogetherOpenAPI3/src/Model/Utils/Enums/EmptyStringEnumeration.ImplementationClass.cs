/*
 * Empty string enumeration; next always returns null.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	internal class EmptyStringEnumeration : EmptyEnumeration, StringEnumeration, Enumeration
	{
		public string next()
		{
			return null;
		}
	}
}
