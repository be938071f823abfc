using System;

namespace com.elrevia.refactoring.plugins.util
{
	/// <summary>
	/// Text helpers of the changers and language helpers.
	/// </summary>
	public class TextUtils
	{
		/// <summary>
		/// The line break put into generated source.
		/// </summary>
		public static readonly string NL = Environment.NewLine;

		/// <summary>
		/// Whether text holds name; with wholeName the match may not be part of a longer
		/// identifier or qualified name. Delphi names are compared without case.
		/// </summary>
		public static bool containsName(string text, string name, bool wholeName, string language)
		{
			StringComparison cmp = "delphi".Equals(language) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			int from = 0;
			while (true)
			{
				int at = text.IndexOf(name, from, cmp);
				if (at < 0)
					return false;
				int end = at + name.Length;
				if (!wholeName || ((at == 0 || !isNameChar(text[at - 1])) && (end == text.Length || !isNameChar(text[end]))))
					return true;
				from = at + 1;
			}
		}

		/// <summary>
		/// text without its comments (Delphi: //, { } and (* *), compiler directives {$ } kept;
		/// others: // and /* */); string literals are kept as they are. With trim the result is
		/// trimmed.
		/// </summary>
		public static string stripComments(string text, bool trim, string language)
		{
			bool delphi = "delphi".Equals(language);
			char quote = delphi ? '\'' : '"';
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				char c = text[i];
				string rest = text.Substring(i);
				if (c == quote)
				{
					int end = text.IndexOf(quote, i + 1);
					end = end < 0 ? text.Length : end + 1;
					result.Append(text, i, end - i);
					i = end;
				}
				else if (rest.StartsWith("//"))
				{
					int end = text.IndexOf('\n', i);
					i = end < 0 ? text.Length : end;
				}
				else if (delphi && c == '{' && !rest.StartsWith("{$"))
				{
					int end = text.IndexOf('}', i);
					i = end < 0 ? text.Length : end + 1;
				}
				else if (delphi && rest.StartsWith("(*"))
				{
					int end = text.IndexOf("*)", i + 2);
					i = end < 0 ? text.Length : end + 2;
				}
				else if (!delphi && rest.StartsWith("/*"))
				{
					int end = text.IndexOf("*/", i + 2);
					i = end < 0 ? text.Length : end + 2;
				}
				else
				{
					result.Append(c);
					i++;
				}
			}
			return trim ? result.ToString().Trim() : result.ToString();
		}

		/// <summary>
		/// text without its compiler directives: Delphi's {$ } and lines that begin with #. With
		/// trim the result is trimmed.
		/// </summary>
		public static string stripDirectives(string text, bool trim)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			int i = 0;
			while (i < text.Length)
			{
				if (string.CompareOrdinal(text, i, "{$", 0, 2) == 0)
				{
					int end = text.IndexOf('}', i);
					i = end < 0 ? text.Length : end + 1;
				}
				else if (text[i] == '#' && text.Substring(0, i).TrimEnd(' ', '\t').EndsWith("\n") || text[i] == '#' && text.Substring(0, i).Trim().Length == 0)
				{
					int end = text.IndexOf('\n', i);
					i = end < 0 ? text.Length : end;
				}
				else
				{
					result.Append(text[i]);
					i++;
				}
			}
			return trim ? result.ToString().Trim() : result.ToString();
		}

		private static bool isNameChar(char c)
		{
			return Char.IsLetterOrDigit(c) || c == '_' || c == '.';
		}
	}
}
