/*
 * Models one lexed Delphi token as a node in a doubly linked token list, carrying its source text,
 * its keyword id and the formatter's per-token state such as nesting depths, section, statement
 * kind and alignment. Creating a token with the four-argument constructor appends it after its
 * predecessor, so a list is built by constructing tokens in source order. Static tables map
 * lowercase keyword and directive text to the integer constants declared here, punctuation strings
 * to token types, and preprocessor directive names to ids. toString renders a token, and
 * optionally a preview of its statement, for diagnostic output.
 */
using System;
using System.Text;
using Branetec.Modeling.Formatter;


namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// Clone uses MemberwiseClone, so the copy is shallow: it shares prevToken, nextToken and
	/// textSource with the original, and it is not linked into the list from either neighbour.
	/// </summary>
	public sealed class Token : ICloneable
	{
		public TokenType	type;
		/// <summary>
		/// Raw source text of the token; toString prints it with carriage returns and line feeds
		/// escaped.
		/// </summary>
		public string		textSource;
		/// <summary>
		/// Holds one of the int constants below, or NONE (0) when the token is not a keyword; both
		/// constructors start it at 0.
		/// </summary>
		public int			keyWord;
		public int			pos;			// symbol Start position in source
		/// <summary>
		/// prevToken and nextToken form the doubly linked list; null marks the head and tail, and
		/// toString shows each neighbour by its pos.
		/// </summary>
		public Token	    prevToken;
		public Token	    nextToken;
		public CommentType	commentType;
		public int			indentLevel;
		/// <summary>
		/// bracketLevel, sqbracketLevel and templateLevel are printed by toString as
		/// ".(b).[s].&lt;t&gt;" after the indent level.
		/// </summary>
		public int			bracketLevel;
		public int			sqbracketLevel;
		public int			templateLevel;
		public TypeElement	parentType;
		public Statement	statementType;
		public Section		section;
		public Subsection	subsection;
		public TypeElement	typeElement;
		/// <summary>
		/// Neither constructor assigns alignType, so it keeps its default value until set
		/// elsewhere.
		/// </summary>
		public AlignType	alignType;
		
		/// <summary>
		/// Builds an unlinked token with empty text and every enum at NONE; EMPTY_TOKEN is created
		/// this way.
		/// </summary>
		public Token ()
		{
			type			= TokenType.UNKNOWN;
			textSource		= "";
			keyWord			= 0;
			pos				= 0;
			prevToken		= null;
			nextToken		= null;
			commentType		= CommentType.NONE;
			indentLevel		= 0;
			bracketLevel	= 0;
			sqbracketLevel	= 0;
			templateLevel	= 0;
			parentType		= TypeElement.NONE;
			statementType	= Statement.NONE;
			section			= Section.NONE;
			subsection		= Subsection.NONE;
			typeElement     = TypeElement.NONE;
		}
		
		/// <summary>
		/// Appends the new token after prevToken by also setting prevToken.nextToken; any successor
		/// prevToken already had is replaced without its prevToken being updated.
		/// </summary>
		public Token(TokenType type, string text, int pos, Token prevToken)
		{
			this.type			= type;
			this.textSource		= text;
			this.keyWord		= 0;
			this.pos			= pos;
			this.prevToken		= prevToken;
			// A null prevToken makes this token the head of a new list.
			if (prevToken != null)
				prevToken.nextToken = this;
			this.nextToken		= null;
			this.commentType	= CommentType.NONE;
			this.indentLevel	= 0;
			this.bracketLevel	= 0;
			this.sqbracketLevel	= 0;
			this.templateLevel	= 0;
			this.parentType		= TypeElement.NONE;
			this.statementType	= Statement.NONE;
			this.section		= Section.NONE;
			this.subsection		= Subsection.NONE;
			this.typeElement    = TypeElement.NONE;
		}
		
		/// <summary>
		/// On failure the error is written to standard error and null is returned instead of
		/// throwing, so callers receive null rather than an exception.
		/// </summary>
		public Object Clone()
		{
			try {
				return MemberwiseClone();
			}
			catch (Exception) {
				Console.Error.WriteLine("unable to clone Token");
				return null;
			}
		}
		
		/// <summary>
		/// One shared, default-constructed token exposed as a static field.
		/// </summary>
		public static Token EMPTY_TOKEN = new Token();
		/// <summary>
		/// With withStatement true and a statementType set, a header line is prefixed showing this
		/// token's text followed by the texts of the following tokens up to the next token that has
		/// its own statementType. Trace: j is incremented before each append, so after the 11th
		/// following token j becomes 11, "..." is appended and the loop stops, giving at most 12
		/// texts in the preview.
		/// </summary>
		public string	toString(bool withStatement)
		{
			// Neighbours are identified by source position rather than text, and "null" is printed
			// at either end of the list.
			string pos1 = prevToken == null ? "null" : ""+prevToken.pos;
			string pos2 = nextToken == null ? "null" : ""+nextToken.pos;
			StringBuilder sb = new StringBuilder ();
			string stsource = "";
			string text = textSource;
			try
			{
				if (withStatement && statementType != Statement.NONE)
				{
					sb.Append (textSource);
					Token nextTo = nextToken;
					int j=0;
					while (nextTo != null && nextTo.statementType == Statement.NONE)
					{
						j++;
						sb.Append (nextTo.textSource);
						if (j > 10)
						{
							sb.Append ("...");
							break;
						}
						nextTo = nextTo.nextToken;
					}
					// Trim strips whitespace from the ends of the joined preview; the header
					// starts and ends with a newline so it sits on its own line above the token
					// description.
					stsource = "\n##### statement: " + statementType + ", statementText=<_" + sb.ToString().Trim() + "_>\n";
				}
				// Escaping keeps the token on the expected lines: source text "end;\r\n" prints as
				// end;\r\n with literal backslashes.
				text   = text.Replace ("\r", "\\r").Replace ("\n", "\\n");
			} catch
			{
				// A null textSource makes Replace throw, and the printed source then becomes just
				// "*Exception*".
				text = "*Exception*" + text;
			}
			// Example output for a token at pos 5 with indent 2 inside one pair of round brackets:
			// "Token pos=5 type=... comment=... indent=2.(1).[0].<0>-parent=..." followed by a
			// second indented line with section, subsection, typeElement and align.
			return
				stsource + 
				"Token pos=" + pos +
				" type=" + type +
				" comment=" + commentType +
				" indent=" + indentLevel +
				".(" + bracketLevel +
				").[" + sqbracketLevel +
				"].<" + templateLevel +
				">"+
				"-parent=" + parentType +
				" source=<" + text + ">" +
				"  keyword=" + this.keyWord +
				" prev=" + pos1 +
				" next=" + pos2 + 
				"\n       section=" + section +
				" subsection=" + subsection +
				" typeElement=" + typeElement +
				" align=" + alignType;
		}

		/// <summary>
		/// Default string form always includes the statement preview when statementType is not
		/// NONE.
		/// </summary>
		public override string ToString()
		{
			return toString(true);
		}
		
		/*
		 * 
		 **************************************************************************
		 *   here are constants for working with keywords, etc.
		 **************************************************************************
		 */

		// token type is TokenType.RESERVED:

		public const int NONE					= 0;

		/// <summary>
		/// Reserved words are numbered from 101, matching reserved_offset.
		/// </summary>
		public const int AND					= 101;
		public const int ARRAY					= 102;
		public const int AS						= 103;
		public const int ASM					= 104;
		public const int BEGIN					= 105;
		public const int CASE					= 106;
		public const int CLASS					= 107;
		public const int CONST					= 108;
		public const int CONSTRUCTOR			= 109;
		public const int DESTRUCTOR				= 110;
		public const int DISPINTERFACE			= 111;
		public const int DIV					= 112;
		public const int DO						= 113;
		public const int DOWNTO					= 114;
		public const int ELSE					= 115;
		public const int END					= 116;
		public const int EXCEPT					= 117;
		public const int EXPORTS				= 118;
		public const int FILE					= 119;
		public const int FINALIZATION			= 120;
		public const int FINALLY				= 121;
		public const int FOR					= 122;
		public const int FUNCTION				= 123;
		public const int GOTO					= 124;
		public const int HIGH					= 125;
		public const int IF						= 126;
		public const int IMPLEMENTATION			= 127;
		public const int IN						= 128;
		public const int INHERITED				= 129;
		public const int INITIALIZATION			= 130;
		public const int INLINE					= 131;
		public const int INTERFACE				= 132;
		public const int IS						= 133;
		public const int LABEL					= 134;
		public const int LIBRARY				= 135;
		public const int LOW					= 136;
		public const int MOD					= 137;
		public const int NIL					= 138;
		public const int NOT					= 139;
		public const int OBJECT					= 140;
		public const int OF						= 141;
		public const int OR						= 142;
		public const int OUT					= 143;
		public const int PACKED					= 144;
		public const int PROCEDURE				= 145;
		public const int PROGRAM				= 146;
		public const int PROPERTY				= 147;
		public const int RAISE					= 148;
		public const int RECORD					= 149;
		public const int REPEAT					= 150;
		public const int RESOURCESTRING			= 151;
		public const int SET					= 152;
		public const int SHL					= 153;
		public const int SHR					= 154;
		public const int STRING					= 155;
		public const int THEN					= 156;
		public const int THREADVAR				= 157;
		public const int TO						= 158;
		public const int TRY					= 159;
		public const int TYPE					= 160;
		public const int UNIT					= 161;
		public const int UNTIL					= 162;
		public const int USES					= 163;
		public const int VAR					= 164;
		public const int WHILE					= 165;
		public const int WITH					= 166;
		public const int XOR					= 167;
		public const int SEALED					= 168;
		/// <summary>
		/// Looked up from the word "helper" in delphiKeyWordData.
		/// </summary>
		public const int HELPER_FOR				= 169;
		public const int OPERATOR				= 170;

		public const int INTERFACE_SECTION		= 180; // for interface sections
		public const int STATIC_VAR				= 181; // for static variables

		/// <summary>
		/// delphiKeyWordData maps private, protected, public and published all to this id, so
		/// lookups through that table never produce PRIVATE through PUBLISHED (187 to 190).
		/// </summary>
		public const int VISIBILITY				= 182; // public, etc.
		public const int ABSTRACT				= 185;
		public const int AUTOMATED				= 186;
		public const int PRIVATE				= 187;
		public const int PROTECTED				= 188;
		public const int PUBLIC					= 189;
		public const int PUBLISHED				= 190;
		public const int ON						= 191;
		public const int STRICT					= 192;
		public const int RESIDENT				= 193;
		
		/// <summary>
		/// Shared by many directives in delphiKeyWordData, such as cdecl, override, virtual,
		/// stdcall and final, so those words get the same id there and their own constants (for
		/// example CDECL 205 or VIRTUAL 238) are not what that table yields.
		/// </summary>
		public const int FUNC_SUFFIX			= 299;
		
		/// <summary>
		/// Directive ids start at 201, matching directives_offset; some numbers in this run are
		/// skipped.
		/// </summary>
		public const int ABSOLUTE				= 201;
		public const int ASSEMBLER				= 203;
		public const int CDECL					= 205;
		public const int CONTAINS				= 206;
		public const int DEFAULT				= 207;
		public const int DISPID					= 208;
		public const int DYNAMIC				= 209;
		public const int EXPORT					= 210;
		public const int EXTERNAL				= 211;
		public const int FAR					= 212;
		public const int FORWARD				= 213;
		public const int IMPLEMENTS				= 214;
		public const int INDEX					= 215;
		public const int MESSAGE				= 216;
		public const int NAME					= 217;
		public const int NEAR					= 218;
		public const int NODEFAULT				= 219;
		public const int OVERLOAD				= 220;
		public const int OVERRIDE				= 221;
		public const int PACKAGE				= 222;
		public const int PASCAL					= 223;
		public const int READ					= 228;
		public const int READONLY				= 229;
		public const int REGISTER				= 230;
		public const int REINTRODUCE			= 231;
		public const int REQUIRES				= 232;
		public const int SAFECALL				= 234;
		public const int STATIC					= 235;
		public const int STDCALL				= 236;
		public const int STORED					= 237;
		public const int VIRTUAL				= 238;
		public const int WRITE					= 239;
		public const int WRITEONLY				= 240;
		public const int PLATFORM				= 242;	// new for Delphi for.NET
		public const int DEPRECATED				= 243;	// new for Delphi for.NET
		public const int LOCAL					= 244;	// new for Delphi for.NET
		public const int VARARGS				= 245;	// new for Delphi for.NET
		
		public const int FINAL					= 260;	// final method
		
		//reserved function
		public const int BOOLEAN				= 301;
		public const int BYTE					= 302;
		public const int CHAR					= 303;
		public const int CHR					= 304;
		public const int COMP					= 305;
		public const int COS					= 306;
		public const int DOUBLE					= 307;
		public const int EXTENDED				= 308;
		public const int FALSE					= 309;
		public const int INTEGER				= 310;
		public const int LN						= 311;
		public const int LONGINT				= 312;
		public const int MAXINT					= 313;
		public const int ORD					= 314;
		public const int READLN					= 315;
		public const int REAL					= 316;
		public const int SHORTINT				= 317;
		public const int SIN					= 318;
		public const int SINGLE					= 319;
		public const int SQR					= 320;
		public const int SQRT					= 321;
		public const int TRUE					= 322;
		public const int WORD_TYPE				= 323;
		public const int WRITELN				= 324;

		// token type is TokenType.PREPROC:
		
		public const int D_IF					= 501;
		public const int D_ELSE					= 502;
		public const int D_ELIF					= 503;
		public const int D_ENDIF				= 504;
		/// <summary>
		/// Covers any preprocessor directive not matched by name in preprocData.
		/// </summary>
		public const int D_OTHER				= 510; //other directives as {$R e:\*.res}
		

		/// <summary>
		/// Each offset is the first id of its group: reserved 101, directives 201, reserved
		/// functions and types 301, preprocessor 501; the visibility ids 180 to 193 and FINAL 260
		/// lie between these group starts.
		/// </summary>
		public const int reserved_offset		= 101;
		public const int directives_offset		= 201;
		public const int additional_offset		= 301;
		public const int preproc_offset			= 501;

		/// <summary>
		/// Pairs a keyword id with its lowercase text; the constructor is internal, so instances
		/// come from this assembly.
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

		/// <summary>
		/// Five placeholder names written between percent signs; PATTERN_DATA_LEN is their count.
		/// </summary>
		public static readonly string[] PatternData = {"%Name%", "%Dst%", "%Type%", "%Class_Name%", "%Short_Dst%"};
		public static readonly int PATTERN_DATA_LEN = PatternData.Length;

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
		/// Each multi-character symbol is listed before any shorter symbol that is its prefix ("(."
		/// before "(", ":=" before ":", ".." before ".", "&lt;=" before "&lt;", "@@" before "@"),
		/// which matters when the table is scanned in order and the first match wins. "(." and ".)"
		/// map to the square-bracket types as alternates for "[" and "]".
		/// </summary>
		public static readonly TypeTable[] DelphiData = {new TypeTable(TokenType.OPENING_SQBRACKET, "(."), new TypeTable(TokenType.CLOSING_SQBRACKET, ".)"), new TypeTable(TokenType.OPENING_SQBRACKET, "["), new TypeTable(TokenType.CLOSING_SQBRACKET, "]"), new TypeTable(TokenType.OPENING_BRACKET, "("), new TypeTable(TokenType.CLOSING_BRACKET, ")"), new TypeTable(TokenType.ASSIGN, ":="), new TypeTable(TokenType.COLON, ":"), new TypeTable(TokenType.EQUALS, "="), new TypeTable(TokenType.SEMICOLON, ";"), new TypeTable(TokenType.COMMA, ","), new TypeTable(TokenType.ELLIPSE, ".."), new TypeTable(TokenType.POINTER, "."), new TypeTable(TokenType.OPERATOR, "<="), new TypeTable(TokenType.OPERATOR, ">="), new TypeTable(TokenType.OPERATOR, ">>"), new TypeTable(TokenType.OPERATOR, "<<"), new TypeTable(TokenType.OPERATOR, "<>"), new TypeTable(TokenType.OPERATOR, "<"), new TypeTable(TokenType.OPERATOR, ">"), new TypeTable(TokenType.OPERATOR, "+"), new TypeTable(TokenType.OPERATOR, "-"), new TypeTable(TokenType.OPERATOR, "*"), new TypeTable(TokenType.OPERATOR, "/"), new TypeTable(TokenType.ADDRESS, "@@"), new TypeTable(TokenType.ADDRESS, "@"), new TypeTable(TokenType.REF_TYPE, "^")};
		public static readonly int DELPHI_DATA_LEN = DelphiData.Length;
		
		/// <summary>
		/// Entry 0 is the NONE id with empty text, entries are not in id order ("operator" 170
		/// follows "of" 141), and several texts share an id, so an array index is not a keyword id.
		/// "word" maps to WORD_TYPE (323).
		/// </summary>
		public static readonly Table[] delphiKeyWordData = new Table[]{new Table(0, ""), new Table(101, "and"), new Table(102, "array"), new Table(103, "as"), new Table(104, "asm"), new Table(105, "begin"), new Table(106, "case"), new Table(107, "class"), new Table(108, "const"), new Table(109, "constructor"), new Table(110, "destructor"), new Table(111, "dispinterface"), new Table(112, "div"), new Table(113, "do"), new Table(114,  "downto"), new Table(115, "else"), new Table(116, "end"), new Table(117, "except"), new Table(118, "exports"), new Table(119, "file"), new Table(120, "finalization"), new Table(121, "finally"), new Table(122, "for"), new Table(123, "function"), new Table(124, "goto"), new Table(125, "high"), new Table(126, "if"), new Table(127, "implementation"), new Table(128, "in"), new Table(129, "inherited"), new Table(130, "initialization"), new Table(131, "inline"), new Table(132, "interface"), new Table(133, "is"), new Table(134, "label"), new Table(135, "library"), new Table(136, "low"), new Table(137, "mod"), new Table(138, "nil"), new Table(139, "not"), new Table(140, "object"), new Table(141, "of"), new Table(170, "operator"), new Table(142, "or"), new Table(143, "out"), new Table(144, "packed"), new Table(145, "procedure"), new Table(146, "program"), new Table(147, "property"), new Table(148, "raise"), new Table(149, "record"), new Table(150, "repeat"), new Table(151, "resourcestring"), new Table(152, "set"), new Table(153, "shl"), new Table(154, "shr"), new Table(155, "string"), new Table(156, "then"), new Table(157, "threadvar"), new Table(158, "to"), new Table(159, "try"), new Table(160, "type"), new Table(161, "unit"), new Table(162, "until"), new Table(163, "uses"), new Table(164, "var"), new Table(165, "while"), new Table(166, "with"), new Table(167, "xor"), new Table(169, "helper"), new Table(168, "sealed"), new Table(201, "absolute"), new Table(185, "abstract"), new Table(203, "assembler"), new Table(186, "automated"), new Table(299, "cdecl"), new Table(206, "contains"), new Table(207, "default"), new Table(208, "dispid"), new Table(209, "dynamic"), new Table(299, "export"), new Table(211, "external"), new Table(299, "far"), new Table(299, "forward"), new Table(214, "implements"), new Table(215, "index"), new Table(216, "message"), new Table(217, "name"), new Table(299, "near"), new Table(219, "nodefault"), new Table(299, "overload"), new Table(299, "override"), new Table(222, "package"), new Table(299, "pascal"), new Table(182, "private"), new Table(182, "protected"), new Table(182, "public"), new Table(182, "published"), new Table(228, "read"), new Table(229, "readonly"), new Table(299, "register"), new Table(299, "reintroduce"), new Table(232, "requires"), new Table(193, "resident"), new Table(299, "safecall"), new Table(299, "static"), new Table(299, "stdcall"), new Table(237, "stored"), new Table(299, "virtual"), new Table(239, "write"), new Table(240, "writeonly"), new Table(191, "on"), new Table(242, "platform"), new Table(243, "deprecated"), new Table(244, "local"), new Table(299, "varargs"), new Table(192, "strict"), new Table(299, "final"), new Table(301, "boolean"), new Table(302, "byte"), new Table(303, "char"), new Table(304, "chr"), new Table(305, "comp"), new Table(306, "cos"), new Table(307, "double"), new Table(308, "extended"), new Table(309, "false"), new Table(310, "integer"), new Table(311, "ln"), new Table(312, "longint"), new Table(313, "maxint"), new Table(314, "ord"), new Table(315, "readln"), new Table(316, "real"), new Table(317, "shortint"), new Table(318, "sin"), new Table(319, "single"), new Table(320, "sqr"), new Table(321, "sqrt"), new Table(322, "true"), new Table(323, "word"), new Table(324, "writeln")};
		public static readonly int DELPHI_KEYWORDS_NUM = delphiKeyWordData.Length;
		
		/// <summary>
		/// Six ids drawn from the directive and reserved-function groups: WRITE, READLN, WRITELN,
		/// SQRT, SIN and COS.
		/// </summary>
		public static readonly int[] delphiFunctions = {WRITE, READLN, WRITELN, SQRT, SIN, COS};
		
		/// <summary>
		/// Several spellings share one id: "if", "ifdef" and "ifndef" map to D_IF, and "ifend" and
		/// "endif" map to D_ENDIF; the last entry carries D_OTHER.
		/// </summary>
		public static readonly Table[] preprocData = {new Table(501, "if"), new Table(501, "ifdef"), new Table(501, "ifndef"), new Table(502, "else"), new Table(503, "elseif"), new Table(504, "ifend"), new Table(504, "endif"), new Table(510, "?????")};
		public static readonly int PREPROC_DATA_LEN = preprocData.Length;
	}	
}
