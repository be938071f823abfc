using System;
using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.searcher.references
{
	/// <summary>
	/// Splits a qualified reference into its names, so each can be matched on its own.
	/// </summary>
	public class ReferenceAnalyzer
	{
		/// <summary>
		/// "A.B.C" referring to C gives a reference to C over "C", one to C's class or namespace
		/// over "B" when that one is named B, and so on outward, in text order. A reference of
		/// one name, or whose text is not the text at its positions, is returned as it is. An
		/// unresolved "new X(...)" refers to the class created.
		/// </summary>
		public static SciReference[] analyzeAndSplitReference(SciReference refer)
		{
			string text = refer.ReferenceText;
			SciElement element = refer.ReferencedElement;
			if (element == null)
				element = SciHelper.getClassReferencedInNew(refer);
			SciTextPositions pos = refer.Positions;
			if (text == null || element == null || text.IndexOf('.') < 0 || !SciTools.isValid(pos) || pos.EndOffset - pos.StartOffset != text.Length)
				return new SciReference[] { refer };

			StringComparison cmp = SciLanguage.Delphi.Equals(refer.Language) ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			List<SciReference> segments = new List<SciReference>();
			int end = text.Length;
			int dot = text.LastIndexOf('.');
			segments.Add(segment(refer, element, text, dot + 1, end));
			end = dot;
			for (SciElement parent = getParent(element); parent != null && end > 0; parent = getParent(parent))
			{
				string name = parent.Name;
				int start = end - name.Length;
				if (string.IsNullOrEmpty(name) || start < 0 || string.Compare(text, start, name, 0, name.Length, cmp) != 0 || (start > 0 && text[start - 1] != '.'))
					break;
				segments.Insert(0, segment(refer, parent, text, start, end));
				end = start - 1;
			}
			return segments.ToArray();
		}

		private static SplitReference segment(SciReference refer, SciElement element, string text, int start, int end)
		{
			int offset = refer.Positions.StartOffset;
			return new SplitReference(refer, element, text.Substring(start, end - start), new SciTextPositions(offset + start, offset + end));
		}

		/// <summary>
		/// The class or namespace an element is declared in.
		/// </summary>
		private static SciElement getParent(SciElement element)
		{
			if (element is SciMember)
				return ((SciMember)element).ContainingClass;
			if (element is SciClass)
			{
				SciClass cls = (SciClass)element;
				return cls.ContainingClass != null ? (SciElement)cls.ContainingClass : cls.ContainingNamespace;
			}
			if (element is SciNamespace)
				return ((SciNamespace)element).ParentNamespace();
			return null;
		}
	}
}
