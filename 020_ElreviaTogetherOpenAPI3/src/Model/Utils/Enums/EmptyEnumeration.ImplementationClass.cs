/*
 * Supplies shared empty enumerations. Each getter creates its instance on the first call and
 * returns that same instance afterwards. The adapter base starts with an empty list, so
 * hasMoreElements is false and getCount is zero. The property and string variants add a typed next
 * that returns null.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Utils.Enums
{
	public class EmptyEnumeration : EnumerationAdapter
	{
		private static Enumeration ourEnumeration;

		private static PropertyEnumeration ourPropertyEnumeration;

		private static StringEnumeration ourStringEnumeration;

		/// <summary>
		/// Protected so that only subclasses and the static getters create instances.
		/// </summary>
		protected EmptyEnumeration()
		{
		}

		public static Enumeration getEnumeration()
		{
			if (ourEnumeration == null)
			{
				ourEnumeration = new EmptyEnumeration();
			}
			return ourEnumeration;
		}

		public static PropertyEnumeration getPropertyEnumeration()
		{
			if (ourPropertyEnumeration == null)
			{
				ourPropertyEnumeration = new EmptyPropertyEnumeration();
			}
			return ourPropertyEnumeration;
		}

		public static StringEnumeration getStringEnumeration()
		{
			if (ourStringEnumeration == null)
			{
				ourStringEnumeration = new EmptyStringEnumeration();
			}
			return ourStringEnumeration;
		}
	}
}
