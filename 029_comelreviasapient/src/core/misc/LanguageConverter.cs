/*
 * Converts between language name strings and AptSource language codes in both directions, and
 * tests codes against a language mask.
 */
namespace com.elrevia.sapient.core.misc
{
	using System;
	using com.elrevia.sapient.apt;
	
	public class LanguageConverter
	{
		private const System.String CSHARP = "csharp";
		private const System.String VBNET = "vbnet";
		private const System.String JAVA = "java";
		private const System.String DELPHI = "delphi";
		private const System.String CPP = "cpp";
		private const System.String CPP_1 = "C++";
		
		/// <summary>
		/// Matching is exact and case-sensitive. Both cpp and C++ map to CPP, an unknown name gives
		/// -1, and a null name throws.
		/// </summary>
		public static int getAptLanguage(System.String lang)
		{
			if (lang.Equals(CSHARP))
			{
				return AptSource.CSHARP;
			}
			if (lang.Equals(VBNET))
			{
				return AptSource.VBNET;
			}
			if (lang.Equals(JAVA))
			{
				return AptSource.JAVA;
			}
			if (lang.Equals(DELPHI))
			{
				return AptSource.DELPHI;
			}
			if (lang.Equals(CPP) || lang.Equals(CPP_1))
			{
				return AptSource.CPP;
			}
			return - 1;
		}
		
		/// <summary>
		/// Inverse of getAptLanguage, except that CPP always maps back to cpp, never C++; an
		/// unknown code gives an empty string.
		/// </summary>
		public static System.String getLanguage(int aptLang)
		{
			switch (aptLang)
			{
				
				case AptSource.CSHARP: 
					return CSHARP;
				
				case AptSource.VBNET: 
					return VBNET;
				
				case AptSource.DELPHI: 
					return DELPHI;
				
				case AptSource.CPP: 
					return CPP;
				
				case AptSource.JAVA: 
					return JAVA;
				
				default: 
					return "";
				
			}
		}
		
		/// <summary>
		/// Treats aptLangs as a bit mask.
		/// </summary>
		public static bool containsLanguage(int aptLangs, int aptLang)
		{
			return ((aptLangs & aptLang) != 0);
		}
		
		/// <summary>
		/// An unknown name is contained only in the unrestricted mask -1.
		/// </summary>
		public static bool containsLanguage(int aptLangs, System.String lang)
		{
			int aptLang = getAptLanguage(lang);
			
			// With mask -1 every bit is set, so known names match it as well.
			return aptLang != - 1 ? containsLanguage(aptLangs, aptLang) : aptLangs == - 1;
		}
	}
}
