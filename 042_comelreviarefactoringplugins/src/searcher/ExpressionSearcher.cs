using System;
using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.searcher
{
	/// <summary>
	/// Finds the occurrences of an expression in a code block: the expressions of the same
	/// kind and text, whitespace aside (and case aside in Delphi), in text order. Changed tells
	/// whether the block changes an element the expression reads.
	/// </summary>
	public class ExpressionSearcher : SequentialVisitor
	{
		private List<SciExpression> found = new List<SciExpression>();
		private List<SciElement> readElements = new List<SciElement>();
		private SciExpression sample;
		private string sampleText;
		private bool changed;

		public virtual void search(SciExpression expr, SciCodeBlock scope)
		{
			if (!start(expr) || scope == null)
				return;
			processCodeBlock(scope);
			sort();
		}

		/// <summary>
		/// The occurrences in every member of a class.
		/// </summary>
		public virtual void search(SciExpression expr, SciClass scope)
		{
			if (!start(expr) || scope == null)
				return;
			processClass(scope);
			sort();
		}

		private bool start(SciExpression expr)
		{
			found.Clear();
			readElements.Clear();
			changed = false;
			sample = expr;
			if (expr == null)
				return false;
			sampleText = normalize(expr);
			collectReadElements(expr);
			return true;
		}

		private void sort()
		{
			found.Sort(delegate(SciExpression a, SciExpression b) { return a.Positions.StartOffset.CompareTo(b.Positions.StartOffset); });
		}

		public virtual ICollection<SciExpression> results()
		{
			return found;
		}

		public virtual int ResultsCount
		{
			get
			{
				return found.Count;
			}
		}

		public virtual bool Changed
		{
			get
			{
				return changed;
			}
		}

		public override void visitExpression(SciExpression expr)
		{
			if (expr.Kind == sample.Kind && normalize(expr) == sampleText && !found.Contains(expr))
				found.Add(expr);
			if (!changed && expr is SciReferenceExpression && readElements.Contains(((SciReferenceExpression)expr).ReferencedElement))
				changed = ChangeMatcher.getChanger(expr) != null;
		}

		private void collectReadElements(SciExpression expr)
		{
			if (expr is SciReferenceExpression)
			{
				SciElement element = ((SciReferenceExpression)expr).ReferencedElement;
				if (element != null)
					readElements.Add(element);
			}
			foreach (SciExpression op in expr.Operands)
				collectReadElements(op);
		}

		private string normalize(SciExpression expr)
		{
			string text = expr.GetText() ?? "";
			System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (!Char.IsWhiteSpace(c))
					sb.Append(c);
			}
			string result = sb.ToString();
			return SciLanguage.Delphi.Equals(expr.Language) ? result.ToLowerInvariant() : result;
		}
	}
}
