// Stand-in for the host IDE's Elrevia.Studio.Delphi.SciHelper: checks and parses fragments of Delphi
// text (names, types, attributes, parameter lists, generic parameters) with the parser stand-in.
using System;
using System.Collections;
using Elrevia.Delphi;
using Elrevia.Delphi.Parser.Internals;

namespace Elrevia.Studio.Delphi
{
	public static class SciHelper
	{
		[System.Serializable]
		class Errors : IMessageReporter
		{
			public int Count;

			public void Error(string errorMessage, int fileMarker, int start, int end)
			{
				Count++;
			}
		}

		delegate Node Fragment();

		/// <summary>Parses text with fragment; null on any error.</summary>
		static Node Parse(string text, Fragment fragment)
		{
			if (text == null || text.Length == 0)
				return null;
			Errors errors = new Errors();
			Node result;
			try
			{
				Scanner.PushState(new StringPieces(String.Empty, text), errors, null, null, new Hashtable());
				Scanner.Next();
				result = fragment();
			}
			catch (Exception)
			{
				result = null;
			}
			finally
			{
				Scanner.PopState();
			}
			if (result == null || result.kind == Node.Kind.Error || errors.Count > 0)
				return null;
			return result;
		}

		public static bool IsValidId(string name)
		{
			if (name == null || name.Length == 0 || name.Length < name.Trim().Length)
				return false;
			return Parse(name, delegate
			{
				if (Scanner.CurrentToken != Scanner.TK_ID)
					return null;
				Unresolved id = new Unresolved(Scanner.CurrentTokenStr);
				Scanner.Next();
				return Scanner.CurrentToken == Scanner.TK_EOF ? id : null;
			}) != null;
		}

		public static bool IsValidTypeText(string text)
		{
			return Parse(text, delegate { return Parser.Parse(ParseLevel.Type); }) != null;
		}

		public static bool IsValidAttributesText(string text)
		{
			return Parse(text, delegate { return Parser.Parse(ParseLevel.Attributes); }) != null;
		}

		public static NodeList ParseParameterListText(string text)
		{
			return Parse(text, delegate { return Parser.Parse(ParseLevel.FormalParameters); }) as NodeList;
		}

		public static TypeParamsNodeList ParseTemplateParameterListText(string text)
		{
			return Parse(text, delegate { return Parser.ParseTemplateParameters(); }) as TypeParamsNodeList;
		}
	}
}
