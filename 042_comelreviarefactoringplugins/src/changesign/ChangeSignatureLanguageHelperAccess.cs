using System.Collections;
using System.Text;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.sci;

namespace com.elrevia.refactoring.plugins.changesign
{
	/// <summary>
	/// The Change Parameters helper of each language the refactorings have a language helper for
	/// with a source model: Delphi.
	/// </summary>
	internal class ChangeSignatureLanguageHelperAccess
	{
		private static IDictionary helpers = createHelpers();

		private static IDictionary createHelpers()
		{
			Hashtable table = new Hashtable();
			table[SciLanguage.Delphi] = new DelphiChangeSignatureLanguageHelper();
			return table;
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

	/// <summary>
	/// Delphi parameters: "var Name: Type", "const Name: Type", "out Name: Type" or
	/// "Name: Type"; a call passes its arguments without modifiers.
	/// </summary>
	internal class DelphiChangeSignatureLanguageHelper : ChangeSignatureLanguageHelper
	{
		public string createMethodParameter(string type, string name, SciProperty modifier)
		{
			string prefix = "";
			switch (modifier)
			{
				case SciProperty.Parameter_ByRef:
				case SciProperty.Parameter_InOut:
					prefix = "var ";
					break;
				case SciProperty.Parameter_Const:
					prefix = "const ";
					break;
				case SciProperty.Parameter_Out:
					prefix = "out ";
					break;
			}
			return prefix + name + ": " + type;
		}

		public SciProperty getModifierFromParameter(SciParameter parameter)
		{
			SciProperties props = parameter.SciProperties;
			foreach (SciProperty p in new SciProperty[] { SciProperty.Parameter_ByRef, SciProperty.Parameter_InOut, SciProperty.Parameter_Const, SciProperty.Parameter_Out })
			{
				if (props.Readable(p) && props[p])
					return p;
			}
			return SciProperty.Parameter_ByValue;
		}

		/// <summary>
		/// A Delphi modifier stands before the name, so the type text stays as it is.
		/// </summary>
		public string applyModifiers(string type, SciProperty[] modifier)
		{
			return type;
		}

		public string getCanonicalType(SciType type)
		{
			return type.GetText().Trim();
		}

		public void applyModifierToParameterExpression(SciExpression expr, StringBuilder sb)
		{
		}

		public string stripArrayCharsFromType(string type)
		{
			return LanguageHelperAccess.getLanguageHelper(SciLanguage.Delphi).stripArrayChars(type);
		}
	}
}
