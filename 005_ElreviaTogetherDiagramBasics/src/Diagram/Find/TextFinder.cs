/*
 * Turns the three search modes into .NET regular expressions and tests them against one label.
 * Plain and wildcard patterns are escaped character by character, with wildcard mode first mapping
 * ? to . and * to .*, and whole-word mode wraps the result in \b anchors. Regex mode passes the
 * pattern unchanged and ignores whole-word. Case-insensitivity is the only regex option applied.
 */
using System;
using System.Text.RegularExpressions;

namespace Elrevia.Together.Diagram.Basics.Diagram.Find
{
	class TextFinder
	{
		/// <summary>
		/// Characters that receive a backslash prefix during escaping.
		/// </summary>
		const string REGEX_CHARS = "[\\^$.|?*+()";

		public static bool findPlain(string text, string patternToFind, bool matchCase, bool wholeWords)
		{
			string regexPattern = escapeRegexChars(patternToFind, false);
			if (wholeWords)
			{
				regexPattern = "\\b" + regexPattern + "\\b";
			}

			return Regex.IsMatch(text, regexPattern,
				matchCase ? RegexOptions.None : RegexOptions.IgnoreCase
				);
		}


		public static bool findWildCards(string text, string patternToFind, bool matchCase, bool wholeWords)
		{
			string regexPattern = escapeRegexChars(patternToFind, true);
			if (wholeWords)
			{
				regexPattern = "\\b" + regexPattern + "\\b";
			}

			return Regex.IsMatch(text, regexPattern,
				matchCase ? RegexOptions.None : RegexOptions.IgnoreCase
				);
		}


		public static bool findRegExpr(string text, string patternToFind, bool matchCase, bool wholeWords)
		{
			return Regex.IsMatch(text, patternToFind,
				matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
		}

		private static string escapeRegexChars(string text, bool handleWildcards)
		{
			string result = "";
			for (int i=0; i<text.Length; i++)
			{
				char ch = text[i];

				// Example with wildcards: a*.b? becomes a.*\.b. and plain mode turns the same
				// input into a\*\.b\?
				if (ch == '?' && handleWildcards == true)
					result += '.';
				else if (ch == '*' && handleWildcards == true)
					result += ".*";
				else
				{
					if (REGEX_CHARS.IndexOf(ch) != -1)
						result += '\\';

					result += text[i];
				}
			}

			return result;
		}
	}
}
