/*
 * Represents one lexical token of C++ source as a node in a doubly linked list, carrying its text,
 * start position, keyword id and the nesting depths and classifications later passes assign to it.
 * The class also holds the static lookup tables tokens are matched against: punctuation and
 * operators, keyword spellings, type keyword ids, preprocessor directive names and pattern
 * placeholders. Tokens are linked by passing the previous token to the constructor, so building a
 * list means creating tokens in source order. Clone gives a shallow copy, and ToString dumps every
 * field together with a short preview of the statement the token starts, for debugging.
 */
#region

using System;
using System.Text;

#endregion

namespace Branetec.Modeling.Formatter.Cpp
{
	public class Token : ICloneable
	{
		public const int NONE = 0;

		/// <summary>
		/// Keyword ids run from 101 to 274. Preprocessor directive ids sit in a separate 501–513
		/// band with 599 as a catch-all, and the DW_ pair uses 551–552, so the three groups never
		/// collide.
		/// </summary>
		public const int ABSTRACT = 101;
		public const int ASM = 102;
		public const int ASM1 = 103;
		public const int ASM2 = 104;
		public const int AUTO = 105;
		public const int BAD_CAST = 106;
		public const int BAD_TYPEID = 107;
		public const int BASE = 108;
		public const int BASED1 = 109;
		public const int BASED2 = 110;
		public const int BOOL = 111;
		public const int BOOLEAN = 112;
		public const int BREAK = 113;
		public const int BYTE = 114;
		public const int BYVALUE = 115;
		public const int CASE = 116;
		public const int CAST = 117;
		public const int CATCH = 118;
		public const int CDECL = 119;
		public const int CDECL1 = 120;
		public const int CDECL2 = 121;
		public const int CHAR = 122;
		public const int CLASS = 123;
		public const int CONST = 124;
		public const int CONST_CAST = 125;
		public const int CONTINUE = 126;
		public const int _CS = 127;
		public const int _CS1 = 128;
		public const int DECLSPEC1 = 129;
		public const int DECLSPEC2 = 130;
		public const int DEFAULT = 131;
		public const int DELETE = 132;
		public const int DLLEXPORT = 133;
		public const int DLLIMPORT = 134;
		public const int DO = 135;
		public const int DOUBLE = 136;
		public const int _DS = 137;
		public const int _DS1 = 138;
		public const int DYN_CAST = 139;
		public const int ELSE = 140;
		public const int ENUM = 141;
		public const int _ES = 142;
		public const int _ES1 = 143;
		public const int EXCEPT = 144;
		public const int EXCEPT2 = 145;
		public const int EXPLICIT = 146;
		public const int EXPORT1 = 147;
		public const int EXPORT2 = 148;
		public const int EXTERN = 149;
		public const int EXTENDS = 150;
		public const int FALSE = 151;
		public const int FAR = 152;
		public const int FAR1 = 153;
		public const int FAR2 = 154;
		public const int FASTCALL1 = 155;
		public const int FASTCALL2 = 156;
		public const int FINAL = 157;
		public const int FINALLY = 158;
		public const int FINALLY2 = 159;
		public const int FLOAT = 160;
		public const int FOR = 161;
		public const int FRIEND = 162;
		public const int FUTURE = 163;
		public const int GENERIC = 164;
		public const int GOTO = 165;
		public const int HUGE = 166;
		public const int HUGE1 = 167;
		public const int HUGE2 = 168;
		public const int IF = 169;
		public const int IMPLEMENTS = 170;
		public const int IMPORT = 171;
		public const int IMPORT1 = 172;
		public const int IMPORT2 = 173;
		public const int INLINE = 174;
		public const int INLINE2 = 175;
		public const int INNER = 176;
		public const int INSTANCEOF = 177;
		public const int INT = 178;
		public const int __INT8 = 179;
		public const int __INT16 = 180;
		public const int __INT32 = 181;
		public const int __INT64 = 182;
		public const int _INT8 = 183;
		public const int _INT16 = 184;
		public const int _INT32 = 185;
		public const int _INT64 = 186;
		public const int INTERFACE = 187;
		public const int INTERRUPT = 188;
		public const int INTERRUPT1 = 189;
		public const int INTERRUPT2 = 190;
		public const int LEAVE2 = 191;
		public const int LOADDS1 = 192;
		public const int LOADDS2 = 193;
		public const int LONG = 194;
		public const int MULT_INHER = 195;
		public const int MUTABLE = 196;
		public const int NAKED = 197;
		public const int NAMESPACE = 198;
		public const int NEAR = 199;
		public const int NEAR1 = 200;
		public const int NEAR2 = 201;
		public const int NATIVE = 202;
		public const int NEW = 203;
		public const int NULL = 204;
		public const int _OPERATOR = 205;
		public const int OUTER = 206;
		public const int PACKAGE = 207;
		public const int PASCAL = 208;
		public const int PASCAL1 = 209;
		public const int PASCAL2 = 210;
		public const int PRIVATE = 211;
		public const int PROTECTED = 212;
		public const int PUBLIC = 213;
		public const int REGISTER = 214;
		public const int REF = 215;
		public const int REINT_CAST = 216;
		public const int REST = 217;
		public const int RETURN = 218;
		public const int RTTI2 = 219;
		public const int SAVEREGS1 = 220;
		public const int SAVEREGS2 = 221;
		public const int _SEG = 222;
		public const int _SEG1 = 223;
		public const int SHORT = 224;
		public const int SIGNED = 225;
		public const int SING_INHER = 226;
		public const int SIZEOF = 227;
		public const int _SS = 228;
		public const int _SS1 = 229;
		public const int STATIC = 230;
		public const int STAT_CAST = 231;
		public const int _STDCALL = 232;
		public const int _STDCALL1 = 233;
		public const int STRUCT = 234;
		public const int SUPER = 235;
		public const int SWITCH = 236;
		public const int SYNCHRONIZ = 237;
		public const int TEMPLATE = 238;
		public const int THIS = 239;
		public const int THREAD = 240;
		public const int THREAD2 = 241;
		public const int THROW = 242;
		public const int THROWS = 243;
		public const int TRANSIENT = 244;
		public const int TRUE = 245;
		public const int TRY = 246;
		public const int TRY2 = 247;
		public const int TYPEDEF = 248;
		public const int TYPEID = 249;
		public const int TYPE_INFO = 250;
		public const int TYPENAME = 251;
		public const int UNION = 252;
		public const int UNSIGNED = 253;
		public const int USING = 254;
		public const int VAR = 255;
		public const int VIRTUAL = 256;
		public const int VIRT_INHER = 257;
		public const int VOID = 258;
		public const int VOLATILE = 259;
		public const int WCHAR_T = 260;
		public const int WHILE = 261;
		public const int XALLOC = 262;
		public const int CHAR16_T = 263;
		public const int CHAR32_T = 264;

		/// <summary>
		/// The ids from 265 up, along with ABSTRACT, EXTENDS, IMPLEMENTS and the other ids absent
		/// from cppKeyWordData, have no spelling in that table, so a match against its text can
		/// never produce them.
		/// </summary>
		public const int PUBLISHED = 265;
		public const int BOOL1 = 266;
		public const int BYTE1 = 267;
		public const int INTEGER = 268;
		public const int STRING = 269;
		public const int TCHAR = 270;
		public const int _TCHAR = 271;
		public const int VARIANT = 272;
		public const int WORD = 273;
		public const int WORD1 = 274;
		/// <summary>
		/// The W_ aliases reuse existing ids rather than adding new numbers. W_NONE equals NONE
		/// (0), and W_SIGNAL equals PUBLISHED (265), not PUBLIC.
		/// </summary>
		public const int W_NONE = NONE;
		public const int W_PUBLIC = PUBLIC;
		public const int W_PRIVATE = PRIVATE;
		public const int W_PROTECTED = PROTECTED;
		public const int W_SIGNAL = PUBLISHED;
		public const int W_TYPEDEF = TYPEDEF;

		public const int D_DEFINE = 501;
		public const int D_ELIF = 502;
		public const int D_ELSE = 503;
		public const int D_ENDIF = 504;
		public const int D_ERROR = 505;
		public const int D_IF = 506;
		public const int D_IFDEF = 507;
		public const int D_IFNDEF = 508;
		public const int D_INCLUDE = 509;
		public const int D_LINE = 510;
		public const int D_PRAGMA = 511;
		public const int D_UNDEF = 512;
		public const int D_WARN = 513;
		public const int D_OTHER = 599;

		public const int DW_IF = 551;
		public const int DW_PRAGMA = 552;

		/// <summary>
		/// This is a static, non-readonly field holding one shared mutable instance. Writing to its
		/// fields changes the value for every piece of code that reads EMPTY_TOKEN, and the field
		/// itself can be reassigned.
		/// </summary>
		public static Token EMPTY_TOKEN = new Token();

		public TokenType type;
		/// <summary>
		/// Holds the raw source text of the token. toString calls Replace on this value, so it must
		/// not be null.
		/// </summary>
		public string textSource;
		/// <summary>
		/// Holds an id from the keyword constants or 0. Both constructors set it to 0, so any
		/// nonzero value is assigned after construction.
		/// </summary>
		public int keyWord;
		/// <summary>
		/// toString prints this value for the token itself and also uses the neighbours' pos values
		/// to identify them in the prev and next fields.
		/// </summary>
		public int pos;
		/// <summary>
		/// These links form the list. The constructor that takes a previous token sets both
		/// directions of the link at once.
		/// </summary>
		public Token prevToken;
		public Token nextToken;

		public CommentType commentType;

		public int bracesLevel; // '{' '}'
		public int bracketLevel; // '(' ')'
		public int sqbracketLevel; // '[' ']'
		public int templateLevel; // '<' '>'
		public int namespaceLevel; // 'namespace'

		public TypeElement parentType;
		public Statement statementType;

		public int bodyLevel;

		public TypeElement typeElement;

		public AlignType alignType;

		/// <summary>
		/// Builds an unlinked token of UNKNOWN type with empty text, every level at 0 and every
		/// classification at NONE. Setting the text to an empty string rather than null keeps
		/// toString's Replace calls from throwing.
		/// </summary>
		public Token()
		{
			type = TokenType.UNKNOWN;
			textSource = "";
			keyWord = 0;
			pos = 0;
			prevToken = null;
			nextToken = null;

			commentType = CommentType.NONE;

			bracesLevel = 0;
			bracketLevel = 0;
			sqbracketLevel = 0;
			templateLevel = 0;
			namespaceLevel = 0;

			parentType = TypeElement.NONE;
			statementType = Statement.NONE;

			bodyLevel = 0;
			typeElement = TypeElement.NONE;
			alignType = AlignType.NONE;
		}

		/// <summary>
		/// Appends the new token after prevToken by setting prevToken.nextToken to this token. If
		/// prevToken already had a successor, that link is overwritten, but the old successor's own
		/// prevToken is left unchanged. A null prevToken yields a token that starts a new list.
		/// </summary>
		public Token(TokenType type, string text, int pos, Token prevToken)
		{
			this.type = type;
			textSource = text;
			this.keyWord = 0;
			this.pos = pos;
			this.prevToken = prevToken;
			// A null text is stored as given. toString would then throw inside Replace and return
			// its short "Exception: Token pos=" fallback.
			if (prevToken != null) prevToken.nextToken = this;
			nextToken = null;

			commentType = CommentType.NONE;

			bracesLevel = 0;
			bracketLevel = 0;
			sqbracketLevel = 0;
			templateLevel = 0;
			namespaceLevel = 0;

			parentType = TypeElement.NONE;
			statementType = Statement.NONE;

			bodyLevel = 0;
			typeElement = TypeElement.NONE;
			alignType = AlignType.NONE;
		}

		/// <summary>
		/// Pairs a TokenType with the literal text that produces it. CppData is built from these
		/// pairs.
		/// </summary>
		public class TypeTable
		{
			public TokenType type;

			public string entry;

			internal TypeTable(TokenType type0, string entry0)
			{
				type = type0;
				entry = entry0;
			}
		}

		/// <summary>
		/// Pairs an integer id with its spelling. cppKeyWordData and preprocData are built from
		/// these pairs.
		/// </summary>
		public class Table
		{
			public int id;

			public string entry;

			internal Table(int id0, string entry0)
			{
				id = id0;
				entry = entry0;
			}
		}

		public static readonly string[] PatternData =
		{
			"%Name%", // 0
			"%Dst%", // 1
			"%Type%", // 2
			"%Class_Name%", // 3
			"%Short_Dst%", // 4
		};

		/// <summary>
		/// Static field initializers run in textual order. Each *_LEN or count field must therefore
		/// stay below its array, otherwise Length is read on null and the type initializer throws.
		/// </summary>
		public static readonly int PATTERN_DATA_LEN = PatternData.Length;

		/// <summary>
		/// Longer spellings come before shorter ones that share a prefix, so a scan that takes the
		/// first match finds the longest token. For example, "&gt;&gt;&gt;=" comes before
		/// "&gt;&gt;&gt;", "&gt;&gt;=" and "&gt;&gt;", and "-&gt;*" comes before "-&gt;" and ".".
		/// ":" appears twice, first as COLON and later as OPERATOR, so a first-match scan returns
		/// COLON.
		/// </summary>
		public static readonly TypeTable[] CppData =
		{
			new TypeTable(TokenType.OPENING_BRACE, "{"),
			new TypeTable(TokenType.CLOSING_BRACE, "}"),
			new TypeTable(TokenType.OPENING_SQBRACKET, "["),
			new TypeTable(TokenType.CLOSING_SQBRACKET, "]"),
			new TypeTable(TokenType.OPENING_BRACKET, "("),
			new TypeTable(TokenType.CLOSING_BRACKET, ")"),
			new TypeTable(TokenType.SEMICOLON, ";"),
			new TypeTable(TokenType.COMMA, ","),
			new TypeTable(TokenType.ELLIPSE, "..."),
			new TypeTable(TokenType.UNARYPP_OPERATOR, "++"),
			new TypeTable(TokenType.UNARYPP_OPERATOR, "--"),
			new TypeTable(TokenType.POINTER, "->*"),
			new TypeTable(TokenType.POINTER, ".*"),
			new TypeTable(TokenType.POINTER, "->"),
			new TypeTable(TokenType.POINTER, "."),
			new TypeTable(TokenType.SCOPE_ACCESS, "::"),
			new TypeTable(TokenType.COLON, ":"),

			new TypeTable(TokenType.OPERATOR, ">>>="),
			new TypeTable(TokenType.OPERATOR, ">>>"),
			new TypeTable(TokenType.OPERATOR, "<<="),
			new TypeTable(TokenType.OPERATOR, ">>="),
			new TypeTable(TokenType.OPERATOR, "<<"),
			new TypeTable(TokenType.OPERATOR, ">>"),
			new TypeTable(TokenType.OPERATOR, "<="),
			new TypeTable(TokenType.OPERATOR, ">="),
			new TypeTable(TokenType.OPERATOR, "=="),
			new TypeTable(TokenType.OPERATOR, "!="),
			new TypeTable(TokenType.OPERATOR, "&&"),
			new TypeTable(TokenType.OPERATOR, "||"),
			new TypeTable(TokenType.OPERATOR, "*="),
			new TypeTable(TokenType.OPERATOR, "/="),
			new TypeTable(TokenType.OPERATOR, "%="),
			new TypeTable(TokenType.OPERATOR, "+="),
			new TypeTable(TokenType.OPERATOR, "-="),
			new TypeTable(TokenType.OPERATOR, "&="),
			new TypeTable(TokenType.OPERATOR, "^="),
			new TypeTable(TokenType.OPERATOR, "|="),
			new TypeTable(TokenType.OPERATOR, "+"),
			new TypeTable(TokenType.OPERATOR, "-"),
			new TypeTable(TokenType.OPERATOR, "*"),
			new TypeTable(TokenType.OPERATOR, "/"),
			new TypeTable(TokenType.OPERATOR, "%"),
			new TypeTable(TokenType.OPERATOR, "<"),
			new TypeTable(TokenType.OPERATOR, ">"),
			new TypeTable(TokenType.OPERATOR, "&"),
			new TypeTable(TokenType.OPERATOR, "^"),
			new TypeTable(TokenType.OPERATOR, "|"),
			new TypeTable(TokenType.OPERATOR, "?"),
			new TypeTable(TokenType.OPERATOR, ":"),
			new TypeTable(TokenType.OPERATOR, "="),
			new TypeTable(TokenType.PRE_OPERATOR, "~"),
			new TypeTable(TokenType.PRE_OPERATOR, "!"),
		};

		/// <summary>
		/// Counts the entries in CppData.
		/// </summary>
		public static readonly int CPP_DATA_LEN = CppData.Length;

		/// <summary>
		/// Maps spellings to keyword ids. Several spellings share one id: "__published" yields
		/// PUBLIC, and "CHAR" yields the same CHAR id as "char". Matching is by exact text, so case
		/// matters everywhere else; for example, "BOOL" maps to BOOL1 while "bool" maps to BOOL.
		/// </summary>
		public static readonly Table[] cppKeyWordData =
		{
			new Table(0, ""),
			new Table(ASM, "asm"),
			new Table(ASM1, "_asm"),
			new Table(ASM2, "__asm"),
			new Table(AUTO, "auto"),
			new Table(BAD_CAST, "bad_cast"),
			new Table(BAD_TYPEID, "bad_typeid"),
			new Table(BASED1, "_based"),
			new Table(BASED2, "__based"),
			new Table(BREAK, "break"),
			new Table(BOOL, "bool"),
			new Table(CASE, "case"),
			new Table(CATCH, "catch"),
			new Table(CDECL, "cdecl"),
			new Table(CDECL2, "__cdecl"),
			new Table(CHAR, "char"),
			new Table(CLASS, "class"),
			new Table(CONST, "const"),
			new Table(CONST_CAST, "const_cast"),
			new Table(CONTINUE, "continue"),
			new Table(_CS, "_cs"),
			new Table(_CS1, "__cs"),
			new Table(DECLSPEC1, "_declspec"),
			new Table(DECLSPEC2, "__declspec"),
			new Table(DEFAULT, "default"),
			new Table(DELETE, "delete"),
			new Table(DLLEXPORT, "dllexport"),
			new Table(DLLIMPORT, "dllimport"),
			new Table(DO, "do"),
			new Table(DOUBLE, "double"),
			new Table(_DS, "_ds"),
			new Table(_DS1, "__ds"),
			new Table(DYN_CAST, "dynamic_cast"),
			new Table(ELSE, "else"),
			new Table(ENUM, "enum"),
			new Table(_ES, "_es"),
			new Table(_ES1, "__es"),
			new Table(EXCEPT, "except"),
			new Table(EXCEPT2, "__except"),
			new Table(EXPLICIT, "explicit"),
			new Table(EXPORT1, "_export"),
			new Table(EXPORT2, "__export"),
			new Table(EXTERN, "extern"),
			new Table(FALSE, "false"),
			new Table(FAR, "far"),
			new Table(FAR1, "_far"),
			new Table(FAR2, "__far"),
			new Table(FASTCALL1, "_fastcall"),
			new Table(FASTCALL2, "__fastcall"),
			new Table(FINALLY, "finally"),
			new Table(FINALLY2, "__finally"),
			new Table(FLOAT, "float"),
			new Table(FOR, "for"),
			new Table(FRIEND, "friend"),
			new Table(GOTO, "goto"),

			new Table(HUGE, "huge"),
			new Table(HUGE1, "_huge"),
			new Table(HUGE2, "__huge"),
			new Table(IF, "if"),
			new Table(IMPORT1, "_import"),
			new Table(IMPORT2, "__import"),
			new Table(INLINE, "inline"),
			new Table(INLINE2, "__inline"),
			new Table(INT, "int"),
			new Table(__INT8, "__int8"),
			new Table(__INT16, "__int16"),
			new Table(__INT32, "__int32"),
			new Table(__INT64, "__int64"),
			new Table(_INT8, "_int8"),
			new Table(_INT16, "_int16"),
			new Table(_INT32, "_int32"),
			new Table(_INT64, "_int64"),

			new Table(INTERRUPT, "interrupt"),
			new Table(INTERRUPT1, "_interrupt"),
			new Table(INTERRUPT2, "__interrupt"),
			new Table(LEAVE2, "__leave"),
			new Table(LOADDS1, "_loadds"),
			new Table(LOADDS2, "__loadds"),
			new Table(LONG, "long"),
			new Table(MULT_INHER, "__multiple_inheritance"),
			new Table(MUTABLE, "mutable"),
			new Table(NAKED, "naked"),
			new Table(NAMESPACE, "namespace"),
			new Table(NEAR, "near"),
			new Table(NEAR1, "_near"),
			new Table(NEAR2, "__near"),
			new Table(NEW, "new"),
			new Table(_OPERATOR, "operator"),

			new Table(PASCAL, "pascal"),
			new Table(PASCAL1, "_pascal"),
			new Table(PASCAL2, "__pascal"),
			new Table(PRIVATE, "private"),
			new Table(PROTECTED, "protected"),
			new Table(PUBLIC, "public"),
			new Table(PUBLIC, "__published"),
			new Table(REGISTER, "register"),
			new Table(REINT_CAST, "reinterpret_cast"),
			new Table(RETURN, "return"),
			new Table(RTTI2, "__rtti"),
			new Table(SAVEREGS1, "_saveregs"),
			new Table(SAVEREGS2, "__saveregs"),
			new Table(_SEG, "_seg"),
			new Table(_SEG1, "__seg"),
			new Table(SHORT, "short"),
			new Table(SIGNED, "signed"),
			new Table(SING_INHER, "__single_inheritance"),
			new Table(SIZEOF, "sizeof"),
			new Table(_SS, "_ss"),
			new Table(_SS1, "__ss"),
			new Table(STATIC, "static"),
			new Table(STAT_CAST, "static_cast"),
			new Table(_STDCALL, "_stdcall"),
			new Table(_STDCALL1, "__stdcall"),
			new Table(STRUCT, "struct"),

			new Table(SWITCH, "switch"),

			new Table(TEMPLATE, "template"),
			new Table(THIS, "this"),
			new Table(THREAD, "thread"),
			new Table(THREAD2, "__thread"),
			new Table(THROW, "throw"),
			new Table(TRUE, "true"),
			new Table(TRY, "try"),
			new Table(TRY2, "__try"),
			new Table(TYPEDEF, "typedef"),
			new Table(TYPEID, "typeid"),
			new Table(TYPE_INFO, "type_info"),
			new Table(TYPENAME, "typename"),
			new Table(UNION, "union"),
			new Table(UNSIGNED, "unsigned"),
			new Table(USING, "using"),
			new Table(VIRTUAL, "virtual"),
			new Table(VIRT_INHER, "__virtual_inheritance"),
			new Table(VOID, "void"),
			new Table(VOLATILE, "volatile"),
			new Table(WCHAR_T, "wchar_t"),
			new Table(WHILE, "while"),

			new Table(XALLOC, "xalloc"),

			new Table(CHAR16_T, "char16_t"),
			new Table(CHAR32_T, "char32_t"),

			new Table(BOOL1, "BOOL"),
			new Table(BOOLEAN, "boolean"),
			new Table(BYTE, "byte"),
			new Table(CHAR, "CHAR"),
			new Table(TCHAR, "TCHAR"),
			new Table(_TCHAR, "_TCHAR"),
		};

		/// <summary>
		/// Counts the entries in cppKeyWordData, including the first entry with id 0.
		/// </summary>
		public static readonly int CPP_KEYWORDS_NUM = cppKeyWordData.Length;

		/// <summary>
		/// Lists the keyword ids that count as type names. CONST is included, so a const qualifier
		/// is grouped with the built-in types. BYTE1, INTEGER, VARIANT and WORD have no spelling in
		/// cppKeyWordData.
		/// </summary>
		public static readonly int[] cppTypes =
		{
			BOOL,
			BOOLEAN,
			BYTE,
			BYTE1,
			CHAR,
			CONST,
			DOUBLE,
			FLOAT,
			INT,
			__INT8,
			__INT16,
			__INT32,
			__INT64,
			_INT8,
			_INT16,
			_INT32,
			_INT64,
			INTEGER,
			LONG,
			SHORT,
			SIGNED,
			TCHAR,
			_TCHAR,
			UNSIGNED,
			VARIANT,
			VOID,
			WORD,
			WCHAR_T,
			CHAR16_T,
			CHAR32_T,
			WORD1,
		};

		public static readonly int CPP_TYPES = cppTypes.Length;

		/// <summary>
		/// Maps directive names, written without the leading '#', to their ids. Of the directive
		/// ids defined above, D_DEFINE, D_ERROR, D_LINE, D_PRAGMA, D_UNDEF and D_WARN have no name
		/// here, and the D_OTHER entry is spelled with its own constant name.
		/// </summary>
		public static readonly Table[] preprocData =
		{
			new Table(D_ELIF, "elif"),
			new Table(D_ELSE, "else"),
			new Table(D_ENDIF, "endif"),
			new Table(D_IF, "if"),
			new Table(D_IFDEF, "ifdef"),
			new Table(D_IFNDEF, "ifndef"),
			new Table(D_INCLUDE, "include"),
			new Table(D_OTHER, "D_OTHER"),
		};

		/// <summary>
		/// Counts the entries in preprocData, which is 8.
		/// </summary>
		public static readonly int PREPROC_DATA_LEN = preprocData.Length;

		/**
		 * Token copy
		 * @return A clone of the original token 
		 **/
		public virtual object Clone()
		{
			// MemberwiseClone copies the references in prevToken and nextToken. The copy therefore
			// points at the same neighbours, while those neighbours still point at the original
			// token. If an exception occurs, the caller receives null instead of a copy.
			try
			{
				return MemberwiseClone();
			}
			catch (Exception)
			{
			}

			return null;
		}

		/// <summary>
		/// Builds a one-line debugging description of every field. When withStatement is true and
		/// this token starts a statement, a header showing the statement's type and text is placed
		/// before that line.
		/// </summary>
		public string toString(bool withStatement)
		{
			try
			{
				// Neighbours are identified by their pos values rather than by recursing into
				// their own toString, which keeps the output bounded to this token.
				var prev = prevToken == null ? "null" : "" + prevToken.pos;
				var next = nextToken == null ? "null" : "" + nextToken.pos;

				var pre = new StringBuilder();
				var preText = "";
				// The preview starts with this token's text and then adds following tokens until
				// it reaches one whose statementType is set, because that token begins the next
				// statement.
				if (withStatement && statementType != Statement.NONE)
				{
					pre.Append(textSource);
					var next2 = nextToken;
					var ss = 0;
					// The loop only continues over tokens whose statementType is NONE. For a
					// PREPROC token, the check below therefore breaks on the first pass, since
					// PREPROC differs from NONE, and the preview holds only this token's own text.
					while (next2 != null && next2.statementType == Statement.NONE)
					{
						ss++;
						if (statementType == Statement.PREPROC && statementType != next2.statementType)
						{
							// eat only the preproc statement - elements like '(' wouldn't appear in the statementText
							break;
						}

						pre.Append(next2.textSource);

						// The counter rises before each append, so at most 11 following tokens are
						// added. After the 11th, "..." is appended and the loop stops; for
						// example, a 20-token statement shows its first 12 texts followed by
						// "...".
						if (ss > 10)
						{
							pre.Append("...");
							break;
						}

						next2 = next2.nextToken;
					}

					// Trim removes leading and trailing whitespace that the concatenated token
					// texts might carry. The header is wrapped in newlines, so the statement
					// preview sits on its own line above the token line.
					preText = "\n##### statement: " + statementType + ", statementText=<_" + pre.ToString().Trim() +
					          "_>\n";
				}

				// Carriage returns and line feeds in the source text are written as the escapes \r
				// and \n, so one token always prints as a single line even when its text spans
				// several lines.
				var ret = preText
				          + "Token pos=" + pos
				          + " type=" + type
				          + " comment=" + commentType
				          + " braces/ns=" + bracesLevel + "/" + namespaceLevel
				          + ".(" + bracketLevel
				          + ").[" + sqbracketLevel
				          + "].<" + templateLevel + ">" +
				          "-parent=" + parentType +
				          " source=<" + textSource.Replace("\r", "\\r").Replace("\n", "\\n") + ">" +
				          "  keyword=" + keyWord +
				          " prev=" + prev +
				          " next=" + next + " body=" + bodyLevel +
				          " typeElement=" + typeElement +
				          " align=" + alignType;
				return ret;
			}
			catch
			{
				// Any exception while building the string, such as a null textSource, falls back
				// to a minimal line that reports only the position.
				return "Exception: Token pos=" + pos;
			}
		}

		/// <summary>
		/// Passes true, so debugger displays and string conversions include the statement preview
		/// for tokens that start a statement.
		/// </summary>
		public override string ToString()
		{
			return toString(true);
		}
	}
}
