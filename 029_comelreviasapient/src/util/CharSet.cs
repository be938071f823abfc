/*
 * isSupported returns true for every name, including null or empty ones.
 */
using System;

namespace com.elrevia.sapient.util
{
	public class CharSet
	{
		public CharSet()
		{
		}

		public static bool isSupported(String logCharset)
		{
			return true;
		}
	}
}
