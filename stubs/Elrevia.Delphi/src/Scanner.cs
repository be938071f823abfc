using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Globalization;
using Elrevia.Studio;

namespace Elrevia.Delphi.Parser.Internals
{
	[System.Serializable]
	public class Scanner
	{
		public const char P_EOL = '\n';
		/// <summary>
		/// Compound operators use codes below the printable range, so they never collide with
		/// single-character tokens, which are returned as their own character. Next writes these as
		/// the literals '\x04'..'\x08', which must stay equal to these constants.
		/// </summary>
		public const char TK_NOTEQ = (char)0x04;
		public const char TK_LESSEQ = (char)0x05;
		public const char TK_GREATEREQ = (char)0x06;
		public const char TK_BECOMES = (char)0x07;
		public const char TK_DOTDOT = (char)0x08;
		/// <summary>
		/// Next writes TK_ID and TK_STRINGCONST as the literals '\x80' and '\x83'.
		/// </summary>
		public const char TK_ID = (char)0x80;
		public const char TK_INTCONST = (char)0x81;
		public const char TK_REALCONST = (char)0x82;
		public const char TK_STRINGCONST = (char)0x83;
		/// <summary>
		/// Reserved-word tokens run contiguously from TK_AND to TK_XOR. SetIdentsOnly relies on
		/// that range.
		/// </summary>
		public const char TK_AND = (char)0x84;
		public const char TK_ARRAY = (char)0x85;
		public const char TK_AS = (char)0x86;
		public const char TK_ASM = (char)0x87;
		public const char TK_BEGIN = (char)0x88;
		public const char TK_CASE = (char)0x89;
		public const char TK_CLASS = (char)0x8A;
		public const char TK_CONST = (char)0x8B;
		public const char TK_CONSTRUCTOR = (char)0x8C;
		public const char TK_DESTRUCTOR = (char)0x8D;
		public const char TK_DISPINTERFACE = (char)0x8E;
		public const char TK_DIV = (char)0x8F;
		public const char TK_DO = (char)0x90;
		public const char TK_DOWNTO = (char)0x91;
		public const char TK_ELSE = (char)0x92;
		public const char TK_END = (char)0x93;
		public const char TK_EXCEPT = (char)0x94;
		public const char TK_EXPORTS = (char)0x95;
		public const char TK_FILE = (char)0x96;
		public const char TK_FINALIZATION = (char)0x97;
		public const char TK_FINALLY = (char)0x98;
		public const char TK_FOR = (char)0x99;
		public const char TK_FUNCTION = (char)0x9A;
		public const char TK_GOTO = (char)0x9B;
		public const char TK_IF = (char)0x9C;
		public const char TK_IMPLEMENTATION = (char)0x9D;
		public const char TK_IN = (char)0x9E;
		public const char TK_INHERITED = (char)0x9F;
		public const char TK_INITIALIZATION = (char)0xA0;
		public const char TK_INLINE = (char)0xA1;
		public const char TK_INTERFACE = (char)0xA2;
		public const char TK_IS = (char)0xA3;
		public const char TK_LABEL = (char)0xA4;
		public const char TK_LIBRARY = (char)0xA5;
		public const char TK_MOD = (char)0xA6;
		public const char TK_NIL = (char)0xA7;
		public const char TK_NOT = (char)0xA8;
		public const char TK_OBJECT = (char)0xA9;
		public const char TK_OF = (char)0xAA;
		public const char TK_OR = (char)0xAB;
		public const char TK_PACKED = (char)0xAC;
		public const char TK_PROCEDURE = (char)0xAD;
		public const char TK_PROGRAM = (char)0xAE;
		public const char TK_PROPERTY = (char)0xAF;
		public const char TK_RAISE = (char)0xB0;
		public const char TK_RECORD = (char)0xB1;
		public const char TK_REPEAT = (char)0xB2;
		public const char TK_RESSTRING = (char)0xB3;
		public const char TK_SET = (char)0xB4;
		public const char TK_SHL = (char)0xB5;
		public const char TK_SHR = (char)0xB6;
		public const char TK_STRING = (char)0xB7;
		public const char TK_THEN = (char)0xB8;
		public const char TK_THREADVAR = (char)0xB9;
		public const char TK_TO = (char)0xBA;
		public const char TK_TRY = (char)0xBB;
		public const char TK_TYPE = (char)0xBC;
		public const char TK_UNIT = (char)0xBD;
		public const char TK_UNTIL = (char)0xBE;
		public const char TK_USES = (char)0xBF;
		public const char TK_VAR = (char)0xC0;
		public const char TK_WHILE = (char)0xC1;
		public const char TK_WITH = (char)0xC2;
		public const char TK_XOR = (char)0xC3;
		public const char TK_STRING_BASE = (char)0xC4;
		public const char TK_CONFLICT_BASE = (char)0xE5;
		public const char TK_EOF = (char)0xE6;
		/// <summary>
		/// Values 1 to LDIR_OBJEXPORTALL are the ON/OFF switches, and Directive tests for them with
		/// a single comparison. New switches belong in that range and other directives after it.
		/// </summary>
		public const int LDIR_ASSERTIONS = 1;
		public const int LDIR_BOOLEVAL = 2;
		public const int LDIR_DEBUGINFO = 3;
		public const int LDIR_EXTENDEDSYNTAX = 4;
		public const int LDIR_FINITEFLOAT = 5;
		public const int LDIR_HINTS = 6;
		public const int LDIR_IMPORTEDDATA = 7;
		public const int LDIR_IOCHECKS = 8;
		public const int LDIR_IMPLICITBUILD = 9;
		public const int LDIR_LOCALSYMBOLS = 10;
		public const int LDIR_LONGSTRINGS = 11;
		public const int LDIR_OPENSTRINGS = 12;
		public const int LDIR_OPTIMIZATION = 13;
		public const int LDIR_OVERFLOWCHECKS = 14;
		public const int LDIR_RANGECHECKS = 15;
		public const int LDIR_REALCOMPAT = 16;
		public const int LDIR_REFERENCEINFO = 17;
		public const int LDIR_DEFINITIONINFO = 18;
		public const int LDIR_SAFEDIVIDE = 19;
		public const int LDIR_STACKCHECKS = 20;
		public const int LDIR_STACKFRAMES = 21;
		public const int LDIR_TYPEDADDRESS = 22;
		public const int LDIR_TYPEINFO = 23;
		public const int LDIR_METHODINFO = 24;
		public const int LDIR_VARSTRINGCHECKS = 25;
		public const int LDIR_WARNINGS = 26;
		public const int LDIR_WRITEABLECONST = 27;
		public const int LDIR_OBJEXPORTALL = 28;
		public const int LDIR_ALIGN = 29;
		public const int LDIR_MINENUMSIZE = 30;
		public const int LDIR_IMAGEBASE = 31;
		public const int LDIR_MAXSTACKSIZE = 32;
		public const int LDIR_MINSTACKSIZE = 33;
		public const int LDIR_RESOURCERESERVE = 34;
		public const int LDIR_OBJPRIORITY = 35;
		public const int LDIR_EXTENSION = 36;
		public const int LDIR_INCLUDE = 37;
		public const int LDIR_LINK = 38;
		public const int LDIR_RESOURCE = 39;
		public const int LDIR_DESCRIPTION = 40;
		public const int LDIR_HPPEMIT = 41;
		public const int LDIR_NOINCLUDE = 42;
		public const int LDIR_APPTYPE = 43;
		public const int LDIR_SONAME = 44;
		public const int LDIR_SOVERSION = 45;
		public const int LDIR_SOPREFIX = 46;
		public const int LDIR_SOSUFFIX = 47;
		public const int LDIR_LIBVERSION = 48;
		public const int LDIR_LIBPREFIX = 49;
		public const int LDIR_LIBSUFFIX = 50;
		public const int LDIR_DENYPACKAGEUNIT = 51;
		public const int LDIR_DESIGNONLY = 52;
		public const int LDIR_RUNONLY = 53;
		public const int LDIR_WEAKPACKAGEUNIT = 54;
		public const int LDIR_ALLOWVARPROPSETTER = 55;
		public const int LDIR_DUPLICATEENABLE = 56;
		public const int LDIR_INLINE = 57;
		public const int LDIR_EXTERNALSYM = 58;
		public const int LDIR_NODEFINE = 59;
		public const int LDIR_YD = 60;
		public const int LDIR_OLDOBJWARN = 61;
		public const int LDIR_WARN = 62;
		public const int LDIR_MESSAGE = 63;
		public const int LDIR_SETPEFLAGS = 64;
		public const int LDIR_SETPEOPTFLAGS = 65;
		public const int LDIR_REGION = 66;
		public const int LDIR_ENDREGION = 67;
		public const int LDIR_UNSAFE = 68;
		public const int LDIR_AUTOBOX = 69;
		public const int LDIR_UNSAFECODE = 70;
		/// <summary>
		/// The largest int, so it never falls in the switch range.
		/// </summary>
		public const int LDIR_NONE = 0x7fffffff;
		public const int NM_SYSTEM = 0;
		public const int NM_SYSINIT = 1;
		public const int NM_VARIANTS = 2;
		public const int NM_RESULT = 3;
		public const int NM_SELF = 4;
		public const int NM_CHAR = 5;
		public const int NM_WCHAR = 6;
		public const int NM_SHORTSTRING = 7;
		public const int NM_FILE = 8;
		public const int NM_OBJECT = 9;
		public const int NM_INTEGER = 10;
		public const int NM_BOOLEAN = 11;
		public const int NM_ANSISTRING = 12;
		public const int NM_PROGRAM = 13;
		public const int NM_ADDEXITPROC = 14;
		public const int NM_FINALREC = 15;
		public const int NM_TDATETIME = 16;
		public const int NM_FINALIZATION = 17;
		public const int NM_IINTERFACE = 18;
		public const int NM_IDISPATCH = 19;
		public const int NM_TGUID = 20;
		public const int NM_LONGSTRING = 21;
		public const int NM_WIDESTRING = 22;
		public const int NM_ABSTRACTERROR = 23;
		public const int NM_HINSTANCE = 24;
		public const int NM_CLASSHELPER = 25;
		public const int NM_TCUSTOM_ATTR = 26;
		public const int NM_CREATE = 27;
		public const int NM_TEXTOUTPUT = 28;
		public const int NM_OUTPUT = 29;
		public const int NM_TEXTINPUT = 30;
		public const int NM_INPUT = 31;
		public const int NM_ASSEMBLY = 32;
		public const int NM_DELEGATE = 33;
		public const int NM_ENUM = 34;
		public const int NM_EVENT = 35;
		public const int NM_FIELD = 36;
		public const int NM_METHOD = 37;
		public const int NM_MODULE = 38;
		public const int NM_PACKAGE = 39;
		public const int NM_PARAMETER = 40;
		public const int NM_RETURNVALUE = 41;
		public const int NM_STRUCT = 42;
		public const int NM_TVARREC = 43;
		/// <summary>
		/// One open conditional block. ignoreStack means the current branch is inactive.
		/// branchTaken means a branch has already been active, or the enclosing text is inactive,
		/// so later $ELSE and $ELSEIF branches stay inactive. elseSeen records an $ELSE.
		/// flavorStack is the closing directive expected.
		/// </summary>
		[System.Serializable]
		public class ConditionalStackItem
		{
			public bool ignoreStack;
			public StackFlavor flavorStack;
			public bool branchTaken;
			public bool elseSeen;

			public ConditionalStackItem() { }

			public ConditionalStackItem(ConditionalStackItem source)
			{
				ignoreStack = source.ignoreStack;
				flavorStack = source.flavorStack;
				branchTaken = source.branchTaken;
				elseSeen = source.elseSeen;
			}
		}

		/// <summary>
		/// Everything needed to resume scanning. Each open source has one instance, and an include
		/// gets a new one chained through stateBeforeInclude. BeginPeek saves clones of it.
		/// </summary>
		[System.Serializable]
		private class ScannerState : ICloneable
		{
			// Deliberately not initialized because this is always set before the first call to
			// GetNextPiece.
			public ISourceProvider currentSource;

			private IMessageReporter messageReporter;
			private ISourceRecorder sourceRecorder;
			private ISourceProviderCreator sourceProviderCreator;
			private ScannerState stateBeforeInclude;
			private Hashtable defines;
			private Stack conditionalStack;
			public ConditionalStackItem cond;
			public byte[] source;
			public char token;
			public ulong ulvalue;
			public object realValue;
			public string strConstValue;
			public int tokenStart;
			public int tokenEnd;
			public bool identsOnly;
			public int src; // position within the current SourcePiece
			public int lastmark;
			public int lastsrc; // start of the last token
			public int srcbase; // position of the current SourcePiece, out of the entire source
			private int savingPieces;
			private Stack stateStack;
			private Queue savedPieces;
			public int suppressErrorsFlag;
			string lastErrorId;

			private CommentNode comment;

			public string LastErrorID
			{
				get { return lastErrorId; }
			}

			public ScannerState(ISourceProvider source, IMessageReporter messageReporter,
				ISourceRecorder sourceRecorder, ISourceProviderCreator sourceProviderCreator,
				Hashtable defines)
			{
				this.currentSource = source;
				this.messageReporter = messageReporter;
				this.sourceRecorder = sourceRecorder;
				this.sourceProviderCreator = sourceProviderCreator;
				this.conditionalStack = new Stack();
				cond = Scanner.DefaultStackItem;
				stateStack = new Stack();
				this.defines = defines;
			}

			public ScannerState(ScannerState stateBeforeInclude, ISourceProvider includeSource)
				: this(includeSource, stateBeforeInclude.messageReporter,
				stateBeforeInclude.sourceRecorder, stateBeforeInclude.sourceProviderCreator,
				stateBeforeInclude.defines)
			{
				this.stateBeforeInclude = stateBeforeInclude;
			}

			public Hashtable Defines
			{
				get { return defines; }
			}

			public ISourceProviderCreator SourceProviderCreator
			{
				get { return sourceProviderCreator; }
			}

			// Save comment information until we're ready to create the node it's associated with.
			public void SetComment(int start, int fileMarker, CommentStyle style)
			{
				// While peeking, comments are not collected, so each comment is recorded once,
				// when the text is scanned for real.
				if (savingPieces == 0)
				{
					CommentNode cn = new CommentNode(
						start, lastmark, fileMarker, style);

					if (comment != null)
					{
						// The head's last field points at the tail so appending takes constant
						// time; only the head's last is kept current.
						comment.last = comment.last.next = cn;
					}
					else
					{
						comment = cn;
						comment.last = comment;
					}
				}
			}

			public void EndCurrentComment()
			{
				if (comment != null)
				{
					comment.last.endLoc = Scanner.CurrentOffset;
					RecordComment(comment.last);
				}
			}

			public CommentNode PopComment()
			{
				// Hands the whole pending chain to the caller and starts a new one.
				CommentNode ret = comment;
				comment = null;
				return ret;
			}

			public bool CommentIsPostComment
			{
				get
				{
					return (comment != null && comment.isPostComment);
				}

				set
				{
					if (comment != null)
					{
						if (comment.last != null)
							comment.last.isPostComment = value;
						else
							comment.isPostComment = value;
					}
				}
			}

			public void PushCommentBack(CommentNode comment)
			{
				if (comment != null)
				{
					if (this.comment != null)
					{
						// A node already in the chain is not appended again, as that would make
						// the list cyclic.
						for (CommentNode tester = this.comment; tester != null; tester = tester.next)
						{
							if (tester == comment)
								return;
						}

						this.comment.last = this.comment.last.next = comment;
					}
					else
					{
						this.comment = comment;
					}
				}
			}

			public ScannerState StateBeforeInclude
			{
				get { return stateBeforeInclude; }
			}

			public object Clone()
			{
				ScannerState ret = new ScannerState(currentSource,
					messageReporter, sourceRecorder, sourceProviderCreator, defines);
				AssignTo(ret);
				return ret;
			}

			private void AssignTo(ScannerState s)
			{
				s.conditionalStack = (Stack)conditionalStack.Clone();
				s.cond = cond;
				s.source = this.source;
				s.token = this.token;
				s.ulvalue = this.ulvalue;
				s.realValue = this.realValue;
				s.strConstValue = this.strConstValue;
				s.tokenStart = this.tokenStart;
				s.tokenEnd = this.tokenEnd;
				s.identsOnly = this.identsOnly;
				s.src = this.src;
				s.lastmark = this.lastmark;
				s.srcbase = this.srcbase;
				s.lastsrc = this.lastsrc;
				s.savingPieces = savingPieces;
				// Each state gets its own copy of the queue, so replaying pieces in one state does
				// not drain another's.
				if (this.savedPieces != null)
					s.savedPieces = new Queue(this.savedPieces);
				else
					s.savedPieces = null;
				s.suppressErrorsFlag = this.suppressErrorsFlag;
				s.comment = this.comment;
				s.stateBeforeInclude = this.stateBeforeInclude;
			}

			/// <summary>
			/// Like RecordLine, this does nothing while a peek is open, so the recorder never sees
			/// look-ahead text twice.
			/// </summary>
			public void RecordComment(CommentNode node)
			{
				if (sourceRecorder != null && savingPieces == 0)
					sourceRecorder.RecordComment(node);
			}

			public void RecordLine()
			{
				if (sourceRecorder != null && savingPieces == 0)
					sourceRecorder.RecordLine(FileMarker, srcbase + src);
			}

			public void MarkError(string errorId)
			{
				MarkError(errorId, Scanner.LastOffset, Scanner.CurrentOffset);
			}

			public void MarkError(string errorId, int start, int end)
			{
				lastErrorId = errorId;
			}

			public void Error(string s)
			{
				// Moves lastsrc to the current token's start, so the reported span runs from that
				// token to the current position.
				UpdateLastSrc();
				Error(s, LastOffset, CurrentOffset);
			}

			public bool SupressingErrors()
			{
				// Only bit 0x2 silences reported messages. EvalCondExpr sets 3, which includes it.
				// SkipCond sets 1 and SkipAsmBlock sets 4; these leave messages on and only affect
				// checks that test the flag for nonzero.
				return (Scanner.state.suppressErrorsFlag & 0x2) != 0;
			}

			public void Error(string s, int start, int end)
			{
				if (!SupressingErrors() && messageReporter != null)
					messageReporter.Error(s, FileMarker, start, end);
			}

			public void PushStackItem(ConditionalStackItem stackItem)
			{
				conditionalStack.Push(stackItem);
				cond = stackItem;
			}

			public void PopStackItem()
			{
				if (conditionalStack.Count == 0)
					return;

				conditionalStack.Pop();
				if (conditionalStack.Count == 0)
					cond = Scanner.DefaultStackItem;
				else
					cond = (ConditionalStackItem)conditionalStack.Peek();
			}

			public int ConditionalStackCount
			{
				get { return conditionalStack.Count; }
			}

			public string Filename
			{
				get { return currentSource.Filename; }
			}

			public int FileMarker
			{
				get { return currentSource.FilenameKey; }
			}

			private void SavePiece(SourcePiece p)
			{
				if (savedPieces == null)
					savedPieces = new Queue();
				savedPieces.Enqueue(p);
			}

			public void GetNextPiece()
			{
				SourcePiece sp;
				// Pieces replayed after a peek come first. The queue is dropped once empty, so the
				// next call reads from currentSource again.
				if (savedPieces != null)
				{
					sp = (SourcePiece)savedPieces.Dequeue();
					if (savedPieces.Count == 0)
						savedPieces = null;
				}
				else
				{
					sp = currentSource.GetNext();
					// Every real piece must hold at least one byte and be followed by a zero byte
					// at offset + length. The scanner finds the end of a piece only by that zero
					// and never by length.
					if (sp.text != null && (sp.length < 1 || sp.offset < 0 ||
						sp.text[sp.offset + sp.length] != 0))
					{
						throw new ParseError(GlobalResources.GetString("strInvalidSourcePiece"));
					}
					// While any peek is open, each piece read from the source is queued on every
					// saved state on the stack. After EndPeek the restored state replays the same
					// pieces from its queue instead of asking currentSource for them again.
					if (savingPieces > 0)
					{
						foreach (ScannerState s in stateStack)
						{
							s.SavePiece(sp);
						}
					}
				}
				source = sp.text;

				// The scanner
				// needs source to be a byte[], so treat a null source as though it's an empty
				// byte array.
				if (source == null)
				{
					// A one-byte array is all zero, so src starts on a terminator and AtEOF sees
					// the end of this source at once.
					sp.offset = 0;
					source = new byte[1];
				}

				// Keeps srcbase + src continuous across pieces. If the old piece ended with src at
				// 120 and the new one starts at offset 0, srcbase grows by 120 and CurrentOffset
				// is unchanged.
				srcbase += src - sp.offset;
				src = sp.offset;
				tokenEnd = src;
				tokenStart = src;
			}

			public void BeginPeek()
			{
				stateStack.Push(Clone());
				savingPieces++;
				// The saved clone keeps the original top-of-stack item, so the peek works on a
				// copy. An $ELSE or $ELSEIF handled while peeking then cannot change the item that
				// EndPeek brings back.
				cond = new ConditionalStackItem(cond);
			}

			public void EndPeek()
			{
				// Restores everything BeginPeek saved, including the piece queue, so scanning
				// resumes where the peek began. Each EndPeek must pair with one BeginPeek.
				savingPieces--;
				ScannerState s = (ScannerState)stateStack.Pop();
				s.AssignTo(this);
			}
		}
		/// <summary>
		/// Shared by all states while no conditional is open. HandleElse and HandleElseIf return
		/// before touching cond when the stack is empty, and BeginPeek works on a copy, which keeps
		/// this instance all false.
		/// </summary>
		public static ConditionalStackItem DefaultStackItem = new ConditionalStackItem();
		static readonly NumberFormatInfo _invariantFormat = NumberFormatInfo.InvariantInfo;

		// the order of this array must match the values above
		public static string[]
			NameList = new string[]
			{
				"System", "SysInit", "Variants", "Result", "Self", "Char", "WideChar", "ShortString",
				"file", "TObject", "Integer", "Boolean", "AnsiString", "PROGRAM", "@AddExitProc",
				"@FinalizationRec", "TDateTime", "Finalization", "IInterface", "IDispatch", "TGUID",
				"String", "WideString", "@AbstractError", "HInstance",
				"TClassHelperBase", "TCustomAttribute",
				// Word Syntax Definitions
				"Create",
				// Input/Output Declarations
				"TextOutput", "Output", "TextInput", "Input",
				// .NET Built in types
				"assembly", "delegate", "enum", "event", "field", "method", "module",
				"package", "parameter", "returnvalue", "struct", "TVarRec"
			};
		static Hashtable reservedWords;
		static Hashtable preprocessorWords;
		static Hashtable tokenToReservedWord;
		public static char CurrentToken
		{
			get
			{
				return state.token;
			}
		}

		public static long IntValue
		{
			get
			{
				return (long)state.ulvalue;
			}
		}

		public static ulong LongValue
		{
			get
			{
				return state.ulvalue;
			}
		}

		public static string StringValue
		{
			get
			{
				return state.strConstValue;
			}
		}

		public static object RealValue
		{
			get
			{
				return state.realValue;
			}
		}

		public static int TokenOffset
		{
			get
			{
				return state.srcbase + state.tokenStart;
			}
		}

		public static int LastMark
		{
			get
			{
				return state.lastmark;
			}
		}

		public static int LastOffset
		{
			get
			{
				return state.lastsrc;
			}
		}

		public static int TokenEndOffset
		{
			get
			{
				return state.srcbase + state.tokenEnd;
			}
		}

		public static int CurrentOffset
		{
			get
			{
				return state.srcbase + state.src;
			}
		}

		static public int FileMarker
		{
			get { return state.FileMarker; }
		}

		public static string Filename
		{
			get { return state.Filename; }
		}

		static public CommentNode PopComment()
		{
			return state.PopComment();
		}

		static public bool CommentIsPostComment
		{
			get { return state.CommentIsPostComment; }
		}

		static public void PushCommentBack(CommentNode comment)
		{
			state.PushCommentBack(comment);
		}

		static public string LastErrorID
		{
			get { return state.LastErrorID; }
		}

		static Scanner()
		{
			// Keywords and directive names match regardless of case, and invariant rules keep
			// culture-specific casing out of the lookup.
			CaseInsensitiveComparer comparer = new CaseInsensitiveComparer(CultureInfo.InvariantCulture);
			CaseInsensitiveHashCodeProvider hashCodeProvider = new CaseInsensitiveHashCodeProvider(CultureInfo.InvariantCulture);
			reservedWords = new Hashtable(hashCodeProvider, comparer);
			preprocessorWords = new Hashtable(hashCodeProvider, comparer);
			tokenToReservedWord = new Hashtable();
			DefineReservedWord("AND", TK_AND);
			DefineReservedWord("ARRAY", TK_ARRAY);
			DefineReservedWord("AS", TK_AS);
			DefineReservedWord("ASM", TK_ASM);
			DefineReservedWord("BEGIN", TK_BEGIN);
			DefineReservedWord("CASE", TK_CASE);
			DefineReservedWord("CLASS", TK_CLASS);
			DefineReservedWord("CONST", TK_CONST);
			DefineReservedWord("CONSTRUCTOR", TK_CONSTRUCTOR);
			DefineReservedWord("DESTRUCTOR", TK_DESTRUCTOR);
			DefineReservedWord("DISPINTERFACE", TK_DISPINTERFACE);
			DefineReservedWord("DIV", TK_DIV);
			DefineReservedWord("DO", TK_DO);
			DefineReservedWord("DOWNTO", TK_DOWNTO);
			DefineReservedWord("ELSE", TK_ELSE);
			DefineReservedWord("END", TK_END);
			DefineReservedWord("EXCEPT", TK_EXCEPT);
			DefineReservedWord("EXPORTS", TK_EXPORTS);
			DefineReservedWord("FILE", TK_FILE);
			DefineReservedWord("FINALIZATION", TK_FINALIZATION);
			DefineReservedWord("FINALLY", TK_FINALLY);
			DefineReservedWord("FOR", TK_FOR);
			DefineReservedWord("FUNCTION", TK_FUNCTION);
			DefineReservedWord("GOTO", TK_GOTO);
			DefineReservedWord("IF", TK_IF);
			DefineReservedWord("IMPLEMENTATION", TK_IMPLEMENTATION);
			DefineReservedWord("IN", TK_IN);
			DefineReservedWord("INHERITED", TK_INHERITED);
			DefineReservedWord("INITIALIZATION", TK_INITIALIZATION);
			DefineReservedWord("INLINE", TK_INLINE);
			DefineReservedWord("INTERFACE", TK_INTERFACE);
			DefineReservedWord("IS", TK_IS);
			DefineReservedWord("LABEL", TK_LABEL);
			DefineReservedWord("LIBRARY", TK_LIBRARY);
			DefineReservedWord("MOD", TK_MOD);
			DefineReservedWord("NIL", TK_NIL);
			DefineReservedWord("NOT", TK_NOT);
			DefineReservedWord("OBJECT", TK_OBJECT);
			DefineReservedWord("OF", TK_OF);
			DefineReservedWord("OR", TK_OR);
			DefineReservedWord("PACKED", TK_PACKED);
			DefineReservedWord("PROCEDURE", TK_PROCEDURE);
			DefineReservedWord("PROGRAM", TK_PROGRAM);
			DefineReservedWord("PROPERTY", TK_PROPERTY);
			DefineReservedWord("RAISE", TK_RAISE);
			DefineReservedWord("RECORD", TK_RECORD);
			DefineReservedWord("REPEAT", TK_REPEAT);
			DefineReservedWord("RESOURCESTRING", TK_RESSTRING);
			DefineReservedWord("SET", TK_SET);
			DefineReservedWord("SHL", TK_SHL);
			DefineReservedWord("SHR", TK_SHR);
			DefineReservedWord("STRING", TK_STRING);
			DefineReservedWord("THEN", TK_THEN);
			DefineReservedWord("THREADVAR", TK_THREADVAR);
			DefineReservedWord("TO", TK_TO);
			DefineReservedWord("TRY", TK_TRY);
			DefineReservedWord("TYPE", TK_TYPE);
			DefineReservedWord("UNIT", TK_UNIT);
			DefineReservedWord("UNTIL", TK_UNTIL);
			DefineReservedWord("USES", TK_USES);
			DefineReservedWord("VAR", TK_VAR);
			DefineReservedWord("WHILE", TK_WHILE);
			DefineReservedWord("WITH", TK_WITH);
			DefineReservedWord("XOR", TK_XOR);
			DefinePreprocessorWord(LDIR_ASSERTIONS, "ASSERTIONS");
			DefinePreprocessorWord(LDIR_BOOLEVAL, "BOOLEVAL");
			DefinePreprocessorWord(LDIR_DEBUGINFO, "DEBUGINFO");
			DefinePreprocessorWord(LDIR_EXTENDEDSYNTAX, "EXTENDEDSYNTAX");
			DefinePreprocessorWord(LDIR_FINITEFLOAT, "FINITEFLOAT");
			DefinePreprocessorWord(LDIR_HINTS, "HINTS");
			DefinePreprocessorWord(LDIR_IMPORTEDDATA, "IMPORTEDDATA");
			DefinePreprocessorWord(LDIR_IOCHECKS, "IOCHECKS");
			DefinePreprocessorWord(LDIR_IMPLICITBUILD, "IMPLICITBUILD");
			DefinePreprocessorWord(LDIR_LOCALSYMBOLS, "LOCALSYMBOLS");
			DefinePreprocessorWord(LDIR_LONGSTRINGS, "LONGSTRINGS");
			DefinePreprocessorWord(LDIR_OPENSTRINGS, "OPENSTRINGS");
			DefinePreprocessorWord(LDIR_OPTIMIZATION, "OPTIMIZATION");
			DefinePreprocessorWord(LDIR_OVERFLOWCHECKS, "OVERFLOWCHECKS");
			DefinePreprocessorWord(LDIR_RANGECHECKS, "RANGECHECKS");
			DefinePreprocessorWord(LDIR_REALCOMPAT, "REALCOMPATIBILITY");
			DefinePreprocessorWord(LDIR_REFERENCEINFO, "REFERENCEINFO");
			DefinePreprocessorWord(LDIR_DEFINITIONINFO, "DEFINITIONINFO");
			DefinePreprocessorWord(LDIR_SAFEDIVIDE, "SAFEDIVIDE");
			DefinePreprocessorWord(LDIR_STACKCHECKS, "STACKCHECKS");
			DefinePreprocessorWord(LDIR_STACKFRAMES, "STACKFRAMES");
			DefinePreprocessorWord(LDIR_TYPEDADDRESS, "TYPEDADDRESS");
			DefinePreprocessorWord(LDIR_TYPEINFO, "TYPEINFO");
			DefinePreprocessorWord(LDIR_METHODINFO, "METHODINFO");
			DefinePreprocessorWord(LDIR_VARSTRINGCHECKS, "VARSTRINGCHECKS");
			DefinePreprocessorWord(LDIR_WARNINGS, "WARNINGS");
			DefinePreprocessorWord(LDIR_WRITEABLECONST, "WRITEABLECONST");
			DefinePreprocessorWord(LDIR_OBJEXPORTALL, "OBJEXPORTALL");
			DefinePreprocessorWord(LDIR_ALIGN, "ALIGN");
			DefinePreprocessorWord(LDIR_MINENUMSIZE, "MINENUMSIZE");
			DefinePreprocessorWord(LDIR_IMAGEBASE, "IMAGEBASE");
			DefinePreprocessorWord(LDIR_MAXSTACKSIZE, "MAXSTACKSIZE");
			DefinePreprocessorWord(LDIR_MINSTACKSIZE, "MINSTACKSIZE");
			DefinePreprocessorWord(LDIR_RESOURCERESERVE, "RESOURCERESERVE");
			DefinePreprocessorWord(LDIR_OBJPRIORITY, "OBJPRIORITY");
			DefinePreprocessorWord(LDIR_EXTENSION, "EXTENSION");
			DefinePreprocessorWord(LDIR_INCLUDE, "INCLUDE");
			DefinePreprocessorWord(LDIR_LINK, "LINK");
			DefinePreprocessorWord(LDIR_RESOURCE, "RESOURCE");
			DefinePreprocessorWord(LDIR_DESCRIPTION, "DESCRIPTION");
			DefinePreprocessorWord(LDIR_HPPEMIT, "HPPEMIT");
			DefinePreprocessorWord(LDIR_NOINCLUDE, "NOINCLUDE");
			DefinePreprocessorWord(LDIR_APPTYPE, "APPTYPE");
			DefinePreprocessorWord(LDIR_SONAME, "SONAME");
			DefinePreprocessorWord(LDIR_SOVERSION, "SOVERSION");
			DefinePreprocessorWord(LDIR_SOPREFIX, "SOPREFIX");
			DefinePreprocessorWord(LDIR_SOSUFFIX, "SOSUFFIX");
			DefinePreprocessorWord(LDIR_LIBVERSION, "LIBVERSION");
			DefinePreprocessorWord(LDIR_LIBPREFIX, "LIBPREFIX");
			DefinePreprocessorWord(LDIR_LIBSUFFIX, "LIBSUFFIX");
			DefinePreprocessorWord(LDIR_DENYPACKAGEUNIT, "DENYPACKAGEUNIT");
			DefinePreprocessorWord(LDIR_DESIGNONLY, "DESIGNONLY");
			DefinePreprocessorWord(LDIR_RUNONLY, "RUNONLY");
			DefinePreprocessorWord(LDIR_WEAKPACKAGEUNIT, "WEAKPACKAGEUNIT");
			DefinePreprocessorWord(LDIR_ALLOWVARPROPSETTER, "VARPROPSETTER");
			DefinePreprocessorWord(LDIR_DUPLICATEENABLE, "DUPLICATEENABLE");
			DefinePreprocessorWord(LDIR_INLINE, "INLINE");
			DefinePreprocessorWord(LDIR_EXTERNALSYM, "EXTERNALSYM");
			DefinePreprocessorWord(LDIR_NODEFINE, "NODEFINE");
			DefinePreprocessorWord(LDIR_YD, "YD");
			DefinePreprocessorWord(LDIR_OLDOBJWARN, "OLDOBJWARN");
			DefinePreprocessorWord(LDIR_WARN, "WARN");
			DefinePreprocessorWord(LDIR_MESSAGE, "MESSAGE");
			DefinePreprocessorWord(LDIR_SETPEFLAGS, "SETPEFLAGS");
			DefinePreprocessorWord(LDIR_SETPEOPTFLAGS, "SETPEOPTFLAGS");
			DefinePreprocessorWord(LDIR_REGION, "REGION");
			DefinePreprocessorWord(LDIR_ENDREGION, "ENDREGION");
			DefinePreprocessorWord(LDIR_UNSAFE, "UNSAFE");
			DefinePreprocessorWord(LDIR_UNSAFECODE, "UNSAFECODE");
			DefinePreprocessorWord(LDIR_AUTOBOX, "AUTOBOX");
			InitScanner();
		}

		static ScannerState state;
		/// <summary>
		/// Static field initializers run before the static constructor body, so seed is already 1
		/// when InitScanner draws from Random, even though it is declared later.
		/// </summary>
		static long seed = 1;
		static Stack stateStack = new Stack();
		static string strEof;
		static string strIdent;
		static string strLiteral;

		public static bool SupressingErrors()
		{
			return state.SupressingErrors();
		}

		public static bool IsKeyword(string word)
		{
			return reservedWords[word] != null;
		}

		private static int Random()
		{
			int ret;
			do
			{
				// A linear congruential step; long arithmetic wraps in the default unchecked
				// context. Zero is rejected because a zero idChar entry means "not an identifier
				// character". This file only ever tests the values for nonzero.
				seed = seed * 1664525 + 1;
				ret = (int)seed >> 24;
			} while (ret == 0);
			return ret;
		}

		private static void InitScanner()
		{
			// Indexed by source byte, and the loop bounds are byte values. 48..57 are the digits,
			// 65..90 the upper-case letters, and 97..122 copy the upper-case entries, so both
			// cases give the same value. Digits and '_' continue an identifier, but Next starts
			// one only on a letter, '_' or a lead byte.
			idChar = new char[256];
			for (int i = LDIR_LIBVERSION; i <= LDIR_INLINE; i++)
				idChar[i] = (char)Random();
			for (int i = LDIR_SETPEOPTFLAGS; i <= 90; i++)
				idChar[i] = (char)Random();
			for (int i = 97; i <= 122; i++)
				idChar[i] = idChar[i - 97 + LDIR_SETPEOPTFLAGS];
			idChar['_'] = (char)Random();
		}

		private static void DefineReservedWord(string name, char token)
		{
			// Add throws on a repeated name, which would fail the type initializer.
			// tokenToReservedWord gives TokenToStr the spelling for messages.
			reservedWords.Add(name, token);
			tokenToReservedWord[token] = name;
		}

		private static void DefinePreprocessorWord(int token, string name)
		{
			preprocessorWords.Add(name, token);
		}

		/// <summary>
		/// All scanner state is static. PushState saves the current state so another source can be
		/// scanned, and PopState brings it back. The first piece is loaded at once, so Next can be
		/// called straight away.
		/// </summary>
		public static void PushState(ISourceProvider source, IMessageReporter messageReporter,
			ISourceRecorder sourceRecorder, ISourceProviderCreator sourceProviderCreator, Hashtable defines)
		{
			if (state != null)
				stateStack.Push(state);
			state = new ScannerState(source, messageReporter, sourceRecorder,
				sourceProviderCreator, defines);
			GetNextPiece();
		}

		public static void PopState()
		{
			if (stateStack.Count > 0)
				state = (ScannerState)stateStack.Pop();
			else
				state = null;
		}

		// This is used by ParseNode.RestoreBaseMarkers().  The situation
		// where this is needed is when we start parsing a member whose body
		// requires a different preprocessor source, as with a file using the
		// Elrevia $I directive.  When we're done parsing the chunk of tree
		// that requires the different preprocessor source, the source offsets
		// would cease to be valid, unless we call this method to make them
		// relative to the right source again.
		public static void RestoreOffsets(int srcbase, int lastmark)
		{
			state.srcbase = srcbase;
			state.lastmark = lastmark;
			// This makes the next token be a boguus token that will certainly
			// cause a syntax error.  Strictly, this is a hack that assumes that
			// the parser will never try to keep parsing after hitting this restore
			// point, which otherwise would be a syntax error anyway.
			state.token = TK_IMPLEMENTATION;
		}

		private static void GetNextPiece()
		{
			state.GetNextPiece();
		}

		/* Save away information about the state of the Scanner so we can parse ahead
		   and then come back to this point.  The Scanner state is saved on a stack so
		   that BeginPeek can be called successively, but to properly restore the
		   Scanner to this state, EndPeek must be called the corresponding number of
		   times after this. */
		public static void BeginPeek()
		{
			state.BeginPeek();
		}

		/* This function restores all state of the scanner and discards the peek
		   information. */
		public static void EndPeek()
		{
			state.EndPeek();
		}

		/* UpdateLastSrc ensures that lastsrc is always something that should be
		   kept around after scanning farther. */
		private static void UpdateLastSrc()
		{
			state.lastsrc = state.srcbase + state.tokenStart;
		}

		/* Checks for the end of the current source.  At the end of an included
		   file, scanning returns to the including file. */
		private static bool AtEOF()
		{
			if (state.source[state.src] == 0)
			{
				if (state.StateBeforeInclude != null)
				{
					// Returning false makes Next reload position from the including file's state,
					// which resumes after the include directive.
					state = state.StateBeforeInclude;
					return false;
				}
				return true;
			}
			return false;
		}

		private static char[] idChar;

		/// <summary>
		/// Scans one token and returns it. Its value is read from IntValue, RealValue or
		/// StringValue and its text from CurrentTokenStr. Whitespace, comments and directives are
		/// consumed on the way, which can switch into or back out of an included file.
		/// </summary>
		public static char Next()
		{
			int lsrc = state.src;
			int tokenStart;
			int anchor = lsrc + state.srcbase;
			// Set before whitespace and comments are skipped, so LastMark and LastOffset start at
			// the end of the previous token and cover any comments in between.
			state.lastmark = anchor;
			state.lastsrc = anchor;
			for (; ; )
			{
				tokenStart = lsrc;
				char ch;
				ch = (char)state.source[lsrc++];
				// Multi-byte lead characters start an identifier
				if (ch >= 0xC2 && ch <= 0xFD && !IsUTF8Space(lsrc - 1))
					ch = 'A';
				switch (ch)
				{
					case '\0':
						lsrc--;
						state.src = lsrc;
						// In an inactive branch, the comment that tracks the skipped text is
						// closed at the end of each piece.
						if (state.cond.ignoreStack)
							state.EndCurrentComment();
						state.tokenStart = tokenStart;
						GetNextPiece();
						lsrc = state.src;
						tokenStart = state.tokenStart;
						if (AtEOF())
						{
							state.token = TK_EOF;
							break;
						}
						// AtEOF may replace state with the including file's state, so position is
						// reloaded again rather than trusting the values read before it.
						lsrc = state.src;
						tokenStart = state.tokenStart;
						continue;
					case '\n':
						state.src = lsrc;
						RecordLine();
						continue;
					case '\x20':
						{
							byte b;
							do b = state.source[lsrc++];
							while (b == '\x20');
							lsrc--;
							continue;
						}
					case '\x01': case '\x02':
					case '\x03': case '\x04': case '\x05':
					case '\x06': case '\x07': case '\x08':
					case '\x09': case '\x0B': case '\x0C':
					case '\x0E': case '\x0F': case '\x10':
					case '\x11': case '\x12': case '\x13':
					case '\x14': case '\x15': case '\x16':
					case '\x17': case '\x18': case '\x19':
					case '\x1A': case '\x1B': case '\x1C':
					case '\x1D': case '\x1E': case '\x1F':
						{
							byte b;
							// After a control character, only following tabs are skipped; any
							// other control character goes round the loop again.
							do b = state.source[lsrc++];
							while (b == '\x09');
							lsrc--;
							continue;
						}
					case '\x0D':
						continue;
					case '!': case '"': case '%':
					case '?': case '\\': case '`':
					default:
						{
							byte b = state.source[lsrc - 1];

							// While errors are suppressed or the branch is inactive, a stray
							// character comes back as TK_ID. Loops such as SkipCond and
							// EvalCondExpr therefore still get a token and advance.
							if (state.suppressErrorsFlag != 0 || state.cond.ignoreStack)
								state.token = TK_ID;
							else
							{
								char[] databytes = new char[1];
								int size = UTF8Length(b);
								try
								{
									if (size == 0)
									{
										throw new ArgumentException();
									}
									else if (size == 1)
									{
										databytes[0] = (char)b;
									}
									else
									{
										System.Text.Encoding.UTF8.GetChars(state.source,
											lsrc - 1, size, databytes, 0);
									}
								}
								catch
								{
									if (state.suppressErrorsFlag == 0 && !state.cond.ignoreStack)
									{
										// Mark the entire illegal sequence of bytes as an error
										ErrorWithLocation("strIllegalUTF8Char", "",
											lsrc + state.srcbase - 1, lsrc + state.srcbase);
									}
									continue;
								}
								// Combine the bytes read
								lsrc += size - 1;

								ErrorWithLocation("strInvalidChar", databytes[0],
									lsrc + state.srcbase - 1, lsrc + state.srcbase);
								continue;
							}
							break;
						}

					case '{':
						state.src = lsrc - 1;
						// In an inactive branch, each comment ends this call, so SkipCond can
						// recheck ignoreStack after every directive.
						if (state.cond.ignoreStack)
						{
							lsrc = SkipBraceComment(lsrc);
						}
						else
						{
							lsrc = SkipBraceComment(lsrc);
							// If the directive just read made the branch inactive, SkipCond runs
							// to the end of the inactive text before scanning resumes.
							if (state.cond.ignoreStack)
								lsrc = SkipCond(lsrc);
							continue;
						}
						break;
					case ')': case '*': case ',':
					case '+': case '-': case ';':
					case '=': case '@': case '[':
					case ']': case '^':
						state.token = (char)state.source[lsrc - 1];
						break;
					case '/':
						state.token = '/';
						char afterSlash = (char)state.source[lsrc];
						if (afterSlash == '/')
						{
							state.src = lsrc - 1;
							// The comment ends before the newline, which Next then reads itself so
							// the line is recorded.
							lsrc = SkipCppComment(lsrc + 1);
							continue;
						}
						break;
					case '<':
						{
							char p = (char)state.source[lsrc++];
							switch (p)
							{
								case '>':
									state.token = '\x04';
									break;
								case '=':
									state.token = '\x05';
									break;
								default:
									lsrc--;
									state.token = '<';
									break;
							}
							break;
						}
					case '>':
						{
							char p = (char)state.source[lsrc++];
							if (p == '=')
								state.token = '\x06';
							else
							{
								lsrc--;
								state.token = '>';
							}
							break;
						}
					case '(':
						{
							char p = (char)state.source[lsrc];
							switch (p)
							{
								case '*':
									state.src = lsrc - 1;
									if (state.cond.ignoreStack)
										lsrc = SkipComment(lsrc + 1);
									else
									{
										lsrc = SkipComment(lsrc + 1);

										// If we are in a false IF or ELSE branch,
										// Skip over the if statement
										if (state.cond.ignoreStack)
											lsrc = SkipCond(lsrc);
										continue;
									}
									break;
								case '.':
									lsrc++;
									state.token = '[';
									break;
								default:
									state.token = '(';
									break;
							}
							break;
						}
					case ':':
						{
							char p = (char)state.source[lsrc++];
							if (p == '=')
								state.token = '\x07';
							else
							{
								lsrc--;
								state.token = ':';
							}
							break;
						}
					case '.':
						{
							char p = (char)state.source[lsrc];
							switch (p)
							{
								case ')':
									lsrc++;
									state.token = ')';
									break;
								// '..' is recognised here. GetDecimal stops before the dots, so
								// "1..5" scans as 1, TK_DOTDOT, 5.
								case '.':
									lsrc++;
									state.token = '\x08';
									break;
								default:
									state.token = '.';
									break;
							}
							break;
						}
					case '0': case '1': case '2':
					case '3': case '4': case '5':
					case '6': case '7': case '8':
					case '9':
						lsrc = GetDecimal(lsrc - 1);
						break;
					case '$':
						lsrc = GetHex(lsrc);
						break;
					// A literal may start with a quote or '#'. GetString joins the quoted, '#' and
					// '^' parts that follow into one value.
					case '\'':
						state.token = '\x83';
						lsrc = GetString(lsrc, '\'');
						break;
					case '#':
						state.token = '\x83';
						lsrc = GetString(lsrc, '#');
						break;
					case '&':
						{
							// An '&' before a name makes it an identifier even when it spells a
							// reserved word, because ScanQIdent scans with identsOnly set.
							char p = (char)state.source[lsrc];
							if ((p >= 'A' && p <= 'Z') || (p >= 'a' && p <= 'z') ||
								p == '_' || (byte)p == 0xD1)
							{
								state.src = lsrc;
								tokenStart = lsrc - 1;
								ScanQIdent();
								if (state.token == TK_ID)
								{
									string t = CurrentTokenStr;
									if (NameCmp(t, StdName(NM_CREATE)) == 0)
										tokenStart--;
								}
								lsrc = state.src;
							}
							else
							{
								if (!state.cond.ignoreStack)
									Error("strIdentifierExpected");
							}
							break;
						}
					case 'A': case 'B': case 'C': case 'D': case 'E': case 'F': case 'G':
					case 'H': case 'I': case 'J': case 'K': case 'L': case 'M': case 'N':
					case 'O': case 'P': case 'Q': case 'R': case 'S': case 'T': case 'U':
					case 'V': case 'W': case 'X': case 'Y': case 'Z': case '_': case 'a':
					case 'b': case 'c': case 'd': case 'e': case 'f': case 'g': case 'h':
					case 'i': case 'j': case 'k': case 'l': case 'm': case 'n': case 'o':
					case 'p': case 'q': case 'r': case 's': case 't': case 'u': case 'v':
					case 'w': case 'x': case 'y': case 'z':
						{
							state.token = '\x80';
							state.tokenStart = lsrc - 1;

							if (state.source[lsrc - 1] >= 0x80)
							{
								// We're pointing at ID data, which may be
								// a byte, or multibyte ID character
								int multi = UTF8Length(state.source[lsrc - 1]);
								lsrc += multi - 1;
							}

							for (; ; )
							{
								// Characters of 128 and above that are not spaces
								// also belong to the identifier; each is skipped
								// by its UTF8Length.
								if (idChar[state.source[lsrc++]] == 0)
								{
									if (state.source[lsrc - 1] < 0x80 || IsUTF8Space(lsrc - 1))
										break;
									int ml = UTF8Length(state.source[lsrc - 1]);
									if (ml == 0)
										break;
									lsrc += ml - 1;
								}
							}
							lsrc--;
							state.tokenEnd = lsrc;
							if (!state.identsOnly)
							{
								// The lookup ignores case, so "Begin" and "BEGIN" both give
								// TK_BEGIN.
								object word = reservedWords[CurrentTokenStr];
								if (word != null)
									state.token = (char)word;
							}
							break;
						}
				}
				break;
			}
			state.tokenStart = tokenStart;
			// tokenEnd is trusted only when it lies past tokenStart. Otherwise it is left over
			// from an earlier token, and this token ends where scanning stopped.
			if (state.tokenEnd <= tokenStart)
				state.tokenEnd = lsrc;
			state.src = lsrc;
			return state.token;
		}

		public static string TokenAsString
		{
			get { return TokenToStr(state.token); }
		}
		public static string TokenToStr(char c)
		{
			switch (c)
			{
				case TK_NOTEQ:
					return "<>";
				case TK_LESSEQ:
					return "<=";
				case TK_GREATEREQ:
					return ">=";
				case TK_BECOMES:
					return ":=";
				case TK_DOTDOT:
					return "..";
				case TK_EOF:
					// Resource strings are looked up once and cached.
					if (strEof == null)
						strEof = GlobalResources.GetString("strTheEndOfFile");
					return strEof;
				case TK_ID:
					if (strIdent == null)
						strIdent = GlobalResources.GetString("strIdentifier");
					return strIdent;
				case TK_INTCONST:
					return "integer";
				case TK_REALCONST:
					return "real literal";
				case TK_STRINGCONST:
					if (strLiteral == null)
						strLiteral = GlobalResources.GetString("strLiteral");
					return strLiteral;
				default:
					object found = tokenToReservedWord[c];
					if (found != null)
						return (string)found;
					return c.ToString();
			}
		}

		/* EscapeValue turns a single-letter name into its control character
		   (as in ^A). */
		public static string EscapeValue(Node n)
		{
			string name = Node.NameOf(n);
			if (name != null && name.Length == 1)
			{
				char c = name.ToUpper()[0];
				// XOR with 64 flips bit 6: 'A' (65) becomes 1 and '[' (91) becomes 27.
				c = (char)(c ^ LDIR_SETPEFLAGS);
				return new string(c, 1);
			}
			return null;
		}

		private static void RecordLine()
		{
			state.RecordLine();
		}

		public static void Error(string errResource)
		{
			ErrorMessage(GlobalResources.GetString(errResource));
		}

		public static void Error(string errResource, object arg0)
		{
			// First, determine error message by resource string and format the string.
			string errMsg = String.Format(GlobalResources.GetString(errResource), arg0);
			state.MarkError(errResource);
			ErrorMessage(errMsg);
		}

		public static void Error(string errResource, object arg0, object arg1)
		{
			// First, determine error message by resource string and format the string.
			string errMsg = String.Format(GlobalResources.GetString(errResource), arg0, arg1);
			// Mark the language element in the code editor that has the error
			state.MarkError(errResource);
			ErrorMessage(errMsg);
		}

		public static void ErrorWithLocation(string errResource, object arg0, int start, int end)
		{
			// First, determine error message by resource string and format the string.
			string errMsg = String.Format(GlobalResources.GetString(errResource), arg0);
			// Mark the language element in the code editor that has the error
			state.MarkError(errResource, start, end);
			ErrorMessage(errMsg, start, end);
		}

		public static void ErrorMessage(string message)
		{
			state.Error(message);
		}

		public static void ErrorMessage(string message, int start, int end)
		{
			state.Error(message, start, end);
		}

		private static int SkipCond(int src)
		{
			/* We want to skip to the next {$ELSE}, {$IFEND}, {$ENDIF},
		   but we must not expand macros! Only return when we hit
		   on a directive, skip all other identifiers. */
			state.token = '\0';
			int oldSuppressErrorsFlag = state.suppressErrorsFlag;
			// 1 turns stray characters into TK_ID; messages sent through Error are not silenced.
			state.suppressErrorsFlag = 1;
			state.src = src;
			state.tokenStart = state.src;
			// The inactive text is tracked as a comment of style None, which is closed at each
			// piece end and at each brace comment.
			state.SetComment(CurrentOffset, FileMarker, CommentStyle.None);
			do
			{
				Next();
			} while (state.token != TK_EOF && state.cond.ignoreStack);
			state.suppressErrorsFlag = oldSuppressErrorsFlag;
			return state.src;
		}

		private static bool IsAlpha(char c)
		{
			return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
		}
		private static bool IsSpace(char c)
		{
			return c == ' ' || c == (char)9;
		}

		private static bool IsDigit(char c)
		{
			return c >= '0' && c <= '9';
		}

		private static int LookupLongDirective(string directive)
		{
			object found = preprocessorWords[directive];
			if (found != null)
				return (int)found;
			return LDIR_NONE;
		}

		// ScanDirectiveString - This function sets the token range to the
		// contiguous sequence of identifier characters starting at src.
		private static int ScanDirectiveString(int src)
		{
			state.tokenStart = src;
			while (idChar[state.source[src]] != 0)
				src++;
			state.tokenEnd = src;
			return src;
		}

		private static void FnDefExt(ref string filename, string extension)
		{
			if (filename != null && filename != String.Empty)
			{
				// Adds the extension only when there is none: "Defs" becomes "Defs.pas", and
				// "Defs.inc" is unchanged.
				string ext = Path.GetExtension(filename);
				if (ext == "" || ext == null)
					filename = filename + extension;
			}
		}

		/* Directive() expects to receieve the source buffer position of the '$' following the '{'.
		   It processes the directive, which ends at the source buffer position of the '}'. */
		private static int Directive(int braceComment, int src, out string name)
		{
			name = null;
			int savTokenStart = state.tokenStart;
			try
			{
				string tempstr;

				// Each pass handles one directive. Only the single-letter form loops again, after
				// a comma.
				for (; ; )
				{
					state.tokenStart = src;
					char c = (char)state.source[src++];
					if (!IsAlpha(c))
					{
						tempstr = "$" + c;
						Error("strInvalidDirective", tempstr);
						break;
					}

					/* Found a directive name.  Since we're at an alpha character,
					   and preprocessor defines cannot start with numbers,
					   allow us to check only for alpha characters to see if we
					   should check for a long directive.*/
					int directiveNumber = LDIR_NONE;
					char character = (char)state.source[src];
					if (IsAlpha(character))
					{
						while (idChar[state.source[src]] != 0)
							src++;
						state.tokenEnd = src;
						string savetoken = CurrentTokenStr;
						while (IsSpace((char)state.source[src]))
							src++;
						directiveNumber = LookupLongDirective(savetoken);
						// A known directive in an inactive branch does nothing. Unknown names
						// still reach CondDirective, so $ELSE, $ENDIF and the like are seen while
						// skipping.
						if (directiveNumber != LDIR_NONE && state.cond.ignoreStack)
							break;
						// Now that we have the long directive number, deal with it below.
						if (directiveNumber <= LDIR_OBJEXPORTALL)
						{
							src = ScanDirectiveString(src);
							string tempstring = CurrentTokenStr;
							if (NameCmp(tempstring, "ON") == 0 || NameCmp(tempstring, "OFF") == 0)
								break;
							Error("strInvalidDirective", savetoken);
							break;
						}
						else
						{
							switch (directiveNumber)
							{
								case LDIR_WARN:
									src = ScanDirectiveString(src);
									break;
								case LDIR_MESSAGE:
									break;
								case LDIR_ALIGN:		    /* ALIGN ON/OFF/1/2/4/8 */
								case LDIR_MINENUMSIZE:	    /* MINENUMSIZE 1/2/4 */
								case LDIR_IMAGEBASE:	    /* IMAGEBASE $xxxxxx/n */
								case LDIR_MAXSTACKSIZE:	    /* MAXSTACKSIZE $xxxxxx/n */
								case LDIR_MINSTACKSIZE:	    /* MINSTACKSIZE $xxxxxx/n */
								case LDIR_RESOURCERESERVE:	/* RESOURCERESERVE $xxxxxx/n */
								case LDIR_OBJPRIORITY:	    /* OBJPRIORITY n1 n2 */
									// Skip over spaces
									for (; IsSpace((char)state.source[src]); src++)
									{
									}
									char tempCharacter = (char)state.source[src];
									if (tempCharacter == '$')
									{
										// GetHex and GetDecimal overwrite token, ulvalue and
										// tokenStart; tokenStart is put back in the finally block.
										src = GetHex(src + 1);
									}
									else if (IsDigit(tempCharacter))
									{
										src = GetDecimal(src);
									}
									else if ((idChar[tempCharacter] != 0) && directiveNumber == LDIR_ALIGN)
									{
										src = ScanDirectiveString(src);
										tempstr = CurrentTokenStr;
										state.token = TK_INTCONST;
										state.ulvalue = 1;
										// ON gives 8 and OFF keeps 1; either way ulvalue holds the
										// value as a TK_INTCONST.
										if (NameCmp(tempstr, "ON") == 0)
										{
											state.ulvalue = 8;
											break;
										}
										else if (NameCmp(tempstr, "OFF") == 0)
										{
											break;
										}
										state.src = src;
										Error("strInvalidDirective", savetoken);
									}
									else
									{
										state.src = src;
										Error("strInvalidDirective", savetoken);
										state.token = TK_INTCONST;
										state.ulvalue = 0;
									}
									break;
								case LDIR_EXTENSION:		/* EXTENSION filespec */
								case LDIR_INCLUDE:		    /* INCLUDE filespec */
								case LDIR_LINK:			/* LINK filespec */
								case LDIR_RESOURCE:		/* RESOURCE filespec */
									{
										src = GetFileName(src, out tempstr);
										switch (directiveNumber)
										{
											case LDIR_EXTENSION:	/* EXTENSION filename */
												break;
											case LDIR_INCLUDE:		/* INCLUDE filename */
												{
													// The include is not opened here. The name goes back
													// to the comment scanner, which opens it after the
													// closing delimiter so the included text is scanned
													// from that point.
													name = tempstr;
													FnDefExt(ref name, ".pas");
													break;
												}
											case LDIR_RESOURCE:	/* RESOURCE filename */
												{
													src = HandleResource(tempstr, src);
													break;
												}
										}
										break;
									}
								// Now function which take an ON/OFF argument.
								case LDIR_DENYPACKAGEUNIT:
								case LDIR_DESIGNONLY:
								case LDIR_RUNONLY:
								case LDIR_WEAKPACKAGEUNIT:
								case LDIR_ALLOWVARPROPSETTER:
								case LDIR_DUPLICATEENABLE:
								case LDIR_INLINE:
									state.tokenStart = src;
									while (idChar[state.source[src]] != 0)
									{
										src++;
									}
									if (src == state.tokenStart)
										break;
									state.tokenEnd = src;
									tempstr = CurrentTokenStr;
									if (NameCmp(tempstr, "OFF") == 0 || NameCmp(tempstr, "ON") == 0)
										break;
									Error("strInvalidDirective", savetoken);
									break;
								case LDIR_DESCRIPTION:			/* DESCRIPTION */
								case LDIR_HPPEMIT:			/* HPPEMIT */
								case LDIR_EXTERNALSYM:		/* EXTERNALSYM typename */
								case LDIR_NOINCLUDE:			/* NOINCLUDE filename */
								case LDIR_NODEFINE:			/* NODEFINE filename */
								case LDIR_SETPEFLAGS:		/* SETPEFLAGS $0000000F */
								case LDIR_SETPEOPTFLAGS:	/* SETPEOPTFLAGS $1 */
									break;
								case LDIR_YD:
								case LDIR_OLDOBJWARN:		/* OLDOBJWARN ON/OFF */
								case LDIR_SONAME:			/* SONAME 'prefix' */
								case LDIR_SOVERSION:		/* SOVERSION 'string' */
								case LDIR_SOPREFIX:			/* SOPREFIX 'string' */
								case LDIR_SOSUFFIX:			/* SOSUFFIX 'string' */
								case LDIR_LIBVERSION:		/* LIBVERSION 'string' */
								case LDIR_LIBPREFIX:		/* LIBPREFIX 'string' */
								case LDIR_LIBSUFFIX:		/* LIBSUFFIX 'string' */
								case LDIR_UNSAFE:
								case LDIR_AUTOBOX:
								case LDIR_UNSAFECODE:
									break;
								case LDIR_APPTYPE:			/* APPTYPE CONSOLE/GUI */
									{
										src = ScanDirectiveString(src);
										string apptype = CurrentTokenStr;
										if (NameCmp(apptype, "CONSOLE") != 0 && NameCmp(apptype, "GUI") != 0)
										{
											Error("strInvalidDirective", savetoken);
										}
										break;
									}
								case LDIR_NONE:			        /* Just a normal directive */
									{
										src = CondDirective(savetoken, src);
										break;
									}
								// $REGION and $ENDREGION
								case LDIR_REGION:
								case LDIR_ENDREGION:
									{
										if (directiveNumber == LDIR_ENDREGION)
										{
											state.CommentIsPostComment = true;
										}
										Node macro;

										if(directiveNumber == LDIR_REGION)
										{
											macro = new Node(Node.Kind.Region);
										}
										else
										{
											macro = new Node(Node.Kind.EndRegion);
										}

										macro.startLoc = Scanner.LastOffset;
										macro.markLoc = Scanner.LastMark;
										src = SkipToEndOfComment(src);
										macro.endLoc = state.srcbase + src;
										// SkipToEndOfComment has passed the '}'. Stepping back one
										// byte leaves it for the caller's own SkipToEndOfComment,
										// which would otherwise run on into the following text.
										src--;
										break;
									}
								default:
									break;
							}
							break;
						}
					}
					// Not a long directive.  It could also still be a 1-letter long directive.
					else // Just deal with normal directives
					{
						if (state.cond.ignoreStack)
							break;
						char d1 = (char)state.source[src];
						char d2 = (char)state.source[src + 1];
						// $Z accepts +, -, 1, 2 or 4 after the letter, $A also accepts 8, and $Y
						// only + or -. A second digit, as in $Z10, is reported.
						if (c == 'Z' || c == 'z')
						{
							if (IsDigit(d2))
							{
								tempstr = "$" + c + d1 + d2;
								state.src = src;
								Error("strInvalidDirective", tempstr);
							}
							switch (d1)
							{
								case '-':
								case '+':
								case '1':
								case '2':
								case '4':
									break;
								default:
									tempstr = "$" + c + d1;
									state.src = src;
									Error("strInvalidDirective", tempstr);
									break;
							}
						}
						else if (c == 'Y' || c == 'y')
						{
							switch (d1)
							{
								case '-':
								case '+':
									break;
								default:
									tempstr = "$" + c + d1;
									state.src = src;
									Error("strInvalidDirective", tempstr);
									break;
							}
						}
						else if (c == 'A' || c == 'a')
						{
							if (IsDigit(d2))
							{
								tempstr = "$" + c + d1 + d2;
								state.src = src;
								Error("strInvalidDirective", tempstr);
							}
							switch (d1)
							{
								case '-':
								case '+':
								case '1':
								case '2':
								case '4':
								case '8':
									break;
								default:
									tempstr = "$" + c + d1;
									state.src = src;
									Error("strInvalidDirective", tempstr);
									break;
							}
						}
						else
						{
							if (d1 == ' ' || d1 == (char)9)
							{
								char c0 = Char.ToUpper(c, CultureInfo.InvariantCulture);
								switch (c0)
								{
									case 'D':
										break;
									case 'E':
										src = GetFileName(src, out tempstr);
										break;
									case 'I':
										{
											src = GetFileName(src, out name);
											FnDefExt(ref name, ".pas");
											break;
										}
									case 'M':
										break;
									case 'R':
										src = GetFileName(src, out tempstr);
										src = HandleResource(tempstr, src);
										break;
									default:
										break;
								}
								break;
							}
							if (d1 != '-' && d1 != '+')
							{
								// src - 2 is the '$', so the reported text runs from the '$' to
								// the next blank or '}', for example "$Q3".
								src = GetFileName(src - 2, out tempstr);
								state.src = src;
								Error("strInvalidDirective", tempstr);
								break;
							}
						}
						// Steps over the sign or size digit. A following comma lets {$C+,D+} set
						// several switches in one comment.
						src++;
						/* This is to handle things like {$C+,D+} which we must be very
						   lenient about. */
						if (state.source[src] != ',')
							break;
						else
							src++;
					}
				}
			}
			finally
			{
				// Directive scanning reuses tokenStart and tokenEnd for CurrentTokenStr, so the
				// caller's tokenStart is restored even on an exception.
				state.tokenStart = savTokenStart;
			}
			return src;
		}

		private static int HandleResource(string filename, int src)
		{
			FnDefExt(ref filename, ".resources");
			return src;
		}


		// SkipToEndOfComment - Expects src to be at the character after the '{',
		// or at the first character beyond the end of a {$ directive.  Skips past
		// the '}', or else to the end of the file, if there is no close brace.
		private static int SkipToEndOfComment(int src)
		{
			for (; ; )
			{
				char c = (char)state.source[src++];
				while (c != '\0' && c != '}' && c != P_EOL)
					c = (char)state.source[src++];
				if (c == '}')
					return src;
				// A zero byte ends the piece, not the comment. The comment's end so far is
				// recorded and scanning continues in the next piece; only the end of the source
				// leaves it unterminated.
				if (c == '\0')
				{
					state.src = src - 1;
					state.tokenEnd = state.src;
					state.EndCurrentComment();
					GetNextPiece();
					src = state.src;
					bool atEof = AtEOF();
					if (atEof)
					{
						Error("strUnterminatedComment");
						return src;
					}
					src = state.src;
				}
				else
				{
					/* Unterminated {$ directive? */
					state.src = src;
					RecordLine();
				}
			}
		}

		private static bool IsUTF8Space(int src)
		{
			return state.source[src] == 0xD2;
		}

		private static int UTF8Length(byte ch)
		{
			int tokenSize = 1;
			return tokenSize;
		}

		private static int SkipBraceComment(int src)
		{
			string includeName = null;
			int save = src - 1;		/* Pointing at the opening brace */
			// In an inactive branch, the comment holding the skipped text ends at this brace, so
			// the brace comment becomes its own node.
			if (state.cond.ignoreStack)
			{
				state.tokenEnd = save;
				state.EndCurrentComment();
			}
			state.tokenStart = save;
			state.src = save;
			state.SetComment(CurrentOffset, FileMarker, CommentStyle.Squiggly);
			char c = (char)state.source[src];
			if (c == '$')
				src = Directive(1, src + 1, out includeName);
			src = SkipToEndOfComment(src);
			state.src = src;
			state.tokenEnd = src;
			state.EndCurrentComment();
			if (includeName != null)
			{
				// Set first because OpenInclude replaces state, and AtEOF later returns to this
				// state at this position. After a successful open, src is read from the include.
				state.src = src;
				FnDefExt(ref includeName, ".pas");
				OpenInclude(includeName);
				src = state.src;
			}
			return src;
		}

		private static void OpenInclude(string includeName)
		{
			// A null source means the include was not opened, and scanning continues in the
			// current file. The included file shares the defines table but starts with its own
			// empty conditional stack.
			ISourceProvider includeSource = state.SourceProviderCreator.OpenSource(includeName);
			if (includeSource != null)
			{
				state = new ScannerState(state, includeSource);
				GetNextPiece();
			}
		}

		private static int SkipComment(int src)
		{
			state.src = src - 2;
			state.tokenStart = state.src;
			state.SetComment(CurrentOffset, FileMarker, CommentStyle.ParenStar);
			string includeName = null;
			char c = (char)state.source[src];
			if (c == '$')
				src = Directive(0, src + 1, out includeName);
			for (; ; )
			{
				byte b = state.source[src++];
				c = (char)b;
				if (b == '\0' || c == '*' || c == P_EOL)
				{
					if (c == 0)
					{
						state.src = src - 1;
						state.tokenEnd = state.src;
						state.EndCurrentComment();
						GetNextPiece();
						// this was set in the call to GetNextPiece above,
						// but it isn't reliable enough to load into the local
						// version of this variable.
						src = state.src;
						bool atEof = AtEOF();
						src = state.src;
						if (atEof)
						{
							if (!state.cond.ignoreStack)
								Error("strUnterminatedComment");
							break;
						}
					}
					else if (c == P_EOL)
					{
						state.src = src;
						RecordLine();
					}
					else
					{
						// '*' ends the comment only when ')' follows. Otherwise step back so the
						// next byte is examined too, which handles "**)".
						if (state.source[src++] == ')')
							break;
						src--;
					}
				}
			}
			state.src = src;
			state.tokenEnd = state.src;
			state.EndCurrentComment();
			if (includeName != null)
			{
				state.src = src;
				OpenInclude(includeName);
				src = state.src;
			}
			return src;
		}

		private static int SkipCppComment(int src)
		{
			state.src = src - 2;
			state.tokenStart = state.src;
			char c = (char)state.source[src];
			CommentStyle commentStyle;
			// A third '/' makes it a documentation comment.
			if (c == '/')
				commentStyle = CommentStyle.DocComment;
			else
				commentStyle = CommentStyle.Cpp;
			state.SetComment(CurrentOffset, FileMarker, commentStyle);
			do
			{
				c = (char)state.source[src++];
			} while (c != '\0' && c != P_EOL);
			if (c == P_EOL)
			{
				// The recorded end excludes the line break, including a carriage return before it.
				if (state.source[src - 2] == '\x0D')
					state.src = src - 2;
				else
					state.src = src - 1;
			}
			else
				state.src = src;
			state.tokenEnd = state.src;
			state.EndCurrentComment();
			// Returns the position of the newline or zero byte so Next handles it. A newline
			// records the line, and a zero fetches the next piece.
			return src - 1;
		}

		private static int GetDecimal(int src)
		{
			bool overflow = false;
			state.tokenStart = src;
			ulong value = (ulong)((state.source[src++] - '0'));
			byte cc;
			for (; ; )
			{
				cc = state.source[src++];
				if (!IsDigit((char)cc))
					break;
				try
				{
					// On overflow the value keeps the last result that fit, and scanning runs to
					// the end of the number. The error is raised only if the number turns out to
					// be an integer.
					value = checked(value * 10);
					value = checked(value + (ulong)((cc - '0')));
				}
				catch
				{
					overflow = true;
				}
			}
			state.token = TK_INTCONST;
			state.ulvalue = value;

			char nextChar = (char)state.source[src];
			// A '.' that is not followed by another '.' (a range) or by ')'
			// (the closing bracket form) makes this a real number.
			bool real = ((cc == '.') && (nextChar != '.') && (nextChar != ')'));

			// An exponent also makes this a real number.
			real = real || (cc == 'E' || cc == 'e');

			// GetReal restarts at the '.' or 'E' while tokenStart still marks the first digit, so
			// "3.25E2" is parsed whole as 325.
			if (real)
				return GetReal(src - 1);
			if (overflow)
				Error("strIntToBig");
			return src - 1;
		}

		private static int GetReal(int src)
		{
			char c = (char)state.source[src++];
			if (c == '.')
				for (; ; )
				{
					byte b = state.source[src++];
					c = (char)b;
					switch ((char)b)
					{
						case '0':
						case '1':
						case '2':
						case '3':
						case '4':
						case '5':
						case '6':
						case '7':
						case '8':
						case '9':
							continue;
						default:
							break;
					}
					break;
				}
			if (c == 'e' || c == 'E')
			{
				c = (char)state.source[src++];
				switch (c)
				{
					case '+':
					case '-':
						c = (char)state.source[src++];
						break;
				}
				while (IsDigit(c))
					c = (char)state.source[src++];
			}
			state.tokenEnd = src - 1;
			state.token = TK_REALCONST;
			// Try single precision first, then double precision.
			try
			{
				state.realValue = float.Parse(CurrentTokenStr, NumberStyles.Float, _invariantFormat);
			}
			catch
			{
				// float.Parse rejects values outside float range, and those are retried as double.
				// RealValue can therefore hold either a float or a double.
				try
				{
					state.realValue = double.Parse(CurrentTokenStr, NumberStyles.Float, _invariantFormat);
				}
				catch
				{
					if (state.suppressErrorsFlag == 0 && !state.cond.ignoreStack)
						Error("strInvalidRealConst");
					// An unparsable literal still yields TK_REALCONST with value 0, so parsing
					// goes on.
					state.token = TK_REALCONST;
					state.realValue = 0;
				}
			}

			return src - 1;
		}

		private static int GetHex(int src)
		{
			state.token = TK_INTCONST;
			// Entered after the '$', so the token text is just the digits: "$FF" gives 255. A '$'
			// with no digits, or a value above ulong.MaxValue, fails ulong.Parse and gives 0 with
			// an error.
			state.tokenStart = src;
			bool scanning = true;
			while (scanning)
			{
				char c = (char)state.source[src++];
				switch (c)
				{
					case '0': case '1': case '2': case '3': case '4':
					case '5': case '6': case '7': case '8': case '9':
					case 'a': case 'b': case 'c': case 'd': case 'e': case 'f':
					case 'A': case 'B': case 'C': case 'D': case 'E': case 'F':
						break;
					default:
						scanning = false;
						break;
				}
			}
			state.tokenEnd = src - 1;
			try
			{
				state.ulvalue = ulong.Parse(CurrentTokenStr, NumberStyles.HexNumber, _invariantFormat);
			}
			catch
			{
				state.ulvalue = 0;
				Error("strInvalidHex");
			}
			return src - 1;
		}

		private static int GetString(int src, char c)
		{
			state.strConstValue = "";
			state.tokenStart = src;
			int length = 0;

			for (; ; )
			{
				if (c == '#')
				{
					// "#n" or "#$hh" gives the character with that code: #65 is 'A' and #$1F is
					// 31. With no digits the code is 0 and an error is reported.
					int pos = src;
					uint t = 0;
					if (state.source[src] == '$')
					{
						src++;
						for (; ; )
						{
							c = (char)state.source[src++];
							// c is unsigned, so bytes below '0' wrap to large values and fail
							// every range test. 'A'..'F' lie 17..22 above '0' and 'a'..'f' 32
							// further on; both map to 10..15.
							c = (char)(c - '0');
							if (c > 9)
							{
								c = (char)(c - 17);
								if (c <= 5)
									c = (char)(c + 10);
								else
								{
									c = (char)(c - 32);
									if (c > 5)
										break;
									else
										c = (char)(c + 10);
								}
							}
							t = t * 16U + c;
						}
					} /* if */
					else
					{
						for (; ; )
						{
							c = (char)state.source[src++];
							c = (char)(c - '0');
							if (c > 9)
								break;
							t = t * 10U + c;
						}
					} /* else */
					src--;
					if (src == pos && state.suppressErrorsFlag == 0 && !state.cond.ignoreStack)
						Error("strConstExprExpected");
					// Only the first 256 characters are kept, but counting continues, and 256 or
					// more characters reports strStringToLong.
					if (length < 256)
						state.strConstValue += (char)t;
					// ulvalue holds the code of the last character, which for a one-character
					// literal is its ordinal.
					state.ulvalue = t;
					length++;
				}
				else if (c == '\'')
				{
					char[] databytes = new char[1];
					for (; ; )
					{
						c = (char)state.source[src++];
						if (c == '\'')
						{
							// Two quotes in a row stand for one quote inside the literal: 'it''s'
							// gives it's.
							if (state.source[src] != '\'')
								break;
							else
							{
								c = (char)state.source[src++];
								if (length < 256)
									state.strConstValue += c;
								state.ulvalue = c;
								length++;
							}
						}
						else if (c == P_EOL || c == '\0')
						{
							// A literal cannot span a line or a piece. src steps back so Next
							// scans the newline or zero byte again.
							if (state.suppressErrorsFlag == 0 && !state.cond.ignoreStack)
								Error("strUnterminatedStr");
							src--;
							break;
						}
						else if (c < 128)
						{
							// ASCII subset consumption
							if (length < 256)
								state.strConstValue += c;
							state.ulvalue = c;
							length++;
						}
						else
						{
							// UTF8 multibyte string (unicode subset) handling
							int tokenSize = UTF8Length((byte)c);

							try
							{
								// UTF8Length returns 0 when it has an error, which we
								// interpret as an illegal sequence of unicode characters,
								// which we throw an exception of.
								if (tokenSize == 0)
								{
									throw new ArgumentException();
								}

								// Get the characters; this is fine even if tokenSize == 1
								System.Text.Encoding.UTF8.GetChars(state.source,
									src - 1, tokenSize, databytes, 0);
							}
							catch
							{
								if (state.suppressErrorsFlag == 0 && !state.cond.ignoreStack)
									Error("strIllegalUTF8Char");
								src--;
								break;
							}

							src += tokenSize - 1;
							if (length < 256)
								state.strConstValue += databytes[0];
							state.ulvalue = databytes[0];
							length++;
						}
					}
				} /* else */
				else if (c == '^')
				{
					// '^' with a letter is a control character, as in EscapeValue: ^M gives 13.
					c = (char)state.source[src++];
					c = new string(c, 1).ToUpper()[0];
					c = (char)(c ^ LDIR_SETPEFLAGS);
					if (length < 256)
						state.strConstValue += c;
					state.ulvalue = (byte)c;
					length++;
				} /* else */
				else
				{
					// Any other byte ends the literal and is left to start the next token.
					// 'a'#13#10'b' is one literal of four characters.
					src--;
					break;
				}
				c = (char)state.source[src++];
			}
			if (length >= 256 && state.suppressErrorsFlag == 0 &&
				!state.cond.ignoreStack)
				Error("strStringToLong");
			return src;
		}

		public static void SetIdentsOnly()
		{
			// Every reserved word except END becomes TK_ID.
			if (state.token >= TK_AND && state.token <= TK_XOR &&
				state.token != TK_END)
				state.token = TK_ID;
		}

		private static void ScanQIdent()
		{
			bool old = state.identsOnly;
			state.identsOnly = true;
			Next();
			state.identsOnly = old;
		}

		private static int GetFileName(int src, out string name)
		{
			name = null;
			while (state.source[src] == ' ' || state.source[src] == (char)9)
				src++;
			char c = (char)state.source[src];
			if (c == '\'')
			{
				src++;
				state.tokenStart = src;
				c = (char)state.source[src];
				// A quoted name ends at the next quote. Reaching a newline or the end of the piece
				// first reports an unterminated string.
				while (c != '\0' && c != '\'' && c != P_EOL)
				{
					src++;
					c = (char)state.source[src];
				}
				state.tokenEnd = src;
				name = CurrentTokenStr;
				if (c != '\'')
				{
					state.src = src;
					if (state.suppressErrorsFlag == 0 && !state.cond.ignoreStack)
						Error("strUnterminatedStr");
				}
				else
					src++;
			}
			else
			{
				name = String.Empty;
				// A '*' not followed by ')' stands for the current file name with its extension
				// removed. A '*' just before ')' is the end of a (* *) comment.
				if (c == '*' && state.source[src + 1] != ')')
				{
					name = Path.ChangeExtension(state.Filename, "");
					src++;
				}
				c = (char)state.source[src];
				while (IsSpace(c) || c == '\r' || c == '\n')
				{
					if (c == '\n')
					{
						state.src = src;
						RecordLine();
					}
					src++;
					c = (char)state.source[src];
				}
				state.tokenStart = src;
				c = (char)state.source[src];
				// An unquoted name ends at a blank, '*', '}', a newline or the end of the piece.
				while (c != '\0' && !IsSpace(c) && c != '*' && c != '}' && c != '\n')
				{
					src++;
					c = (char)state.source[src];
				}
				if (src > state.tokenStart)
				{
					state.tokenEnd = src;
					name += CurrentTokenStr;
				}
			}
			return src;
		}

		public static string CurrentTokenStr
		{
			get
			{
				// tokenStart and tokenEnd must bracket the current token; both are positions in
				// the current piece.
				return state.currentSource.Text.Substring(
					state.tokenStart, state.tokenEnd - state.tokenStart);
			}
		}
		private static string StdName(int key)
		{
			return NameList[key];
		}

		/* Case-insensitive comparison using the invariant culture. */
		private static int NameCmp(string s1, string s2)
		{
			return String.Compare(s1, s2, true, CultureInfo.InvariantCulture);
		}

		private static int ScanCondName(string directive, int src, out string name)
		{
			state.tokenStart = src;
			while (idChar[state.source[src]] != 0)
				src++;
			state.tokenEnd = src;
			name = CurrentTokenStr;
			if (state.source[src] >= 127 &&
				state.suppressErrorsFlag == 0 && !state.cond.ignoreStack)
				Error("strIllegalChar");
			// A missing name yields null. DefinedCondSymbol(null) is false, so a bare $IFDEF
			// starts inactive and a bare $IFNDEF active.
			if (name == null || name == String.Empty)
			{
				name = null;
				state.src = src;
				Error("strInvalidCondSym", directive);
			}
			return src;
		}


		private static void PushIf(bool ignore, StackFlavor flavor)
		{
			ConditionalStackItem IfStackItem = new ConditionalStackItem();
			// Inside an inactive block, the new block starts inactive and counts as taken, so its
			// $ELSE stays inactive too. For example, inside a false {$IFDEF A}, a {$IFDEF B} with
			// B defined still skips, and so does its $ELSE.
			IfStackItem.ignoreStack = ignore || state.cond.ignoreStack;
			IfStackItem.flavorStack = flavor;
			IfStackItem.branchTaken = !ignore || state.cond.ignoreStack;
			state.PushStackItem(IfStackItem);
		}

		public static bool DefinedCondSymbol(string name)
		{
			return name != null && state.Defines.Contains(name);
		}

		private static void DefineCondSymbol(string name)
		{
			if (name != null)
			{
				// Writes into the table passed to PushState, which included files share, so a
				// define made in an include stays visible after it.
				state.Defines[name] = true;
			}
		}

		private static void UndefCondSymbol(string name)
		{
			if (name != null)
			{
				state.Defines.Remove(name);
			}
		}

		private static void HandleElse()
		{
			if (state.ConditionalStackCount == 0)
			{
				Error("strInvalidDirective", "$ELSE");
				return;
			}
			// The else branch is active only if no earlier branch was. Setting branchTaken
			// afterwards keeps any later $ELSEIF inactive.
			state.cond.ignoreStack = state.cond.branchTaken;
			state.cond.elseSeen = true;
			state.cond.branchTaken = true;
		}

		private static void HandleElseIf(bool ignore)
		{
			if (state.ConditionalStackCount == 0)
			{
				Error("strInvalidDirective", "$ELSEIF");
				return;
			}
			if (state.cond.elseSeen)
				Error("strExpectedCond", state.cond.flavorStack == StackFlavor.EndIf ? "$ENDIF" : "$IFEND", "$ELSEIF");
			// Inactive if an earlier branch was taken or this condition is false.
			if (state.cond.branchTaken || ignore)
				state.cond.ignoreStack = true;
			else if (state.cond.ignoreStack)
				state.cond.ignoreStack = false;
			// After an $ELSEIF, the block must be closed with $IFEND.
			state.cond.flavorStack = StackFlavor.IfEnd;
			state.cond.branchTaken = state.cond.branchTaken || !ignore;
		}

		private static void HandleIfOpt(string name, int sign)
		{
			if (name == null || name.Length != 1 || sign < 0)
			{
				Error("strInvalidDirective", "$IFOPT");
				return;
			}
			// Option states are not tracked, so the $IFOPT branch always starts inactive and a
			// following $ELSE becomes active.
			PushIf(true, StackFlavor.EndIf);
		}

		private static void PopIf(StackFlavor flavor)
		{
			if (state.ConditionalStackCount == 0)
				Error("strInvalidDirective", flavor == StackFlavor.IfEnd ? "$IFEND" : "$ENDIF");
			else
			{
				// A mismatched closer is reported, but the block is still closed.
				if (state.cond.flavorStack != flavor)
					Error("strExpectedCond", flavor == StackFlavor.IfEnd ? "$ENDIF" : "$IFEND", flavor == StackFlavor.IfEnd ? "$IFEND" : "$ENDIF");
				state.PopStackItem();
			}
			state.CommentIsPostComment = true;
		}

		public enum StackFlavor { EndIf, IfEnd };

		// Used when skipping over a body so we don't get confused by reserved words
		// that are used incorrectly by Asm code.
		public static void SkipAsmBlock()
		{
			int oldSuppressErrorsFlag = state.suppressErrorsFlag;
			// 4 is nonzero, so stray characters come back as TK_ID instead of being reported, but
			// bit 0x2 is clear, so other errors are still reported. The loop stops at the first
			// END, without nesting.
			state.suppressErrorsFlag = 4;
			do
			{
				Next();
			}
			while (state.token != TK_EOF && state.token != TK_END);
			state.suppressErrorsFlag = oldSuppressErrorsFlag;
		}

		private static bool EvalCondExpr(int src)
		{
			state.src = src;
			state.tokenStart = src;
			int oldSuppressErrorsFlag = state.suppressErrorsFlag;
			// 3 includes bit 0x2, so no messages are reported while the expression is parsed.
			state.suppressErrorsFlag = 3;
			Next();
			ConstExprNode node = Parser.ConstExpr();
			state.suppressErrorsFlag = oldSuppressErrorsFlag;
			// With errors suppressed, the closing '}' is scanned as a TK_ID token. Stepping back
			// one byte leaves it for SkipToEndOfComment.
			state.src--;
			// Only a valid expression whose value is the bool true makes the branch active;
			// anything else counts as false.
			return node != null && node.valid && (node.value is bool) && (bool)node.value;
		}

		private static int CondDirective(string dir, int src)
		{
			string name;
			if (NameCmp(dir, "IFDEF") == 0)
			{
				src = ScanCondName(dir, src, out name);
				PushIf(!DefinedCondSymbol(name), StackFlavor.EndIf);
			}
			else if (NameCmp(dir, "IFNDEF") == 0)
			{
				src = ScanCondName(dir, src, out name);
				PushIf(DefinedCondSymbol(name), StackFlavor.EndIf);
			}
			else if (NameCmp(dir, "IFOPT") == 0)
			{
				src = ScanCondName(dir, src, out name);
				int sign = -1;
				if (state.source[src] == '+')
					sign = 1;
				else if (state.source[src] == '-')
					sign = 0;
				HandleIfOpt(name, sign);
			}
			else if (NameCmp(dir, "ELSE") == 0)
			{
				HandleElse();
			}
			else if (NameCmp(dir, "ENDIF") == 0)
			{
				PopIf(StackFlavor.EndIf);
			}
			else if (NameCmp(dir, "IF") == 0)
			{
				PushIf(!EvalCondExpr(src), StackFlavor.IfEnd);
				src = state.src;
			}
			else if (NameCmp(dir, "IFEND") == 0)
			{
				PopIf(StackFlavor.IfEnd);
			}
			else if (NameCmp(dir, "ELSEIF") == 0)
			{
				HandleElseIf(!EvalCondExpr(src));
				src = state.src;
			}
			else
			{
				/* Directives after this test are not executed when skipping as
				   false $IFDEFs, $IFEXPRs, $IFNDEFs, $ELSEIF, or $ELSE clauses. */
				if (state.cond.ignoreStack)
					return src;
				if (NameCmp(dir, "DEFINE") == 0)
				{
					src = ScanCondName(dir, src, out name);
					DefineCondSymbol(name);
				}
				else if (NameCmp(dir, "UNDEF") == 0)
				{
					src = ScanCondName(dir, src, out name);
					UndefCondSymbol(name);
				}
				else
				{
					Error("strInvalidDirective", dir);
				}
			}
			return src;
		}

		// Used when skipping over a body so we don't get confused by reserved words
		// that are used incorrectly by other Pascal code (e.g. End, Case, ..).
		public static void SkipBody()
		{
			int level = 0;

			// Stops with the first END at nesting level zero as the current token, without
			// consuming it. ASM, BEGIN, CASE and TRY each open a level that an END closes.
			while (CurrentToken != TK_EOF &&
				(level > 0 || CurrentToken != TK_END))
			{
				switch (CurrentToken)
				{
					case TK_ASM:
					case TK_BEGIN:
					case TK_CASE:
					case TK_TRY:
						level++;
						break;
					case TK_END:
						level--;
						break;
				}
				Next();
			}
		}
	}
}
