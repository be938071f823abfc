using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Elrevia.Together.DesignPatterns.Core.Templet.Compiler
{
	public static class StringUtil
	{
		/// <summary>
		/// Parse the specified text using a parsing template.
		/// </summary>
		/// <param name="sample">
		/// The sample text used for parsing. It contains a list of digits
		/// representing indexes in the returned array and delimiters.
		/// Ex. 0'['1']' is a sample that will return an array containing 2
		/// elements obtained by splitting the text by "[" and "]" delimiters. 
		/// </param>
		/// <param name="text">
		/// The text to be parsed.
		/// </param>
		/// <returns>
		/// <code>null</code> if the text has a format that doesn't match
		/// the one specified in the given sample or an array containing
		/// the substrings of the parsed text.
		/// </returns>
		public static ArrayList parseSample(string sample, string text)
		{
			ArrayList result = new ArrayList();
			if (text == null || text.Length == 0)
			{
				return result;
			}

			// Each digit 0 to 9 in the sample marks a captured field, searched in ascending order;
			// a missing digit ends parsing.
			int nStart = 0;
			for (int i=0; i<10; i++)
			{
				string sChar = i + "";
				int nIndex = sample.IndexOf(sChar);
				if (nIndex < 0)
				{
					break;
				}
				// The literal text between the previous field and this digit must prefix the
				// remaining text, otherwise the sample does not match.
				string sSub = sample.Substring(nStart, nIndex-nStart);
				nStart = nIndex + 1;
				if (!text.StartsWith(sSub))
				{
					return null;
				}
				text = text.Substring(sSub.Length);
				// The single character after the digit is used as the terminator of the field;
				// with nothing after the digit, the field takes the rest of the text. For example,
				// sample a0]1 on text aX]Y yields X, then ]Y.
				if (sample.Length >= nStart + 1)
				{
					nIndex = text.IndexOf(sample.Substring(nStart, 1));
					// A terminator at index 0 would give an empty field, so it is treated as a
					// mismatch just like a missing terminator.
					if (nIndex <= 0)
					{
						return null;
					}
				}
				else
				{
					nIndex = text.Length;
				}
				string sValue = text.Substring(0, nIndex);
				text = text.Substring(nIndex);
				result.Add(sValue);
			}

			return result;
		}

		/// <summary>
		/// Replaces all occurrences of type names in the given text with the given map.
		/// </summary>
		/// <param name="text">
		/// Text to be changed.
		/// </param>
		/// <param name="table">
		/// The replace table containing all pairs of occurrences and macros to replace them.
		/// </param>
		/// <returns>
		/// The changed text or the original one if no changes were made.
		/// </returns>
		public static string replaceTypeReference(string text, ArrayList table)
		{
			if (text == null || text.Length == 0)
			{
				return text;
			}

			// The entries are applied in list order, so a later entry sees the text already
			// changed by earlier ones.
			IEnumerator enumTable = table.GetEnumerator();
			while (enumTable.MoveNext())
			{
				DictionaryEntry  entry = (DictionaryEntry) enumTable.Current;
				string sOldString = entry.Key as string;
				string sNewString = entry.Value as string;
				text = replaceTypeReference(text, sOldString, sNewString);
			}

			return text;
		}

		/// <summary>
		/// Replaces all occurrences of type names in the given text with the given macro.
		/// </summary>
		/// <param name="text">
		/// Original text.
		/// </param>
		/// <param name="reference">
		/// Occurrence of a type name to be replaced.
		/// </param>
		/// <param name="macro">
		/// Macro replacing all occurrences.
		/// </param>
		/// <returns>
		/// The changed text or the original one if no changes were made.
		/// </returns>
		private static string replaceTypeReference(
			string text,
			string reference,
			string macro
		)
		{
			if (text == null || text.Length == 0)
			{
				return text;
			}

			StringBuilder sbResult = null;
			int nStart = 0;
			while (nStart < text.Length)
			{
				int iIndexOf = text.IndexOf(reference, nStart);
				if(0 > iIndexOf)
				{
					//se deschide string + copiaza restul daca e nevoie
					if (nStart == 0)
					{
						return text;
					}
					else
					{
						sbResult.Append(text.Substring(nStart));
						break;
					}
				}
				if (sbResult == null)
				{
					sbResult = new StringBuilder();
				}

				// The start and end of the text count as whitespace, so references at either edge
				// can still match.
				char cBefore = iIndexOf == 0 ? ' ' : text[iIndexOf-1];
				char cAfter = iIndexOf + reference.Length == text.Length ? ' ' : text[iIndexOf+reference.Length];
				if (isTypeReference(cBefore, cAfter))
				{
					sbResult.Append(text.Substring(nStart, iIndexOf-nStart));
					sbResult.Append(macro);
				}
				else
				{
					// Occurrences embedded in a longer identifier are copied unchanged.
					sbResult.Append(text.Substring(nStart, iIndexOf-nStart+reference.Length));
				}
				nStart = iIndexOf + reference.Length;
			}

			if (sbResult == null)
			{
				return "";
			}

			return sbResult.ToString();
		}

		/// <summary>
		/// Informs if a char could delimitate a type name.
		/// </summary>
		/// <param name="charBefore">
		/// The character immediately before the type name.
		/// </param>
		/// <param name="charAfter">
		/// The character immediately after the type name.
		/// </param>
		/// <returns>
		/// <code>true</code> if the character could delimitate a type name,
		/// <code>false</code> otherwise.
		/// </returns>
		private static bool isTypeReference(
			char charBefore,
			char charAfter
		)
		{
			// A match is replaced only when both neighbours are delimiters; the allowed sets
			// differ, for example ',' and '}' are accepted only before the name, and '[' only
			// after it.
			if (Char.IsWhiteSpace(charBefore) ||
				charBefore == ',' ||
				charBefore == ';' ||
				charBefore == ':' ||
				charBefore == '?' ||
				charBefore == '.' ||
				charBefore == '=' ||
				charBefore == '>' ||
				charBefore == '<' ||
				charBefore == '+' ||
				charBefore == '-' ||
				charBefore == '*' ||
				charBefore == '/' ||
				charBefore == '|' ||
				charBefore == '&' ||
				charBefore == '(' ||
				charBefore == ')' ||
				charBefore == '{' ||
				charBefore == '}')
			{
				if (Char.IsWhiteSpace(charAfter) 
					|| charAfter == '.' 
					|| charAfter == ';' 
					|| charAfter == ':' 
					|| charAfter == '?' 
					|| charAfter == '=' 
					|| charAfter == '>' 
					|| charAfter == '<' 
					|| charAfter == '+' 
					|| charAfter == '-' 
					|| charAfter == '*' 
					|| charAfter == '/' 
					|| charAfter == '|' 
					|| charAfter == '&' 
					|| charAfter == '{' 
					|| charAfter == '[' 
					|| charAfter == '(' 
					|| charAfter == ')')
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces a macro with a string in the given text.
		/// </summary>
		/// <param name="text">
		/// Original text.
		/// </param>
		/// <param name="macro">
		/// Macro to be replaced.
		/// </param>
		/// <param name="value">
		/// String replacing the macro.
		/// </param>
		/// <returns>
		/// The changed text or the original one if no changes were made.
		/// </returns>
		public static string ReplaceMacro(
			string text,
			string macro,
			string value
		)
		{
			if (text == null || text.Length == 0)
			{
				return text;
			}

			if (macro == null)
			{
				throw new ArgumentNullException("macro");
			}
			else if (macro.Length == 0)
			{
				throw new ArgumentException("Macro must be a non-empty string.", "macro");
			}

			// Lets try to replace using a Case-insensitive search only if it is makes sense
			if (!macro.Equals(macro.ToLower()))
			{
				text = Replace(text, macro.ToLower(), value == null ? null : value.ToLower(), true);
				if (text == null)
				{
					return null;
				}
			}

			if (!macro.Equals(macro.ToUpper()))
			{
				text = Replace(text, macro.ToUpper(), value == null ? null : value.ToUpper(), true);
				if (text == null)
				{
					return null;
				}
			}

			text = Replace(text, macro, value, false);
			if (text == null)
			{
				return null;
			}

			// 1. special cases for custom macros definition
			if (macro[0] == '%' || macro[0] == '$')
			{
				// This is skipped for null or empty values, which would break Substring(0,1).
				if (!String.IsNullOrEmpty(value))
				{
					if (text.IndexOf(macro.Substring(0, 1) + "^")>=0)
					{
						string sSource = macro.Substring(0,1) + "^" + macro.Substring(1);
						string sReplacer = value.Substring(0,1).ToUpper() + value.Substring(1);
						text = Replace(text, sSource, sReplacer, false);
					}
					if (text.IndexOf(macro.Substring(0, 1) + "~")>=0)
					{
						string sSource = macro.Substring(0,1) + "~" + macro.Substring(1);
						string sReplacer = value.Substring(0,1).ToLower() + value.Substring(1);
						text = Replace(text, sSource, sReplacer, false);
					}
					if (text.IndexOf(macro.Substring(0, 1) + ".") >= 0)
					{
						string sReplacer = value;
						string sSource = macro.Substring(0, 1) + "." + macro.Substring(1);
						// A value that starts with a dot is used unchanged.
						if (value.IndexOf('.') > 0)
						{
							sReplacer = value.Substring(value.LastIndexOf('.') + 1);
						}
						text = Replace(text, sSource, sReplacer, false);
					}
				}
			}

			return text;
		}

		public static string Replace(
			string text,
			string oldS,
			string newS,
			bool caseSensitive
		)
		{
			if (String.IsNullOrEmpty(text))
			{
				return text;
			}
			if (String.IsNullOrEmpty(oldS))
			{
				throw new ArgumentNullException("oldS");
			}

			// A case-insensitive search uses lowered copies only to find positions, so the
			// original casing of unmatched text is preserved. Lowering can change string length
			// for some characters, which would shift these positions.
			string sSearchText = caseSensitive ? text : text.ToLower();
			string sSearchTerm = caseSensitive ? oldS : oldS.ToLower();

			System.Text.StringBuilder sbResult = null;

			int nStart = 0;
			while (nStart < text.Length)
			{
				int iIndexOf = sSearchText.IndexOf(sSearchTerm, nStart);
				if(0 > iIndexOf)
				{
					//se deschide string + copiaza restul daca e nevoie
					if (nStart == 0)
					{
						return text;
					}
					else
					{
						sbResult.Append(text.Substring(nStart));
						break;
					}
				}
				// A null replacement returns null only when a match exists; text with no match is
				// returned unchanged.
				if (newS == null)
				{
					return null;
				}
				if (sbResult == null)
				{
					sbResult = new StringBuilder();
				}
				sbResult.Append(text.Substring(nStart, iIndexOf - nStart));
				sbResult.Append(newS);
				nStart = iIndexOf + oldS.Length;
			}

			if (sbResult == null)
			{
				return "";
			}

			return sbResult.ToString();
		}

		/// <summary>
		/// Returns a list of all user defined macros (without <m> and duplicates) found in the given pieces of text.
		/// </summary>
		/// <param name="text">
		/// Given pieces of text.
		/// </param>
		/// <returns>
		/// The list of all user defined macros (without <m> and duplicates) found in the given pieces of text.
		/// </returns>
		public static List<string> GetAllUserDefinedMacros(
			string text
		)
		{
			List<string> list = new List<string>();
			if (text == null || text.Length == 0)
			{
				return list;
			}

			// A macro is $...$ with no space inside; the first $ that is followed by a space is
			// dropped and the search restarts. The ^, ~ and . modifiers are normalised so that
			// $^x$ and $x$ count once.
			int nBegIndex = text.IndexOf('$',0);
			if (nBegIndex == -1)
			{
				return list;
			}
			int nEndIndex = text.Length;
			int nCurrIndex = nBegIndex + 1;
			int nPrevIndex = nCurrIndex;
	
			bool bNextMacro = true;

			while (nCurrIndex < nEndIndex)
			{
				// check if a new macro has been found 
				if (bNextMacro)
				{
					int c = text[nCurrIndex];
					if (c == '$')
					{
						// the macro has being found, check its validity
						string sMacro = text.Substring(nBegIndex, nCurrIndex - nBegIndex + 1);

						if (sMacro.StartsWith("$" + "^") ||
						    sMacro.StartsWith("$" + "~") ||
						    sMacro.StartsWith("$" + "."))
						{
							sMacro = "$" + sMacro.Substring(2);
						}

						if (! list.Contains(sMacro))
						{
							list.Add(sMacro);
						}
						// Go to next macro
						nBegIndex = nCurrIndex + 1;
						nPrevIndex = nBegIndex;
						nCurrIndex = nBegIndex + 1;
						bNextMacro = false;
					}
					else if (c == ' ')
					{
						// space found, the macro is not valid
						// try searching for another one
						nBegIndex = text.IndexOf('$', nPrevIndex);
						if (nBegIndex == -1)
						{
							break;
						}
						nCurrIndex = nBegIndex + 1;
						nPrevIndex = nCurrIndex;
						bNextMacro = true;
					}
					else
					{
						// otherwise continue searching
						nCurrIndex++;
					}
				}
				else
				{
					// begining another macro search
					nBegIndex = text.IndexOf('$', nPrevIndex);
					if (nBegIndex == -1)
					{
						break;
					}

					nCurrIndex = nBegIndex + 1;
					nPrevIndex = nCurrIndex;
					bNextMacro = true;
				}
			}

			return list;
		}
	}
}
