using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Delphi
{
	/// <summary>
	/// Formats Delphi text. The source is cut into tokens, the tokens are grouped into items (a code
	/// token, or a whole comment, directive or asm body), a structure pass marks where each item
	/// breaks its line and at which indent level, and the layout passes then rewrite line breaks,
	/// indents, spaces, long lines and alignments inside the modification ranges.
	/// </summary>
	public class DelphiFormatterImpl : BookmarksHelper
	{
		/// <summary>
		/// A character range [start, end) of the source to format. Ordered by start, then end, so
		/// ArrayList.Sort can merge overlaps.
		/// </summary>
		protected internal class Modification : IComparable
		{
			public int start, end;

			internal Modification(int start, int end)
			{
				this.start = start;
				this.end = end;
			}

			public int CompareTo(object o)
			{
				int d = this.start - ((Modification)o).start;
				if (d == 0)
					d = this.end - ((Modification)o).end;
				return d;
			}
		}

		/// <summary>
		/// Raised by the structure pass on text it cannot follow; formatSource then gives the
		/// source back unchanged.
		/// </summary>
		private class ParseException : Exception
		{
			public ParseException(string message, Item item)
				: base(message + (item != null ? " at " + item.tok.pos : " at end of text"))
			{
			}
		}

		// item kinds
		private const int K_CODE = 0;
		private const int K_COMMENT = 1;
		private const int K_INLINE = 2;
		private const int K_DIRECTIVE = 3;
		private const int K_ASM = 4;

		// line break rules before an item
		private const int LF_UNSET = -1;
		private const int LF_NONE = 0;	// joined to the line before
		private const int LF_FORCE = 1;	// starts a line
		private const int LF_ASIS = 2;	// starts a line when it did in the source
		private const int LF_USER = 3;	// inside a statement: a user line break, kept only by option

		// where declarations stand
		private const int D_PROGRAM = 0;
		private const int D_INTERFACE = 1;
		private const int D_IMPLEMENTATION = 2;
		private const int D_LOCAL = 3;

		/// <summary>
		/// One unit of output: a code token, or a whole comment, directive or asm body.
		/// </summary>
		protected internal class Item
		{
			public Token tok;
			public int kind;
			public string text;
			public int eols;			// line breaks before it in the source
			public string ws = "";		// blanks before it in the source, after the last line break
			public string trailWs = "";	// blanks after it in the source, before a line break
			public int lf = LF_UNSET;
			public int level;
			public int blank = -1;		// blank lines wanted before it; -1 keeps the user's
			public bool unary;
			public bool fmtColon;
			public bool callParen;
			public bool inRange = true;
			public bool directiveUse;	// a directive word standing as a directive, not as a name
			// layout results
			public bool nl;
			public int blanks;
			public bool space;
			public string indent = "";

			public int kw { get { return kind == K_CODE ? tok.keyWord : 0; } }
			public TokenType type { get { return tok.type; } }
			public int depth { get { return tok.bracketLevel + tok.sqbracketLevel; } }
		}

		private ArrayList m_modifications = new ArrayList();
		private Modification[] m_modificationsArray;
		private Tokenizer m_tokenizer;
		private Token m_root;
		private Token m_end;
		private int file_size;
		private Level m_level = Level.DEEP;
		private bool m_extendBlock;

		private List<Item> m_items;
		private List<Item> m_code;
		private int p;
		private bool m_inDirective;
		private int m_trailingEols;
		private bool m_unit;

		public DelphiFormatterImpl()
		{
		}

		/// <summary>
		/// Ranges added here apply to the next formatSource call only.
		/// </summary>
		public void setModified(int start, int end)
		{
			m_modifications.Add(new Modification(start, end));
		}

		public void init()
		{
			Options.init();
			clear();
		}

		public void setOptions(string newOptions)
		{
			Options.setOptions(newOptions);
		}

		public string getOptions()
		{
			return Options.getOptions();
		}

		public void setLevel(int level)
		{
			try
			{
				m_level = (Level)level;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs the whole pipeline on one source text. Any failure, a text the structure pass
		/// cannot follow among them, gives the source back unchanged. The ranges given through
		/// setModified apply to this one call.
		/// </summary>
		public string formatSource(string source, bool extendBlock)
		{
			m_extendBlock = extendBlock;
			string result = source;
			if (source == null || m_level == Level.NONE)
			{
				clear();
				return source;
			}

			try
			{
				file_size = source.Length;
				if (m_modifications.Count == 0)
					m_modifications.Add(new Modification(0, file_size));
				if (m_extendBlock)
					extendModifications(source, m_modifications);
				sortModifications();

				m_tokenizer = Tokenizer.Instance;
				m_tokenizer.init(source);
				tokenize();
				Tokenizer.saveIdentifierTables(m_root);
				buildItems();
				markRanges();

				if (m_level == Level.VERYLIGHT)
				{
					veryLightLayout();
				}
				else
				{
					markTemplates();
					parseFile();
					fillUnsetLineBreaks();
					lightLayout();
					if (m_level == Level.DEEP)
					{
						deepSpaces();
						wrapLongLines();
					}
				}
				Token root = buildOutputTokens();
				if (m_level == Level.DEEP)
				{
					handleAlignments();
					AlignHandler.align(root);
				}
				result = collectFinalSource(root);
			}
			catch (Exception e)
			{
				Utils.log("DelphiFormatter: " + e.Message);
				result = source;
			}

			clear();
			return result;
		}

		private void clear()
		{
			m_modifications.Clear();
			m_modificationsArray = null;
			if (m_tokenizer != null)
				m_tokenizer.clear();
			m_root = null;
			m_end = null;
			m_items = null;
			m_code = null;
			p = 0;
			m_unit = false;
			Utils.init_log();
		}

		/// <summary>
		/// Widens each range over the blanks and line breaks around it, so it covers whole lines.
		/// </summary>
		private void extendModifications(string source, ArrayList modifications)
		{
			try
			{
				foreach (Modification m in modifications)
				{
					int pos = m.start;
					bool wasEOL = false;
					while (--pos >= 0)
					{
						char ch = source[pos];
						if (ch == '\r' || ch == '\n')
						{
							m.start = pos + 1;
							wasEOL = true;
						}
						else if (ch == ' ' || ch == '\t')
						{
							if (!wasEOL)
								m.start = pos;
						}
						else
						{
							break;
						}
					}
					pos = m.end - 1;
					while (++pos < source.Length)
					{
						char ch = source[pos];
						if (ch == '\r' || ch == '\n' || ch == ' ' || ch == '\t')
							m.end = pos + 1;
						else
							break;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void sortModifications()
		{
			m_modifications.Sort();
			ArrayList newModifications = new ArrayList();
			Modification m = (Modification)m_modifications[0];
			newModifications.Add(m);
			for (int i = 0; i < m_modifications.Count; i++)
			{
				Modification newModification = (Modification)m_modifications[i];
				if (m.start <= newModification.start && newModification.start <= m.end + 1)
				{
					m.end = Math.Max(m.end, newModification.end);
				}
				else
				{
					m = newModification;
					newModifications.Add(m);
				}
			}
			m_modifications = newModifications;
			m_modificationsArray = (Modification[])m_modifications.ToArray(typeof(Modification));
		}

		private bool inModification(int pos)
		{
			foreach (Modification m in m_modificationsArray)
			{
				if (pos >= m.start && pos < m.end)
					return true;
			}
			return false;
		}

		// Step 1. Tokens
		private void tokenize()
		{
			m_root = null;
			m_end = null;
			Token token;
			do
			{
				token = m_tokenizer.nextToken();
				if (token == null)
					throw new ParseException("tokenizer stopped", null);
				if (m_root == null)
					m_root = token;
				m_end = token;
			} while (token.type != TokenType.EOF);
		}

		// Step 2. Items: comments, directives and asm bodies become one item each
		private void buildItems()
		{
			m_items = new List<Item>();
			m_code = new List<Item>();
			int eols = 0;
			string ws = "";
			Token t = m_root;
			while (t != null && t.type != TokenType.EOF)
			{
				if (t.type == TokenType.EOL && t.commentType != CommentType.ASM_COMMENT)
				{
					if (eols == 0 && ws.Length > 0 && m_items.Count > 0)
						m_items[m_items.Count - 1].trailWs = ws;
					eols++;
					ws = "";
					t = t.nextToken;
					continue;
				}
				if (t.type == TokenType.SPACE && t.commentType != CommentType.ASM_COMMENT)
				{
					ws += t.textSource;
					t = t.nextToken;
					continue;
				}

				Item item = new Item();
				item.eols = eols;
				item.ws = ws;
				eols = 0;
				ws = "";

				if (t.type == TokenType.COMMENT_START || t.type == TokenType.DIRECTIVE_START)
				{
					bool directive = t.type == TokenType.DIRECTIVE_START;
					StringBuilder sb = new StringBuilder();
					Token first = t;
					Token directiveWord = null;
					for (; t != null && t.type != TokenType.EOF; t = t.nextToken)
					{
						if (t.type == TokenType.DIRECTIVE && directiveWord == null)
						{
							directiveWord = t;
							sb.Append(m_tokenizer.getCompilerDirectiveText(t));
						}
						else if (t.type == TokenType.EOL)
						{
							sb.Append(Options.EOL);
						}
						else
						{
							sb.Append(t.textSource);
						}
						if (t != first && (t.type == TokenType.COMMENT_FINISH || t.type == TokenType.DIRECTIVE_FINISH))
						{
							t = t.nextToken;
							break;
						}
					}
					item.kind = directive ? K_DIRECTIVE : K_COMMENT;
					item.tok = new Token(first.type, sb.ToString(), first.pos, null);
					item.tok.commentType = first.commentType;
					item.tok.keyWord = directiveWord != null ? directiveWord.keyWord : 0;
					item.text = item.tok.textSource;
					m_items.Add(item);
					continue;
				}
				if (t.type == TokenType.INLINE_COMMENT_START)
				{
					Token first = t;
					string text = t.textSource;
					t = t.nextToken;
					if (t != null && t.type == TokenType.COMMENT_LINE)
					{
						text += t.textSource;
						t = t.nextToken;
					}
					item.kind = K_INLINE;
					item.tok = new Token(first.type, text, first.pos, null);
					item.tok.commentType = first.commentType;
					item.text = text;
					m_items.Add(item);
					continue;
				}
				if (t.commentType == CommentType.ASM_COMMENT && t.type != TokenType.ASM_START && t.type != TokenType.ASM_FINISH)
				{
					// the asm body up to its end keyword, kept as written
					Token first = t;
					StringBuilder sb = new StringBuilder();
					for (; t != null && t.type != TokenType.EOF && t.type != TokenType.ASM_FINISH; t = t.nextToken)
					{
						sb.Append(t.type == TokenType.EOL ? "\n" : t.textSource);
					}
					string body = sb.ToString();
					string[] lines = body.Split('\n');
					int from = 0, to = lines.Length - 1;
					while (from <= to && lines[from].Trim().Length == 0)
						from++;
					while (to >= from && lines[to].Trim().Length == 0)
						to--;
					if (from > to)
						continue;
					item.eols += from;
					item.ws = from > 0 ? leadingBlanks(lines[from]) : item.ws + leadingBlanks(lines[from]);
					StringBuilder text = new StringBuilder();
					for (int i = from; i <= to; i++)
					{
						if (i > from)
							text.Append('\n');
						text.Append(i == from ? lines[i].TrimStart(' ', '\t') : lines[i]);
					}
					item.kind = K_ASM;
					item.tok = new Token(TokenType.COMMENT_LINE, text.ToString(), first.pos, null);
					item.tok.commentType = CommentType.ASM_COMMENT;
					item.text = item.tok.textSource;
					m_items.Add(item);
					// the blanks before the end keyword belong to it
					eols = to < lines.Length - 1 ? lines.Length - 1 - to : 0;
					ws = eols > 0 ? leadingBlanks(lines[lines.Length - 1]) : "";
					continue;
				}

				item.kind = K_CODE;
				item.tok = t;
				item.text = t.textSource;
				m_items.Add(item);
				m_code.Add(item);
				t = t.nextToken;
			}
			m_trailingEols = eols;
		}

		private static string leadingBlanks(string s)
		{
			int i = 0;
			while (i < s.Length && (s[i] == ' ' || s[i] == '\t'))
				i++;
			return s.Substring(0, i);
		}

		private void markRanges()
		{
			foreach (Item item in m_items)
				item.inRange = inModification(item.tok.pos);
		}

		/// <summary>
		/// Generic brackets: a '&lt;' right after a name that closes with '&gt;' over names, dots,
		/// commas and colons only, as in TList&lt;TPair&lt;K, V&gt;&gt;.
		/// </summary>
		private void markTemplates()
		{
			for (int i = 1; i < m_code.Count; i++)
			{
				Item lt = m_code[i];
				if (lt.type != TokenType.OPERATOR || lt.text != "<" || m_code[i - 1].type != TokenType.WORD || lt.ws.Length > 0 || lt.eols > 0)
					continue;
				int nest = 0;
				int j = i;
				List<Item> marks = new List<Item>();
				for (; j < m_code.Count; j++)
				{
					Item it = m_code[j];
					if (it.type == TokenType.OPERATOR && it.text == "<")
						nest++;
					else if (it.type == TokenType.OPERATOR && it.text == ">")
						nest--;
					else if (it.type == TokenType.OPERATOR && it.text == ">>")
						nest -= 2;
					else if (it.type != TokenType.WORD && it.type != TokenType.COMMA && it.type != TokenType.POINTER && it.type != TokenType.COLON)
						break;
					if (it.type == TokenType.OPERATOR)
						marks.Add(it);
					if (nest <= 0)
						break;
				}
				if (j < m_code.Count && nest == 0)
				{
					foreach (Item it in marks)
					{
						it.tok.type = it.text == "<" ? TokenType.TEMPLATE_LT : TokenType.TEMPLATE_GT;
						it.tok.templateLevel = 1;
					}
					i = j;
				}
			}
		}

		// Step 3. Structure: line breaks and indent levels

		private Item Cur { get { return p < m_code.Count ? m_code[p] : null; } }

		private Item Peek(int n)
		{
			return p + n < m_code.Count ? m_code[p + n] : null;
		}

		private bool IsKw(int kw)
		{
			return isKw(Cur, kw);
		}

		private bool IsType(TokenType type)
		{
			Item c = Cur;
			return c != null && c.type == type;
		}

		private static bool isKw(Item it, int kw)
		{
			return it != null && (it.type == TokenType.WORD || it.type == TokenType.ASM_START || it.type == TokenType.ASM_FINISH) && it.kw == kw;
		}

		private void Mark(Item it, int lf, int level)
		{
			if (it == null)
				return;
			if (m_inDirective)
				it.directiveUse = true;
			if (it.lf == LF_UNSET)
			{
				it.lf = lf;
				it.level = Math.Max(0, level);
			}
		}

		private Item Expect(int kw, int lf, int level)
		{
			Item it = Cur;
			if (!isKw(it, kw))
				throw new ParseException("'" + keywordName(kw) + "' expected", it);
			Mark(it, lf, level);
			p++;
			return it;
		}

		private Item ExpectType(TokenType type, int lf, int level)
		{
			Item it = Cur;
			if (it == null || it.type != type)
				throw new ParseException(type + " expected", it);
			Mark(it, lf, level);
			p++;
			return it;
		}

		private static string keywordName(int kw)
		{
			foreach (Token.Table t in Token.delphiKeyWordData)
				if (t.id == kw)
					return t.entry;
			return kw.ToString();
		}

		private static int lfOf(LF_CASE c)
		{
			if (c == LF_CASE.Yes)
				return LF_FORCE;
			if (c == LF_CASE.No)
				return LF_NONE;
			return LF_ASIS;
		}

		private int Cont(int level)
		{
			return level + Options.ContinuationIndent;
		}

		private int BlockIndent
		{
			get { return Options.IndentBlockContents ? 1 : 0; }
		}

		private static bool isRoutineKw(int kw)
		{
			return Utils.isFunctionOrProcedure(kw);
		}

		private bool isRoutineStart()
		{
			Item c = Cur;
			if (c == null || c.type != TokenType.WORD)
				return false;
			if (isRoutineKw(c.kw))
				return true;
			return c.kw == Token.CLASS && Peek(1) != null && isRoutineKw(Peek(1).kw);
		}

		/// <summary>
		/// A name: plain words, directive words used as names, and the predefined type words.
		/// </summary>
		private static bool isIdent(Item it)
		{
			if (it == null || it.type != TokenType.WORD)
				return false;
			int kw = it.kw;
			return kw == 0 || (kw >= Token.ABSTRACT && kw != Token.STRICT);
		}

		private bool isRoutineDirective(Item it)
		{
			if (it == null || it.type != TokenType.WORD)
				return false;
			Item next = Peek(1);
			if (next != null && (next.type == TokenType.COLON || next.type == TokenType.COMMA || next.type == TokenType.EQUALS))
				return false;
			int kw = it.kw;
			return kw == Token.FUNC_SUFFIX || kw == Token.ABSTRACT || kw == Token.ASSEMBLER || kw == Token.DYNAMIC
				|| kw == Token.EXTERNAL || kw == Token.MESSAGE || kw == Token.DISPID || kw == Token.PLATFORM
				|| kw == Token.DEPRECATED || kw == Token.LOCAL || kw == Token.INLINE || kw == Token.SEALED
				|| kw == Token.FINAL;
		}

		private void parseFile()
		{
			p = 0;
			if (Cur == null)
				return;
			int secLevel = Options.IndentAfterSections ? 1 : 0;
			if (IsKw(Token.UNIT) || IsKw(Token.PROGRAM) || IsKw(Token.LIBRARY) || IsKw(Token.PACKAGE))
			{
				m_unit = IsKw(Token.UNIT);
				Mark(Cur, LF_FORCE, 0);
				p++;
				parseExprUntil(0, it => it.type == TokenType.SEMICOLON);
				ExpectType(TokenType.SEMICOLON, LF_NONE, 0);
			}
			while (true)
			{
				Item c = Cur;
				if (c == null)
				{
					if (m_unit)
						throw new ParseException("'end.' expected", null);
					return;
				}
				int start = p;
				if (isKw(c, Token.INTERFACE) || isKw(c, Token.IMPLEMENTATION))
				{
					sectionKeyword(c);
					parseDecls(secLevel, isKw(c, Token.INTERFACE) ? D_INTERFACE : D_IMPLEMENTATION);
				}
				else if (isKw(c, Token.INITIALIZATION) || isKw(c, Token.FINALIZATION))
				{
					Mark(c, LF_FORCE, 0);
					c.blank = Options.NumOfEmptyLinesAroundSectionKeyword;
					p++;
					parseStatementList(secLevel + BlockIndent, LF_FORCE, Token.FINALIZATION, Token.END);
				}
				else if (isKw(c, Token.BEGIN))
				{
					Mark(c, LF_FORCE, 0);
					parseCompound(0, Options.NewLineAfterOtherBegin);
					finalDot();
					return;
				}
				else if (isKw(c, Token.END))
				{
					Mark(c, LF_FORCE, 0);
					p++;
					finalDot();
					return;
				}
				else
				{
					parseDecls(0, D_PROGRAM);
				}
				if (p == start)
					throw new ParseException("declaration expected", Cur);
			}
		}

		private void sectionKeyword(Item c)
		{
			Mark(c, LF_FORCE, 0);
			c.blank = Options.NumOfEmptyLinesAroundSectionKeyword;
			p++;
			Item next = Cur;
			if (next != null)
			{
				next.blank = Options.NumOfEmptyLinesAroundSectionKeyword;
				if (next.lf == LF_UNSET)
					next.lf = LF_FORCE;
			}
		}

		private void finalDot()
		{
			Item dot = Cur;
			if (dot == null || dot.type != TokenType.POINTER)
				throw new ParseException("'.' expected", dot);
			Mark(dot, LF_NONE, 0);
			p++;
			// whatever follows the final end is not code and stays as written
			for (; p < m_code.Count; p++)
				Mark(m_code[p], LF_ASIS, 0);
		}

		/// <summary>
		/// Declarations of a section, a program or a routine: subsections, routines and
		/// attributes, up to the first item that is none of these.
		/// </summary>
		private void parseDecls(int level, int where)
		{
			bool firstRoutine = true;
			while (Cur != null)
			{
				Item c = Cur;
				int kw = c.kw;
				if (c.type == TokenType.WORD && (kw == Token.USES || kw == Token.REQUIRES || kw == Token.CONTAINS))
				{
					parseUses(level);
				}
				else if (c.type == TokenType.WORD && (kw == Token.VAR || kw == Token.THREADVAR || kw == Token.CONST || kw == Token.RESOURCESTRING
					|| kw == Token.TYPE || kw == Token.LABEL || kw == Token.EXPORTS))
				{
					parseSubsection(level, kw, where != D_LOCAL);
				}
				else if (isRoutineStart())
				{
					int routineLevel = level;
					if (where == D_LOCAL && Options.IndentInnerFunctionImplementation)
						routineLevel++;
					Mark(c, LF_FORCE, routineLevel);
					if (where == D_INTERFACE && !firstRoutine)
						c.blank = Options.NumOfEmptyLinesAsSeparatorInInterfaceSection;
					else if (where == D_IMPLEMENTATION || where == D_PROGRAM)
						c.blank = Options.NumOfEmptyLinesAsSeparatorInImplementationSection;
					parseRoutine(routineLevel, where != D_INTERFACE);
					firstRoutine = false;
				}
				else if (c.type == TokenType.OPENING_SQBRACKET)
				{
					parseAttribute(level);
				}
				else
				{
					return;
				}
			}
		}

		private void parseUses(int level)
		{
			Mark(Cur, LF_FORCE, level);
			Cur.blank = Options.NumOfEmptyLinesBeforeSubsection;
			p++;
			int el = level + 1;
			Mark(Cur, lfOf(Options.NewLineAfterUses), el);
			while (Cur != null && Cur.type != TokenType.SEMICOLON)
			{
				Item it = Cur;
				Mark(it, LF_USER, Cont(level));
				p++;
				if (it.type == TokenType.COMMA)
					Mark(Cur, lfOf(Options.NewLineForEachUseElement), el);
			}
			ExpectType(TokenType.SEMICOLON, LF_NONE, level);
		}

		private void parseSubsection(int level, int kw, bool topLevel)
		{
			int kwLevel = level + (Options.IndentBeforeSubSections ? 1 : 0);
			Item head = Cur;
			Mark(head, LF_FORCE, kwLevel);
			if (topLevel)
				head.blank = kw == Token.TYPE ? Options.NumOfEmptyLinesBeforeTypeKeyword : Options.NumOfEmptyLinesBeforeSubsection;
			p++;
			int el = kwLevel + (Options.IndentAfterSubSections ? 1 : 0);
			while (Cur != null)
			{
				Item c = Cur;
				if (c.type == TokenType.OPENING_SQBRACKET)
				{
					parseAttribute(el);
					continue;
				}
				if (!(isIdent(c) || (kw == Token.LABEL && c.type == TokenType.NUMBER) || (kw == Token.EXPORTS && c.type == TokenType.WORD && c.kw == 0)))
					return;
				if (kw == Token.VAR || kw == Token.THREADVAR || kw == Token.CONST || kw == Token.RESOURCESTRING)
					Mark(c, lfOf(Options.NewLineForEachVarAndConstElement), el);
				else
					Mark(c, LF_FORCE, el);

				if (kw == Token.TYPE)
					parseTypeElement(el);
				else if (kw == Token.CONST || kw == Token.RESOURCESTRING)
					parseConstElement(el);
				else if (kw == Token.VAR || kw == Token.THREADVAR)
					parseVarElement(el);
				else
				{
					// label and exports lists
					while (Cur != null && Cur.type != TokenType.SEMICOLON)
					{
						Item it = Cur;
						Mark(it, LF_USER, Cont(el));
						p++;
						if (it.type == TokenType.COMMA && kw == Token.LABEL)
							Mark(Cur, lfOf(Options.NewLineForEachLabelElement), el);
					}
					ExpectType(TokenType.SEMICOLON, LF_NONE, el);
				}
			}
		}

		/// <summary>
		/// Names, ':' and a type, then an optional '=' initializer, up to ';'.
		/// </summary>
		private void parseVarElement(int el)
		{
			while (Cur != null && Cur.type != TokenType.COLON)
			{
				if (Cur.type == TokenType.SEMICOLON)
					throw new ParseException("':' expected", Cur);
				Mark(Cur, LF_USER, Cont(el));
				p++;
			}
			Item colon = ExpectType(TokenType.COLON, LF_NONE, el);
			if (Options.AlignTypeColon)
				colon.tok.alignType = AlignType.TYPE_COLON;
			if (Options.AlignTypeNames && Cur != null)
				Cur.tok.alignType = AlignType.TYPE_NAME;
			parseTypeExpr(el, true);
			if (IsType(TokenType.EQUALS))
			{
				if (Options.AlignInitializations)
					Cur.tok.alignType = AlignType.INITIALIZATION;
				Mark(Cur, LF_NONE, el);
				p++;
				parseConstValue(el);
			}
			else if (isKw(Cur, Token.ABSOLUTE))
			{
				Cur.directiveUse = true;
				parseExprUntil(el, it => it.type == TokenType.SEMICOLON);
			}
			ExpectType(TokenType.SEMICOLON, LF_NONE, el);
			parseTrailingDirectives(el);
		}

		private void parseConstElement(int el)
		{
			while (Cur != null && Cur.type != TokenType.COLON && Cur.type != TokenType.EQUALS)
			{
				if (Cur.type == TokenType.SEMICOLON)
					throw new ParseException("'=' expected", Cur);
				Mark(Cur, LF_USER, Cont(el));
				p++;
			}
			bool typed = false;
			if (IsType(TokenType.COLON))
			{
				typed = true;
				Item colon = ExpectType(TokenType.COLON, LF_NONE, el);
				if (Options.AlignTypeColon)
					colon.tok.alignType = AlignType.TYPE_COLON;
				if (Options.AlignTypeNames && Cur != null)
					Cur.tok.alignType = AlignType.TYPE_NAME;
				parseTypeExpr(el, true);
			}
			Item eq = Cur;
			if (eq == null || eq.type != TokenType.EQUALS)
				throw new ParseException("'=' expected", eq);
			if (typed ? Options.AlignInitializations : Options.AlignConst)
				eq.tok.alignType = typed ? AlignType.INITIALIZATION : AlignType.CONST;
			Mark(eq, LF_NONE, el);
			p++;
			parseConstValue(el);
			ExpectType(TokenType.SEMICOLON, LF_NONE, el);
			parseTrailingDirectives(el);
		}

		/// <summary>
		/// deprecated, platform and the like after a declaration's ';'.
		/// </summary>
		private void parseTrailingDirectives(int el)
		{
			while (Cur != null && (isKw(Cur, Token.DEPRECATED) || isKw(Cur, Token.PLATFORM) || isKw(Cur, Token.LIBRARY)) && isRoutineDirective(Cur))
			{
				m_inDirective = true;
				Mark(Cur, LF_NONE, el);
				p++;
				parseExprUntil(el, it => it.type == TokenType.SEMICOLON);
				m_inDirective = false;
				ExpectType(TokenType.SEMICOLON, LF_NONE, el);
			}
		}

		private void parseConstValue(int el)
		{
			if (IsType(TokenType.OPENING_BRACKET))
				parseArrayInit(el);
			else
				parseExprUntil(el, it => it.type == TokenType.SEMICOLON);
		}

		/// <summary>
		/// An array or record constant '( ... )', laid out by FormatArrayInitialization.
		/// </summary>
		private void parseArrayInit(int el)
		{
			Item open = Cur;
			int d0 = open.depth;
			LF_ARRAY_CASE mode = Options.FormatArrayInitialization;
			Mark(open, LF_NONE, el);
			p++;
			int lfElement = mode == LF_ARRAY_CASE.Yes || mode == LF_ARRAY_CASE.OnlyMainElems ? LF_FORCE
				: mode == LF_ARRAY_CASE.No ? LF_NONE : LF_ASIS;
			Mark(Cur, lfElement, el + 1);
			while (Cur != null)
			{
				Item it = Cur;
				if (it.type == TokenType.CLOSING_BRACKET && it.depth == d0)
				{
					Mark(it, mode == LF_ARRAY_CASE.Yes || mode == LF_ARRAY_CASE.OnlyMainElems ? LF_FORCE : lfElement == LF_ASIS ? LF_ASIS : LF_NONE, el);
					p++;
					return;
				}
				int inner = it.depth - d0 - 1;
				Mark(it, mode == LF_ARRAY_CASE.No ? LF_NONE : mode == LF_ARRAY_CASE.AsIs ? LF_ASIS : LF_USER, el + 1 + inner);
				p++;
				if ((it.type == TokenType.COMMA || it.type == TokenType.SEMICOLON) && Cur != null)
				{
					if (inner == 0)
						Mark(Cur, lfElement, el + 1);
					else if (mode == LF_ARRAY_CASE.Yes)
						Mark(Cur, LF_FORCE, el + 1 + inner);
				}
				else if (it.type == TokenType.OPENING_BRACKET && mode == LF_ARRAY_CASE.Yes && Cur != null)
				{
					Mark(Cur, LF_FORCE, el + 2 + inner);
				}
			}
			throw new ParseException("')' expected", null);
		}

		/// <summary>
		/// Name = type; with class, record and interface bodies, enums and procedural types.
		/// </summary>
		private void parseTypeElement(int el)
		{
			while (Cur != null && Cur.type != TokenType.EQUALS)
			{
				if (Cur.type == TokenType.SEMICOLON)
					throw new ParseException("'=' expected", Cur);
				Mark(Cur, LF_USER, Cont(el));
				p++;
			}
			Item eq = ExpectType(TokenType.EQUALS, LF_NONE, el);
			if (Options.AlignTypeDefs)
				eq.tok.alignType = AlignType.TYPEDEF;
			if (isKw(Cur, Token.TYPE))
			{
				Mark(Cur, LF_NONE, el);
				p++;
			}
			if (IsType(TokenType.OPENING_BRACKET))
				parseEnum(el);
			else
				parseTypeExpr(el, false);
			ExpectType(TokenType.SEMICOLON, LF_NONE, el);
			while (isRoutineDirective(Cur))
			{
				m_inDirective = true;
				Mark(Cur, LF_NONE, el);
				p++;
				parseExprUntil(el, it => it.type == TokenType.SEMICOLON);
				m_inDirective = false;
				ExpectType(TokenType.SEMICOLON, LF_NONE, el);
			}
		}

		private void parseEnum(int el)
		{
			Item open = Cur;
			int d0 = open.depth;
			Mark(open, LF_NONE, el);
			p++;
			Mark(Cur, lfOf(Options.NewLineAfterLabelInnerEnum), el + 1);
			while (Cur != null)
			{
				Item it = Cur;
				if (it.type == TokenType.CLOSING_BRACKET && it.depth == d0)
				{
					Mark(it, lfOf(Options.NewLineForLastBracketInEnum), el);
					p++;
					return;
				}
				Mark(it, LF_USER, Cont(el));
				p++;
				if (it.type == TokenType.COMMA && it.depth == d0 + 1)
					Mark(Cur, lfOf(Options.NewLineForEachEnumElement), el + 1);
			}
			throw new ParseException("')' expected", null);
		}

		/// <summary>
		/// A type up to ';' (or '=' in a variable) at its own bracket depth, with any record,
		/// class or interface body inside it.
		/// </summary>
		private void parseTypeExpr(int el, bool stopAtEquals)
		{
			Item first = Cur;
			if (first == null)
				throw new ParseException("type expected", null);
			int d0 = first.depth;
			Item prev = null;
			while (Cur != null)
			{
				Item it = Cur;
				if (it.depth == d0 && (it.type == TokenType.SEMICOLON || (stopAtEquals && it.type == TokenType.EQUALS)
					|| (it.type == TokenType.CLOSING_BRACKET && it.tok.bracketLevel < first.tok.bracketLevel)))
					return;
				if (it.depth < d0)
					return;
				if (it.depth == d0 && it.type == TokenType.WORD && !isKw(prev, Token.OF)
					&& (it.kw == Token.RECORD || it.kw == Token.CLASS || it.kw == Token.OBJECT || it.kw == Token.INTERFACE || it.kw == Token.DISPINTERFACE))
				{
					parseClassBody(el);
					prev = null;
					continue;
				}
				Mark(it, LF_USER, Cont(el));
				prev = it;
				p++;
			}
			throw new ParseException("';' expected", null);
		}

		private void parseClassBody(int el)
		{
			Item head = Cur;
			Mark(head, LF_NONE, el);
			p++;
			if (isKw(head, Token.CLASS) && IsKw(Token.OF))
			{
				Mark(Cur, LF_NONE, el);
				p++;
				return;
			}
			while (IsKw(Token.SEALED) || IsKw(Token.ABSTRACT) || IsKw(Token.HELPER_FOR))
			{
				bool helper = IsKw(Token.HELPER_FOR);
				Cur.directiveUse = true;
				Mark(Cur, LF_NONE, el);
				p++;
				if (helper)
				{
					Expect(Token.FOR, LF_NONE, el);
					while (Cur != null && (Cur.type == TokenType.WORD || Cur.type == TokenType.POINTER) && !isVisibility(Cur) && !isKw(Cur, Token.END))
					{
						Mark(Cur, LF_NONE, el);
						p++;
						if (Cur != null && Cur.type == TokenType.WORD && m_code[p - 1].type == TokenType.WORD)
							break;
					}
				}
			}
			if (IsType(TokenType.OPENING_BRACKET))
				parseHeritage(el);
			if (IsType(TokenType.SEMICOLON))
				return;		// forward declaration or a class with no members

			int vis = el + (Options.IndentClassDefinitionBody ? 1 : 0);
			int mem = vis + 1;
			bool first = true;
			while (true)
			{
				Item c = Cur;
				if (c == null)
					throw new ParseException("'end' expected", null);
				if (isKw(c, Token.END))
					break;
				if (isVisibility(c))
				{
					c.directiveUse = true;
					// only "strict" has a second visibility word; the word after any other is a member's name
					if (isKw(c, Token.STRICT) && Peek(1) != null)
						Peek(1).directiveUse = true;
					Mark(c, LF_FORCE, vis);
					if (!first)
						c.blank = Options.NumOfEmptyLinesBeforeVisibility;
					p++;
					if (isKw(c, Token.STRICT) && IsKw(Token.VISIBILITY))
					{
						Mark(Cur, LF_NONE, vis);
						p++;
					}
				}
				else if (isKw(c, Token.CASE))
				{
					parseVariantPart(mem);
				}
				else if (c.type == TokenType.OPENING_SQBRACKET)
				{
					parseAttribute(mem);
				}
				else if (isKw(c, Token.PROPERTY) || (isKw(c, Token.CLASS) && isKw(Peek(1), Token.PROPERTY)))
				{
					Mark(c, LF_FORCE, mem);
					if (isKw(c, Token.CLASS))
						p++;
					parseProperty(mem);
				}
				else if (isRoutineStart())
				{
					Mark(c, LF_FORCE, mem);
					parseRoutine(mem, false);
				}
				else if (isKw(c, Token.CLASS) && isKw(Peek(1), Token.VAR))
				{
					Mark(c, LF_FORCE, vis);
					p++;
					Mark(Cur, LF_NONE, vis);
					parseSubsection(vis, Token.VAR, false);
				}
				else if (c.type == TokenType.WORD && (c.kw == Token.VAR || c.kw == Token.CONST || c.kw == Token.TYPE || c.kw == Token.THREADVAR))
				{
					parseSubsection(vis, c.kw, false);
				}
				else if (isIdent(c))
				{
					Mark(c, LF_FORCE, mem);
					parseVarElement(mem);
				}
				else
				{
					throw new ParseException("member expected", c);
				}
				first = false;
			}
			Mark(Cur, lfOf(Options.NewLineBeforeEndInClass), el);
			p++;
		}

		private static bool isVisibility(Item it)
		{
			return isKw(it, Token.VISIBILITY) || isKw(it, Token.STRICT) || isKw(it, Token.AUTOMATED);
		}

		/// <summary>
		/// The ancestor and interface list '( ... )' of a class, laid out by
		/// NewLineInClassInheritances.
		/// </summary>
		private void parseHeritage(int el)
		{
			Item open = Cur;
			int d0 = open.depth;
			LF_CASE_EX_DELPHI mode = Options.NewLineInClassInheritances;
			int lfItem = mode == LF_CASE_EX_DELPHI.No ? LF_NONE
				: mode == LF_CASE_EX_DELPHI.AsIs ? LF_ASIS : LF_FORCE;
			Mark(open, LF_NONE, el);
			p++;
			Mark(Cur, mode == LF_CASE_EX_DELPHI.YesFirstOnNext ? LF_FORCE : mode == LF_CASE_EX_DELPHI.AsIs ? LF_ASIS : LF_NONE, Cont(el));
			if (lfItem == LF_FORCE && Cur != null)
				Cur.tok.alignType = AlignType.INHERITANCE;
			while (Cur != null)
			{
				Item it = Cur;
				if (it.type == TokenType.CLOSING_BRACKET && it.depth == d0)
				{
					Mark(it, LF_NONE, el);
					p++;
					return;
				}
				Mark(it, LF_USER, Cont(el));
				p++;
				if (it.type == TokenType.COMMA && it.depth == d0 + 1 && Cur != null)
				{
					Mark(Cur, lfItem, Cont(el));
					if (lfItem == LF_FORCE)
						Cur.tok.alignType = AlignType.INHERITANCE;
				}
			}
			throw new ParseException("')' expected", null);
		}

		/// <summary>
		/// case Tag: T of 0: (fields); 1: (fields); in a record.
		/// </summary>
		private void parseVariantPart(int mem)
		{
			Mark(Cur, LF_FORCE, mem);
			p++;
			parseExprUntil(mem, it => isKw(it, Token.OF));
			Expect(Token.OF, LF_NONE, mem);
			while (Cur != null && !isKw(Cur, Token.END))
			{
				Mark(Cur, LF_FORCE, mem + 1);
				parseExprUntil(mem + 1, it => it.type == TokenType.COLON);
				ExpectType(TokenType.COLON, LF_NONE, mem + 1);
				Item open = ExpectType(TokenType.OPENING_BRACKET, LF_NONE, mem + 1);
				while (Cur != null && !(Cur.type == TokenType.CLOSING_BRACKET && Cur.depth == open.depth))
				{
					Item it = Cur;
					Mark(it, LF_USER, Cont(mem + 1));
					p++;
					if (it.type == TokenType.SEMICOLON && it.depth == open.depth + 1 && Cur != null && !(Cur.type == TokenType.CLOSING_BRACKET))
						Mark(Cur, lfOf(Options.NewLineForEachVarAndConstElement), mem + 2);
				}
				ExpectType(TokenType.CLOSING_BRACKET, LF_NONE, mem + 1);
				if (IsType(TokenType.SEMICOLON))
				{
					Mark(Cur, LF_NONE, mem);
					p++;
				}
			}
		}

		private void parseProperty(int mem)
		{
			Item head = Cur;
			Mark(head, LF_FORCE, mem);
			p++;
			int d0 = head.depth;
			bool selectorSeen = false;
			while (Cur != null && !(Cur.type == TokenType.SEMICOLON && Cur.depth == d0))
			{
				Item it = Cur;
				bool selector = false;
				if (it.depth == d0 && it.type == TokenType.WORD)
				{
					foreach (int kw in Options.propertyKeywords)
					{
						if (kw == it.kw && kw != Token.PROPERTY)
							selector = true;
					}
				}
				if (selector)
				{
					it.directiveUse = true;
					Mark(it, Options.NewLineInPropertyDeclaration ? LF_FORCE : LF_USER, Cont(mem));
					if (Options.AlignProperties && !selectorSeen)
						it.tok.alignType = AlignType.ALIGN_PROP;
					selectorSeen = true;
				}
				else if (it.type == TokenType.COLON && it.depth == d0 && !selectorSeen)
				{
					Mark(it, LF_NONE, mem);
					if (Options.AlignTypeColon)
						it.tok.alignType = AlignType.TYPE_COLON;
				}
				Mark(it, LF_USER, Cont(mem));
				p++;
			}
			ExpectType(TokenType.SEMICOLON, LF_NONE, mem);
			// property Items[I: Integer]: T read GetItem; default;
			while (isKw(Cur, Token.DEFAULT) && Peek(1) != null && Peek(1).type == TokenType.SEMICOLON || isRoutineDirective(Cur))
			{
				m_inDirective = true;
				Mark(Cur, LF_NONE, mem);
				p++;
				parseExprUntil(mem, it => it.type == TokenType.SEMICOLON);
				m_inDirective = false;
				ExpectType(TokenType.SEMICOLON, LF_NONE, mem);
			}
		}

		private void parseAttribute(int level)
		{
			Item open = Cur;
			Mark(open, LF_FORCE, level);
			p++;
			while (Cur != null && !(Cur.type == TokenType.CLOSING_SQBRACKET && Cur.depth == open.depth))
			{
				Mark(Cur, LF_USER, Cont(level));
				p++;
			}
			ExpectType(TokenType.CLOSING_SQBRACKET, LF_NONE, level);
		}

		/// <summary>
		/// A routine heading with its directives, and with body, local declarations and block
		/// where withBody is set and the routine is neither forward nor external.
		/// </summary>
		private void parseRoutine(int rl, bool withBody)
		{
			if (IsKw(Token.CLASS))
			{
				Mark(Cur, LF_NONE, rl);
				p++;
			}
			Item head = Cur;
			Mark(head, LF_NONE, rl);
			p++;
			// name
			while (Cur != null && Cur.type != TokenType.OPENING_BRACKET && Cur.type != TokenType.COLON
				&& Cur.type != TokenType.SEMICOLON && Cur.type != TokenType.EQUALS)
			{
				Mark(Cur, LF_USER, Cont(rl));
				p++;
			}
			if (IsType(TokenType.OPENING_BRACKET))
			{
				Cur.callParen = true;
				parseParams(rl);
			}
			if (IsType(TokenType.COLON))
			{
				Mark(Cur, lfOf(Options.NewLineFunctionType), Cont(rl));
				p++;
				parseTypeExpr(rl, true);
			}
			if (IsType(TokenType.EQUALS))
			{
				parseExprUntil(rl, it => it.type == TokenType.SEMICOLON);
			}
			ExpectType(TokenType.SEMICOLON, LF_NONE, rl);

			bool noBody = false;
			while (isRoutineDirective(Cur))
			{
				string word = Cur.text.ToLower();
				if (word == "forward" || Cur.kw == Token.EXTERNAL)
					noBody = true;
				m_inDirective = true;
				Mark(Cur, LF_NONE, rl);
				p++;
				parseExprUntil(rl, it => it.type == TokenType.SEMICOLON);
				m_inDirective = false;
				ExpectType(TokenType.SEMICOLON, LF_NONE, rl);
			}
			if (!withBody || noBody)
				return;

			parseDecls(rl, D_LOCAL);
			Item body = Cur;
			if (!isKw(body, Token.BEGIN) && !isKw(body, Token.ASM))
				throw new ParseException("'begin' expected", body);
			int bl = rl + (Options.IndentFunctionImplementationBody ? 1 : 0);
			Mark(body, LF_FORCE, bl);
			if (isKw(body, Token.BEGIN))
				parseCompound(bl, Options.NewLineAfterBeginInMethodDefinition);
			else
				parseStatement(bl);
			ExpectType(TokenType.SEMICOLON, LF_NONE, rl);
		}

		/// <summary>
		/// '( const A, B: T = 0; var C: U )': each group after ';' by NewLineParamTypesInFunction.
		/// </summary>
		private void parseParams(int rl)
		{
			Item open = Cur;
			int d0 = open.depth;
			int lfGroup = lfOf(Options.NewLineParamTypesInFunction);
			Mark(open, LF_NONE, rl);
			p++;
			bool ownLines = lfGroup == LF_FORCE;
			bool colonSeen = false;
			while (Cur != null)
			{
				Item it = Cur;
				if (it.type == TokenType.CLOSING_BRACKET && it.depth == d0)
				{
					Mark(it, LF_NONE, rl);
					p++;
					return;
				}
				if (it.depth == d0 + 1 && it.type == TokenType.COLON && !colonSeen)
				{
					colonSeen = true;
					Mark(it, LF_NONE, rl);
					if (Options.AlignParameterTypes && ownLines)
					{
						it.tok.alignType = AlignType.PARAM_IN_DEF;
						Item next = Peek(1);
						if (next != null)
							next.tok.alignType = AlignType.PARAM;
					}
				}
				Mark(it, LF_USER, Cont(rl));
				p++;
				if (it.type == TokenType.SEMICOLON && it.depth == d0 + 1)
				{
					Mark(Cur, lfGroup, Cont(rl));
					colonSeen = false;
				}
			}
			throw new ParseException("')' expected", null);
		}

		/// <summary>
		/// begin statements end; the begin item is marked by the caller.
		/// </summary>
		private void parseCompound(int level, LF_CASE afterBegin)
		{
			Expect(Token.BEGIN, LF_FORCE, level);
			parseStatementList(level + BlockIndent, lfOf(afterBegin), Token.END);
			Expect(Token.END, lfOf(Options.NewLineBeforeEnd), level);
		}

		/// <summary>
		/// Statements separated by ';' up to one of the end keywords, which is left for the caller.
		/// </summary>
		private void parseStatementList(int level, int firstLf, params int[] endKws)
		{
			bool first = true;
			while (true)
			{
				Item c = Cur;
				if (c == null)
					throw new ParseException("'" + keywordName(endKws[endKws.Length - 1]) + "' expected", null);
				if (c.type == TokenType.WORD && Array.IndexOf(endKws, c.kw) >= 0)
					return;
				if (c.type == TokenType.SEMICOLON)
				{
					Mark(c, LF_NONE, level);
					p++;
					continue;
				}
				Mark(c, first ? firstLf : (Options.NewLineAfterSemicolon ? LF_FORCE : LF_ASIS), level);
				parseStatement(level);
				first = false;
				if (IsType(TokenType.SEMICOLON))
				{
					Mark(Cur, LF_NONE, level);
					p++;
				}
				else if (Cur == null || !(Cur.type == TokenType.WORD && Array.IndexOf(endKws, Cur.kw) >= 0))
				{
					throw new ParseException("';' expected", Cur);
				}
			}
		}

		private static bool isStatementEnd(Item it)
		{
			if (it.type == TokenType.SEMICOLON)
				return true;
			if (it.type != TokenType.WORD)
				return false;
			int kw = it.kw;
			return kw == Token.END || kw == Token.ELSE || kw == Token.UNTIL || kw == Token.EXCEPT || kw == Token.FINALLY;
		}

		/// <summary>
		/// One statement; its first item is marked by the caller.
		/// </summary>
		private void parseStatement(int level)
		{
			Item c = Cur;
			if (c == null)
				throw new ParseException("statement expected", null);

			// goto label
			Item next = Peek(1);
			if ((c.type == TokenType.NUMBER || (c.type == TokenType.WORD && c.kw == 0)) && next != null && next.type == TokenType.COLON && next.depth == c.depth)
			{
				if (Options.DecreaseLabelsIndent == UNINDENT.ToLeftMargin)
					c.level = 0;
				else if (Options.DecreaseLabelsIndent == UNINDENT.ToOneIndent)
					c.level = Math.Max(0, c.level - 1);
				p++;
				Mark(Cur, LF_NONE, level);
				p++;
				if (Cur == null || isStatementEnd(Cur))
					return;
				Mark(Cur, lfOf(Options.NewLineAfterLabel), level);
				parseStatement(level);
				return;
			}

			switch (c.type == TokenType.WORD || c.type == TokenType.ASM_START ? c.kw : 0)
			{
				case Token.BEGIN:
					parseCompound(level, Options.NewLineAfterOtherBegin);
					return;
				case Token.IF:
				{
					p++;
					parseExprUntil(level, it => isKw(it, Token.THEN));
					Expect(Token.THEN, Options.NewLineBeforeThen ? LF_FORCE : LF_NONE, level);
					bool ownLine = parseControlBody(level, false, true);
					if (IsKw(Token.ELSE))
					{
						Item els = Cur;
						Item prev = m_code[p - 1];
						Item after = Peek(1);
						int lf = ownLine ? LF_FORCE : LF_ASIS;
						if (isKw(prev, Token.END) && ((isKw(after, Token.BEGIN) && Options.RemoveNewLinesInEndElseBegin)
							|| (isKw(after, Token.IF) && Options.RemoveNewLinesInEndElseIf)))
							lf = LF_NONE;
						Mark(els, lf, level);
						p++;
						if (IsKw(Token.IF))
						{
							bool split = Options.NewLineBetweenElseAndIf;
							Mark(Cur, split ? LF_FORCE : LF_NONE, split ? level + 1 : level);
							parseStatement(split ? level + 1 : level);
						}
						else
						{
							parseControlBody(level, false, false);
						}
					}
					return;
				}
				case Token.WHILE:
				case Token.FOR:
				case Token.WITH:
					p++;
					parseExprUntil(level, it => isKw(it, Token.DO));
					Expect(Token.DO, LF_NONE, level);
					parseControlBody(level, false, false);
					return;
				case Token.REPEAT:
					p++;
					parseStatementList(level + BlockIndent, LF_FORCE, Token.UNTIL);
					Expect(Token.UNTIL, LF_FORCE, level);
					parseExprUntil(level, isStatementEnd);
					return;
				case Token.CASE:
					parseCase(level);
					return;
				case Token.TRY:
					parseTry(level);
					return;
				case Token.ASM:
					// the body between asm and end is one item outside the code list
					p++;
					Expect(Token.END, LF_FORCE, level);
					return;
				default:
					parseExprUntil(level, isStatementEnd);
					return;
			}
		}

		/// <summary>
		/// The statement after then, do, else, a case label or an exception handler. Gives back
		/// whether it stands on a line of its own.
		/// </summary>
		private bool parseControlBody(int level, bool tryCatch, bool afterThen)
		{
			Item c = Cur;
			if (c == null || isStatementEnd(c))
				return false;
			if (isKw(c, Token.BEGIN))
			{
				int lf = lfOf(Options.NewLineBeforeBeginInControlBlock);
				int bl = lf == LF_NONE ? level : level + (Options.IndentBeginAndEnd ? 1 : 0);
				Mark(c, lf, bl);
				parseCompound(bl, Options.NewLineAfterBeginInControlBlock);
				return true;
			}
			int lfSimple = lfOf(tryCatch ? Options.NewLineBeforeSimpleInstructionInTryCatchBlock : Options.NewLineBeforeSimpleInstructionInControlBlock);
			if (afterThen && !Options.NewLineAfterThen)
				lfSimple = LF_NONE;
			Mark(c, lfSimple, level + 1);
			parseStatement(level + 1);
			return lfSimple == LF_FORCE || (lfSimple == LF_ASIS && c.eols > 0);
		}

		private void parseCase(int level)
		{
			p++;
			parseExprUntil(level, it => isKw(it, Token.OF));
			Expect(Token.OF, LF_NONE, level);
			int ll = level + (Options.IndentCaseContents ? 1 : 0);
			while (Cur != null && !IsKw(Token.END) && !IsKw(Token.ELSE))
			{
				if (IsType(TokenType.SEMICOLON))
				{
					Mark(Cur, LF_NONE, ll);
					p++;
					continue;
				}
				Mark(Cur, LF_FORCE, ll);
				parseExprUntil(ll, it => it.type == TokenType.COLON);
				ExpectType(TokenType.COLON, LF_NONE, ll);
				Item body = Cur;
				if (body == null || isStatementEnd(body))
					continue;
				int sl = ll + (Options.IndentCaseLabels ? 1 : 0);
				if (isKw(body, Token.BEGIN))
				{
					int lf = lfOf(Options.NewLineBeforeBeginInControlBlock);
					int bl = lf == LF_NONE ? ll : sl;
					Mark(body, lf, bl);
					parseCompound(bl, Options.NewLineAfterBeginInControlBlock);
				}
				else
				{
					Mark(body, lfOf(Options.NewLineAfterLabel), sl);
					parseStatement(sl);
				}
			}
			if (IsKw(Token.ELSE))
			{
				Mark(Cur, LF_FORCE, ll);
				p++;
				parseStatementList(ll + 1 + (Options.ExtraIndentAfterElseInCase ? 1 : 0), LF_FORCE, Token.END);
			}
			Expect(Token.END, lfOf(Options.NewLineBeforeEnd), level);
		}

		private void parseTry(int level)
		{
			p++;
			int inner = level + BlockIndent;
			parseStatementList(inner, LF_FORCE, Token.EXCEPT, Token.FINALLY);
			if (IsKw(Token.FINALLY))
			{
				Mark(Cur, LF_FORCE, level);
				p++;
				parseStatementList(inner, LF_FORCE, Token.END);
			}
			else
			{
				Mark(Cur, LF_FORCE, level);
				p++;
				if (IsKw(Token.ON))
				{
					while (IsKw(Token.ON))
					{
						Cur.directiveUse = true;
						Mark(Cur, LF_FORCE, inner);
						p++;
						parseExprUntil(inner, it => isKw(it, Token.DO));
						Expect(Token.DO, LF_NONE, inner);
						parseControlBody(inner, true, false);
						if (IsType(TokenType.SEMICOLON))
						{
							Mark(Cur, LF_NONE, inner);
							p++;
						}
					}
					if (IsKw(Token.ELSE))
					{
						Mark(Cur, LF_FORCE, level);
						p++;
						parseStatementList(inner, LF_FORCE, Token.END);
					}
				}
				else
				{
					parseStatementList(inner, LF_FORCE, Token.END);
				}
			}
			Expect(Token.END, lfOf(Options.NewLineBeforeEnd), level);
		}

		/// <summary>
		/// Expression items up to the first item, at the starting bracket depth, that stop accepts.
		/// Call arguments follow NewLineParamValuesInFunction, ':' inside brackets is a format
		/// colon, and anonymous methods are parsed in place.
		/// </summary>
		private void parseExprUntil(int level, Func<Item, bool> stop)
		{
			Item first = Cur;
			if (first == null)
				throw new ParseException("expression expected", null);
			int d0 = first.depth;
			int open = 0;
			Stack<int> calls = new Stack<int>();
			Item prev = p > 0 ? m_code[p - 1] : null;
			while (Cur != null)
			{
				Item it = Cur;
				if (it.depth == d0 && open == 0 && stop(it))
					return;
				if (it.depth == d0 && (it.type == TokenType.OPENING_BRACKET || it.type == TokenType.OPENING_SQBRACKET))
					open++;
				else if (it.depth == d0 && (it.type == TokenType.CLOSING_BRACKET || it.type == TokenType.CLOSING_SQBRACKET))
					open--;
				if (it.depth < d0 || open < 0)
					throw new ParseException("unbalanced brackets", it);
				if (it.type == TokenType.WORD && (it.kw == Token.PROCEDURE || it.kw == Token.FUNCTION))
				{
					parseAnonymous(level);
					prev = m_code[p - 1];
					continue;
				}
				if (it.type == TokenType.WORD && it.kw == Token.END)
					throw new ParseException("unexpected 'end'", it);

				Mark(it, LF_USER, Cont(level));
				if ((it.type == TokenType.OPERATOR && (it.text == "-" || it.text == "+")) && isUnaryPlace(prev))
					it.unary = true;
				if (it.type == TokenType.COLON && it.depth > d0)
					it.fmtColon = true;
				if (it.type == TokenType.OPENING_BRACKET)
				{
					bool call = prev != null && (prev.type == TokenType.WORD && (prev.kw == 0 || prev.kw >= Token.ABSTRACT || Array.IndexOf(Token.delphiFunctions, prev.kw) >= 0)
						|| prev.type == TokenType.CLOSING_BRACKET || prev.type == TokenType.CLOSING_SQBRACKET || prev.type == TokenType.TEMPLATE_GT);
					it.callParen = call;
					calls.Push(call ? it.depth + 1 : -1);
				}
				else if (it.type == TokenType.CLOSING_BRACKET && calls.Count > 0)
				{
					calls.Pop();
				}
				p++;
				if (it.type == TokenType.COMMA && calls.Count > 0 && calls.Peek() == it.depth && Cur != null)
					Mark(Cur, lfOf(Options.NewLineParamValuesInFunction), Cont(level));
				prev = it;
			}
			throw new ParseException("unexpected end of text", null);
		}

		private static bool isUnaryPlace(Item prev)
		{
			if (prev == null)
				return true;
			TokenType t = prev.type;
			if (t == TokenType.OPERATOR || t == TokenType.EQUALS || t == TokenType.ASSIGN || t == TokenType.OPENING_BRACKET
				|| t == TokenType.OPENING_SQBRACKET || t == TokenType.COMMA || t == TokenType.COLON || t == TokenType.SEMICOLON
				|| t == TokenType.ELLIPSE)
				return true;
			return t == TokenType.WORD && prev.kw >= Token.AND && prev.kw < Token.ABSTRACT;
		}

		/// <summary>
		/// procedure (A: T) begin ... end inside an expression.
		/// </summary>
		private void parseAnonymous(int level)
		{
			int al = level + 1;
			Mark(Cur, Options.NewLineFunctionAnonym1 ? LF_FORCE : LF_USER, Options.NewLineFunctionAnonym1 ? al : Cont(level));
			p++;
			if (IsType(TokenType.OPENING_BRACKET))
				parseParams(al);
			if (IsType(TokenType.COLON))
			{
				Mark(Cur, LF_NONE, al);
				p++;
				while (Cur != null && !IsKw(Token.BEGIN) && !IsKw(Token.VAR) && !IsKw(Token.CONST))
				{
					Mark(Cur, LF_USER, Cont(al));
					p++;
				}
			}
			parseDecls(al, D_LOCAL);
			if (!IsKw(Token.BEGIN))
				throw new ParseException("'begin' expected", Cur);
			// a begin joined to the heading line closes at the statement's own level
			int bl = Options.NewLineFunctionAnonym1 || Options.NewLineFunctionAnonym2 ? al : level;
			Mark(Cur, Options.NewLineFunctionAnonym2 ? LF_FORCE : LF_NONE, bl);
			parseCompound(bl, Options.NewLineAfterOtherBegin);
		}

		private void fillUnsetLineBreaks()
		{
			int level = 0;
			foreach (Item it in m_code)
			{
				if (it.type == TokenType.WORD && it.kw >= Token.ABSTRACT && it.kw < Token.additional_offset && !it.directiveUse)
					it.tok.keyWord = Token.NONE;
				if (it.lf == LF_UNSET)
				{
					it.lf = LF_ASIS;
					it.level = level;
				}
				level = it.level;
			}
		}

		// Step 4. Layout

		/// <summary>
		/// VERYLIGHT: the text as written, with trailing blanks trimmed and capitalization applied.
		/// </summary>
		private void veryLightLayout()
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				Item it = m_items[i];
				it.nl = it.eols > 0;
				it.blanks = Math.Max(0, it.eols - 1);
				it.indent = it.ws;
				it.space = !it.nl && it.ws.Length > 0;
			}
		}

		/// <summary>
		/// Line breaks, blank lines and indents. Items outside the modification ranges keep their
		/// source layout.
		/// </summary>
		private void lightLayout()
		{
			bool afterInline = false;
			bool afterDirectiveLine = false;
			for (int i = 0; i < m_items.Count; i++)
			{
				Item it = m_items[i];
				bool srcNl = it.eols > 0;
				int userBlanks = Math.Max(0, it.eols - 1);
				if (it.kind == K_CODE)
				{
					int lf = it.lf;
					bool keepUser = Options.KeepUserLinebreaks || Options.SaveUserEOLs;
					it.nl = lf == LF_FORCE || (lf == LF_ASIS && srcNl) || (lf == LF_USER && srcNl && keepUser);
				}
				else if (it.kind == K_ASM)
				{
					it.nl = true;
					it.level = nextCodeLevel(i) + 1;
				}
				else
				{
					// a comment after code on the same line stays there; one on its own line keeps it
					it.nl = srcNl;
					it.level = nextCodeLevel(i);
				}
				if (afterInline || (afterDirectiveLine && srcNl))
					it.nl = true;
				if (i == 0)
					it.nl = false;

				it.blanks = Math.Min(userBlanks, Math.Max(0, Options.MaxNumOfEmptyLines));
				if (it.blank >= 0)
					it.blanks = it.blank;
				if (it.kind == K_DIRECTIVE && it.nl)
					it.blanks = Math.Max(it.blanks, Options.NumOfEmptyLinesAroundCompilerDirectives);
				if (afterDirectiveLine && it.nl)
					it.blanks = Math.Max(it.blanks, Options.NumOfEmptyLinesAroundCompilerDirectives);

				if (!it.inRange)
				{
					it.nl = srcNl && i > 0;
					it.blanks = userBlanks;
					// a line begun by an edit's line break (a doc comment inserted before a declaration) is indented
					it.indent = srcNl && inModification(it.tok.pos - 1) ? indentFor(it) : it.ws;
				}
				else if (it.nl)
				{
					it.indent = indentFor(it);
				}
				it.space = !it.nl && (it.ws.Length > 0 || it.eols > 0);

				afterInline = it.kind == K_INLINE;
				afterDirectiveLine = it.kind == K_DIRECTIVE && it.nl && isLastOnLine(i);
			}
			moveBlankLinesBeforeComments();
		}

		private bool isLastOnLine(int i)
		{
			return i + 1 >= m_items.Count || m_items[i + 1].eols > 0;
		}

		private int nextCodeLevel(int i)
		{
			for (int j = i + 1; j < m_items.Count; j++)
			{
				if (m_items[j].kind == K_CODE)
					return m_items[j].level;
			}
			return 0;
		}

		private string indentFor(Item it)
		{
			if (!Options.RecallIndentsInModifications && it.eols > 0 && !isWholeText())
				return it.ws;
			if (it.kind == K_DIRECTIVE)
				return Options.IndentCompilerDirectives ? Utils.getCurrentIndent(it.level * Options.IndentSize) : "";
			if (it.kind == K_COMMENT || it.kind == K_INLINE)
			{
				if (Options.IndentComments == INDENT_COMMENTS.No)
					return it.ws;
				int level = it.level + (Options.IndentComments == INDENT_COMMENTS.WithAdditionalIndent ? 1 : 0);
				return Utils.getCurrentIndent(level * Options.IndentSize);
			}
			if (it.kind == K_ASM)
				return Options.IndentAsm ? Utils.getCurrentIndent(it.level * Options.IndentSize) : it.ws;
			it.tok.indentLevel = it.level;
			return Utils.getCurrentIndent(it.tok);
		}

		private bool isWholeText()
		{
			return m_modificationsArray.Length == 1 && m_modificationsArray[0].start <= 0 && m_modificationsArray[0].end >= file_size;
		}

		/// <summary>
		/// Blank lines asked before a declaration go before the comments that stand right above it.
		/// </summary>
		private void moveBlankLinesBeforeComments()
		{
			for (int i = 1; i < m_items.Count; i++)
			{
				Item it = m_items[i];
				if (it.kind != K_CODE || it.blank < 0 || !it.nl)
					continue;
				int j = i;
				while (j - 1 > 0 && isCommentItem(m_items[j - 1]) && m_items[j - 1].nl && m_items[j - 1].inRange
					&& (j == i ? it.eols <= 1 : m_items[j].blanks == 0))
					j--;
				if (j < i)
				{
					m_items[j].blanks = Math.Max(m_items[j].blanks, it.blanks);
					it.blanks = 0;
				}
			}
		}

		private static bool isCommentItem(Item it)
		{
			return it.kind == K_COMMENT || it.kind == K_INLINE;
		}

		/// <summary>
		/// Spaces between the items of a line, from the space options.
		/// </summary>
		private void deepSpaces()
		{
			for (int i = 1; i < m_items.Count; i++)
			{
				Item b = m_items[i];
				if (b.nl || !b.inRange)
					continue;
				Item a = m_items[i - 1];
				b.space = isSpaceNecessary(i > 1 ? m_items[i - 2] : null, a, b);
			}
			// the inside of { comments } and the text after //
			foreach (Item it in m_items)
			{
				if (!it.inRange)
					continue;
				if (it.kind == K_INLINE)
					it.text = innerInlineSpace(it.text);
				else if (it.kind == K_COMMENT)
					it.text = innerBracesSpace(it.text);
			}
		}

		private const int SP_NO = 0;
		private const int SP_YES = 1;
		private const int SP_ANY = 2;
		private const int SP_SOURCE = 3;

		private static int before(USE_SPACE_EX option)
		{
			switch (option)
			{
				case USE_SPACE_EX.BeforeOnly:
				case USE_SPACE_EX.BeforeAndAfter:
					return SP_YES;
				case USE_SPACE_EX.AsIs:
					return SP_SOURCE;
				default:
					return SP_NO;
			}
		}

		private static int after(USE_SPACE_EX option)
		{
			switch (option)
			{
				case USE_SPACE_EX.AfterOnly:
				case USE_SPACE_EX.BeforeAndAfter:
					return SP_YES;
				case USE_SPACE_EX.AsIs:
					return SP_SOURCE;
				default:
					return SP_NO;
			}
		}

		private static bool isWordLike(Item it)
		{
			TokenType t = it.type;
			return t == TokenType.WORD || t == TokenType.NUMBER || t == TokenType.STRING_TYPE || t == TokenType.UNKNOWN
				|| t == TokenType.ASM_START || t == TokenType.ASM_FINISH || it.kind != K_CODE;
		}

		private bool isPostfixCaret(Item it, Item prev)
		{
			return prev != null && prev.kind == K_CODE && (prev.type == TokenType.WORD && prev.kw == 0 || prev.type == TokenType.CLOSING_BRACKET
				|| prev.type == TokenType.CLOSING_SQBRACKET || prev.type == TokenType.REF_TYPE) && it.ws.Length == 0;
		}

		private int spaceAfter(Item a, Item prevA)
		{
			switch (a.type)
			{
				case TokenType.SEMICOLON: return after(Options.SemicolonSpaces);
				case TokenType.COMMA: return after(Options.CommaSpaces);
				case TokenType.ASSIGN: return after(Options.AssignSpaces);
				case TokenType.COLON:
				case TokenType.LABEL_COLON:
					return after(a.fmtColon ? Options.ColonInFormatSpaces : Options.ColonSpaces);
				case TokenType.OPERATOR:
				case TokenType.EQUALS:
					return after(a.unary ? Options.UnaryPreOperatorSpaces : Options.MathOperatorSpaces);
				case TokenType.OPENING_BRACKET: return Options.BracketSpaces ? SP_YES : SP_NO;
				case TokenType.OPENING_SQBRACKET: return Options.SquareBracketSpaces ? SP_YES : SP_NO;
				case TokenType.TEMPLATE_LT: return Options.TemplateBracketSpaces ? SP_YES : SP_NO;
				case TokenType.POINTER:
				case TokenType.ELLIPSE:
				case TokenType.ADDRESS:
					return SP_NO;
				case TokenType.REF_TYPE: return isPostfixCaret(a, prevA) ? SP_ANY : SP_NO;
				default: return SP_ANY;
			}
		}

		private int spaceBefore(Item b, Item a)
		{
			switch (b.type)
			{
				case TokenType.SEMICOLON: return before(Options.SemicolonSpaces);
				case TokenType.COMMA: return before(Options.CommaSpaces);
				case TokenType.ASSIGN: return before(Options.AssignSpaces);
				case TokenType.COLON:
				case TokenType.LABEL_COLON:
					return before(b.fmtColon ? Options.ColonInFormatSpaces : Options.ColonSpaces);
				case TokenType.OPERATOR:
				case TokenType.EQUALS:
					return before(b.unary ? Options.UnaryPreOperatorSpaces : Options.MathOperatorSpaces);
				case TokenType.OPENING_BRACKET:
					if (b.callParen)
						return Options.SpaceAfterFunction == SPACE_AFTER.Yes ? SP_YES : Options.SpaceAfterFunction == SPACE_AFTER.No ? SP_NO : SP_SOURCE;
					return SP_ANY;
				case TokenType.CLOSING_BRACKET: return Options.BracketSpaces ? SP_YES : SP_NO;
				case TokenType.OPENING_SQBRACKET:
					return a.type == TokenType.WORD && a.kw == 0 || a.type == TokenType.CLOSING_SQBRACKET || a.type == TokenType.CLOSING_BRACKET || a.type == TokenType.REF_TYPE ? SP_NO : SP_ANY;
				case TokenType.CLOSING_SQBRACKET: return Options.SquareBracketSpaces ? SP_YES : SP_NO;
				case TokenType.TEMPLATE_LT: return SP_NO;
				case TokenType.TEMPLATE_GT: return Options.TemplateBracketSpaces ? SP_YES : SP_NO;
				case TokenType.POINTER:
				case TokenType.ELLIPSE:
					return SP_NO;
				case TokenType.REF_TYPE: return isPostfixCaret(b, a) ? SP_NO : SP_ANY;
				default: return SP_ANY;
			}
		}

		private bool isSpaceNecessary(Item prevA, Item a, Item b)
		{
			bool source = b.ws.Length > 0;
			// comments
			if (b.kind == K_INLINE)
				return resolveSingle(before(Options.CommentStartInlineSpaces), source);
			if (b.kind == K_COMMENT || b.kind == K_DIRECTIVE)
				return resolveSingle(outerSpace(Options.CommentBracesSpaces), source);
			if (a.kind == K_COMMENT || a.kind == K_DIRECTIVE)
				return resolveSingle(outerSpace(Options.CommentBracesSpaces), source);
			if (a.kind != K_CODE || b.kind != K_CODE)
				return source;

			int r1 = spaceAfter(a, prevA);
			int r2 = spaceBefore(b, a);
			// two words always keep a space between them
			if (isWordLike(a) && isWordLike(b))
				return true;
			if (r1 == SP_SOURCE || r2 == SP_SOURCE)
			{
				if (r1 == SP_SOURCE && r2 == SP_SOURCE || r1 == SP_ANY || r2 == SP_ANY)
					return source;
			}
			if (r1 == SP_ANY && r2 == SP_ANY)
			{
				// keywords before a bracket (if (a), of [x]) and closing brackets before words
				if (a.type == TokenType.WORD && Array.IndexOf(spacedKeywords, a.kw) >= 0)
					return true;
				if (isWordLike(b) && (a.type == TokenType.CLOSING_BRACKET || a.type == TokenType.CLOSING_SQBRACKET || a.type == TokenType.TEMPLATE_GT || a.type == TokenType.REF_TYPE && isPostfixCaret(a, prevA)))
					return true;
				if (b.type == TokenType.ADDRESS || b.type == TokenType.REF_TYPE && !isPostfixCaret(b, a))
					return isWordLike(a) || a.type == TokenType.CLOSING_BRACKET;
				return false;
			}
			if (r1 == SP_ANY)
				return r2 == SP_YES || (r2 == SP_SOURCE && source);
			if (r2 == SP_ANY)
				return r1 == SP_YES || (r1 == SP_SOURCE && source);
			if (r1 == r2)
				return r1 == SP_YES;
			if (r1 == SP_SOURCE)
				return r2 == SP_YES;
			if (r2 == SP_SOURCE)
				return r1 == SP_YES;
			// one side asks for a space, the other for none
			if (Options.ResolveSpaceConflictAs == SPACE_CONFLICT.Space)
				return true;
			if (Options.ResolveSpaceConflictAs == SPACE_CONFLICT.NoSpace)
				return false;
			return source;
		}

		/// <summary>
		/// Keywords that keep a space before a bracket after them, as in "if (A) then".
		/// </summary>
		private static readonly int[] spacedKeywords = {Token.AND, Token.AS, Token.CASE, Token.DIV, Token.DO, Token.DOWNTO,
			Token.ELSE, Token.IF, Token.IN, Token.IS, Token.MOD, Token.NOT, Token.OF, Token.OR, Token.RAISE, Token.SHL,
			Token.SHR, Token.THEN, Token.TO, Token.UNTIL, Token.WHILE, Token.WITH, Token.XOR, Token.REPEAT, Token.BEGIN,
			Token.ON, Token.EXCEPT, Token.FINALLY, Token.TRY, Token.USES};

		private static bool resolveSingle(int rule, bool source)
		{
			if (rule == SP_SOURCE)
				return source;
			return rule == SP_YES;
		}

		private static int outerSpace(INNER_OUTER_SPACE option)
		{
			if (option == INNER_OUTER_SPACE.OuterOnly || option == INNER_OUTER_SPACE.InnerAndOuter)
				return SP_YES;
			if (option == INNER_OUTER_SPACE.AsIs)
				return SP_SOURCE;
			return SP_NO;
		}

		private static string innerInlineSpace(string text)
		{
			string start = text.StartsWith("///") ? "///" : "//";
			string rest = text.Substring(start.Length);
			if (rest.Length == 0 || Options.CommentStartInlineSpaces == USE_SPACE_EX.AsIs)
				return text;
			if (rest[0] == '/' || rest[0] == '-' || rest[0] == '=')
				return text;	// ruled lines stay as they are
			bool space = after(Options.CommentStartInlineSpaces) == SP_YES;
			rest = rest.TrimStart(' ', '\t');
			return start + (space ? " " : "") + rest;
		}

		private static string innerBracesSpace(string text)
		{
			INNER_OUTER_SPACE option = Options.CommentBracesSpaces;
			if (option == INNER_OUTER_SPACE.AsIs || text.IndexOf('\n') >= 0 || text.IndexOf('\r') >= 0)
				return text;
			string open = text.StartsWith("(*") ? "(*" : "{";
			string close = open == "(*" ? "*)" : "}";
			if (!text.EndsWith(close) || text.Length < open.Length + close.Length)
				return text;
			string inner = text.Substring(open.Length, text.Length - open.Length - close.Length).Trim(' ', '\t');
			if (inner.Length == 0)
				return text;
			bool space = option == INNER_OUTER_SPACE.InnerOnly || option == INNER_OUTER_SPACE.InnerAndOuter;
			return space ? open + " " + inner + " " + close : open + inner + close;
		}

		/// <summary>
		/// Breaks each line longer than RightMargin at the place of highest priority, as
		/// Options.lineBreakPriority ranks them, and indents the rest as a continuation.
		/// </summary>
		private void wrapLongLines()
		{
			int lineStart = 0;
			int guard = m_items.Count * 4;
			while (lineStart < m_items.Count && guard-- > 0)
			{
				int lineEnd = lineStart + 1;
				while (lineEnd < m_items.Count && !m_items[lineEnd].nl)
					lineEnd++;
				int breakAt = findBreak(lineStart, lineEnd);
				if (breakAt > lineStart)
				{
					Item first = m_items[lineStart];
					Item b = m_items[breakAt];
					b.nl = true;
					b.blanks = 0;
					int baseLevel = first.kind == K_CODE ? first.level : 0;
					bool firstIsCont = first.kind == K_CODE && first.lf == LF_USER;
					b.level = firstIsCont ? baseLevel : Cont(baseLevel);
					b.indent = indentFor(b);
					lineStart = breakAt;
					continue;
				}
				lineStart = lineEnd;
			}
		}

		private int findBreak(int lineStart, int lineEnd)
		{
			int col = widthOf(m_items[lineStart].indent, 0);
			int contentStart = col;
			int[] colBefore = new int[lineEnd - lineStart];
			for (int i = lineStart; i < lineEnd; i++)
			{
				Item it = m_items[i];
				if (!it.inRange || it.text.IndexOf('\n') >= 0 || it.text.IndexOf('\r') >= 0)
					return -1;
				if (i > lineStart && it.space)
					col++;
				colBefore[i - lineStart] = col;
				col += it.text.Length;
			}
			if (col <= Options.RightMargin)
				return -1;
			int lineWidth = col;
			int best = -1;
			int bestPriority = 0;
			for (int i = lineStart + 1; i < lineEnd; i++)
			{
				Item a = m_items[i - 1];
				Item b = m_items[i];
				if (a.kind == K_INLINE || b.kind != K_CODE && b.kind != K_COMMENT)
					continue;
				int posBefore = colBefore[i - lineStart - 1] + a.text.Length;
				if (posBefore > Options.RightMargin)
					break;
				if (posBefore - contentStart < Options.MinPartForLineBreak)
					continue;
				if (lineWidth - colBefore[i - lineStart] < Options.MinPartToWrap)
					continue;
				int priority = breakPriority(a, b);
				if (priority > 0 && priority >= bestPriority)
				{
					bestPriority = priority;
					best = i;
				}
			}
			return best;
		}

		private int breakPriority(Item a, Item b)
		{
			int priority = 0;
			foreach (Options.BreakPriority rule in Options.lineBreakPriority)
			{
				Item it = rule.before ? b : a;
				if (it.kind != K_CODE || it.type != rule.type)
					continue;
				if (rule.subtypes != null && Array.IndexOf(rule.subtypes, it.text.ToLower()) < 0)
					continue;
				priority = Math.Max(priority, rule.prior);
			}
			if (priority == 0 && a.kind == K_CODE && b.kind == K_CODE && (a.space || b.space))
				priority = 1;
			int bracketsFactor = Math.Max(a.depth, b.depth) + 1;
			return priority * 10 / bracketsFactor;
		}

		private static int widthOf(string text, int pos)
		{
			int ret = pos;
			foreach (char c in text)
			{
				if (c == '\t')
					ret = (ret / Options.TabSize + 1) * Options.TabSize;
				else
					ret++;
			}
			return ret;
		}

		// Step 5. Output

		/// <summary>
		/// Builds the output token list: line breaks, indents and spaces as tokens between the
		/// items, item texts in their final form.
		/// </summary>
		private Token buildOutputTokens()
		{
			Token root = null;
			Token last = null;
			bool trim = Options.TrimSource || m_extendBlock;
			for (int i = 0; i < m_items.Count; i++)
			{
				Item it = m_items[i];
				if (it.nl)
				{
					Item prev = i > 0 ? m_items[i - 1] : null;
					if (prev != null && prev.trailWs.Length > 0 && (!trim || !prev.inRange))
						last = new Token(TokenType.SPACE, prev.trailWs, 0, last);
					for (int k = 0; k <= it.blanks; k++)
					{
						last = new Token(TokenType.EOL, Options.EOL, 0, last);
						if (root == null)
							root = last;
					}
				}
				string prefix = it.nl || i == 0 ? it.indent : (it.space ? (m_level == Level.DEEP && it.inRange ? " " : it.ws) : "");
				if (prefix.Length > 0)
				{
					last = new Token(TokenType.SPACE, prefix, 0, last);
					if (root == null)
						root = last;
				}
				Token tok = it.tok;
				tok.textSource = finalText(it, trim);
				tok.prevToken = last;
				tok.nextToken = null;
				if (last != null)
					last.nextToken = tok;
				last = tok;
				if (root == null)
					root = tok;
			}
			int trailing = trim ? Math.Min(m_trailingEols, 1) : m_trailingEols;
			for (int k = 0; k < trailing; k++)
			{
				last = new Token(TokenType.EOL, Options.EOL, 0, last);
				if (root == null)
					root = last;
			}
			return root;
		}

		private string finalText(Item it, bool trim)
		{
			string text = it.text;
			if (it.kind == K_CODE)
			{
				if (it.inRange)
					text = m_tokenizer.getTokenText(it.tok);
				return text;
			}
			if (it.kind == K_ASM)
			{
				string[] lines = text.Split('\n');
				StringBuilder sb = new StringBuilder(lines[0]);
				string indent = it.inRange && Options.IndentAsm ? Utils.getCurrentIndent(it.level * Options.IndentSize) : null;
				for (int i = 1; i < lines.Length; i++)
				{
					sb.Append(Options.EOL);
					string line = trim ? lines[i].TrimEnd(' ', '\t', '\r') : lines[i].TrimEnd('\r');
					sb.Append(indent != null && line.Trim().Length > 0 ? indent + line.TrimStart(' ', '\t') : line);
				}
				return sb.ToString();
			}
			if (trim && (text.IndexOf('\n') >= 0 || text.IndexOf('\r') >= 0))
			{
				string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
				for (int i = 0; i < lines.Length; i++)
					lines[i] = lines[i].TrimEnd(' ', '\t');
				return string.Join(Options.EOL, lines);
			}
			return trim && it.kind == K_INLINE ? text.TrimEnd(' ', '\t') : text;
		}

		/// <summary>
		/// Tags the tokens that AlignHandler lines up: ':=' of statements that start a line and
		/// comments at the end of a line. Declarations were tagged by the structure pass.
		/// </summary>
		private void handleAlignments()
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				Item it = m_items[i];
				if (!it.inRange)
				{
					it.tok.alignType = AlignType.NONE;
					continue;
				}
				if (Options.AlignAssignments && it.kind == K_CODE && it.type == TokenType.ASSIGN && it.depth == 0)
				{
					int j = i - 1;
					while (j >= 0 && !m_items[j].nl && m_items[j].kind == K_CODE && m_items[j].type != TokenType.SEMICOLON && m_items[j].type != TokenType.ASSIGN)
						j--;
					if (j >= 0 && m_items[j].nl && m_items[j].kind == K_CODE && m_items[j].type != TokenType.ASSIGN)
						it.tok.alignType = AlignType.ASSIGNMENT;
				}
				if (Options.AlignEndOfLineComments && (it.kind == K_INLINE || it.kind == K_COMMENT) && !it.nl && i > 0 && isLastOnLine(i))
					it.tok.alignType = AlignType.INLINE_COMMENTS;
			}
		}

		/// <summary>
		/// Joins the token texts and moves the saved bookmark offsets along with the text they
		/// stood in.
		/// </summary>
		private string collectFinalSource(Token root)
		{
			StringBuilder sb = new StringBuilder();
			int i = 0;
			ArrayList destBkms = bookmarksArray;
			BookmarksHelper.EditPos bookMark = null;
			if (!m_extendBlock && destBkms.Count > 0)
				bookMark = destBkms[0] as BookmarksHelper.EditPos;
			int cumulDstPos = 0;
			int maxNewPos = 0;
			for (Token token = root; token != null; token = token.nextToken)
			{
				if (!m_extendBlock && destBkms.Count > 0)
				{
					int len = token.textSource.Length;
					if (token.pos > 0 || token.prevToken == null)
						maxNewPos = token.pos + len;
					cumulDstPos += len;
					while (i < destBkms.Count && bookMark.pos <= maxNewPos)
					{
						i++;
						bookMark.pos += cumulDstPos - maxNewPos;
						if (i < destBkms.Count)
							bookMark = destBkms[i] as BookmarksHelper.EditPos;
					}
				}
				sb.Append(token.textSource);
			}
			bookmarksArray = destBkms;
			return sb.ToString();
		}
	}
}
