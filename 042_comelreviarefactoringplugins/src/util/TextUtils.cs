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

		private static bool isNameChar(char c)
		{
			return Char.IsLetterOrDigit(c) || c == '_' || c == '.';
		}
	}
}
