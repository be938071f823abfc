using System.Collections;
using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.searcher.inheritance
{
	/// <summary>
	/// The classes on the path from the root of an inheritance tree down to the class being
	/// built. A class pushed while it is already on the path inherits from itself.
	/// </summary>
	public class CircularInheritanceControlStack
	{
		private ArrayList path = new ArrayList();

		/// <summary>
		/// Throws RefactoringException when cls is already on the path.
		/// </summary>
		public void push(SciClass cls)
		{
			if (path.Contains(cls))
				throw new RefactoringException(I18n.getInstance().loadString("CircularInheritance.message", cls.QualifiedName));
			path.Add(cls);
		}

		public void removeLast()
		{
			path.RemoveAt(path.Count - 1);
		}
	}
}
