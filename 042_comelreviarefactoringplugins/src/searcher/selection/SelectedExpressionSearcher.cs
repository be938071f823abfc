/*
 * Resolves a text selection in a file to a single expression for a refactoring. The selection is
 * first trimmed of whitespace at both ends. The object at the trimmed start is taken and, for a
 * non-empty selection, its expression parents are climbed until one spans exactly the trimmed
 * range. Expression offsets come through getPositions, which rejects negative offsets, and getEnd
 * also trims trailing whitespace off the expression. Any failure surfaces as a
 * BadSelectionException with a localized message.
 */
using System;
using com.elrevia.refactoring.plugins.util.sci.collections;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.api;

namespace com.elrevia.refactoring.plugins.searcher.selection
{
	public class SelectedExpressionSearcher
	{
		private class XBadSelectionException : BadSelectionException
		{
			internal XBadSelectionException() : base(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedExpressionSearcher.invalidSelection"))
			{
			}
		}

		public virtual Elrevia.SCI.SciExpression search(Elrevia.SCI.SciFile file, int selStart, int selEnd, bool allowEmpty)
		{
			if (file == null)
			{
				throw new BadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedExpressionSearcher.NonProjectFile"));
			}
			string fileContent = file.GetText();
			// selEnd is exclusive, since the last character checked is selEnd - 1. For the text "x
			// = a+b ;", a selection 3..8 covering " a+b " shrinks to 4..7.
			while (selStart < selEnd && char.IsWhiteSpace(fileContent[selStart])) //skip whitespaces
			{
				selStart++;
			}
			while (selEnd > selStart && char.IsWhiteSpace(fileContent[selEnd - 1])) //skip whitespaces
			{
				selEnd--;
			}
			// A selection of only whitespace collapses to start == end here, so it is rejected
			// unless the caller allows a bare caret position.
			if (selStart == selEnd && !allowEmpty)
			{
				throw new BadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedExpressionSearcher.EmptySelection"));
			}
			SciObject selObj = file.ObjectAtPosition(selStart);
			if (selObj is SciExpression)
			{
				SciExpression expr;
				// For an empty selection the innermost expression at the caret is used as it is,
				// without any span matching.
				if (selStart == selEnd)
				{
					expr = (SciExpression) selObj;
				}
				else
				{
					expr = getPreciseExpression((SciExpression) selObj, selStart, selEnd, fileContent);
				}
				// Even an exactly matched expression is refused unless SciTools reports that a
				// variable can stand in for it.
				if (!SciTools.canBeReplacedByVar(expr))
				{
					throw new BadSelectionException(com.elrevia.refactoring.service.I18n.getInstance().loadString("SelectedExpressionSearcher.IncompilableResult"));
				}
				return expr;
			}
			throw new XBadSelectionException();
		}

		private SciExpression getPreciseExpression(SciExpression expr, int selStart, int selEnd, string fileText)
		{
			// Climbs outward only while the expression still starts at selStart; once a parent
			// starts earlier, no larger expression can match, so the loop ends and the selection
			// is rejected. With "a+b" selected, the innermost "a" starts there but ends early, and
			// its parent "a+b" matches at both ends.
			while (expr != null && getStart(expr, fileText) == selStart)
			{
				if (getEnd(expr, fileText) == selEnd)
				{
					return expr;
				}
				expr = expr.Parent ;
			}
			throw new XBadSelectionException();
		}

		private int getStart(SciExpression expr, string fileText)
		{
			SciTextPositions pos = getPositions(expr);
			int start = pos.StartOffset;
			if (start < 0)
			{
				Logger.getLogger().severe("SciTextPositions.StartOffset is negative for expression " + expr.GetText());
				throw new XBadSelectionException();
			}
			return start;
		}
		
		private int getEnd(SciExpression expr, string fileText)
		{
			SciTextPositions pos = getPositions(expr);
			int start = pos.StartOffset;
			int end = pos.EndOffset;
			if (end < 0)
			{
				Logger.getLogger().severe("SciTextPositions.EndOffset is negative for expression " + expr.GetText());
				throw new XBadSelectionException();
			}
			// Trailing whitespace inside the expression's span is dropped so the end compares
			// equal to the already trimmed selection end.
			while (end > start && char.IsWhiteSpace(fileText[end - 1])) //skip whitespaces
			{
				end--;
			}
			return end;
		}
		
		private SciTextPositions getPositions(SciExpression expr)
		{
			SciTextPositions pos = expr.Positions;
			if (pos.StartOffset < 0 || pos.EndOffset < 0)
			{
				Logger.getLogger().severe("SciTextPositions are null for expression " + expr.GetText());
				throw new XBadSelectionException();
			}
			return pos;
		}
	}

}
