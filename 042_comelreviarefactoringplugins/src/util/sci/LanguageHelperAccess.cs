using System.Collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.util.sci
{
	/// <summary>
	/// The refactorings' language helper of each language they support: Delphi and C++.
	/// </summary>
	public class LanguageHelperAccess
	{
		private static IDictionary helpers = createHelpers();

		private static IDictionary createHelpers()
		{
			Hashtable table = new Hashtable();
			table[SciLanguage.Delphi] = new DelphiLanguageHelper();
			table[SciLanguage.CPP] = new CppLanguageHelper();
			return table;
		}

		/// <summary>
		/// null for a language without a helper.
		/// </summary>
		public static LanguageHelper getLanguageHelper(string language)
		{
			return language == null ? null : (LanguageHelper)helpers[language];
		}

		public static LanguageHelper getLanguageHelper(SciObject obj)
		{
			return getLanguageHelper(obj.Language);
		}
	}
}
