using System;

namespace Elrevia.Together.InternalAPI.Util
{
	/// <summary>
	/// Converts A-number to A-word and vice versa.
	/// </summary>
	internal class AbcConverter
	{
		public const string DATUM_AZ = "abcdefghijklmnopqrstuvwxyz";
		public const string DATUM_ABC = "abc";
		private readonly string datum;
		private readonly int len;

		/// <summary>
		/// Creates char-to-number converter with the given datum.
		/// </summary>
		/// <param name="datum">String with all characters used as a digits in the interested number system.</param>
		public AbcConverter(string datum)
		{
			this.datum = datum;
			len = datum.Length;
		}

		/// <summary>
		/// Converts number to A-number (A-word).
		/// Conversion is performed using datum that is passed into constructor.
		/// With the "abc" datum digits 0,1,... after convertion will be a,b,c,aa,ab,ac,...
		/// </summary>
		/// <param name="x">Number to be converted.</param>
		/// <returns>Converted number in a specific number system.</returns>
		public string ConvertToAbc (int x)
		{			
			int numOfDigits = 0;
			int s = 0;
			int mod = 1;
			// Counts digits by adding up the numbers of words of each length. With "abc", lengths
			// 1 and 2 give 3+9=12 words, so x=5 has 2 digits.
			while (x >= s)
			{
				++numOfDigits;
				mod = mod * len;
				s = s + mod;
			}
			
			// Gives the position within words of that length. For x=5: 5-3=2, which is "ac".
			int val = x - (s - mod);
			char[] result = new char[numOfDigits];
			while (--numOfDigits > 0)
			{
				mod = mod / len;
				int div = val / mod;
				val = val % mod;
				// Digits are written from the left, most significant first.
				result[result.Length - numOfDigits - 1] = datum[div];				
			}
			// The last digit is the remainder. Its % len does not change the value, because val is
			// already below len.
			result[result.Length - 1] = datum[val % len];
			return new string(result);
		}

		/// <summary>
		/// Converts A-number to number.
		/// Conversion is performed using datum that is passed into constructor.
		/// With the "abc" datum digits a,b,c,aa,ab,ac,... after convertion will be 0,1,...
		/// </summary>
		/// <param name="abc">Number to be converted.</param>
		/// <returns>Converted number in a standart number system.</returns>
		public int ConvertFromAbc (string abc)
		{
			int mod = 1;
			int len = abc.Length;
			int val = 0;
			int s = 0;
			for (int i = 0; i < len; i++)
			{
				// Reads digits from the right. A character not in the datum gives IndexOf -1 and a
				// wrong result.
				val = val + datum.IndexOf(abc[len - i - 1]) * mod;
				mod = mod * this.len;
				s = s + mod;
			}
			// Adds back the count of all shorter words. "ac" gives 2+3=5.
			val = val + s - mod;
			return val;
		}
	}		
}
