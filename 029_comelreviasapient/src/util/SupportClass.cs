using System;
using System.Collections;

namespace com.elrevia.sapient.util
{
	/// <summary>
	/// Helpers the converted code calls for things the original language had built in: stack pops,
	/// collection equality, unsigned shifts, byte conversions, stack traces, date and number
	/// formatting and a simple stream tokenizer.
	/// </summary>
	public class SupportClass
	{
		/// <summary>
		/// Stacks are ArrayLists whose top is the last element.
		/// </summary>
		public class StackSupport
		{
			public static object Pop(ArrayList stack)
			{
				object top = stack[stack.Count - 1];
				stack.RemoveAt(stack.Count - 1);
				return top;
			}
		}

		/// <summary>
		/// Equality of two collections by content: maps by key and value, lists in order, other
		/// collections (sets) by membership.
		/// </summary>
		public class EqualsSupport
		{
			public static bool Equals(ICollection source, ICollection target)
			{
				if (source == target)
					return true;
				if (source == null || target == null || source.Count != target.Count)
					return false;
				if (source is IDictionary && target is IDictionary)
				{
					IDictionary t = (IDictionary) target;
					foreach (DictionaryEntry e in (IDictionary) source)
					{
						if (!t.Contains(e.Key) || !object.Equals(e.Value, t[e.Key]))
							return false;
					}
					return true;
				}
				if (source is IList && target is IList)
				{
					IList s = (IList) source, t = (IList) target;
					for (int i = 0; i < s.Count; i++)
					{
						if (!object.Equals(s[i], t[i]))
							return false;
					}
					return true;
				}
				Hashtable members = new Hashtable();
				foreach (object o in target)
					members[o] = o;
				foreach (object o in source)
				{
					if (!members.ContainsKey(o))
						return false;
				}
				return true;
			}
		}

		public class ArraySupport
		{
			public static bool Equals(Array array1, Array array2)
			{
				if (array1 == array2)
					return true;
				if (array1 == null || array2 == null || array1.Length != array2.Length)
					return false;
				for (int i = 0; i < array1.Length; i++)
				{
					if (!object.Equals(array1.GetValue(i), array2.GetValue(i)))
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Unsigned right shift.
		/// </summary>
		public static int URShift(int number, int bits)
		{
			return (int) ((uint) number >> bits);
		}

		public static long URShift(long number, int bits)
		{
			return (long) ((ulong) number >> bits);
		}

		public static long URShift(long number, long bits)
		{
			return URShift(number, (int) bits);
		}

		public static byte[] ToByteArray(string sourceString)
		{
			return System.Text.Encoding.UTF8.GetBytes(sourceString);
		}

		public static byte[] ToByteArray(sbyte[] sbyteArray)
		{
			byte[] result = new byte[sbyteArray.Length];
			Buffer.BlockCopy(sbyteArray, 0, result, 0, sbyteArray.Length);
			return result;
		}

		public static sbyte[] ToSByteArray(byte[] byteArray)
		{
			sbyte[] result = new sbyte[byteArray.Length];
			Buffer.BlockCopy(byteArray, 0, result, 0, byteArray.Length);
			return result;
		}

		/// <summary>
		/// Each byte becomes one char of the same code.
		/// </summary>
		public static char[] ToCharArray(sbyte[] sByteArray)
		{
			char[] result = new char[sByteArray.Length];
			for (int i = 0; i < sByteArray.Length; i++)
				result[i] = (char) (byte) sByteArray[i];
			return result;
		}

		public static void WriteStackTrace(Exception throwable, System.IO.TextWriter stream)
		{
			stream.Write(throwable.ToString());
			stream.Flush();
		}

		/// <summary>
		/// Calls the named public instance method if the object has one with that many parameters;
		/// returns its result, or null when there is none.
		/// </summary>
		public static object InvokeMethodAsVirtual(object target, string methodName, object[] args)
		{
			foreach (System.Reflection.MethodInfo m in target.GetType().GetMethods())
			{
				if (m.Name == methodName && !m.IsStatic && m.GetParameters().Length == args.Length)
					return m.Invoke(target, args);
			}
			return null;
		}

		public static bool ContainsKeySupport(System.Collections.Specialized.NameValueCollection collection, string key)
		{
			return collection.Get(key) != null || Array.IndexOf(collection.AllKeys, key) >= 0;
		}

		/// <summary>
		/// Date and time patterns of the culture; a style of -1 leaves that part out. Styles 0 to 3
		/// run from the fullest to the shortest form.
		/// </summary>
		public static System.Globalization.DateTimeFormatInfo GetDateTimeFormatInstance(int dateStyle, int timeStyle, System.Globalization.CultureInfo culture)
		{
			System.Globalization.DateTimeFormatInfo format = (System.Globalization.DateTimeFormatInfo) culture.DateTimeFormat.Clone();
			string datePattern = dateStyle < 0 ? "" : dateStyle < 2 ? format.LongDatePattern : format.ShortDatePattern;
			string timePattern = timeStyle < 0 ? "" : timeStyle < 2 ? format.LongTimePattern : format.ShortTimePattern;
			format.FullDateTimePattern = (datePattern + " " + timePattern).Trim();
			return format;
		}

		public static string FormatDateTime(System.Globalization.DateTimeFormatInfo format, DateTime date)
		{
			return date.ToString(format.FullDateTimePattern, format);
		}

		/// <summary>
		/// Number formatting with digit limits and optional grouping.
		/// </summary>
		public class TextNumberFormat
		{
			private int maxIntDigits = int.MaxValue;
			private int minIntDigits = 1;
			private int maxFractionDigits = 3;
			private int minFractionDigits = 0;
			private bool groupingUsed = true;

			public static TextNumberFormat getTextNumberInstance()
			{
				return new TextNumberFormat();
			}

			public bool GroupingUsed
			{
				get { return groupingUsed; }
				set { groupingUsed = value; }
			}

			public void setMaximumIntegerDigits(int n) { maxIntDigits = n; }
			public void setMinimumIntegerDigits(int n) { minIntDigits = n; }
			public void setMaximumFractionDigits(int n) { maxFractionDigits = n; }
			public void setMinimumFractionDigits(int n) { minFractionDigits = n; }

			/// <summary>
			/// Integer digits above the maximum are dropped from the left.
			/// </summary>
			public string FormatDouble(double number)
			{
				string pattern = (groupingUsed ? "#,##" : "") + new string('0', Math.Max(minIntDigits, 1));
				if (maxFractionDigits > 0)
					pattern += "." + new string('0', minFractionDigits) + new string('#', Math.Max(0, maxFractionDigits - minFractionDigits));
				string text = Math.Abs(number).ToString(pattern, System.Globalization.CultureInfo.InvariantCulture);
				int point = text.IndexOf('.');
				string intPart = point < 0 ? text : text.Substring(0, point);
				if (!groupingUsed && intPart.Length > maxIntDigits)
					text = text.Substring(intPart.Length - maxIntDigits);
				return (number < 0 ? "-" : "") + text;
			}
		}

		/// <summary>
		/// Splits a text into word tokens and ordinary single-char tokens, as the character table
		/// set by ResetSyntax, WordChars and OrdinaryChar says.
		/// </summary>
		public class StreamTokenizerSupport
		{
			public const int TT_EOF = -1;
			public const int TT_WORD = -3;

			private const byte ORDINARY = 0;
			private const byte WORD = 1;

			private System.IO.TextReader reader;
			private byte[] charTypes = new byte[256];
			private int peeked = -2;

			public string sval;
			public int ttype;

			public StreamTokenizerSupport(System.IO.TextReader reader)
			{
				this.reader = reader;
			}

			public void ResetSyntax()
			{
				for (int i = 0; i < charTypes.Length; i++)
					charTypes[i] = ORDINARY;
			}

			public void WordChars(int low, int high)
			{
				for (int i = Math.Max(low, 0); i <= high && i < charTypes.Length; i++)
					charTypes[i] = WORD;
			}

			public void OrdinaryChar(int ch)
			{
				if (ch >= 0 && ch < charTypes.Length)
					charTypes[ch] = ORDINARY;
			}

			private int read()
			{
				if (peeked != -2)
				{
					int c = peeked;
					peeked = -2;
					return c;
				}
				return reader.Read();
			}

			/// <summary>
			/// Chars above 255 count as word chars.
			/// </summary>
			private bool isWord(int c)
			{
				return c >= charTypes.Length || charTypes[c] == WORD;
			}

			public int NextToken()
			{
				sval = null;
				int c = read();
				if (c < 0)
					return ttype = TT_EOF;
				if (!isWord(c))
					return ttype = c;
				System.Text.StringBuilder word = new System.Text.StringBuilder();
				while (c >= 0 && isWord(c))
				{
					word.Append((char) c);
					c = read();
				}
				peeked = c;
				sval = word.ToString();
				return ttype = TT_WORD;
			}
		}
	}
}
