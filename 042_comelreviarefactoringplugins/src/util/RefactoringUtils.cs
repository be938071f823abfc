using Elrevia.SCI;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.searcher.editor;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.util
{
	/// <summary>
	/// Decisions shared by all refactorings: which languages they work on, and which model
	/// objects an invocation context points at.
	/// </summary>
	public class RefactoringUtils
	{
		/// <summary>
		/// A language is legal when the refactorings have a language helper for it.
		/// </summary>
		public static bool isLanguageLegal(string language)
		{
			return language != null && LanguageHelperAccess.getLanguageHelper(language) != null;
		}

		/// <summary>
		/// The objects selected outside an editor, or else the element at the start of the editor
		/// selection; an empty array when there is none (or no context).
		/// </summary>
		public static SciObject[] getSciObjectsFromContext(RefactoringInvocationContext context)
		{
			if (context == null)
				return new SciObject[0];
			if (context.SciObjects != null)
				return context.SciObjects;
			SciObject obj = EditorSearcher.Instance.getEditorObject(context.File, context.SelectionStart);
			return obj == null ? new SciObject[0] : new SciObject[] { obj };
		}
	}
}
