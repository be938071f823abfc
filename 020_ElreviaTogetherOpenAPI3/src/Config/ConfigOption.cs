using System;

namespace Elrevia.Together.OpenAPI3.Config {
	/// <summary>
	/// The codes for most used code pages.
	/// </summary>
	public enum CodePage {
		/// <summary>
		/// Current system ansi code page.
		/// </summary>
		DEFAULT = -1,
		/// <summary>
		/// Unknown code page.
		/// </summary>
		UNKNOWN = -2,
		/// <summary>
		/// Values are Windows code page numbers, so they can be passed to Encoding.GetEncoding;
		/// DEFAULT and UNKNOWN are negative and cannot.
		/// </summary>
		ARABIC__ASMO_708 = 708,
		ARABIC__DOS = 720,
		ARABIC__ISO = 28596,
		ARABIC__MAC = 10004,
		ARABIC__WINDOWS = 1256,
		BALTIC__DOS = 775,
		BALTIC__ISO = 28594,
		BALTIC__WINDOWS = 1257,
		CENTRAL_EUROPEAN__DOS = 852,
		CENTRAL_EUROPEAN__ISO = 28592,
		CENTRAL_EUROPEAN__MAC = 10029,
		CENTRAL_EUROPEAN__WINDOWS = 1250,
		CHINESE_SIMPLIFIED__EUC = 51936,
		CHINESE_SIMPLIFIED__GB2312 = 936,
		CHINESE_SIMPLIFIED__HZ = 52936,
		CHINESE_SIMPLIFIED__MAC = 10008,
		CHINESE_TRADITIONAL__BIG5 = 950,
		CHINESE_TRADITIONAL__CNS = 20000,
		CHINESE_TRADITIONAL__ETEN = 20002,
		CHINESE_TRADITIONAL__MAC = 10002,
		CYRILLIC__DOS = 866,
		CYRILLIC__ISO = 28595,
		CYRILLIC__KOI8_R = 20866,
		CYRILLIC__KOI8_U = 21866,
		CYRILLIC__MAC = 10007,
		CYRILLIC__WINDOWS = 1251,
		EUROPA = 29001,
		GERMAN__IA5 = 20106,
		GREEK__DOS = 737,
		GREEK__ISO = 28597,
		GREEK__MAC = 10006,
		GREEK__WINDOWS = 1253,
		GREEK__MODERN__DOS = 869,
		HEBREW__DOS = 862,
		HEBREW__ISO_LOGICAL = 38598,
		HEBREW__ISO_VISUAL = 28598,
		HEBREW__MAC = 10005,
		HEBREW__WINDOWS = 1255,
		IBM_EBCDIC__ARABIC = 20420,
		IBM_EBCDIC__CYRILLIC_RUSSIAN = 20880,
		IBM_EBCDIC__CYRILLIC_SERBIAN_BULGARIAN = 21025,
		IBM_EBCDIC__DENMARK_NORWAY = 20277,
		IBM_EBCDIC__DENMARK_NORWAY_EURO = 1142,
		IBM_EBCDIC__FINLAND_SWEDEN = 20278,
		IBM_EBCDIC__FINLAND_SWEDEN_EURO = 1143,
		IBM_EBCDIC__FRANCE_EURO = 1147,
		IBM_EBCDIC__GERMANY = 20273,
		IBM_EBCDIC__GERMANY_EURO = 1141,
		IBM_EBCDIC__GREEK_MODERN = 875,
		IBM_EBCDIC__GREEK = 20423,
		IBM_EBCDIC__HEBREW = 20424,
		IBM_EBCDIC__ICELANDIC = 20871,
		IBM_EBCDIC__ICELANDIC_EURO = 1149,
		IBM_EBCDIC__INTERNATIONAL_EURO = 1148,
		IBM_EBCDIC__ITALY = 20280,
		IBM_EBCDIC__ITALY_EURO = 1144,
		IBM_EBCDIC__JAPANESE_AND_JAPANESE_KATAKANA = 50930,
		IBM_EBCDIC__JAPANESE_AND_JAPANESE_LATIN = 50939,
		IBM_EBCDIC__JAPANESE_AND_US_CANADA = 50931,
		IBM_EBCDIC__JAPANESE_KATAKANA = 20290,
		IBM_EBCDIC__KOREAN_AND_KOREAN_EXTENDED = 50933,
		IBM_EBCDIC__KOREAN_EXTENDED = 20833,
		IBM_EBCDIC__MULTILINGUAL_LATIN_2 = 870,
		IBM_EBCDIC__SIMPLIFIED_CHINESE = 50935,
		IBM_EBCDIC__SPAIN = 20284,
		IBM_EBCDIC__SPAIN_EURO = 1145,
		IBM_EBCDIC__THAI = 20838,
		IBM_EBCDIC__TRADITIONAL_CHINESE = 50937,
		IBM_EBCDIC__TURKISH_LATIN_5 = 1026,
		IBM_EBCDIC__TURKISH = 20905,
		IBM_EBCDIC__UK = 20285,
		IBM_EBCDIC__UK_EURO = 1146,
		IBM_EBCDIC__US_CANADA = 37,
		IBM_EBCDIC__US_CANADA_EURO = 1140,
		ICELANDIC__DOS = 861,
		ICELANDIC__MAC = 10079,
		ISCII_ASSAMESE = 57006,
		ISCII_BENGALI = 57003,
		ISCII_DEVANAGARI = 57002,
		ISCII_GUJARATHI = 57010,
		ISCII_KANNADA = 57008,
		ISCII_MALAYALAM = 57009,
		ISCII_ORIYA = 57007,
		ISCII_PANJABI = 57011,
		ISCII_TAMIL = 57004,
		ISCII_TELUGU = 57005,
		JAPANESE__EUC = 51932,
		JAPANESE__JIS = 50220,
		JAPANESE__JIS_ALLOW_1_BYTE_KANA___SO_SI = 50222,
		JAPANESE__JIS_ALLOW_1_BYTE_KANA = 50221,
		JAPANESE__MAC = 10001,
		JAPANESE__SHIFT_JIS = 932,
		KOREAN = 949,
		KOREAN__EUC = 51949,
		KOREAN__ISO = 50225,
		KOREAN__JOHAB = 1361,
		KOREAN__MAC = 10003,
		LATIN_3__ISO = 28593,
		LATIN_9__ISO = 28605,
		NORWEGIAN__IA5 = 20108,
		OEM_UNITED_STATES = 437,
		SWEDISH__IA5 = 20107,
		THAI__WINDOWS = 874,
		TURKISH__DOS = 857,
		TURKISH__ISO = 28599,
		TURKISH__MAC = 10081,
		TURKISH__WINDOWS = 1254,
		UNICODE = 1200,
		UNICODE__BIG_ENDIAN = 1201,
		UNICODE__UTF_7 = 65000,
		UNICODE__UTF_8 = 65001,
		US_ASCII = 20127,
		VIETNAMESE__WINDOWS = 1258,
		WESTERN_EUROPEAN__DOS = 850,
		WESTERN_EUROPEAN__IA5 = 20105,
		WESTERN_EUROPEAN__ISO = 28591,
		WESTERN_EUROPEAN__MAC = 10000,
		WESTERN_EUROPEAN__WINDOWS = 1252
	}

	/// <summary>
	/// The modes of drawing a background image.
	/// </summary>
	public enum BackImageMode {
		/// <summary>
		/// Background image drawn on the background with with a tiling mode.
		/// </summary>
		Backdrop = 1,
		/// <summary>
		/// Background image drawn on the foregound with specified aligning.
		/// </summary>
		Foredrop = 2
	}

	/// <summary>
	/// The automatic selection to use for the diagram elements.
	/// </summary>
	public enum AutoAllNoneSelector {
		/// <summary>
		/// Automatically determined by the application.
		/// </summary>
		Automatic = 1,
		/// <summary>
		/// Entire or complete set of elements.
		/// </summary>
		All = 2,
		/// <summary>
		/// None of the elements - no preference.
		/// </summary>
		None = 3
	}

	/// <summary>
	/// The types of capitalization.
	/// </summary>
	public enum CAPITALIZATION {
		/// <summary>
		/// Leave the capitalization as it's in the source text.
		/// </summary>
		AsIs = 0,
		/// <summary>
		/// Use all lowercase.
		/// </summary>
		lowercase = 1,
		/// <summary>
		/// Use entire UPPERCASE
		/// </summary>
		UPPERCASE = 2,
		/// <summary>
		/// Allow uppercase on the first letter.
		/// </summary>
		FirstUpperCase = 3,
		/// <summary>
		/// Use capitalization of a text that first occurs first time.
		/// </summary>
		AsFirstOccurence = 4,
		NONE = AsIs,
		LOWER = lowercase,
		CAPITALIZATION_TO_LOWER = lowercase,
		UPPER = UPPERCASE,
		CAPITALIZATION_TO_UPPER = UPPERCASE,
		UC_FIRST = FirstUpperCase,
		CAPITALIZATION_FIRST_UPPER = FirstUpperCase,
		EXCEPT_API_IDENTIFIERS = AsFirstOccurence
	}

	/// <summary>
	/// The ways of UML formatting in diagram.
	/// </summary>
	public enum ClassDgrMemberFormat {
		/// <summary>
		/// Members are shown in UML notation, as opposed to Language, which uses the source
		/// language's own syntax.
		/// </summary>
		UML = 1,
		///<summary>
		///Language
		///</summary>
		Language = 2,
		Signature = UML,
		UML_TEXT = UML,
		UML_STYLE = UML, DGR_MEMBER_UML_FORMAT = UML, DEFAULT_STYLE = Language, DGR_MEMBER_LANGUAGE_FORMAT = Language, MEMBER_FORMAT_LANGUAGE = Language
	}

	/// <summary>
	/// Defines the config option categories.
	/// </summary>
	public struct ConfigOptionCategory {
		/// <summary>
		/// General Options.
		/// </summary>
		public const String GENERAL = "General";
	
		/// <summary>
		/// Diagram Options.
		/// </summary>
		public const String DIAGRAM = "Diagram";
		/// <summary>
		/// UML Specific Options.
		/// </summary>
		public const String UML_SPECIFIC = "UML Specific";
	
		/// <summary>
		/// View Management Options.
		/// </summary>
		public const String VIEW_MANAGEMENT = "View Management";
	
		/// <summary>
		/// Source Code Options.
		/// </summary>
		public const String SOURCE_CODE = "Source Code";
	
		/// <summary>
		/// Model View Options.
		/// </summary>
		public const String MODEL_VIEW = "Model View";
	
		/// <summary>
		/// Print Options.
		/// </summary>
		public const String PRINT = "Print";
	
		/// <summary>
		/// Generate Documentation Options.
		/// </summary>
		public const String GENDOC = "Generate Documentation";
	
		/// <summary>
		/// Sequence Diagram Roundtrip Options.
		/// </summary>
		public const String SDR = "Sequence Diagram Roundtrip";
	
		/// <summary>
		/// Layout Options
		/// </summary>
		public const String LAYOUT = "Layout";
	
		/// <summary>
		/// Requirements Options
		/// </summary>
		public const String REQUIREMENTS = "Requirements";
	}
	/// <summary>
	/// Defines the IDE Configuration file attributes.
	/// </summary>
	public struct CfgFileAttribute {
		/// <summary>
		/// Attribute names read from each option entry of the IDE configuration file; the strings
		/// must match the file exactly, including case.
		/// </summary>
		public const String NAME = "Name";
		public const String CATEGORY = "Category";
		public const String SUBCATEGORY = "SubCategory";
		public const String DISPLAYNAME = "DisplayName";
		public const String TYPE = "Type";
		public const String ISREADONLY = "IsReadOnly";
		public const String ISBROWSABLE = "IsBrowsable";
		public const String DEFAULTVALUE = "DefaultValue";
		public const String VALUE = "Value";
		public const String LEVEL = "Level";
	}
}
