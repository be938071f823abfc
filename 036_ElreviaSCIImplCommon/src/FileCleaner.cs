/*
 * Singleton that walks a file's source tree depth first and unhooks each element. Leaves get
 * FixDeleted, class parts fix their inheritances and are removed from their class, and namespace
 * declarations are removed from the project when the file has one. Children are handled before
 * their container is unregistered.
 */
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common
{
	/// <summary>
	/// Summary description for FileCleaner.
	/// </summary>
	internal class FileCleaner
	{
		private FileCleaner()
		{
		}

		private static FileCleaner instance = new FileCleaner();
		internal static FileCleaner Instance
		{
			get
			{
				return instance;
			}
		}

		internal void Clean(SourceFile file)
		{
			foreach(SourceObject obj in file.childs)
			{
				if(obj is SourceNamespaceDeclaration)
					Clean((SourceNamespaceDeclaration)obj);
				else if(obj is SourceClassPart)
					Clean((SourceClassPart)obj);
				else
					Clean(obj);
			}
		}

		private void Clean(SourceNamespaceDeclaration ns)
		{
			foreach(SourceObject obj in ns.childs)
			{
				if(obj is SourceNamespaceDeclaration)
					Clean((SourceNamespaceDeclaration)obj);
				else if(obj is SourceClassPart)
					Clean((SourceClassPart)obj);
				else
					Clean(obj);
			}

			if(ns.file.project!=null)
				ns.file.project.RemoveNamespaceDeclaration(ns);
		}

		private void Clean(SourceClassPart cls)
		{
			foreach(SourceInheritance inh in cls.inheritances)
				inh.FixDeleted();

			foreach(SourceObject obj in cls.childs)
			{
				if(obj is SourceClassPart)
					Clean((SourceClassPart)obj);
				else
					Clean(obj);
			}
			cls.GetCorrespondingClass().RemoveClassDeclaration(cls);
		}

		/// <summary>
		/// Every child that is neither a namespace nor a class part is cast to SourceElement, and
		/// the cast throws for any other type.
		/// </summary>
		private void Clean(SourceObject e)
		{
			((SourceElement)e).FixDeleted();
		}

	}
}
