/*
 * Holds formatter category names as string constants: two general ones, then six for C++ and six
 * for Delphi. The two language sets run in parallel (Formatter, Indentation, Spaces, Linebreaks,
 * Capitalization, Align) and differ only by a Cpp or Delphi prefix. Unlike ConfigOptionName, these
 * values contain no dots.
 */
namespace Elrevia.Together.OpenAPI3.Config
{
	///<exclude/>
	public struct FormatterConfigOptionCategory
	{
		public const string FORMATTER = "Formatter";
		public const string FORMATTER_PROFILES = "Profiles";

		public const string CPP_FORMATTER = "CppFormatter";
		public const string CPP_INDENTATION = "CppIndentation";
		public const string CPP_SPACES = "CppSpaces";
		public const string CPP_LINEBREAKS = "CppLinebreaks";
		public const string CPP_CAPITALIZATION = "CppCapitalization";
		public const string CPP_ALIGN = "CppAlign";

		public const string DELPHI_FORMATTER = "DelphiFormatter";
		public const string DELPHI_INDENTATION = "DelphiIndentation";
		public const string DELPHI_SPACES = "DelphiSpaces";
		public const string DELPHI_LINEBREAKS = "DelphiLinebreaks";
		public const string DELPHI_CAPITALIZATION = "DelphiCapitalization";
		public const string DELPHI_ALIGN = "DelphiAlign";
	}
}
