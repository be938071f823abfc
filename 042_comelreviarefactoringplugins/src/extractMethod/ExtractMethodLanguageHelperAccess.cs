using System.Collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.extractMethod
{
	/// <summary>
	/// The Extract Method helper of each language that has one: none, as the refactoring is
	/// offered for C# only and no part holds a C# source model.
	/// </summary>
	internal class ExtractMethodLanguageHelperAccess
	{
		private static IDictionary helpers = createHelpers();

		private static IDictionary createHelpers()
		{
			return new Hashtable();
		}

		/// <summary>
		/// null for a language without a helper.
		/// </summary>
		public static ExtractMethodLanguageHelper getHelper(SciProject project)
		{
			return project == null || project.Language == null ? null : (ExtractMethodLanguageHelper)helpers[project.Language];
		}
	}
}
