using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci.collections;

namespace com.elrevia.refactoring.plugins.searcher.selection
{
	/// <summary>
	/// Puts the comments of the file that lie in the selection among the selected objects, in
	/// text order, so they move with the statements.
	/// </summary>
	public class CommentProcessor
	{
		public static BaseList<SciObject> addComments(BaseList<SciObject> objects, SciFile file, int selStart, int selEnd)
		{
			System.Collections.IEnumerable comments = file.Project.GetLanguageHelper().GetAllComent(file);
			if (comments == null)
				return objects;
			List<SciObject> all = new List<SciObject>();
			foreach (SciObject o in objects.elements())
				all.Add(o);
			foreach (SciComment comment in comments)
			{
				SciTextPositions pos = comment.Positions;
				if (selStart <= pos.StartOffset && pos.EndOffset <= selEnd && !covered(all, pos))
					all.Add(comment);
			}
			all.Sort(delegate(SciObject a, SciObject b) { return a.Positions.StartOffset.CompareTo(b.Positions.StartOffset); });
			BaseList<SciObject> result = new BaseList<SciObject>();
			foreach (SciObject o in all)
				result.add(o);
			return result;
		}

		/// <summary>
		/// A comment inside a selected statement moves with the statement's text already.
		/// </summary>
		private static bool covered(List<SciObject> objects, SciTextPositions pos)
		{
			foreach (SciObject o in objects)
			{
				if (o.Positions.StartOffset <= pos.StartOffset && pos.EndOffset <= o.Positions.EndOffset)
					return true;
			}
			return false;
		}
	}
}
