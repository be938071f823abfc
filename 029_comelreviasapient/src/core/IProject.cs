using System;

namespace com.elrevia.sapient.core
{
	/**
	 *  This interface represents a project structure.
	 *  It holds all the information about the current project
	 *  being diagnosed.
	 */

	public interface IProject
	{

		/**
		 * Return the name of the underlying project
		 */
		string ProjectName { get; set;}
		/**
		 * Return the language of the project
		 */
		int ProjectLanguage { get; }
		/**
		 * Return the log
		 */
		ILog Log { get; }
		/**
		 * Array of all of the declarations of all of the files in the project.
		 * The list is organized so that for each declaration, the enclosing
		 * declaration ALWAYS preceeds its sub-declarations.
		 * It is expected that the project will account for extensions that
		 * will add declarations to the declarations in the Project's Declaration
		 * List so that extension classes can enclose these new declarations.
		 */
		com.elrevia.sapient.apt.AptDeclaration[] Declarations { get; }

		/**
		 * If it's "true" the all classes added to this.Declarations are "full",
		 * i.e. have all of the methods, fields, supers, type parameters, etc.
		 */
		bool Full { get; }

	    /**
	     *	Model
	     */
	    com.elrevia.sapient.apt.AptModel Model { get; }

	}
}
