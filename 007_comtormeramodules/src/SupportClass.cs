using System;
using System.Collections;
using System.Drawing;
using System.Text;

namespace com.tormera.modules
{
	/// <summary>
	/// Helpers the engine's converted code calls in place of its original runtime library:
	/// collection printing, string tokenizing, rectangle union, random numbers and stack traces.
	/// </summary>
	public class SupportClass
	{
		/// <summary>
		/// One shared generator for the random starts of the layouts.
		/// </summary>
		public static System.Random Random = new System.Random();

		/// <summary>
		/// "[a, b]" for a list, "{k=v, ...}" for a dictionary, "null" for null.
		/// </summary>
		public static string CollectionToString(ICollection c)
		{
			if (c == null)
			{
				return "null";
			}
			StringBuilder s = new StringBuilder();
			IDictionary map = c as IDictionary;
			s.Append(map == null ? "[" : "{");
			bool first = true;
			if (map != null)
			{
				foreach (DictionaryEntry entry in map)
				{
					s.Append(first ? "" : ", ").Append(entry.Key).Append("=").Append(entry.Value);
					first = false;
				}
			}
			else
			{
				foreach (object element in c)
				{
					s.Append(first ? "" : ", ").Append(element == null ? "null" : element.ToString());
					first = false;
				}
			}
			s.Append(map == null ? "]" : "}");
			return s.ToString();
		}

		public static void WriteStackTrace(Exception throwable, System.IO.TextWriter stream)
		{
			stream.Write(throwable.ToString());
			stream.Flush();
		}

		/// <summary>
		/// Splits a string into tokens at any of the delimiter characters; with includeDelims each
		/// delimiter is returned as a token of its own.
		/// </summary>
		public class Tokenizer
		{
			private string mySource;
			private string myDelimiters;
			private bool myIncludeDelims;
			private int myPosition;

			public Tokenizer(string source, string delimiters, bool includeDelims)
			{
				mySource = source;
				myDelimiters = delimiters;
				myIncludeDelims = includeDelims;
			}

			private bool isDelimiter(int position)
			{
				return myDelimiters.IndexOf(mySource[position]) >= 0;
			}

			public bool HasMoreTokens()
			{
				int position = myPosition;
				if (!myIncludeDelims)
				{
					while (position < mySource.Length && isDelimiter(position))
					{
						position++;
					}
				}
				return position < mySource.Length;
			}

			/// <summary>
			/// Throws ArgumentOutOfRangeException when no token is left.
			/// </summary>
			public string NextToken()
			{
				if (!myIncludeDelims)
				{
					while (myPosition < mySource.Length && isDelimiter(myPosition))
					{
						myPosition++;
					}
				}
				if (myPosition >= mySource.Length)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (isDelimiter(myPosition))
				{
					return mySource.Substring(myPosition++, 1);
				}
				int start = myPosition;
				while (myPosition < mySource.Length && !isDelimiter(myPosition))
				{
					myPosition++;
				}
				return mySource.Substring(start, myPosition - start);
			}
		}

		/// <summary>
		/// Grows a rectangle to take in a point or another rectangle.
		/// </summary>
		public class RectangleSupport
		{
			public static void AddXYToRectangle(ref Rectangle rect, int x, int y)
			{
				int left = Math.Min(rect.X, x);
				int top = Math.Min(rect.Y, y);
				int right = Math.Max(rect.Right, x);
				int bottom = Math.Max(rect.Bottom, y);
				rect = Rectangle.FromLTRB(left, top, right, bottom);
			}

			public static void AddPointToRectangle(ref Rectangle rect, Point point)
			{
				AddXYToRectangle(ref rect, point.X, point.Y);
			}

			public static void AddRectangleToRectangle(ref Rectangle rect, Rectangle added)
			{
				rect = Rectangle.Union(rect, added);
			}
		}
	}
}
