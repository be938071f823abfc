using System.Collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.changesign
{
	/// <summary>
	/// The Change Parameters helper of each language that has one: none, as the refactoring is
	/// offered for C# only and no part holds a C# source model.
	/// </summary>
	internal class ChangeSignatureLanguageHelperAccess
	{
		private static IDictionary helpers = createHelpers();

		private static IDictionary createHelpers()
		{
			return new Hashtable();
		}

		/// <summary>
		/// null for a language without a helper.
		/// </summary>
		public static ChangeSignatureLanguageHelper getHelper(string language)
		{
			return language == null ? null : (ChangeSignatureLanguageHelper)helpers[language];
		}

		public static ChangeSignatureLanguageHelper getHelper(SciObject obj)
		{
			return getHelper(obj.Language);
		}
	}
}
