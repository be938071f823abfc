/*
 * Reformats C++ source text. The input is split into a linked list of tokens, and a chain of
 * passes classifies them: template brackets, ternary colons, unary and pointer operators,
 * statement starts and element kinds, and the extra indent of brace-less bodies. Then, depending
 * on the level, line breaks, spaces, wraps and indents are rewritten and the token texts are
 * joined back into a string. The rewriting passes touch only tokens inside the registered
 * modification ranges; when none are registered, the whole text is one range. All passes share the
 * cursor m_token, the current range kept by verifyModificationMargins, and the brace and
 * preprocessor state stacks current2/m_cur and current3/m_cur3, so each pass resets what it walks.
 * setModified and setLevel must be called before formatSource, because formatSource clears the
 * ranges and token state when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Cpp {
	/// <summary>
	/// Keeps all state of one formatting run in fields, so an instance formats one text at a time;
	/// the bookmark list inherited from BookmarksHelper is shifted to the new text by
	/// collectFinalSource.
	/// </summary>
	public class CppFormatterImpl : BookmarksHelper {

		/// <summary>
		/// A range of source character positions that may be changed; the passes compare token
		/// positions with start and end, and sortModifications merges overlapping ranges in place.
		/// </summary>
		protected internal class Modification : IComparable
		{
			/// <summary>
			/// Start and end positions; extendModifications and sortModifications change them on
			/// the object itself.
			/// </summary>
			public int start, end;

			internal Modification(int start, int end)
			{
				this.start = start;
				this.end = end;
			}

			/// <summary>
			/// Orders by start, then by end, for ArrayList.Sort in sortModifications; for example
			/// (5,9) sorts before (5,12), which sorts before (7,8). The argument is cast without a
			/// check, so only Modification objects may be compared.
			/// </summary>
			public int CompareTo(object o)
			{
				int d = this.start - ((Modification)o).start;
				if (d == 0)
					d = this.end - ((Modification)o).end;
				return d;
			}
		}


		/// <summary>
		/// Array copy of the merged ranges made by sortModifications; trimSource reads its first
		/// and last entries, and clear sets it back to null.
		/// </summary>
		private Modification[] m_modificationsArray;


		/// <summary>
		/// handleParameters leaves a parameter list alone when it counts this many parameters or
		/// fewer, so a single parameter never gets its own line.
		/// </summary>
		private static int MIN_PARAM = 1;

		/// <summary>
		/// Ranges registered by setModified, later replaced by the sorted and merged list; clear
		/// empties it after every formatSource call.
		/// </summary>
		private ArrayList m_modifications = new ArrayList();

		/// <summary>
		/// Tokenizer loaded with the source in formatSource; clear asks it to drop its data.
		/// </summary>
		private Tokenizer m_tokenizer;

		/// <summary>
		/// First token of the linked list; trimSource and the insertion of an indent token at the
		/// very start move it.
		/// </summary>
		private Token m_root;
		private Token m_end;
		/// <summary>
		/// Length of the source, used as the end of the default whole-text range.
		/// </summary>
		private int file_size;

		/// <summary>
		/// Formatting depth chosen by setLevel; NIVEAUX makes formatSource return its input
		/// unchanged, and a value that matches no level runs the classification passes but still
		/// returns the input.
		/// </summary>
		private Level m_level = Level.DEEP;

		/// <summary>
		/// Cursor shared by all passes; each pass sets it to m_root and moves it forward, and
		/// helpers such as verifyModificationMargins, RecallDiff and callCurrentIndentInt read it.
		/// </summary>
		private Token m_token;
		/// <summary>
		/// The three significant tokens behind m_token, which parseUnaryOperators uses as a sliding
		/// window to classify the operator just passed.
		/// </summary>
		private Token m_prevToken;
		private Token m_prevPrevToken;
		private Token m_prevPrevPrevToken;

		/// <summary>
		/// True when ranges were widened to whole lines; it also makes trimSource trim regardless
		/// of the ranges and makes collectFinalSource skip the bookmark update.
		/// </summary>
		private bool m_extendBlock;
		/// <summary>
		/// Range that contains or follows the current token, chosen by verifyModificationMargins.
		/// </summary>
		private Modification m_modification;
		/// <summary>
		/// Index of the next range verifyModificationMargins will load.
		/// </summary>
		private int i_Modification;
		/// <summary>
		/// Position of the token tested against the current range in the light and very light
		/// passes.
		/// </summary>
		private int i_statementPos;
		/// <summary>
		/// Extra columns added to every computed indent, measured by RecallDiff from indentation
		/// found outside the ranges; it stays zero unless RecallIndentsInModifications is set.
		/// </summary>
		private int i_indentDiff;

		/// <summary>
		/// current2 holds brace nesting data (namespace level, parent element, subsection depth)
		/// for lightFormatter, and current3 is the frame of handleStatementAndCondition inside
		/// callBodyLevels.
		/// </summary>
		protected Current2 current2;
		protected Current3 current3;

		/// <summary>
		/// m_cur3 saves current3 frames for nested bodies and #if branches; m_cur saves current2 at
		/// each opening brace and at each #if.
		/// </summary>
		protected StackExt3 m_cur3;
		protected StackExt m_cur;

		/// <summary>
		/// Line-leading statement token most recently seen by callCurrentIndentInt; its bracket
		/// depth decides whether an unmarked line inside brackets gets a continuation indent.
		/// </summary>
		private Token m_lastStatementLineToken;

		/// <summary>
		/// The state objects and stacks keep a reference to this instance, which the stacks fall
		/// back on when they have nothing saved.
		/// </summary>
		public CppFormatterImpl() {
			current2 = new Current2(this);
			current3 = new Current3(this);
			m_cur = new StackExt(this);
			m_cur3 = new StackExt3(this);
		}

		/// <summary>
		/// Registers a range to format. Ranges are not checked and may overlap, because
		/// sortModifications merges them. They are discarded at the end of each formatSource call,
		/// so they must be set again for the next one.
		/// </summary>
		public void setModified(int start, int end) {
			m_modifications.Add(new Modification(start, end));
		}

		/// <summary>
		/// Resets the options through Options.init and drops any pending ranges, tokens, stack
		/// contents and preprocessor snapshots.
		/// </summary>
		public void init() {
			Options.init();
			clear();
			
			m_cur.ClearDirectives();
		}

		/// <summary>
		/// Returns the formatted text, or the input when it is null, when the level is NIVEAUX, or
		/// when a step throws. extendBlock widens every range to whole lines and lets trimSource
		/// act regardless of the ranges.
		/// </summary>
		public string formatSource(string source, bool extendBlock) {

			// Stored because extendModifications, trimSource and collectFinalSource read it.
			m_extendBlock = extendBlock;
			string result = source;
			if(source == null || m_level == Level.NIVEAUX)
				return source;

			// An exception in any step skips the rest; result is assigned only by the last step of
			// each level, so a failure returns the input text.
			try {
				file_size = source.Length;

				// With no registered range, the whole text from position 0 to its length is one
				// range, so the range logic below always has at least one entry.
				if(m_modifications.Count == 0)
					m_modifications.Add(new Modification(0, file_size));

				// Widening runs before sorting, so ranges that touch after widening are merged.
				if(m_extendBlock)
					extendModifications(source, m_modifications);
				// Sorting and merging must come before any pass: verifyModificationMargins walks
				// the ranges in order as tokens advance, and trimSource reads the first and last
				// entries.
				sortModifications();

				// The tokenizer is loaded with the whole text even when only parts are formatted,
				// because brace depth and indentation depend on the code around a range.
				m_tokenizer = Tokenizer.Instance;
				m_tokenizer.init(source);


				// The classification passes run in this order because each reads what the earlier
				// ones wrote. Template levels let later passes skip template contents, operator
				// types feed isOperation and spacing, and statement marks feed callBodyLevels and
				// all the formatters.
				tokenize();
				parseTemplates();
				parseColons();
				parseUnaryOperators();
				parseStatementTypes();
				callBodyLevels();

				// Starts the reference line for continuation indents at the first token.
				m_lastStatementLineToken = m_root;

				if(m_level != Level.NIVEAUX) {
					// VERYLIGHT only rewrites indentation at line starts and collapses other
					// spaces. LIGHT first adjusts the number of line breaks before statements.
					// DEEP also fixes spaces between tokens, wraps long lines, inserts indent
					// tokens and marks alignments.
					if(m_level == Level.VERYLIGHT) {
						// Trimming blanks at both ends of the text is optional, but it is forced
						// when ranges were widened.
						if(Options.TrimSource || m_extendBlock)
							trimSource();
						result = veryLightFinalFormatter();
					} else if(m_level == Level.LIGHT) {
						if(Options.TrimSource || m_extendBlock)
							trimSource();
						lightFormatter();
						result = veryLightFinalFormatter();
					} else if(m_level == Level.DEEP) {
						if(Options.TrimSource || m_extendBlock)
							trimSource();

						// Doc comment starts are made statements before lightFormatter runs, so
						// each begins its own line.
						deepDocCommentsFromNewLine();

						lightFormatter();

						deepIndentsAndSpacesFormatter();

						// handleAlignments only sets alignType on tokens; AlignHandler.align is
						// then given the list to act on those marks before the text is joined.
						handleAlignments();
						AlignHandler.align(m_root);

						// Joins the token texts and moves the bookmarks to their new offsets.
						result = collectFinalSource();
					}
				}
			} catch(Exception ) {
			}

			// Cleanup runs after success and after failure, so no range, token or stack survives
			// into the next call; the brace stack's preprocessor snapshots are cleared separately
			// because clear does not touch them.
			clear();
			
			m_cur.ClearDirectives();

			return result;
		}

		/// <summary>
		/// Widens each range outward to whole-line boundaries for extendBlock mode. Going backward,
		/// every space, tab or line break moves start to one before it. Other characters do not
		/// stop the scan until a line break has been passed, so the scan crosses the current line
		/// and any blank lines above it and stops at the first non-blank character of an earlier
		/// line. For the text ab, a line break, two spaces and cd, with start 5 at the c, the
		/// spaces set start to 3 and then 2, the line break sets it to 1, and the b ends the scan.
		/// </summary>
		private void extendModifications(string source, ArrayList modifications) {
			try {
				foreach(Modification m in modifications) {
					int pos = m.start;
					// Start moves back one even when the scan finds nothing to skip.
					m.start--;
					bool wasEOL = false;
					while(--pos >= 0) {
						char ch = source[pos];
						if(ch == '\r' || ch == '\n') {
							m.start = pos - 1;
							wasEOL = true;
						}
						else if(ch == ' ' || ch == '\t') {
							m.start = pos - 1;
						}
						else if(wasEOL) {
							break;
						}
					}

					// The forward side mirrors it: each space, tab or line break sets end two past
					// that character, and the first non-blank character after a line break stops
					// the scan. For ab, two spaces, a line break and cd with end 1, end goes to 4,
					// 5 and then 6, and the c stops the scan; end may pass the text length.
					pos = m.end;
					m.end++;
					wasEOL = false;
					while(++pos < source.Length) {
						char ch = source[pos];
						if(ch == '\r' || ch == '\n') {
							m.end = pos + 1 + 1; // EOL before
							wasEOL = true;
						}
						else if(ch == ' ' || ch == '\t') {
							m.end = pos + 1 + 1;
						}
						else if(wasEOL) {
							break;
						}
					}
				}
			} catch(Exception ) {
			}
		}


		/// <summary>
		/// Passes an option string to the shared Options settings, which every pass reads.
		/// </summary>
		public void setOptions(string newOptions) {
			Options.setOptions(newOptions);
		}

		public String getOptions() {
			return Options.getOptions();
		}


		/// <summary>
		/// An int-to-enum cast does not check the range, so any number is stored and the catch
		/// never runs; m_level describes what an unnamed value does.
		/// </summary>
		public void setLevel(int level) {
			try {
				m_level = (Level) level;
			} catch(Exception ) {
			}
		}
		/// <summary>
		/// Drops per-run state: ranges, tokens, cursors, the indent difference and both brace
		/// stacks, and gives current2 and current3 fresh objects. The tokenizer is asked to clear
		/// only if one was loaded.
		/// </summary>
		private void clear() {
			m_modifications.Clear();
			m_modificationsArray = null;
			if(m_tokenizer != null)
				m_tokenizer.clear();
			m_root = null;
			m_end = null;
			m_token = null;
			m_prevToken = null;
			m_modification = null;
			i_indentDiff = 0;
			m_lastStatementLineToken = null;

			m_cur.Clear();
			m_cur3.Clear();
			current2 = new Current2(this);
			current3 = new Current3(this);

			Utils.init_log();
		}



		// Step 1. Tokenizer
		private bool tokenize() {
			// Pulls tokens until the EOF token, recording the first as m_root and the last, EOF
			// included, as m_end; later passes reach every token through nextToken starting at
			// m_root. A null token before EOF stops the pass and returns false.
			try {
				m_root = null;
				m_end = null;
				do {
					m_token = m_tokenizer.nextToken();
					if(m_token == null)
						return false;
					if(m_root == null)
						m_root = m_token;
					m_end = m_token; //Last token (set for all tokens including EOF)
				} while(m_token.type != TokenType.EOF);

			} catch(Exception ) {
				return false;
			}
			return true;
		}


		//Step 2.
		private bool parseTemplates() {
			// Finds template angle brackets and gives them TEMPLATE_LT/TEMPLATE_GT types and
			// templateLevel values. After template, auto_ptr and the four C++ cast keywords,
			// everything up to the matching > is accepted; elsewhere only words, numbers, ::, &,
			// *, commas and nested < may appear, so vector<int*> is matched while a < b + c is
			// not.
			m_prevToken = null;
			try {
				// Text of the last significant token, used to recognise the keywords that force a
				// template.
				string prevText = "";
				m_token = m_root;
				while(m_token != null && m_token.type != TokenType.EOF) {
					if(Utils.isSignificant(m_token)) {
						if("<".Equals(m_token.textSource)) {
							bool strong = false;
							if("template".Equals(prevText)
								|| "auto_ptr".Equals(prevText)
								|| "static_cast".Equals(prevText)
								|| "dynamic_cast".Equals(prevText)
								|| "reinterpret_cast".Equals(prevText)
								|| "const_cast".Equals(prevText)) {
								strong = true;
							}
							Token tok1 = skipTemplate(m_token, 0, strong);
							if(tok1 != null) {
								replaceTemplateSign(m_token, tok1);
								// Jumps past the matched span so its inner < tokens are not
								// matched again.
								m_token = tok1;
							}
						}
						m_prevToken = m_token;
						prevText = m_token.textSource;
					}
					m_token = m_token.nextToken;
				}
			} catch(Exception ) {
			}
			return true;
		}

		/// <summary>
		/// Returns the &gt; that closes the &lt; at tok0, or null when a disallowed token, or the
		/// end of the list, comes first. Each nested &lt; is matched by recursion, and the scan
		/// resumes after its &gt;.
		/// </summary>
		private Token skipTemplate(Token tok0, int level, bool strong) {
			// <...>
			if(tok0 == null)
				return null;
			Token token = Utils.getNextNoSpaceNoComment(tok0);
			while(token != null) {
				if(">".Equals(token.textSource))
					return token;
				else if(!strong
					&& token.type != TokenType.WORD && token.type != TokenType.NUMBER && token.type != TokenType.SCOPE_ACCESS
					&& !"&".Equals(token.textSource) && !"*".Equals(token.textSource) && !",".Equals(token.textSource)
					&& !"<".Equals(token.textSource))
					return null;
				else if("<".Equals(token.textSource)) {
					Token tok1 = skipTemplate(token, level + 1, strong);
					if(tok1 == null)
						return null;
					else token = tok1;
				}
				token = Utils.getNextNoSpaceNoComment(token);
			}
			return null;
		}

		/// <summary>
		/// Walks from the &lt; to its matching &gt;, counting depth. Each &lt; raises the level,
		/// takes it as templateLevel and raises it again; each &gt; lowers the level, takes it and
		/// lowers it again. For A&lt;B&lt;C&gt; &gt; the outer brackets get 1, B gets 2, the inner
		/// brackets 3 and C 4, so brackets get odd levels and contents even ones, and
		/// handleTemplateKeyword looks for the closing &gt; at the keyword's level plus one.
		/// </summary>
		private void replaceTemplateSign(Token from, Token to) {
			int level = 0;
			Token token = from;
			while(token != null) {
				string text = token.textSource;
				// Angle signs inside comments are not counted but still receive the current level.
				bool noComments = token.commentType == CommentType.NONE;
				if(noComments && "<".Equals(text)) {
					level++;
					token.type = TokenType.TEMPLATE_LT;
					token.templateLevel = level++;
				}
				else if(noComments && ">".Equals(text)) {
					level--;
					token.type = TokenType.TEMPLATE_GT;
					token.templateLevel = level--;
				}
				else {
					token.templateLevel = level;
				}
				// m_token follows the walk so parseTemplates continues from the closing bracket.
				m_token = token;
				if(token == to)
					break;
				token = token.nextToken;
			}
		}


		/// <summary>
		/// For each ? operator, the first : after it at the same bracket and square bracket depth
		/// becomes an OPERATOR token. getSpaceType then gives it operator spacing, and
		/// markInheritances and markInitializers, which look for COLON, pass over it.
		/// </summary>
		private void parseColons() {
			try {
				m_token = m_root;
				while(m_token != null && m_token.type != TokenType.EOF) {
					if(m_token.type == TokenType.OPERATOR && m_token.textSource.Equals("?")) {
						changeColonType(m_token);
					}
					m_token = m_token.nextToken;
				}
			} catch(Exception ) {
			}
		}


		/// <summary>
		/// The search does not stop at statement ends; it takes the first uncommented colon at
		/// matching depth anywhere after the ?.
		/// </summary>
		private void changeColonType(Token tok) {
			Token token = tok.nextToken;
			while(token != null) {
				if(token.textSource.Equals(":")
					&& token.commentType == CommentType.NONE
					&& token.bracketLevel == tok.bracketLevel
					&& token.sqbracketLevel == tok.sqbracketLevel) {
					token.type = TokenType.OPERATOR;
					break;
				}
				token = token.nextToken;
			}
		}



		/// <summary>
		/// Classifies each +, -, ++, --, * and &amp; from the significant tokens around it:
		/// m_prevToken is the operator under test, m_prevPrevToken and m_prevPrevPrevToken lie
		/// before it, and m_token after it. In i++; the ++ follows a word and precedes ; so it
		/// becomes POST_OPERATOR. In x = -1 the - has no left operand and a number on the right, so
		/// it becomes PRE_OPERATOR. In int *p the * becomes POINTER1 and then POINTER2 through
		/// isPointer2.
		/// </summary>
		private bool parseUnaryOperators() {
			// The window starts filled with EMPTY_TOKEN so the type tests below never meet null
			// before three tokens have been seen.
			m_prevPrevPrevToken = Token.EMPTY_TOKEN;
			m_prevPrevToken = Token.EMPTY_TOKEN;
			m_prevToken = Token.EMPTY_TOKEN;
			string prevText = "";
			try {
				m_token = m_root;
				while(m_token != null && m_token.type != TokenType.EOF) {
					if(Utils.isSignificant(m_token)) { //Ignore comments and whitespaces
						if(m_prevToken.type == TokenType.OPERATOR || m_prevToken.type == TokenType.UNARYPP_OPERATOR) {
							// A ++ or -- with an operand on one side only gets a prefix or postfix
							// type; with operands on both sides or on neither it keeps its type.
							if(prevText == "++" || prevText == "--") {
								bool isLeftOperand = isLeftPpOperand(m_prevPrevToken);
								bool isRightOperand = isRightPpOperand(m_token);
								if(isLeftOperand && !isRightOperand) {//post i++
									m_prevToken.type = TokenType.POST_OPERATOR;
								}
								else if(!isLeftOperand && isRightOperand) {//pre ++i
									m_prevToken.type = TokenType.PRE_OPERATOR;
								}
							}
							else if(prevText == "+" || prevText == "-") {
								// + or - becomes a sign only when it lacks an operand on one side
								// and the token after it can be signed (word, number or opening
								// bracket), as in f(-x).
								if(	!isLeftBynaryOperand(m_prevPrevToken, m_prevPrevPrevToken) || !isRightBynaryOperand(m_token)){
									if(isRightUnarySign(m_token)){
										m_prevToken.type = TokenType.PRE_OPERATOR;
									}
								}
							}//prevText=="+" || prevText=="-"
							else if(prevText == "*" || prevText == "&") {
								bool isLeftOperand = isLeftBynaryOperand(m_prevPrevToken, m_prevPrevPrevToken);
								bool isRightOperand = isRightBynaryOperand(m_token);

								// Products with a number on either side, such as 2 * x, are never
								// read as pointers.
								if(m_token.type != TokenType.NUMBER && m_prevPrevToken.type != TokenType.NUMBER) {
									// A missing operand on either side makes it POINTER1, as in *p
									// = 0 or f(&x); isPointer2 may then upgrade it to the
									// declaration form POINTER2, as in Foo *p; at the start of a
									// statement.
									if(!isLeftOperand || !isRightOperand){
										m_prevToken.type = TokenType.POINTER1;
									}
									if(isPointer2(m_prevToken, m_prevPrevToken)) {
										m_prevToken.type = TokenType.POINTER2;
									}
								}
							}//prevText=="*" || prevText=="&"
						}
						// Only significant tokens shift the window, so comments and spaces between
						// an operator and its operands do not change its class.
						m_prevPrevPrevToken = m_prevPrevToken;
						m_prevPrevToken = m_prevToken;
						m_prevToken = m_token;
						prevText = m_token.textSource;
					}
					m_token = m_token.nextToken;
				}
			} catch(Exception ) {
			}
			return true;
		}

		/// <summary>
		/// Tokens after which ++ or -- is a postfix operator: a name or a closing bracket, as in
		/// a[i]++ or (*p)++.
		/// </summary>
		private bool isLeftPpOperand(Token t) {
			if(t.type == TokenType.WORD || t.type == TokenType.CLOSING_BRACKET || t.type == TokenType.CLOSING_SQBRACKET) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Tokens before which ++ or -- is a prefix operator: a name, an opening bracket, ::, or a
		/// dereference or address sign, as in ++*p.
		/// </summary>
		private bool isRightPpOperand(Token t) {
			if(t.type == TokenType.WORD || t.type == TokenType.OPENING_BRACKET || t.type == TokenType.SCOPE_ACCESS || t.textSource.Equals("*") || t.textSource.Equals("&")) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Left operands of a binary operator. A closing bracket counts unless the token before it
		/// is a pointer sign, so in (char*) &amp;x the ) ends a cast and the &amp; is read as
		/// unary.
		/// </summary>
		private bool isLeftBynaryOperand(Token t, Token prev) {
			if(t.type == TokenType.WORD && t.keyWord == Token.NONE
				|| t.type == TokenType.NUMBER
				|| t.type == TokenType.CLOSING_BRACKET && (prev.type != TokenType.POINTER1 && prev.type != TokenType.POINTER2)
				|| t.type == TokenType.CLOSING_SQBRACKET
				|| t.type == TokenType.POST_OPERATOR
				|| t.type == TokenType.QUOTED
				|| t.type == TokenType.STRING
				) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Right operands of a binary operator: names that are not keywords, numbers, literals, an
		/// opening bracket, ::, a prefix ++ or --, or a dereference or address sign.
		/// </summary>
		private bool isRightBynaryOperand(Token t) {
			if(t.type == TokenType.WORD && t.keyWord == Token.NONE
				|| t.type == TokenType.NUMBER
				|| t.type == TokenType.OPENING_BRACKET
				|| t.type == TokenType.SCOPE_ACCESS
				|| t.textSource.Equals("*")
				|| t.textSource.Equals("&")
				|| t.textSource.Equals("++")
				|| t.textSource.Equals("--")
				|| t.type == TokenType.QUOTED
				|| t.type == TokenType.STRING
				) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// What may follow a sign: a word, a number or an opening bracket. In return -x the keyword
		/// return is no left operand, and x can be signed.
		/// </summary>
		private bool isRightUnarySign(Token t) {
			if(t.type == TokenType.WORD
				|| t.type == TokenType.NUMBER
				|| t.type == TokenType.OPENING_BRACKET
				) {
				return true;
			}
			return false;
		}


		/// <summary>
		/// Decides whether a * or &amp; belongs to a declaration, given the token before it. A
		/// keyword listed in Token.cppTypes settles it at once. Otherwise the walk goes back over
		/// names, ::, . and earlier declaration stars: reaching a statement boundary (;, a brace, a
		/// closing template bracket or the list start) or the bracket of catch( means a
		/// declaration, while =, any other token, or a colon preceded by anything but an access
		/// keyword means an expression.
		/// </summary>
		private bool isPointer2(Token tok, Token prev) {
			Token token = prev;
			if(token == null)
				return false;
			// The operator must follow a name or another declaration star, as in Foo **p, where
			// the second * follows a POINTER2.
			if(token.type != TokenType.WORD && token.type != TokenType.POINTER2) // *a;
				return false;
			int i;
			if(token.keyWord != Token.NONE) { // double *a; --- ( const double *a; )
				for(i = 0; i < Token.CPP_TYPES; i++) {
					if(token.keyWord == Token.cppTypes[i])
						return true;
				}
			}
			bool isConditionalOperator = false;

			for(; ; ) {
				token = token.prevToken;
				if(token == null)
					return true;
				if(!Utils.isSignificant(token))
					continue;

				if(token.type == TokenType.SEMICOLON || token.type == TokenType.OPENING_BRACE || token.type == TokenType.CLOSING_BRACE || token.type == TokenType.TEMPLATE_GT)
					return true;

				//int a=(-1)*(5<6?0:2);
				if(token.textSource.Equals("="))
					return false;

				// After a colon only public, protected or private may come before it for the
				// declaration reading to hold, so public: Foo *p; still reads as a declaration.
				if(token.type == TokenType.COLON) { // x ? a++ : a++;
					isConditionalOperator = true;
					continue;
				}
				else {
					if(token.type == TokenType.OPENING_BRACKET) {
						Token prevTok = Utils.getPrevTokenNoSpace(token);
						if(prevTok.keyWord == Token.CATCH) { // catch(Exception* x) {
							return true;
						}
					}

					if(isConditionalOperator) { // x ? a++ : a++;
						if(token.keyWord == Token.PUBLIC)
							continue;
						if(token.keyWord == Token.PROTECTED)
							continue;
						if(token.keyWord == Token.PRIVATE)
							continue;
						return false;
					}

					if(token.type != TokenType.WORD
						&& token.type != TokenType.SCOPE_ACCESS
						&& token.type != TokenType.POINTER2
						&& !token.textSource.Equals(".")
						)
						break;
				}
			}
			return false;
		}


		// step 3. Set statement types for each token
		private bool parseStatementTypes() {
			try {
				// Ranges are walked here too, because forceBodyBraces only inserts braces inside
				// the current range and verifyModificationMargins may measure indent differences.
				initModifications();
				// The first token always starts a statement.
				m_root.statementType = Statement.UNKNOWN;

				for(m_token = m_root; m_token != null && m_token.type != TokenType.EOF; m_token = m_token.nextToken) {
					verifyModificationMargins();
					// Tokens inside parentheses, square brackets or template brackets never start
					// statements; template brackets themselves also carry a nonzero templateLevel.
					if(m_token.templateLevel != 0 || m_token.sqbracketLevel != 0 || m_token.bracketLevel != 0) {
						continue;
					}
					// Inside comments, the opening mark and each later comment line start
					// statements, so each line of a block or doc comment keeps its own line. After
					// the closing mark, the next code token, if it already starts a line, starts a
					// statement or a continuation as Utils.isStartOfStatement decides.
					if(m_token.commentType != CommentType.NONE) {
						if(m_token.commentType == CommentType.C) {
							if(m_token.type == TokenType.COMMENT_START) {
								m_token.statementType = Statement.C_COMMENT;
							}
							else if(m_token.type == TokenType.COMMENT_LINE && m_token.prevToken.type != TokenType.COMMENT_START) {
								m_token.statementType = Statement.C_COMMENT;
							}
							else if(m_token.type == TokenType.COMMENT_FINISH) {
								m_token.statementType = Statement.C_COMMENT;
								Token tac = Utils.getNextTokenNoSpaceNoEOLNoComment(m_token);
								if(tac != null && Utils.isFirstTokenInLine(tac) && tac.statementType == Statement.NONE) {
									if(Utils.isStartOfStatement(tac))
										tac.statementType = Statement.UNKNOWN;
									else tac.statementType = Statement.UNKNOWN_CONTINUATION;
									if(Utils.isStartOfLabeledStatement(tac))
										tac.typeElement = TypeElement.LABELED_CONTINUATION;
								}
							}
						}
						else if(m_token.commentType == CommentType.DOC) {
							if(m_token.type == TokenType.DOC_COMMENT_START) {
								m_token.statementType = Statement.DOC_COMMENT;
							}
							else if(m_token.type == TokenType.COMMENT_LINE && m_token.prevToken.type != TokenType.DOC_COMMENT_START) {
								m_token.statementType = Statement.DOC_COMMENT;
							}
							else if(m_token.type == TokenType.COMMENT_FINISH) {
								m_token.statementType = Statement.DOC_COMMENT;
								Token tad = Utils.getNextTokenNoSpaceNoEOLNoComment(m_token);
								if(tad != null && Utils.isFirstTokenInLine(tad)) {
									if(Utils.isStartOfStatement(tad))
										tad.statementType = Statement.UNKNOWN;
									else tad.statementType = Statement.UNKNOWN_CONTINUATION;
								}
							}
						}
						else if(m_token.commentType == CommentType.INLINE) {
							// Line comments and preprocessor lines are statements, and the first
							// code token after them starts a statement or continuation, because
							// such a line ends only at its line break.
							m_token.statementType = Statement.INLINE_COMMENT;
							Token tai = Utils.getNextTokenNoSpaceNoEOLNoComment(m_token);
							if(tai != null) {
								if(Utils.isStartOfStatement(tai))
									tai.statementType = Statement.UNKNOWN;
								else tai.statementType = Statement.UNKNOWN_CONTINUATION;
							}
						}
						else if(m_token.commentType == CommentType.INLINE_DOC) {
							m_token.statementType = Statement.INLINE_DOC_COMMENT;
							Token taid = Utils.getNextTokenNoSpaceNoEOLNoComment(m_token);
							if(taid != null)
								taid.statementType = Statement.UNKNOWN;
						}
						else if(m_token.commentType == CommentType.PREPROC) {
							m_token.statementType = Statement.PREPROC;
							Token tap = Utils.getNextTokenNoSpaceNoEOLNoComment(m_token);
							if(tap != null)
								tap.statementType = Statement.UNKNOWN;
						}
					}
					else {
						// macros in the first position
						if(m_token.type == TokenType.WORD && Utils.isFirstTokenInLine(m_token)) {
							for(int i = 0; i < Options.MACRO_TABLE.Length; i++) {
								if(m_token.textSource.StartsWith(Options.MACRO_TABLE[i])) {
									m_token.typeElement = TypeElement.UNKNOWN;
									m_token.statementType = Statement.UNKNOWN;
									Token t = Utils.getNextTokenNoSpaceNoEOLNoComment(m_token);
									if(t != null && t.type == TokenType.OPENING_BRACKET) {
										Token tcb = getCorrespondingClosingBracket(t);
										if(tcb.type == TokenType.CLOSING_BRACKET) {
											Token t2 = Utils.getNextTokenNoSpaceNoEOLNoComment(tcb);
											if(t2.type == TokenType.SEMICOLON) {
												Token t3 = Utils.getNextTokenNoSpaceNoEOLNoComment(t2);
												t3.typeElement = TypeElement.UNKNOWN;
												t3.statementType = Statement.UNKNOWN;
											}
											else {
												t2.typeElement = TypeElement.UNKNOWN;
												t2.statementType = Statement.UNKNOWN;
											}
											// The loop ends after the first matching prefix that
											// has an argument list.
											break;
										}
									}
								}
							}

							// A word equal to an entry of Options.MACRO_TABLE1 makes itself and
							// the next code token statements, and all other checks are skipped for
							// this token.
							bool handledMacro1 = false;
							for(int i = 0; i < Options.MACRO_TABLE1.Length; i++) {
								if(m_token.textSource.Equals(Options.MACRO_TABLE1[i])) {
									m_token.typeElement = TypeElement.UNKNOWN;
									m_token.statementType = Statement.UNKNOWN;
									Token tnb = Utils.getNextTokenNoSpaceNoEOLNoComment(m_token);
									if(tnb != null) {
										tnb.typeElement = TypeElement.UNKNOWN;
										tnb.statementType = Statement.UNKNOWN;
										handledMacro1 = true;
									}
								}
							}
							if(handledMacro1)
								continue;
						}
						if(m_token.keyWord == Token.USING) {
							m_token.typeElement = TypeElement.USING;
							m_token.statementType = Statement.USING;

						}
						else if(m_token.keyWord == Token.NAMESPACE) {

							// namespace mynamespace = namespace1.sub1; << not a namespace statement. Semicolon is needed before
							Token prev = getPrevMainToken(m_token);
							if(prev.statementType == Statement.USING) {
							}
							else {
								m_token.typeElement = TypeElement.NAMESPACE;
								m_token.statementType = Statement.NAMESPACE;
							}
						}
						else if(m_token.keyWord == Token.TEMPLATE || m_token.keyWord == Token.GENERIC) {
							m_token.typeElement = TypeElement.TEMPLATE;
							m_token.statementType = Statement.TEMPLATE;
							handleTemplateKeyword(m_token);
						}
						else {
							// Attributes before class
							if(m_token.type == TokenType.OPENING_SQBRACKET) {
								Token tb = getTokenMainFirstBefore(m_token);
								if(tb.type == TokenType.OPENING_BRACE || tb.type == TokenType.CLOSING_BRACE || tb.type == TokenType.SEMICOLON
									|| (tb.type == TokenType.CLOSING_SQBRACKET && getMainStartStatement(tb).statementType == Statement.NET_ATTRIBUTE)) {
									m_token.statementType = Statement.NET_ATTRIBUTE;
									Token tna1 = getCorrespondingClosingSqBracket(m_token);
									Token tna2 = getNextNoBracketsMainToken(tna1);
									// Next statement & TypeElement ------
									if(tna2 != null && tna2.statementType == Statement.NONE) {
										tna2.typeElement = TypeElement.UNKNOWN;
									}
									tna2.statementType = Statement.UNKNOWN;
									// Next statement & TypeElement ------
									continue;
								}
							}

							// Loop keywords are statements; forceBraces and
							// forceBracesAfterCondition may wrap a brace-less body in braces.
							if(m_token.keyWord == Token.FOR) {
								m_token.typeElement = TypeElement.FOR_LOOP;
								m_token.statementType = Statement.FOR_LOOP;
								forceBracesAfterCondition(m_token);
							}
							else if(m_token.keyWord == Token.DO) {
								m_token.typeElement = TypeElement.DO_LOOP;
								m_token.statementType = Statement.DO_LOOP;
								forceBraces(m_token);
							}
							else if(m_token.keyWord == Token.WHILE) {
								// Distinguish 2 types of while: if (a) while(xxx); and while(xxx);
								Token doWhileToken = getPrevMainStatementToken(m_token);
								// A while whose previous statement at the same depth is a do, a do
								// body's closing brace or a do body's opening brace ends a do loop
								// and takes no body; any other while is a loop whose body may get
								// braces.
								if(doWhileToken.statementType == Statement.DO_LOOP
									|| doWhileToken.statementType == Statement.CLOSEBR_DO_LOOP
									|| doWhileToken.typeElement == TypeElement.OPENBR_DO_LOOP) {
									m_token.typeElement = TypeElement.DO_WHILE_CONDITION;
									m_token.statementType = Statement.DO_WHILE_CONDITION;
								}
								else {
									m_token.typeElement = TypeElement.WHILE_LOOP;
									m_token.statementType = Statement.WHILE_LOOP;
									forceBracesAfterCondition(m_token);
								}
							}
							else {
								// tp is the code token right before this keyword; a closing brace
								// there means else, catch or finally follows a block, which the
								// NewLineAfterBrace options govern.
								Token tp = getTokenMainBefore(m_token);
								bool bCloseBraceBefore = tp.type == TokenType.CLOSING_BRACE;
								//else-if-catch-finally

								if(m_token.keyWord == Token.IF) {
									// An if after else is marked only as NewLineBetweenElseAndIf
									// asks: ALWAYS makes it a statement, BEFORECLOSEIN only when
									// it already starts a line, and NONE clears the mark.
									if(tp.keyWord != Token.ELSE) { // !else
										m_token.typeElement = TypeElement.IF;
										m_token.statementType = Statement.IF;
										forceBracesAfterCondition(m_token);
									}
									else { // else if (
										markStatementByCondition(Options.NewLineBetweenElseAndIf, Statement.IF, m_token);
										forceBracesAfterCondition(m_token);
									}
								}
								else if(m_token.keyWord == Token.ELSE) {
									// else joins the line of the preceding } unless no brace
									// precedes it, the option is ALWAYS, or the option is
									// BEFORECLOSEIN and else already starts a line; statementType
									// NONE keeps it on the brace line, as in } else {.
									Token tnm = getTokenMainAfter(m_token);
									bool bNewLineBeforeElse = !bCloseBraceBefore
										|| Options.NewLineAfterBraceBeforeElse == LF_CASE.ALWAYS
										|| (Options.NewLineAfterBraceBeforeElse == LF_CASE.BEFORECLOSEIN && Utils.isFirstTokenInLine(m_token));

									bool bNewLineBetweenElseAndIf = Options.NewLineBetweenElseAndIf == LF_CASE.ALWAYS
										|| ( Utils.isFirstTokenInLine(tnm) && Options.NewLineBetweenElseAndIf == LF_CASE.BEFORECLOSEIN);

									// else if on one line becomes one ELSEIF element led by else;
									// otherwise else is its own element and its body may get
									// braces.
									if(tnm.keyWord == Token.IF && !bNewLineBetweenElseAndIf) {
										m_token.typeElement = TypeElement.ELSEIF;
										if(bNewLineBeforeElse)
											m_token.statementType = Statement.ELSEIF;
										else m_token.statementType = Statement.NONE;
									}
									else {
										m_token.typeElement = TypeElement.ELSE;
										if(bNewLineBeforeElse) {
											m_token.statementType = Statement.ELSE;
										}
										else m_token.statementType = Statement.NONE;
										forceBraces(m_token);
									}


								}
								else if(m_token.keyWord == Token.TRY || m_token.keyWord == Token.TRY2) {
									m_token.typeElement = TypeElement.TRY;
									m_token.statementType = Statement.TRY;
								}
								else {
									// catch, except and finally follow the same placement rule as
									// else, using NewLineAfterBraceBeforeCatch.
									bool bNewLineBeforeCatch = !bCloseBraceBefore
										|| Options.NewLineAfterBraceBeforeCatch == LF_CASE.ALWAYS
										|| (Options.NewLineAfterBraceBeforeCatch == LF_CASE.BEFORECLOSEIN && Utils.isFirstTokenInLine(m_token));

									if(m_token.keyWord == Token.CATCH || m_token.keyWord == Token.EXCEPT || m_token.keyWord == Token.EXCEPT2) {
										m_token.typeElement = TypeElement.CATCH;
										if(bNewLineBeforeCatch) {
											m_token.statementType = Statement.CATCH;
										}
										else m_token.statementType = Statement.NONE;
									}
									else if(m_token.keyWord == Token.FINALLY || m_token.keyWord == Token.FINALLY2) {
										m_token.typeElement = TypeElement.FINALLY;
										if(bNewLineBeforeCatch) {
											m_token.statementType = Statement.FINALLY;
										}
										else m_token.statementType = Statement.NONE;
									}
									else if(m_token.keyWord == Token.SWITCH) {
										m_token.typeElement = TypeElement.SWITCH;
										m_token.statementType = Statement.SWITCH;

									} //else-if-catch-finally
									else if(m_token.keyWord == Token.CASE || m_token.keyWord == Token.DEFAULT) {
										// A case or default label is a statement. tn is the first
										// code token after the keyword, tn2 the first COLON from
										// there, and tn3 the code token after that colon, which
										// may start the label's contents per
										// NewLineAfterLabelInCaseContents; for default: tn is the
										// colon itself.
										m_token.typeElement = TypeElement.CASE;
										m_token.statementType = Statement.CASE;

										// Next statement & TypeElement ------
										Token tn = getNextNoBracketsMainToken(m_token);
										Token tn2 = getLabelColonToken(tn);
										Token tn3 = getNextNoBracketsMainToken(tn2);
										if(tn3 != null && tn3.statementType == Statement.NONE) {
											tn3.typeElement = TypeElement.UNKNOWN;
											markStatementByCondition(Options.NewLineAfterLabelInCaseContents, Statement.UNKNOWN, tn3);
										}
										// The colon becomes CASE_COLON, so spacing uses
										// LabelColonSpaces and isFunction and callCurrentIndentInt
										// recognise it.
										if(tn2 != null && tn2.type == TokenType.COLON) {
											tn2.type = TokenType.CASE_COLON;
										}
										// Next statement & TypeElement ------
									}
									else {
										// goto LABEL;  a ? b:c
										if(m_token.textSource.Equals(":")) {
											Token prevLabelToken = getPrevMainToken(m_token);  //Must be WORD
											Token tp2 = getPrevMainToken(prevLabelToken);
											Token tn2 = getNextNoBracketsMainToken(m_token);
											if(prevLabelToken.type == TokenType.WORD && prevLabelToken.keyWord != Token.DEFAULT && tp2.keyWord != Token.CASE) { // != case
												if(tp2.type == TokenType.OPENING_BRACE || tp2.type == TokenType.CLOSING_BRACE || tp2.type == TokenType.SEMICOLON
													|| Utils.isVisibilityLabel(prevLabelToken)
													|| tp2.type == TokenType.LABEL_COLON) {
													if(prevLabelToken.statementType == Statement.NONE
														|| prevLabelToken.statementType == Statement.UNKNOWN
														|| prevLabelToken.statementType == Statement.LABELED_STATEMENT
														|| Utils.isVisibilityLabel(prevLabelToken)) {
														//LABEL
														prevLabelToken.typeElement = TypeElement.LABEL;
														prevLabelToken.statementType = Statement.LABEL;
														m_token.type = TokenType.LABEL_COLON;

														// Access labels written one after another, as in
														// public: private:, are marked as labels too.
														markEmptyVisibilityLabels(m_token);
													}
													// Next statement & TypeElement ------
													if(tn2 != null) {
														tn2.typeElement = TypeElement.LABELED_STATEMENT;
														if(tn2.statementType == Statement.NONE) { //Namespace visibility labels
															if(Utils.isVisibilityLabel(prevLabelToken))
																tn2.statementType = Statement.LABELED_STATEMENT;
															else {
																markStatementByCondition(Options.NewLineAfterLabel, Statement.LABELED_STATEMENT, tn2);
															}
														}
													}
													// continue skips the semicolon and brace handling,
													// since the colon is neither.
													continue;
													// Next statement & TypeElement ------
												}
											}// a ? b:c
										}

										// At a ; the next code token, skipping further semicolons
										// and bracketed tokens, gets element UNKNOWN and, if
										// NewLineAfterSemicolon is set or it already starts a
										// line, becomes a statement; so a; b; stays on one line
										// unless the option asks otherwise.
										if(m_token.type == TokenType.SEMICOLON) {
											Token tnm = getNextNoBracketsMainToken(m_token);
											// tmb is the innermost enclosing {, or EMPTY_TOKEN at
											// file scope, which tells member declarations from
											// local statements.
											Token tmb = getMainBlockBrace(m_token);
											bool insideClassBody = tmb.typeElement == TypeElement.OPENBR_CLASS;
											if(tnm != null) {
												// Next statement & TypeElement ------
												if(tnm.typeElement == TypeElement.NONE) {
													tnm.typeElement = TypeElement.UNKNOWN;
												}
												if(tnm.statementType == Statement.NONE) {
													if(Options.NewLineAfterSemicolon || Utils.isFirstTokenInLine(tnm)) {
														tnm.statementType = Statement.UNKNOWN;
													}
												}
												// Next statement & TypeElement ------
											}

											// tps is the statement token that began the statement
											// ending at this ;, the one to classify.
											Token tps = getPrevMainStatementToken(m_token);
											// In a class body, a statement made of names, commas,
											// stars, subscripts and numbers is a data member, and
											// one with a parameter list is a method declaration;
											// both may get parameter line breaks.
											if(insideClassBody) {
												if(isAttributeStatement(m_token)) {
													tps.typeElement = TypeElement.ATTRIBUTE;
													tps.statementType = Statement.ATTRIBUTE;
													handleParameters(tps, m_token);
												}
												else if(isOperation(m_token)) {
													correctPointersBack(m_token);
													tps.typeElement = TypeElement.OPERATION_DECLARATION;
													tps.statementType = Statement.OPERATION_DECLARATION;
													handleParameters(tps, m_token);
												}
											}
											else {
												// outside class body
												if(isOperation(m_token)) {
													correctPointersBack(m_token);
													if(tmb.type != TokenType.OPENING_BRACE || tmb.typeElement == TypeElement.OPENBR_CLASS || tmb.typeElement == TypeElement.OPENBR_NAMESPACE) {
														tps.typeElement = TypeElement.OPERATION_DECLARATION;
														tps.statementType = Statement.OPERATION_DECLARATION;
														handleParameters(tps, m_token);
													}
													else {
														tps.typeElement = TypeElement.OPERATION_USAGE;
														handleParameters(tps, m_token);
													}
												}
												else if(tps.statementType == Statement.UNKNOWN && isOperationAsStatement(m_token, tps)) {
													tps.typeElement = TypeElement.OPERATION_USAGE;
													handleParameters(tps, m_token);
												}
											}
										}//if(m_token.type == TokenType.SEMICOLON)

										// None statement. No new lines before ClosingBrace
										if(m_token.type == TokenType.CLOSING_BRACE) {
											Token tn = getNextNoBracketsMainToken(m_token);
											if(m_token.statementType == Statement.CLOSEBR_OPERATION && tn != null && tn.statementType == Statement.NONE) {
												tn.typeElement = TypeElement.UNKNOWN;
												tn.statementType = Statement.UNKNOWN;
											}

											// Visibility labels inside Class ------
											if(m_token.typeElement == TypeElement.CLOSEBR_CLASS) {
												for(; ; m_token = m_token.nextToken) {
													Token tok003 = m_token.nextToken;
													if(tok003 == null || tok003.type == TokenType.CLOSING_BRACE || tok003.type == TokenType.OPENING_BRACE)
														break;
													if(tok003.type == TokenType.SEMICOLON) {
														m_token = tok003;
														break;
													}
												}
											}
											// Visibility labels inside Class ------
											else {
												// A short function body, as judged by
												// Utils.isShortBody, loses the statement mark on its
												// } unless NewLinesInShortFunction is NOFORMAT, so
												// the } stays on the body's line.
												Token tob = getCorrespondingOpeningBrace(m_token);
												if(tob.typeElement == TypeElement.OPENBR_OPERATION
													&& m_token.typeElement == TypeElement.CLOSEBR_OPERATION
													&& Utils.isShortBody(tob, m_token)
													&& Options.NewLinesInShortFunction != SHORT_FUNC_BODY.NOFORMAT) {
													m_token.statementType = Statement.NONE;
												}
											}
										}//CLOSING_BRACE

										// Curly Braces
										if(m_token.type == TokenType.OPENING_BRACE) {
											markNextStatementAndTypeElement(m_token, Options.NewLineAfterOpeningBrace);
											Token psc = getPrevMainStatementToken(m_token);
											Token tob = getCorrespondingClosingBrace(m_token);

											if(psc.statementType == Statement.NAMESPACE) {
												markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR_NAMESPACE, m_token);
												markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR_NAMESPACE, tob);
												m_token.typeElement = TypeElement.OPENBR_NAMESPACE;
												tob.typeElement = TypeElement.CLOSEBR_NAMESPACE;
												markNextStatementAndTypeElement(tob);
											}
											else if(psc.statementType == Statement.FOR_LOOP) {
												markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR_FOR_LOOP, m_token);
												markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR_FOR_LOOP, tob);
												m_token.typeElement = TypeElement.OPENBR_FOR_LOOP;
												tob.typeElement = TypeElement.CLOSEBR_FOR_LOOP;
												markNextStatementAndTypeElement(tob);
											}
											else if(psc.statementType == Statement.DO_LOOP) {
												markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR_DO_LOOP, m_token);
												markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR_DO_LOOP, tob);
												m_token.typeElement = TypeElement.OPENBR_DO_LOOP;
												tob.typeElement = TypeElement.CLOSEBR_DO_LOOP;
												// After a do body the next statement comes only
												// after while (...);, so that is skipped first.
												markNextStatementAndTypeElementAfterWhileAndSemicolon(tob);
											}
											else if(psc.statementType == Statement.WHILE_LOOP) {
												markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR_WHILE_LOOP, m_token);
												markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR_WHILE_LOOP, tob);
												m_token.typeElement = TypeElement.OPENBR_WHILE_LOOP;
												tob.typeElement = TypeElement.CLOSEBR_WHILE_LOOP;
												markNextStatementAndTypeElement(tob);
											}
											else if(psc.statementType == Statement.SWITCH) {
												markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR_SWITCH, m_token);
												markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR_SWITCH, tob);
												m_token.typeElement = TypeElement.OPENBR_SWITCH;
												tob.typeElement = TypeElement.CLOSEBR_SWITCH;
												markNextStatementAndTypeElement(tob);
											}
											else if(isClassBrace(m_token)) {
												psc.statementType = Statement.CLASS;
												psc.typeElement = TypeElement.CLASS;
												markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR_CLASS, m_token);
												markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR_CLASS, tob);
												m_token.typeElement = TypeElement.OPENBR_CLASS;
												tob.typeElement = TypeElement.CLOSEBR_CLASS;
												markNextStatementAndTypeElementAfterSemicolon(tob);
												markInheritances(psc, m_token);
											}
											else if(isOperation(m_token)) {
												correctPointersBack(m_token);
												psc.statementType = Statement.OPERATION;
												psc.typeElement = TypeElement.OPERATION;
												// For a short body with formatting allowed, the {
												// keeps its line-start mark only under
												// FORMAT_OR_REMOVE, the } never starts a line, and
												// the first token inside loses its UNKNOWN mark, so
												// int f() { return 1; } can stay on one line.
												if(Utils.isShortBody(m_token, tob) && Options.NewLinesInShortFunction != SHORT_FUNC_BODY.NOFORMAT) {
													markStatementByConditionEx(Options.NewLinesInShortFunction == SHORT_FUNC_BODY.FORMAT_OR_REMOVE, Statement.OPENBR_OPERATION, m_token);
													markStatementByConditionEx(false, Statement.CLOSEBR_OPERATION, tob);
													unmarkNextStatement(m_token, tob);
												}
												else {
													markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR_OPERATION, m_token);
													markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR_OPERATION, tob);
												}
												m_token.typeElement = TypeElement.OPENBR_OPERATION;
												tob.typeElement = TypeElement.CLOSEBR_OPERATION;
												markNextStatementAndTypeElement(tob);
												// Parameters and constructor initializer lists are
												// marked for optional line breaks.
												handleParameters(psc, m_token);
												markInitializers(psc, m_token);
											}
											else {
												// Any other block, such as if, else, try, catch or
												// plain braces, gets OPENBR/CLOSEBR.
												Token prev = getPrevMainToken(m_token);
												// All other blocks: if, while, try, catch etc
												markStatementByCondition(Options.NewLineBeforeOpeningBrace, Statement.OPENBR, m_token);
												markStatementByCondition(Options.NewLineBeforeClosingBrace, Statement.CLOSEBR, tob);

												// A brace after = opens an initializer list:
												// handleArrayInitialization marks its elements, and
												// m_token jumps to the closing brace so inner braces
												// are not treated as blocks.
												if(prev.textSource.Equals("=")) { // array 
													handleArrayInitialization(m_token, tob);
													m_token.typeElement = TypeElement.OPENBR;
													tob.typeElement = TypeElement.CLOSEBR;
													m_token = tob;
												}
												else {
													m_token.typeElement = TypeElement.OPENBR;
													tob.typeElement = TypeElement.CLOSEBR;
													// After the body of an if, else, catch or finally,
													// the next code token starts a statement unless it
													// continues the chain (else, catch, except or
													// finally), whose placement the keyword branches
													// above already set.
													if(psc.typeElement == TypeElement.IF || psc.typeElement == TypeElement.ELSEIF || psc.typeElement == TypeElement.ELSE || psc.typeElement == TypeElement.CATCH || psc.typeElement == TypeElement.FINALLY) {
														Token tnm = getNextNoBracketsMainToken(tob);
														if(tnm != null && tnm.keyWord != Token.ELSE && tnm.keyWord != Token.CATCH && tnm.keyWord != Token.EXCEPT && tnm.keyWord != Token.EXCEPT2 && tnm.keyWord != Token.FINALLY && tnm.keyWord != Token.FINALLY2) {
															markNextStatementAndTypeElement(tob);
														}
													}
												}
											}
										}//if(m_token.type == TokenType.OPENING_BRACE)
									}
								}
							}
						}//if(m_token.keyWord == Token.USING) ...
					}//no comments
				}//for
			} catch(Exception ) {
			}
			return true;
		} // parseStatementTypes()


		// Very Deep formatting. Handle 'for', 'while' conditions
		private void forceBracesAfterCondition(Token tok) {
			// Finds the closing bracket of the condition after for, while or if and lets
			// forceBraces look at the body after it. Nothing is done for nested keywords, when
			// ForceBraces is NOBRACES, when the first code token after the keyword is not an
			// opening bracket, or when an #include comes first; #if, #else, #elif and #endif end
			// the search without braces.
			if(tok.templateLevel != 0 || tok.bracketLevel != 0 || tok.sqbracketLevel != 0
				|| Options.ForceBraces == FORCE_BRACES.NOBRACES) {
				return;
			}
			bool firstOpeningBracket = true;
			for(Token token = tok; token != null; token = token.nextToken) {
				if(token.commentType == CommentType.PREPROC) {
					if(token.keyWord == Token.D_ELIF //elif
						|| token.keyWord == Token.D_ELSE //else
						|| token.keyWord == Token.D_ENDIF //endif
						|| token.keyWord == Token.D_IF //if
						|| token.keyWord == Token.D_IFDEF //ifdef
						|| token.keyWord == Token.D_IFNDEF //ifndef
						) {
						break;
					}
					else if(token.keyWord == Token.D_INCLUDE) {
						return;
					}
				}

				// Tokens inside the condition, comments, spaces and line breaks are skipped, so
				// the first closing bracket reached at depth zero closes the condition.
				if(token.templateLevel > 0 || token.bracketLevel > 0 || token.sqbracketLevel > 0
					|| token.commentType != CommentType.NONE
					|| token.type == TokenType.SPACE || token.type == TokenType.EOL || token.type == TokenType.EOF) {
					continue;
				}
				if(firstOpeningBracket && token != tok) {
					if(token.type != TokenType.OPENING_BRACKET)
						return;
				}
				if(token.type == TokenType.CLOSING_BRACKET) {
					forceBraces(token);
					return;
				}
				firstOpeningBracket = false;
			}
		}

		// Very Deep formatting. Insert braces
		private void forceBraces(Token tok) {
			// Scans the body after tok (the keyword or the condition's closing bracket) and, if it
			// is a single statement not already in braces, wraps it with forceBodyBraces. Nested
			// if and else are counted, so in if (a) if (b) x; else y; the else is taken as part of
			// the body. With ONLYBRACES a body on the same line as its condition is left alone,
			// since oneOperator turns true only after a line break.
			bool oneOperator = false;
			bool firstOpeningBracket = true;
			int nestedLevel = 0;
			bool prevWasBrace = false;
			if(tok.templateLevel != 0 || tok.bracketLevel != 0 || tok.sqbracketLevel != 0
				|| Options.ForceBraces == FORCE_BRACES.NOBRACES) {
				return;
			}
			for(Token token = tok; token != null; token = token.nextToken) {
				if(token.type == TokenType.EOL) {
					oneOperator = true;
				}
				if(token.commentType == CommentType.PREPROC) {
					if(token.keyWord == Token.D_ELIF //elif
						|| token.keyWord == Token.D_ELSE //else
						|| token.keyWord == Token.D_ENDIF //endif
						|| token.keyWord == Token.D_IF //if
						|| token.keyWord == Token.D_IFDEF //ifdef
						|| token.keyWord == Token.D_IFNDEF //ifndef
						) {
						break;
					}
					else if(token.keyWord == Token.D_INCLUDE) {
						return;
					}
				}
				if(token.templateLevel > 0 || token.bracketLevel > 0 || token.sqbracketLevel > 0
					|| token.commentType != CommentType.NONE
					|| token.type == TokenType.SPACE || token.type == TokenType.EOL
					|| token.type == TokenType.EOF) {
					continue;
				}
				// An opening bracket as the first code token after tok ends the scan without
				// braces.
				if(firstOpeningBracket && token.type == TokenType.OPENING_BRACKET) {
					return;
				}
				// Only tokens at or above tok's brace depth are examined, so the contents of an
				// existing braced body are passed over.
				if(token.bracesLevel <= tok.bracesLevel) {
					Token tnm = Utils.getNextNoSpaceNoComment(token);
					Token tnn = Utils.getNextNoSpaceNoComment(tnm);
					bool bIf = token.keyWord == Token.IF;
					bool bElse = token.keyWord == Token.ELSE;
					bool bElseIf = bElse && tnm != null && tnm.keyWord == Token.IF;
					bool tnmArg = tnm != null && tnm.type == TokenType.OPENING_BRACKET;
					bool tnnArg = tnn != null && tnn.type == TokenType.OPENING_BRACKET;
					// An if with a condition raises nestedLevel and jumps to its bracket; the
					// condition contents are then skipped by the depth test.
					if(bIf){
						if(!tnmArg){
							break;
						}
						token = tnm;
						prevWasBrace = false;
						nestedLevel++;
						continue;
					}
					else if(bElseIf){
						if(!tnnArg){
							break;
						}
						token = tnn;
						prevWasBrace = false;
						continue;
					}
					else if(bElse){
						token = tnm;
						prevWasBrace = false;
						nestedLevel--;
						if(nestedLevel>0){
							continue;
						}
					}

					// At the first ; or } at the body's depth the body is complete. If the body
					// already began with { and ends with }, nothing is inserted; otherwise braces
					// go around it, from after tok to after this token.
					if(token.type == TokenType.SEMICOLON || token.type == TokenType.CLOSING_BRACE) {
						if(Options.ForceBraces == FORCE_BRACES.ONLYBRACES && !oneOperator)
							return;

						bool isElse = tnm != null && tnm.keyWord == Token.ELSE; // else
						if(!isElse || nestedLevel <= 0) {
							Token tp1 = Utils.getNextNoSpaceNoComment(tok);
							if(tp1 == null || tp1.type == TokenType.OPENING_BRACE) {
								if(token == null || token.type == TokenType.CLOSING_BRACE) {
									return;
								}
							}
							forceBodyBraces(tok, token);
							return;
						}
					}
					else if(token.type == TokenType.OPENING_BRACE || token.type == TokenType.CLOSING_BRACE) {
						prevWasBrace = true;
					}
					else {
						firstOpeningBracket = false;
					}
				}
			}
		}

		// Very Deep formatting. Insert braces
		private void forceBodyBraces(Token tok1, Token tok2) {
			if(m_modification.start <= tok1.pos && tok2.pos + tok2.textSource.Length <= m_modification.end) {
				Token tokNext1 = tok1.nextToken;
				Token tokPrev2 = tok2.nextToken;
				if(tokNext1 == null || tokPrev2 == null)
					return;
				Token tob = new Token(TokenType.OPENING_BRACE, "{", tok1.pos, tok1);
				tob.nextToken = tokNext1;
				tob.bracesLevel = tok1.bracesLevel;
				tokNext1.prevToken = tob;

				Token tcb = new Token(TokenType.CLOSING_BRACE, "}", tok2.pos, tok2);
				tcb.nextToken = tokPrev2;
				tcb.bracesLevel = tok2.bracesLevel;
				tokPrev2.prevToken = tcb;

				for(Token token = tob.nextToken; token != null && token != tcb; token = token.nextToken) {
					token.bracesLevel++;
				}
			}
		}

		// Very Deep formatting. Array initialization
		private void handleArrayInitialization(Token tok1, Token tok2) {
			Token token = tok1;
			Token prev = token;
			int braceLevel = tok1.bracesLevel;
			while(token != null) {
				token = token.nextToken;
				if(token == null)
					break;
				if(prev == tok2)
					return;

				bool tokIsSignificant = Utils.isSignificant(token);

				//int a[] = {
				//    15
				//};
				if(Options.FormatArrayInitialization == LF_ARRAY_CASE.BRACE) {
					if(tokIsSignificant && Utils.isFirstTokenInLine(token)) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else token.statementType = Statement.NONE;
				}
				//int a[] = { 15 }
				else if(Options.FormatArrayInitialization == LF_ARRAY_CASE.EMPTY) {
					if(token.type == TokenType.OPENING_BRACE) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(token.type == TokenType.CLOSING_BRACE) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(tokIsSignificant && prev.type == TokenType.OPENING_BRACE) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(tokIsSignificant && prev.type == TokenType.COMMA) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else token.statementType = Statement.NONE;
				}
				//int a[] = {15}  OR NONE
				else if(Options.FormatArrayInitialization == LF_ARRAY_CASE.EXPRESSION) {
					if(token.type == TokenType.OPENING_BRACE && token.bracesLevel < braceLevel) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(token.type == TokenType.CLOSING_BRACE && token.bracesLevel < braceLevel) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(tokIsSignificant && prev.type == TokenType.OPENING_BRACE && token.bracesLevel < braceLevel) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else token.statementType = Statement.NONE;
				}
				//  int a[] = { 15,
				//              20
				//             };
				else if(Options.FormatArrayInitialization == LF_ARRAY_CASE.EMPTY_EOL) {
					if(token.type == TokenType.OPENING_BRACE && token.bracesLevel <= braceLevel + 1) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(token.type == TokenType.CLOSING_BRACE && token.bracesLevel <= braceLevel) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(tokIsSignificant && prev.type == TokenType.OPENING_BRACE && prev.bracesLevel <= braceLevel) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else if(tokIsSignificant && prev.type == TokenType.COMMA && prev.bracesLevel <= braceLevel + 1) {
						token.statementType = Statement.ARRAY_ELEMENT;
					}
					else token.statementType = Statement.NONE;
				}


				if(tokIsSignificant)
					prev = token;
			}
		}

		// Extra tab before a function after a template declaration
		private void handleTemplateKeyword(Token tok) {
			int templateLevel = tok.templateLevel + 1;
			Token token = tok.nextToken;
			Token close = null;
			while(token != null) {
				if(Utils.isSignificant(token)) {
					if(token == null || token.templateLevel < templateLevel)
						return;
					if(token.type == TokenType.TEMPLATE_GT && token.templateLevel == templateLevel) {
						close = token;
						break;
					}
				}
				token = token.nextToken;
			}
			if(close == null)
				return;

			Token tn = Utils.getNextNoSpaceNoComment(close);
			if(tn == null)
				return;
			tn.typeElement = TypeElement.UNKNOWN;
			tn.statementType = Statement.UNKNOWN;
		}




		// Class beginnings
		private void markInheritances(Token t1, Token t2) {
			bool isFirstInLine = false;
			if(Options.NewLineInClassInheritances == LF_CASE_EX_CPP.BEFOREITEMS) {
				isFirstInLine = true;
			}
			else if(Options.NewLineInClassInheritances == LF_CASE_EX_CPP.NONE) {
				return;
			}
			Token token = t1;
			bool beforeColon = false;
			bool isRegularMode = false;
			bool colonFlag = false;

			while(token != null && token != t2) {
				if(token.bracesLevel == t1.bracesLevel && token.bracketLevel == t1.bracketLevel && token.sqbracketLevel == t1.sqbracketLevel && token.templateLevel == 0) {
					if(token.type == TokenType.COLON && !beforeColon) { // class <name>(:
						beforeColon = true;
						isRegularMode = true;

						if(Options.NewLineInClassInheritances == LF_CASE_EX_CPP.NEWEXTRALINE) {
							token.statementType = Statement.INHERITANCE_CONTINUATION;
							token.typeElement = TypeElement.INHERITANCE_CONTINUATION;
						}
						colonFlag = true;
					}
					else if(token.type == TokenType.WORD && isRegularMode != false) { //<accessor> virtual <parent class name>(,)
						if(!isFirstInLine || Utils.isFirstTokenInLine(token)) {
							if(Options.NewLineInClassInheritances != LF_CASE_EX_CPP.NEWEXTRALINE || !colonFlag) {
								token.statementType = Statement.INHERITANCE_CONTINUATION;
								token.typeElement = TypeElement.INHERITANCE_CONTINUATION;
							}
							if(Options.NewLineInClassInheritances == LF_CASE_EX_CPP.NEWEXTRALINE) {
								token.alignType = AlignType.INHERITANCE;
							}
						}
						isRegularMode = false;
						colonFlag = false;
					}
					else if(token.commentType == CommentType.NONE && token.type == TokenType.COMMA) {
						if(beforeColon) {
							isRegularMode = true;
							colonFlag = false;
						}
					}
				}
				token = token.nextToken;
			}
		}

		// Constructor heads
		private void markInitializers(Token t1, Token t2) {
			bool isFirstInLine = false;
			if(Options.NewLineInConstructorInitializers == LF_CASE_EX_CPP.BEFOREITEMS) {
				isFirstInLine = true;
			}
			else if(Options.NewLineInConstructorInitializers == LF_CASE_EX_CPP.NONE) {
				return;
			}
			Token token = t1;
			bool beforeColon = false;
			bool isRegularMode = false;
			bool colonFlag = false;
			while(token != null && token != t2) {
				if(token.bracesLevel == t1.bracesLevel && token.bracketLevel == t1.bracketLevel && token.sqbracketLevel == t1.sqbracketLevel && token.templateLevel == 0) {
					if(token.type == TokenType.COLON && !beforeColon) {
						beforeColon = true;
						isRegularMode = true;

						if(Options.NewLineInConstructorInitializers == LF_CASE_EX_CPP.NEWEXTRALINE) {
							token.statementType = Statement.INITIALIZER_CONTINUATION;
							token.typeElement = TypeElement.INITIALIZER_CONTINUATION;
						}
						colonFlag = true;
					}
					else if(token.type == TokenType.WORD && isRegularMode != false) {
						if(!isFirstInLine || Utils.isFirstTokenInLine(token)) {
							if(Options.NewLineInConstructorInitializers != LF_CASE_EX_CPP.NEWEXTRALINE || !colonFlag) {
								token.statementType = Statement.INITIALIZER_CONTINUATION;
								token.typeElement = TypeElement.INITIALIZER_CONTINUATION;
							}
							if(Options.NewLineInConstructorInitializers == LF_CASE_EX_CPP.NEWEXTRALINE) {
								token.alignType = AlignType.INITIALIZER;
							}
							isRegularMode = false;
							colonFlag = false;
						}
					}
					else if(token.commentType == CommentType.NONE && token.type == TokenType.COMMA) {
						if(beforeColon) {
							isRegularMode = true;
							colonFlag = false;
						}
					}
				}
				token = token.nextToken;
			}
		}


		// Very Light level formatting
		private string veryLightFinalFormatter() {
			initModifications();
			StringBuilder sb = new StringBuilder();
			m_token = m_root;
			while(m_token != null && m_token.type != TokenType.EOF) {
				verifyModificationMargins();
				if(m_token.statementType != Statement.NONE) {
					i_statementPos = m_token.pos;
				}
				i_statementPos = m_token.pos;
				if(m_modification.start <= i_statementPos && i_statementPos < m_modification.end) {
					if(isWhiteSpacePlace(m_token)) {
						sb.Append(callCurrentIndentString(m_token, i_indentDiff));
						if(!isWhiteSpace(m_token)) {
							if(m_token.type == TokenType.COMMENT_LINE) {
								sb.Append(m_token.textSource.Trim());
							}
							else {
								sb.Append(m_token.textSource);
							}
						}
					}
					else if(m_token.type == TokenType.SPACE) {
						sb.Append(" ");
					}
					else {
						sb.Append(m_token.textSource);
					}
				}
				else {
					// Outside the protected limits
					sb.Append(m_token.textSource);
				}
				m_token = m_token.nextToken;
			} //while
			return sb.ToString();
		}

		// Light level formatting
		private void lightFormatter() {
			Token finishToken = null;

			m_cur.Clear();
			current2 = new Current2(this);
			current2.clear();

			initModifications();
			Token prevVisibilityLabel = null;
			m_token = m_root;
			for(; m_token != null && m_token.type != TokenType.EOF; m_token = m_token.nextToken) {
				if(m_token == null)
					break;
				finishToken = m_token;
				verifyModificationMargins();
				i_statementPos = m_token.pos;

				Token prev = m_token.prevToken;
				if(prev == null)
					prev = Token.EMPTY_TOKEN;

				Token prevTypeElem = getPrevMainTypeElement(m_token);
				Token prevTypeElemNolabel = getPrevMainTypeElementNoLabel(m_token);

				TypeElement prevType = prevTypeElem.typeElement;
				TypeElement prevTypeNoLabel = prevTypeElemNolabel.typeElement;

				// Namespace Level
				if(m_token.typeElement == TypeElement.CLOSEBR_NAMESPACE)
					current2.namespaceLevel--;
				if(prev.typeElement == TypeElement.OPENBR_NAMESPACE)
					current2.namespaceLevel++;
				m_token.namespaceLevel = current2.namespaceLevel;

				// stack POP
				if(prev.type == TokenType.CLOSING_BRACE) {
					savePopStack();
				}
				// stack PUSH
				if(m_token.type == TokenType.OPENING_BRACE) {
					savePushStack();
					if(m_token.typeElement == TypeElement.OPENBR_NAMESPACE)
						current2.parentType = TypeElement.NAMESPACE;
					else if(m_token.typeElement == TypeElement.OPENBR_CLASS)
						current2.parentType = TypeElement.CLASS;
					else if(m_token.typeElement == TypeElement.OPENBR_OPERATION)
						current2.parentType = TypeElement.OPERATION;
					else if(m_token.typeElement == TypeElement.OPENBR_FOR_LOOP)
						current2.parentType = TypeElement.FOR_LOOP;
					else if(m_token.typeElement == TypeElement.OPENBR_DO_LOOP)
						current2.parentType = TypeElement.DO_LOOP;
					else if(m_token.typeElement == TypeElement.OPENBR_WHILE_LOOP)
						current2.parentType = TypeElement.WHILE_LOOP;
					else if(m_token.typeElement == TypeElement.OPENBR_SWITCH)
						current2.parentType = TypeElement.SWITCH;
					else if(m_token.typeElement == TypeElement.OPENBR) {
						current2.parentType = TypeElement.OPENBR;
					}
				}

				// Duplicated labels
				if(m_token.type == TokenType.OPENING_BRACE || m_token.type == TokenType.CLOSING_BRACE) {
					prevVisibilityLabel = null;
				}

				handleDirectivesStack(m_token);

				if(m_modification.start <= i_statementPos && i_statementPos < m_modification.end) {
					if(m_token.type == TokenType.EOL)
						m_token.textSource = Options.EOL;
					if(prev.commentType == CommentType.NONE || m_token.commentType == CommentType.NONE) {
						if(m_token.statementType == Statement.NAMESPACE) {
							setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1);
						}
						else if(m_token.statementType == Statement.TEMPLATE) {
							setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1, prevType);
						}
						else if(m_token.statementType == Statement.CLASS) {
							if(prevType == TypeElement.TEMPLATE) {
								setEOLsBefore(m_token, 1, prevType);
							}
							else if(current2.parentType != TypeElement.OPENBR_CLASS && current2.parentType != TypeElement.CLASS) {
								setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1, prevType);
							}
							else if(Options.SeparateDifInnerClassAndOther) {
								setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1, prevType);
							}
							else if((prevTypeNoLabel == TypeElement.ATTRIBUTE && Options.SeparateDifAttributeAndOther)
								|| (prevTypeNoLabel == TypeElement.OPERATION_DECLARATION && Options.SeparateDifMethodsAndOther)
								|| (prevTypeNoLabel == TypeElement.OPERATION_DECLARATION && Options.SeparateDifMethodAndOther)
								) {
								setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
							}
							else {
								setEOLsBefore(m_token, 1, prevType);
							}
						}
						else if(m_token.statementType == Statement.OPERATION_DECLARATION) {
							if(prevType == TypeElement.TEMPLATE) {
								setEOLsBefore(m_token, 1, prevType);
							}
							else {
								if(prevTypeNoLabel == TypeElement.CLOSEBR_CLASS || prevTypeNoLabel == TypeElement.CLASS) {
									if(Options.SeparateDifInnerClassAndOther) {
										setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1, prevType);
									}
									else if(prevTypeNoLabel == TypeElement.ATTRIBUTE && Options.SeparateDifAttributeAndOther) {
										setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
									}
									else {
										setEOLsBefore(m_token, 1, prevType);
									}
								}
								else if(prevTypeNoLabel == TypeElement.ATTRIBUTE && Options.SeparateDifAttributeAndOther) {
									setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
								}
								else {
									setEOLsBefore(m_token, 1, prevType);
								}
							}
						}
						else if(m_token.statementType == Statement.ATTRIBUTE) {
							if(prevTypeNoLabel != TypeElement.ATTRIBUTE && Options.SeparateDifAttributeAndOther) {
								if(prevTypeNoLabel == TypeElement.OPENBR_CLASS || prevTypeNoLabel == TypeElement.OPENBR_NAMESPACE) {
									setEOLsBefore(m_token, 1, prevType);
								}
								else {
									setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
								}
							}
							else {
								if(prevTypeNoLabel == TypeElement.CLOSEBR_CLASS || prevTypeNoLabel == TypeElement.CLASS) {
									if(Options.SeparateDifInnerClassAndOther) {
										setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1, prevType);
									}
									else {
										setEOLsBefore(m_token, 1, prevType);
									}
								}
								else if((prevTypeNoLabel == TypeElement.OPERATION_DECLARATION || prevTypeNoLabel == TypeElement.CLOSEBR_OPERATION)
									&& (Options.SeparateDifMethodAndOther || Options.SeparateDifMethodsAndOther)) {
									setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
								}
								else {
									setEOLsBefore(m_token, 1, prevType);
								}

							}
						}
						else if(m_token.statementType == Statement.OPERATION) {
							if(prevType == TypeElement.TEMPLATE) {
								setEOLsBefore(m_token, 1, prevType);
							}
							else {
								setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1, prevType);
							}
						}
						else if(m_token.statementType == Statement.LABEL) {
							Token tn = getTokenAfterLabel(m_token);
							if(tn != null) {
								if(Options.removeDuplicateVisibilityLabels && prevVisibilityLabel != null) {
									if(prevVisibilityLabel != null
										&& prevVisibilityLabel.textSource.Equals(m_token.textSource)
										&& m_token.prevToken != null) {
										m_token.prevToken.nextToken = tn;
										tn.prevToken = m_token.prevToken;
										m_token.nextToken = tn;
									}
									else prevVisibilityLabel = m_token;
								}
								else prevVisibilityLabel = m_token;
							}
							if(Options.SeparatorBeforeVisibility && Utils.isVisibilityLabel(m_token) && isVisibilityNotEmpty(m_token)) {
								setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1);
							}
							else setEOLsBefore(m_token, 1);
						}
						else if(m_token.statementType == Statement.CASE) {
							setEOLsBefore(m_token, 1, prevType);
						}
						else if(m_token.statementType == Statement.LABELED_STATEMENT) {
							setEOLsBefore(m_token, 1, true, false);
						}
						else if(prev.commentType != CommentType.NONE) {
							if(Utils.isFirstTokenInLine(m_token)) {
								setEOLsBefore(m_token, 1, false, false);
							}
							else {
								setEOLsBefore(m_token, 0, false, false);
							}
						}
						else if(m_token.commentType != CommentType.NONE) {
							if(Utils.isFirstTokenInLine(m_token)) {
								setEOLsBefore(m_token, 1, false, false);
							}
							else {
								setEOLsBefore(m_token, 0, false, false);
							}
						}
						else if(m_token.statementType != Statement.NONE
							&& m_token.statementType != Statement.PARAM_CONTINUATION
							&& m_token.statementType != Statement.PARAM_CONTINUATION_DECLARATION
							&& m_token.statementType != Statement.PARAM_CONTINUATION_USAGE
							&& m_token.statementType != Statement.INHERITANCE_CONTINUATION
							&& m_token.statementType != Statement.INITIALIZER_CONTINUATION
							&& m_token.statementType != Statement.UNKNOWN_CONTINUATION
							) {
							if(m_token.type == TokenType.OPENING_BRACE) {
								setEOLsBefore(m_token, 1);
							}
							else {
								if(prevTypeNoLabel == TypeElement.CLOSEBR_CLASS || prevTypeNoLabel == TypeElement.CLASS) {
									if(Options.SeparateDifInnerClassAndOther) {
										setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorBetweenDefinitions + 1, prevType);
									}
									else if(prevTypeNoLabel == TypeElement.ATTRIBUTE && Options.SeparateDifAttributeAndOther) {
										setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
									}
									else if(prevTypeNoLabel == TypeElement.OPERATION && Options.SeparateDifMethodAndOther) {
										setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
									}
									else {
										setEOLsBefore(m_token, 1, prevType);
									}
								}
								else if(prevTypeNoLabel == TypeElement.ATTRIBUTE && Options.SeparateDifAttributeAndOther) {
									setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
								}
								else if(prevTypeNoLabel == TypeElement.OPERATION && Options.SeparateDifMethodAndOther) {
									setEOLsBefore(m_token, Options.NumOfEmptyLinesAsSeparatorInClassDefinition + 1, prevType);
								}
								else {
									setEOLsBefore(m_token, 1, prevType);
								}
							}

						}
						else if(m_token.statementType == Statement.PARAM_CONTINUATION // allow NEW LINE
							|| m_token.statementType == Statement.PARAM_CONTINUATION_DECLARATION
							|| m_token.statementType == Statement.PARAM_CONTINUATION_USAGE
							|| m_token.statementType == Statement.INHERITANCE_CONTINUATION
							|| m_token.statementType == Statement.INITIALIZER_CONTINUATION
							|| m_token.statementType == Statement.UNKNOWN_CONTINUATION
							) {
							setEOLsBefore(m_token, 1, prevType);
						}
						else if(m_token.type != TokenType.SPACE) {
							setEOLsBefore(m_token, 0, false, false);
						}
					}
				}
			}
			m_end = finishToken;
		}// lightFormatter()



		private int correctNumUserEOLs(int numOfEOLs) {
			if(numOfEOLs == 1)
				return 0;
			return numOfEOLs;
		}

		private void setEOLsBefore(Token tok, int setNumOfEOLs, TypeElement prevTypeElement) {
			setEOLsBefore(tok, setNumOfEOLs, true, true);
			if(prevTypeElement == TypeElement.LABEL) {
				setEOLsBefore(tok, 1, true, false);
			}
		}

		private void setEOLsBefore(Token tok, int setNumOfEOLs) {
			setEOLsBefore(tok, setNumOfEOLs, true, true);
		}

		private void setEOLsBefore(Token tok, int setNumOfEOLs, bool withLabel, bool extend) {
			if(tok.type == TokenType.EOL)
				return;

			int maxEmptyLinesInOriginal = Options.MaxNumOfEmptyLines + 1; // 2 - empty line, 1 - new line

			Token trueToken = null;

			Token prevToken = tok;
			Token curToken = tok;
			bool extendBlock = extend;

			if(tok.commentType != CommentType.NONE) {
				extendBlock = false;
			}
			// Concerning comments
			bool hasDocParent = false;

			int originalNumEOLsBefore = 0;
			while(prevToken != null) {
				if(prevToken.commentType == CommentType.DOC
					|| prevToken.commentType == CommentType.INLINE_DOC) {
					hasDocParent = true;
				}
				prevToken = prevToken.prevToken;
				if(prevToken == null)
					return;

				if(extendBlock == true && isCommentLineType(prevToken.commentType)) {
					if(Utils.isStartOfLineComment(prevToken)) {
						curToken = prevToken;
						trueToken = prevToken;
					}
				}
				else if(prevToken.type == TokenType.EOL && prevToken.commentType == CommentType.NONE) {
					if(curToken != null && extendBlock != false) {
						originalNumEOLsBefore = 1;
					}
					else {
						originalNumEOLsBefore++;
						extendBlock = false;
					}
					curToken = null;
				}
				else if(prevToken.type == TokenType.SPACE) {
					if(prevToken.keyWord == -1 && curToken != null && extendBlock != false) {
						curToken = null;
						originalNumEOLsBefore = 0;
					}
					else if(prevToken.keyWord == -1 && curToken == null) {
						extendBlock = false;
					}
				}
				else if(prevToken.type == TokenType.LABEL_COLON) {
				}
				else if(prevToken.typeElement == TypeElement.LABEL && extendBlock && withLabel) {
					curToken = prevToken;
					trueToken = prevToken;
					originalNumEOLsBefore = 2;
					break;
				}
				else break;
			}//while()

			if(trueToken == null) {
				trueToken = tok;
			}

			// 0. Correct the expected number
			int expectedNumOfEOLsBefore = setNumOfEOLs;
			if(hasDocParent) {

				if(expectedNumOfEOLsBefore < 1)
					expectedNumOfEOLsBefore = 1;
			}

			if(prevToken != null && prevToken.type == TokenType.OPENING_BRACE && expectedNumOfEOLsBefore > 1)
				expectedNumOfEOLsBefore = 1;

			if(prevToken != null)
				expectedNumOfEOLsBefore = Math.Max(expectedNumOfEOLsBefore, correctNumUserEOLs(Math.Min(originalNumEOLsBefore, maxEmptyLinesInOriginal)));
			else expectedNumOfEOLsBefore = 0;

			// 1. Make necessary changes
			int diffNumOfEolsBefore = expectedNumOfEOLsBefore - originalNumEOLsBefore;
			Token tokenBefore = trueToken.prevToken;
			if(diffNumOfEolsBefore > 0 && tokenBefore != null) {
				for(; diffNumOfEolsBefore > 0; diffNumOfEolsBefore--) {
					Token t = new Token(TokenType.EOL, Options.EOL, tok.pos, tokenBefore);
					insertToken(t, tokenBefore, trueToken);
					tokenBefore = t;
				}
			}
			else if(diffNumOfEolsBefore < 0) { // < 0 Remove necessary new lines
				if(tok.pos >= m_modification.end)
					return;
				while(diffNumOfEolsBefore < 0 && tokenBefore != null) {
					Token tokenBeforeEx = tokenBefore.prevToken;
					if(tokenBefore.pos < m_modification.start)
						return;

					if(tokenBefore.type == TokenType.SPACE) {
						removeToken(tokenBefore);
						tokenBefore = tokenBeforeEx;
					}
					else if(tokenBefore.type == TokenType.EOL
						&& tokenBefore.commentType != CommentType.C
						&& tokenBefore.commentType != CommentType.DOC

						&& tokenBeforeEx.commentType != CommentType.INLINE
						&& tokenBeforeEx.commentType != CommentType.INLINE_DOC
						&& tokenBeforeEx.commentType != CommentType.PREPROC
						) {
						removeToken(tokenBefore);
						tokenBefore = tokenBeforeEx;
						diffNumOfEolsBefore++;
					}
					else {
						break;
					}
				}
			}
		}

		private void removeToken(Token tok) {
			tok.textSource = "";
			tok.type = TokenType.SPACE;
			tok.keyWord = -1;
		}

		private Token insertToken(Token tok, Token prevToken, Token nextToken) {
			if(prevToken != null) {
				prevToken.nextToken = tok;
			}
			tok.prevToken = prevToken;

			if(nextToken != null) {
				nextToken.prevToken = tok;
			}
			tok.nextToken = nextToken;
			return tok;
		}


		// Comments
		private bool isCommentLine(TokenType tt) {
			return tt == TokenType.COMMENT_LINE || tt == TokenType.COMMENT_FINISH;
		}

		private bool isCommentStart(TokenType tt) {
			return tt == TokenType.COMMENT_START || tt == TokenType.DOC_COMMENT_START || tt == TokenType.INLINE_COMMENT_START || tt == TokenType.INLINE_DOCCOMMENT_START;
		}

		private bool isCommentLineType(CommentType tct) {
			return tct == CommentType.INLINE || tct == CommentType.INLINE_DOC || tct == CommentType.C || tct == CommentType.DOC;
		}

		// Deep formatting level is used here
		private void deepIndentsAndSpacesFormatter() {
			initModifications();
			int posInTheLine = 0;
			Token finishToken = null;

			try {
				m_token = m_root;
				while(m_token != null && m_token.type != TokenType.EOF) {
					finishToken = m_token;
					verifyModificationMargins();

					int pos = m_token.pos;
					int pos2 = (m_token.nextToken != null) ? m_token.nextToken.pos : m_token.pos + m_token.textSource.Length + 1;
					if(m_modification.start <= pos && pos2 <= m_modification.end) {
						if(m_token.type == TokenType.EOL)
							m_token.textSource = Options.EOL;
						Token tokenNext = Utils.getNextTokenNoSpace(m_token);

						handleUserLineBreaks(ref m_token, tokenNext, ref posInTheLine);
						handleLinesAndTokensInTheLine(m_token, tokenNext, ref posInTheLine);

						if(tokenNext == null || tokenNext.type == TokenType.EOL || tokenNext.type == TokenType.EOF) {
							m_token.nextToken = tokenNext;
							if(tokenNext != null)
								tokenNext.prevToken = m_token;
						}

						if(tokenNext != null && Utils.isWhiteSpacePlace(m_token)) {
							bool usePseudoSpace = false;
							if(Utils.isWhiteSpace(m_token)) {//SPACE
								int indentWidth = callCurrentIndentInt(tokenNext, i_indentDiff);
								string newIndent = Utils.getCurrentIndent(indentWidth);

								// PREPROC
								if(tokenNext.commentType != CommentType.NONE) {
									if(tokenNext.commentType == CommentType.PREPROC) {
										if(!Options.IndentCompilerDirectives) {
											if(m_token.prevToken != null) {
												m_token.prevToken.nextToken = tokenNext;
											}
											tokenNext.prevToken = m_token.prevToken;
											usePseudoSpace = true;
										}
									}//not PREPROC
									else if(Options.IndentComments == INDENT_COMMENTS.NOINDENT) {
										usePseudoSpace = true;
									}
								}
								if(usePseudoSpace == false) {
									m_token.textSource = newIndent;
									m_token.nextToken = tokenNext;
									if(tokenNext != null) {
										tokenNext.textSource = tokenNext.textSource.TrimStart();
									}
								}
							} //SPACE
							else {
								// PREPROC
								if(m_token.commentType != CommentType.NONE) {
									if(m_token.commentType == CommentType.PREPROC) {
										if(Options.IndentCompilerDirectives) {
											m_token.textSource = m_token.textSource.TrimStart();
										}
										else {
											usePseudoSpace = true;
										}
									}
									else if(Options.IndentComments != INDENT_COMMENTS.NOINDENT) {
										m_token.textSource = m_token.textSource.TrimStart();
									}
									else {
										usePseudoSpace = true;
									}
								}

								int indentWidth = callCurrentIndentInt(m_token, i_indentDiff);
								string newIndent = Utils.getCurrentIndent(indentWidth);
								Token spaceToken = new Token(TokenType.SPACE, newIndent, m_token.pos, m_token.prevToken);
								spaceToken.commentType = m_token.commentType;
								spaceToken.nextToken = m_token;

								if(usePseudoSpace == false) {
									insertToken(spaceToken, m_token.prevToken, m_token);
									if(m_token != null) {
										m_token.textSource = m_token.textSource.TrimStart();
									}
									posInTheLine = recall_posInTheLine(spaceToken.textSource, posInTheLine);
									if(spaceToken.prevToken == null) m_root = spaceToken;
								}
							}
							posInTheLine = recall_posInTheLine(m_token.textSource, posInTheLine);
						} //Whitespaces
						else posInTheLine = recall_posInTheLine(m_token.textSource, posInTheLine);
					}//modifications
					else posInTheLine = recall_posInTheLine(m_token.textSource, posInTheLine);
					m_token = m_token.nextToken;
				}//while
			} catch(Exception ) {
			}
			m_end = finishToken;
		}



		private void handleUserLineBreaks(ref Token tokenFirst, Token tokenNext, ref int posInTheLine) {
			if(!Options.KeepUserLinebreaks)
				return;
			for(Token t = tokenFirst; t != tokenNext; t = t.nextToken) {
				if(t == null)
					return;
				if(t.type == TokenType.SPACE && t.keyWord == -1 && !Utils.isFirstTokenInLine(t)) {
					t.textSource = Options.EOL;
					t.type = TokenType.EOL;
					t.keyWord = Token.NONE;
					tokenFirst = t;
					posInTheLine = 0;
				}
			}
		}




		private void handleLinesAndTokensInTheLine(Token tokenFirst, Token tokenNext, ref int posInTheLine) {
			int pos1 = posInTheLine;
			if(tokenFirst == null || tokenNext == null)
				return;
			if(tokenFirst.type == TokenType.EOL
				|| tokenNext.type == TokenType.EOF)
				return;

			if(tokenFirst.type == TokenType.SPACE && tokenFirst.keyWord != -1)
				return;

			bool bInnerSpaceForC = (tokenFirst.commentType == CommentType.C || tokenFirst.commentType == CommentType.DOC)
			&& (tokenNext.commentType == CommentType.C || tokenNext.commentType == CommentType.DOC);

			bool bInnerSpaceForInline = (tokenFirst.commentType == CommentType.INLINE || tokenFirst.commentType == CommentType.INLINE_DOC)
				&& (tokenNext.commentType == CommentType.INLINE || tokenNext.commentType == CommentType.INLINE_DOC);

			// a. Start of comments like '/*' or '//'
			bool isInnerSpace = (tokenFirst.type == TokenType.INLINE_COMMENT_START
				|| tokenFirst.type == TokenType.COMMENT_START
				|| tokenFirst.type == TokenType.DOC_COMMENT_START)
				&& !(tokenNext.type == TokenType.EOL);

			// b. End of comments like '*/' or '\n'
			bool isOuterSpace = tokenNext.type == TokenType.COMMENT_FINISH
				|| ((tokenFirst.commentType == CommentType.INLINE || tokenFirst.commentType == CommentType.INLINE_DOC) && tokenNext.type == TokenType.EOL);

			bool delInnerSpace = isInnerSpace;
			if(bInnerSpaceForC && Options.CppStyleCommentSpaces == INNER_OUTER_SPACE.AS_IS) {
				delInnerSpace = false;
			}
			if(bInnerSpaceForInline && Options.CommentStartInlineSpaces == USE_SPACE_EX.AsIs) {
				delInnerSpace = false;
			}

			bool delOuterSpace = isOuterSpace;
			if(bInnerSpaceForC && Options.CppStyleCommentSpaces == INNER_OUTER_SPACE.AS_IS) {
				delOuterSpace = false;
			}
			// *** Delete

			if(delInnerSpace) {
				tokenNext.textSource = tokenNext.textSource.TrimStart();
			}
			if(delOuterSpace) {
				tokenFirst.textSource = tokenFirst.textSource.TrimEnd();
			}
			recall_posInTheLine(tokenFirst.textSource, pos1);

			// *** Add
			bool addSpace = isSpaceNecessary(tokenFirst, tokenNext);

			bool hasSingleSpace = hasSingleSpaceBetweenTokens(tokenFirst, tokenNext);

			bool isRegularMode = tokenFirst.commentType == CommentType.NONE || tokenNext.commentType == CommentType.NONE;
			if(addSpace) {
				if(delInnerSpace) {
					tokenNext.textSource = " " + tokenNext.textSource;
				}
				else if(delOuterSpace) {
					tokenFirst.textSource = tokenFirst.textSource + " ";
				}
				else if(isRegularMode && !hasSingleSpace) {
					insertSingleSpace(tokenFirst, tokenNext);
				}
			}
			else if(isRegularMode) {
				removePossibleSpaces(tokenFirst, tokenNext);
			}
			insertContinuationLineComplex(tokenFirst, tokenNext, ref posInTheLine);
		}


		// Failsafe support routine for embedded comments
		private void insertContinuationLineEasy(Token tokenFirst, Token tokenNext, ref int posInTheLine) {
			if(tokenFirst.commentType != CommentType.NONE
				&& tokenFirst.type != TokenType.PREPROC_START && tokenFirst.type != TokenType.COMMENT_START
				&& tokenFirst.type != TokenType.DOC_COMMENT_START && tokenFirst.type != TokenType.INLINE_COMMENT_START
				&& tokenFirst.type != TokenType.INLINE_DOCCOMMENT_START) {
				return;
			}
			int posInTheLine2 = recall_posInTheLine(tokenFirst.textSource, posInTheLine);
			if(posInTheLine2 < Options.RightMargin)
				return;
			addNewLineBeforeTokenNoSpace(tokenFirst);
			posInTheLine = 0;
		}

		// Complex check for the most appropriate line break point
		private void insertContinuationLineComplex(Token tokenFirst, Token tokenNext, ref int posInTheLine) {
			if(tokenFirst == null || tokenNext == null)
				return;

			int pos1 = posInTheLine;
			int posInTheLineBefore = recall_posInTheLine(tokenFirst.textSource, pos1);
			int pos2 = posInTheLineBefore;
			if(tokenFirst.nextToken != null && tokenFirst.nextToken != tokenNext) {
				pos2 = recall_posInTheLine(tokenFirst.nextToken.textSource, pos2);
			}
			int pos3 = recall_posInTheLine(tokenNext.textSource, pos2);

			Token t1 = tokenFirst;

			int pos4 = posInTheLineBefore;
			if(pos4 <= Options.RightMargin)
				return;

			Token bp1 = tokenNext; // t2
			Token bp2 = bp1;
			int posBefore = pos4;

			int maxPriority = -1234567890;
			bool firstMove = true;

			Token bt1 = t1;
			Token bt2 = bp1;

			int maxPosInTheLine = getMaxPosInTheLine(tokenFirst, posInTheLineBefore);
			int minPosInTheLine = getMinPosInTheLine(tokenFirst, posInTheLine);

			while(t1 != null) {
				posBefore = pos4;
				if(firstMove) {
					firstMove = false;
				}
				else
					t1 = t1.prevToken;
				if(t1 == null)
					break;
				if(t1.type == TokenType.EOL)
					break;
				pos4 -= t1.textSource.Length;
				if(t1.type == TokenType.SPACE) {
					continue;
				}
				bp2 = bp1;
				bp1 = t1;
				if(bp2 == null) {
					continue;
				}
				if(bp2.commentType == CommentType.NONE
					|| bp2.type == TokenType.COMMENT_START || bp2.type == TokenType.DOC_COMMENT_START
					|| bp2.type == TokenType.INLINE_COMMENT_START || bp2.type == TokenType.INLINE_DOCCOMMENT_START) {
					if(bp2.type != TokenType.SEMICOLON) { // no new lines after semicolon. for(_i=0; _i<3; _i++){ 
						if(posBefore < minPosInTheLine + Options.MinPartForLineBreak || Utils.isFirstTokenInLine(bp1)) {
							break;
						}
						// connected scoping and function name
						if(bp1.nextToken != bp2 || (!(bp1.type == TokenType.SCOPE_ACCESS && bp2.type == TokenType.WORD) && !(bp1.type == TokenType.WORD && bp2.type == TokenType.SCOPE_ACCESS))) {
							if(bp2.typeElement != TypeElement.NONE) {
								bt1 = bp1;
								bt2 = bp2;
								if(posBefore <= Options.RightMargin) {
									maxPriority = 123456789;
									break;
								}
								else {
									maxPriority = -123456789;
								}
							}
							int curPriority = callBreakPriorityBetween(bp1, bp2);
							int mult = posBefore > 0 ? posBefore : 1;

							if(posBefore <= Options.RightMargin && maxPosInTheLine - posBefore > Options.MinPartToWrap) {
								curPriority = curPriority * mult;
								if(curPriority > maxPriority) {
									maxPriority = curPriority;
									bt1 = bp1;
									bt2 = bp2;
								}
							}
							else if(posBefore <= Options.RightMargin) {
								curPriority = curPriority * mult / 32; // Small 2^5=32 number of chars
								if(curPriority > maxPriority) {
									maxPriority = curPriority;
									bt1 = bp1;
									bt2 = bp2;
								}
							}
							else if(posBefore > Options.RightMargin) {
								curPriority = -curPriority * Options.RightMargin / mult * Options.RightMargin;
								if(curPriority < maxPriority || maxPriority == -1234567890) {
									maxPriority = curPriority;
									bt1 = bp1;
									bt2 = bp2;
								}
							}
						}
					}
				}
			}
			if(maxPriority == -1234567890 || bt2 == null || bt2.type == TokenType.EOL) {
				return;
			}

			// Put new lines here
			if(bt1.commentType == CommentType.NONE || bt1.type == TokenType.COMMENT_FINISH) {
				addNewLineBetweenTokens(bt1, bt2);
				posInTheLine = 0;
				addIndentAfterToken(bt1.nextToken);
				if(bt1.nextToken.pos <= tokenFirst.pos) {
					recallPositions(bt1.nextToken, tokenFirst, ref posInTheLine);
				}
			}
		}

		// Returns not a real but approximate length
		private int getMaxPosInTheLine(Token tok, int posAfter) {
			int pos = posAfter;
			Token token = tok;
			while(true) {
				token = token.nextToken;
				if(token == null)
					break;

				int len = token.textSource.Length;
				if((token.type == TokenType.EOL && len > 0) || (token.statementType != Statement.NONE && token.statementType != Statement.C_COMMENT && token.statementType != Statement.DOC_COMMENT)) {//EOL or Content & not in the comment
					break;
				}
				else if(token.type == TokenType.SPACE || token.type == TokenType.EOL) {
					pos++;
				}
				else {
					pos += len;
				}
			}
			return pos;
		}

		// Returns not a real but approximate length
		private int getMinPosInTheLine(Token tok, int pos) {
			int posMarked = pos;
			int posCur = pos;
			Token token = tok;
			while(true) {
				token = token.prevToken;
				if(token == null)
					break;

				int len = token.textSource.Length;
				if((token.type == TokenType.EOL && len > 0)) {
					break;
				}
				else {
					posCur -= len;
				}

				if(token.type != TokenType.SPACE) {
					posMarked = posCur;
				}
			}
			return posMarked;
		}


		private int callBreakPriorityBetween(Token tokPrev, Token tokNext) {
			int bracketsFactor = tokNext.bracketLevel + tokNext.sqbracketLevel + tokNext.templateLevel + 1;
			if(tokNext.type == TokenType.CLOSING_BRACKET || tokNext.type == TokenType.CLOSING_SQBRACKET) {
				bracketsFactor++;
			}
			if(bracketsFactor <= 0)
				bracketsFactor = 1;
			int priority = 100 / bracketsFactor;
			int mult = 1;
			for(int i = 0; i < Options.lineBreakPriority.Length; i++) {
				Options.BreakPriority bp = Options.lineBreakPriority[i];
				int pr = bp.prior;
				TokenType type = bp.type;
				string[] subtypes = bp.subtypes;
				if(mult < pr) {
					if(tokNext.type != TokenType.COMMA && tokNext.type != TokenType.SEMICOLON) {// Semicolon is an exclusion
						if(bp.before) {
							if(tokNext.type == type && validSubtype(tokNext.textSource, subtypes)) {
								mult = pr;
							}
						}
						else {
							if(tokPrev.type == type && validSubtype(tokPrev.textSource, subtypes)) {
								mult = pr;
							}
						}
					}
				}
			}
			return priority * mult;
		}

		private bool validSubtype(string source, string[] subtypes) {
			if(subtypes == null)
				return true;
			for(int i = 0; i < subtypes.Length; i++) {
				if(source.Equals(subtypes[i])) {
					return true;
				}
			}
			return false;
		}


		private void addNewLineBetweenTokens(Token tok, Token tokNext) {
			Token newToken = (Token)tok.Clone();
			newToken.type = TokenType.EOL;
			newToken.textSource = Options.EOL;
			newToken.statementType = Statement.NONE;
			newToken.prevToken = tok;
			newToken.nextToken = tokNext;
			tokNext.prevToken = newToken;
			tok.nextToken = newToken;
		}

		private bool callSpaceBeforeFromOption(USE_SPACE_EX option, Token prev, Token next, bool hasSpace) {
			switch(option) {
				case USE_SPACE_EX.None:
				case USE_SPACE_EX.AfterOnly:
					return false;
				case USE_SPACE_EX.BeforeOnly:
				case USE_SPACE_EX.BeforeAndAfter:
					return true;
			}
			return hasSpace;
		}
		private bool isSpaceNecessary(Token tokenFirst, Token tokenNext) {
			if((tokenFirst.textSource.EndsWith(".") && tokenNext.textSource.StartsWith("."))
				|| (tokenFirst.textSource.EndsWith("+") && tokenNext.textSource.StartsWith("+"))
				|| (tokenFirst.textSource.EndsWith("-") && tokenNext.textSource.StartsWith("-"))
				|| (tokenFirst.textSource.EndsWith("-") && tokenNext.textSource.StartsWith(">"))
				|| (tokenFirst.textSource.EndsWith(">") && tokenNext.textSource.StartsWith("*"))
				|| (tokenFirst.textSource.EndsWith(".") && tokenNext.textSource.StartsWith("*"))
				|| (tokenFirst.textSource.EndsWith(":") && tokenNext.textSource.StartsWith(":"))
				|| (tokenFirst.textSource.EndsWith(">") && tokenNext.textSource.StartsWith(">"))
				|| (tokenFirst.textSource.EndsWith(">") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("<") && tokenNext.textSource.StartsWith("<"))
				|| (tokenFirst.textSource.EndsWith("<") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("=") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("!") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("&") && tokenNext.textSource.StartsWith("&"))
				|| (tokenFirst.textSource.EndsWith("|") && tokenNext.textSource.StartsWith("|"))
				|| (tokenFirst.textSource.EndsWith("*") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("/") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("%") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("+") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("-") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("&") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("^") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("|") && tokenNext.textSource.StartsWith("="))
				|| (tokenFirst.textSource.EndsWith("/") && tokenNext.textSource.StartsWith("*"))
				|| (tokenFirst.textSource.EndsWith("<") && tokenNext.textSource.StartsWith("%"))
				|| (tokenFirst.textSource.EndsWith("<") && tokenNext.textSource.StartsWith(":"))
				|| (tokenFirst.textSource.EndsWith("%") && tokenNext.textSource.StartsWith(">"))
				|| (tokenFirst.textSource.EndsWith(":") && tokenNext.textSource.StartsWith(">"))
				|| (tokenFirst.textSource.EndsWith("%") && tokenNext.textSource.StartsWith(":"))
				|| (tokenFirst.textSource.EndsWith("*") && tokenNext.textSource.StartsWith("/"))
				|| (tokenFirst.textSource.EndsWith("/") && tokenNext.textSource.StartsWith("/"))
				|| (tokenFirst.type == TokenType.WORD && tokenNext.type == TokenType.WORD)
				|| (tokenFirst.type == TokenType.WORD && tokenNext.type == TokenType.OPENING_BRACE))
				return true;

			if(
				(tokenFirst.type == TokenType.SCOPE_ACCESS && (tokenNext.type == TokenType.WORD || tokenNext.textSource.Equals("~")) && tokenNext.keyWord == Token.NONE)
			 || (tokenFirst.keyWord == Token.NONE && (tokenFirst.type == TokenType.WORD || tokenFirst.textSource.Equals("~")) && tokenNext.type == TokenType.SCOPE_ACCESS)) {
				return false;
			}

			if(tokenFirst.textSource.Equals("*") || tokenFirst.textSource.Equals("&")) {
				if(tokenNext.type == TokenType.CLOSING_BRACKET) {
					return Options.BracketSpaces;
				}
			}

			if(tokenFirst.type == TokenType.OPENING_BRACKET || tokenNext.type == TokenType.CLOSING_BRACKET) {
				if(tokenNext.commentType == CommentType.NONE)
					return Options.BracketSpaces;
			}
			if(tokenFirst.type == TokenType.OPENING_SQBRACKET || tokenNext.type == TokenType.CLOSING_SQBRACKET) {
				if(tokenNext.commentType == CommentType.NONE)
					return Options.SquareBracketSpaces;
			}

			if(tokenFirst.textSource.Equals("*") || tokenFirst.textSource.Equals("&")) {
				if(tokenNext.type == TokenType.TEMPLATE_GT) {
					if(Options.TemplateBracketSpaces == INNER_OUTER_SPACE.NONE || Options.TemplateBracketSpaces == INNER_OUTER_SPACE.RIGHT)
						return false;
					else if(Options.TemplateBracketSpaces == INNER_OUTER_SPACE.LEFT || Options.TemplateBracketSpaces == INNER_OUTER_SPACE.BOTH)
						return true;
					else return Utils.hasSpaceBetween(tokenFirst, tokenNext);
				}
			}

			if(tokenFirst.keyWord == Token.IF // if
				|| tokenFirst.keyWord == Token.FOR // for
				|| tokenFirst.keyWord == Token.WHILE // while
				|| tokenFirst.keyWord == Token.SWITCH // switch
				|| tokenFirst.keyWord == Token.CATCH // catch
			   ) {
				if(Options.SpaceAfterControlKeyword == SPACE_AFTER.NEVER || Options.SpaceAfterControlKeyword == SPACE_AFTER.NOFORSCOPE_RES && tokenFirst.nextToken == tokenNext) {
					return false;
				}
				else return true;
			}

			if(tokenFirst.commentType == CommentType.INLINE || tokenFirst.commentType == CommentType.INLINE_DOC) {
				if(tokenNext.type == TokenType.EOL) {
					return false;
				}
			}

			USE_SPACE_EX spaceTokenFirst = getSpaceType(tokenFirst);
			USE_SPACE_EX spaceTokenNext = getSpaceType(tokenNext);

			if(tokenFirst.type == TokenType.CLOSING_BRACE && tokenNext.type == TokenType.WORD) {
				spaceTokenNext = USE_SPACE_EX.BeforeOnly; // Disable spaces for }xxx;
			}
			if(tokenFirst.type == TokenType.WORD && tokenNext.type == TokenType.PRE_OPERATOR) {
				spaceTokenNext = USE_SPACE_EX.BeforeOnly;
			}

			bool hasSpaceBetween = Utils.hasSpaceBetween(tokenFirst, tokenNext);

			if(tokenFirst.type == TokenType.SEMICOLON && tokenNext.type == TokenType.CLOSING_BRACE) {
				return callSpaceBeforeFromOption(Options.RightBraceSpaces, tokenFirst, tokenNext, hasSpaceBetween);
			}
			if(tokenFirst.type == TokenType.CLOSING_BRACKET && tokenNext.type == TokenType.WORD) {
				if(hasSpaceBetween) {
					return true;
				}
			}

			//Function call formatting
			if(tokenFirst.keyWord == Token.RETURN && tokenNext.type == TokenType.OPENING_BRACKET) {
				return true;
			}

			bool spaceBeforeFromFirst = hasSpaceBetween;
			if(spaceTokenFirst == USE_SPACE_EX.AfterOnly
				|| spaceTokenFirst == USE_SPACE_EX.BeforeAndAfter) {
				spaceBeforeFromFirst = true;
			}
			else if(spaceTokenFirst == USE_SPACE_EX.None
				|| spaceTokenFirst == USE_SPACE_EX.BeforeOnly) {
				spaceBeforeFromFirst = false;
			}

			bool spaceBeforeFromNext = hasSpaceBetween;
			if(spaceTokenNext == USE_SPACE_EX.BeforeOnly
				|| spaceTokenNext == USE_SPACE_EX.BeforeAndAfter) {
				spaceBeforeFromNext = true;
			}
			else if(spaceTokenNext == USE_SPACE_EX.None
				|| spaceTokenNext == USE_SPACE_EX.AfterOnly) {
				spaceBeforeFromNext = false;
			}

			if(tokenNext.type == TokenType.OPENING_BRACKET && tokenFirst.type == TokenType.WORD && isFunction(tokenFirst)) {
				if(Options.SpaceAfterFunction == SPACE_AFTER.ALWAYS) {
					return true;
				}
				else if(Options.SpaceAfterFunction == SPACE_AFTER.NEVER) {
					return false;
				}
				else return hasSpaceBetween;
			}


			if(spaceTokenFirst == USE_SPACE_EX.UNKNOWN && spaceTokenNext == USE_SPACE_EX.UNKNOWN) {
				return true; // Insert a single space
			}
			else if(spaceTokenFirst == USE_SPACE_EX.UNKNOWN) {
				return spaceBeforeFromNext;
			}
			else if(spaceTokenNext == USE_SPACE_EX.UNKNOWN) {
				return spaceBeforeFromFirst;
			}
			if(spaceBeforeFromFirst == spaceBeforeFromNext) {
				return spaceBeforeFromFirst;
			}

			if(Options.ResolveSpaceConflictAs == SPACE_CONFLICT.NOSPACE) {
				return false;
			}
			else if(Options.ResolveSpaceConflictAs == SPACE_CONFLICT.SPACE) {
				return true;
			}
			return hasSpaceBetween;
		}

		private bool isFunction(Token name) {
			// name - WORD

			// function can't be enclosed in brackets
			if(name.bracketLevel != 0 || name.sqbracketLevel != 0 || name.templateLevel != 0)
				return false;
			// function can't be a keyword
			if(name.keyWord != Token.NONE)
				return false;
			Token prev = name;
			while(true) {
				prev = prev.prevToken;
				if(prev == null)
					return true;
				if(Utils.isSignificant(prev)) {
					if(prev.templateLevel == 0 && prev.bracketLevel == 0 && prev.sqbracketLevel == 0) {
						if(prev.type != TokenType.OPENING_BRACKET
							&& prev.type != TokenType.CLOSING_BRACKET
							&& prev.type != TokenType.OPENING_SQBRACKET
							&& prev.type != TokenType.CLOSING_SQBRACKET
							) {
							if(prev.type == TokenType.CASE_COLON
								|| prev.type == TokenType.COLON
								|| prev.type == TokenType.LABEL_COLON
								|| prev.type == TokenType.OPENING_BRACE
								|| prev.type == TokenType.OPERATOR
								|| prev.type == TokenType.POINTER
								|| prev.type == TokenType.POINTER1
								|| prev.type == TokenType.POINTER2
								|| prev.type == TokenType.POST_OPERATOR
								|| prev.type == TokenType.PRE_OPERATOR
								|| prev.type == TokenType.SCOPE_ACCESS
								|| prev.type == TokenType.SEMICOLON
								|| prev.type == TokenType.UNARYPP_OPERATOR
							   || prev.type == TokenType.CLOSING_BRACE)
							{
								return true;
							}
							if(prev.type != TokenType.WORD)
								break;
						}
					}
				}
			}
			return false;
		}

		private USE_SPACE_EX getSpaceType(Token tok) {
			switch(tok.type) {
				case TokenType.POINTER: // a->b;
					return USE_SPACE_EX.None;
				case TokenType.PRE_OPERATOR:
				case TokenType.UNARYPP_OPERATOR:
				case TokenType.POINTER1:
					return Options.UnaryPrefixOperatorsSpaces;
				case TokenType.POINTER2: {
						int type = (int)Options.PointerInDeclarationSpaces;
						Token tn = Utils.getNextTokenNoSpace(tok);
						if(tn.type == TokenType.POINTER2) {
							type &= ~0x2; // without ->
						}
						Token tp = Utils.getPrevTokenNoSpace(tok);
						if(tp.type == TokenType.POINTER2) {
							type &= ~0x1; // without <-
						}
						return (USE_SPACE_EX)type;
					}
				case TokenType.POST_OPERATOR:
					return Options.UnaryPostfixOperatorsSpaces;
				case TokenType.OPERATOR: // a = b ++
					switch(tok.textSource) {
						case "=":
						case "==":
							return Options.AssignOrEqualSpaces;
						case "++":
						case "--":
						case "~":
						case "!":
							return Options.UnaryPrefixOperatorsSpaces;
						case "+":
						case "-":
						case "*":
						case "/":
						case "%":
						case "<":
						case ">":
						case "&":
						case "^":
						case "|":
						case "?":
						case ":":
						case ">>>=":
						case ">>>":
						case "<<=":
						case ">>=":
						case "<<":
						case ">>":
						case "<=":
						case ">=":
						case "!=":
						case "&&":
						case "||":
						case "*=":
						case "/=":
						case "%=":
						case "+=":
						case "-=":
						case "&=":
						case "^=":
						case "|=":
							return Options.BinaryMathOperatorsSpaces;
						default:
							return USE_SPACE_EX.UNKNOWN;
					}
				case TokenType.TEMPLATE_LT:
					return convertUseSpaceForInout(Options.TemplateBracketSpaces, true);
				case TokenType.TEMPLATE_GT:
					return convertUseSpaceForInout(Options.TemplateBracketSpaces, false);

				case TokenType.COLON:
					return Options.ColonSpaces;
				case TokenType.LABEL_COLON:
				case TokenType.CASE_COLON:
					return Options.LabelColonSpaces;

				case TokenType.COMMA: // a(b, c, d);
					return Options.CommaSpaces;
				case TokenType.SEMICOLON:
					return Options.SemicolonSpaces;

				case TokenType.OPENING_BRACKET: // a(b, c, d);
					return convertUseSpaceForBrackets(Options.BracketSpaces, true);
				case TokenType.CLOSING_BRACKET:
					return convertUseSpaceForBrackets(Options.BracketSpaces, false);

				// Brackets: 'a[b]'
				case TokenType.OPENING_SQBRACKET:
					return convertUseSpaceForBrackets(Options.SquareBracketSpaces, true);
				case TokenType.CLOSING_SQBRACKET:
					return convertUseSpaceForBrackets(Options.SquareBracketSpaces, false);

				// Braces: 'a{b}'
				case TokenType.OPENING_BRACE:
					return Options.LeftBraceSpaces;
				case TokenType.CLOSING_BRACE:
					return Options.RightBraceSpaces;

				// Comment Marks
				case TokenType.COMMENT_START:
				case TokenType.DOC_COMMENT_START:
					return convertUseSpaceForInout(Options.CppStyleCommentSpaces, true);
				case TokenType.COMMENT_FINISH:
					return convertUseSpaceForInout(Options.CppStyleCommentSpaces, false);
				case TokenType.INLINE_COMMENT_START:
				case TokenType.INLINE_DOCCOMMENT_START:
					return  Options.CommentStartInlineSpaces;
			}

			// Is keyWord?
			switch(tok.keyWord) {
				case Token.CATCH:
				case Token.CONTINUE:
				case Token.DEFAULT:
				case Token.XALLOC:
					return USE_SPACE_EX.BeforeOnly;

				case Token.CASE:
				case Token.CONST:
				case Token.DO:
				case Token.ELSE:
				case Token.EXCEPT:
				case Token.EXCEPT2:
				case Token.FOR:
				case Token.GOTO:
				case Token.IF:
				case Token.TRY:
				case Token.TRY2:
				case Token.WHILE:
					return USE_SPACE_EX.BeforeAndAfter;
			}

			// a = b; c += d;
			return USE_SPACE_EX.UNKNOWN;
		}
		private USE_SPACE_EX convertUseSpaceForInout(INNER_OUTER_SPACE option, bool opening) {
			if(option == INNER_OUTER_SPACE.NONE) {
				return USE_SPACE_EX.None;
			}
			else if(option == INNER_OUTER_SPACE.BOTH) {
				return USE_SPACE_EX.BeforeAndAfter;
			}
			else if(option == INNER_OUTER_SPACE.AS_IS) {
				return USE_SPACE_EX.AsIs;
			}
			else if(opening) {
				if(option == INNER_OUTER_SPACE.LEFT) {
					return USE_SPACE_EX.AfterOnly;
				}
				else if(option == INNER_OUTER_SPACE.RIGHT) {
					return USE_SPACE_EX.BeforeOnly;
				}
			}
			else {
				if(option == INNER_OUTER_SPACE.LEFT) {
					return USE_SPACE_EX.BeforeOnly;
				}
				else if(option == INNER_OUTER_SPACE.RIGHT) {
					return USE_SPACE_EX.AfterOnly;
				}
			}

			return USE_SPACE_EX.UNKNOWN;
		}
		private USE_SPACE_EX convertUseSpaceForBrackets(bool option, bool opening) {
			if(option) {
				if(opening)
					return USE_SPACE_EX.AfterOnly;
				return USE_SPACE_EX.BeforeOnly; //Closing
			}
			return USE_SPACE_EX.None;
		}

		private string collectFinalSource() {
			StringBuilder sb = new StringBuilder();
			int i = 0;
			ArrayList destBkms = bookmarksArray;
			BookmarksHelper.EditPos bookMark = null;
			if(!m_extendBlock && destBkms.Count > 0) {
				bookMark = destBkms[0] as BookmarksHelper.EditPos;
			}
			int cumulDstPos = 0;
			int maxNewPos = 0;
			m_token = m_root;
			while(m_token != null) {
				if(!m_extendBlock && destBkms.Count > 0) {
					int len = m_token.textSource.Length;

					if(m_token.pos > 0 || m_token.prevToken == null) {
						maxNewPos = m_token.pos + len;
					}
					cumulDstPos += len;
					while(i < destBkms.Count && bookMark.pos <= maxNewPos) {
						i++;
						bookMark.pos += cumulDstPos - maxNewPos;
						if(i < destBkms.Count) {
							bookMark = destBkms[i] as BookmarksHelper.EditPos;
						}
					}
				}
				sb.Append(m_token.textSource);
				m_token = m_token.nextToken;
			}
			bookmarksArray = destBkms;
			return sb.ToString();
		}

		private int callPriorityAfter(Token tok) {
			int bracketsFactor = tok.bracketLevel + tok.sqbracketLevel + 1;
			if(bracketsFactor <= 0)
				bracketsFactor = 1;
			int priority = 100 / bracketsFactor;
			for(int i = 0; i < Options.lineBreakPriority.Length; i++) {
				if(tok.type == Options.lineBreakPriority[i].type) {
					priority += 100 * (i + 1);
				}
			}
			return priority;
		}

		private void recallPositions(Token tok1, Token tok2, ref int posInTheLine) {
			for(Token t = tok1; t != null; t = t.nextToken) {
				if(t == tok2)
					return;
				posInTheLine = recall_posInTheLine(t.textSource, posInTheLine);
			}
		}

		private void addIndentAfterToken(Token tok) {
			if(tok == null || tok.nextToken == null)
				return;
			int indentWidth = callCurrentIndentInt(tok.nextToken, i_indentDiff);
			string newIndent = Utils.getCurrentIndent(indentWidth);

			Token indentToken = (Token)tok.nextToken.Clone();
			indentToken.type = TokenType.SPACE;
			indentToken.textSource = newIndent;
			indentToken.statementType = Statement.NONE;
			indentToken.typeElement = TypeElement.NONE;

			if(tok.nextToken.type == TokenType.SPACE) {
				tok.nextToken.textSource = newIndent;
				return;
			}

			indentToken.nextToken = tok.nextToken;
			indentToken.prevToken = tok;
			tok.nextToken.prevToken = indentToken;
			tok.nextToken = indentToken;
		}

		private void addNewLineBeforeTokenNoSpace(Token tok) {
			Token newToken = (Token)tok.Clone();
			newToken.type = TokenType.EOL;
			newToken.textSource = Options.EOL;
			newToken.statementType = Statement.NONE;
			Token prevToken = tok;
			for(; ; ) {
				prevToken = prevToken.prevToken;
				if(prevToken == null || prevToken.type == TokenType.EOL) {
					return;
				}
				if(prevToken.type != TokenType.SPACE)
					break;
			}
			if(prevToken == null)
				return;
			newToken.prevToken = prevToken;
			newToken.nextToken = tok;
			prevToken.nextToken = newToken;
			tok.prevToken = newToken;
			if(tok.typeElement != TypeElement.NONE && tok.statementType == Statement.NONE)
				tok.statementType = Statement.UNKNOWN;
		}

		private void addNewLineAfterTokenNoSpace(Token tok) {
			Token newToken = (Token)tok.Clone();
			newToken.type = TokenType.EOL;
			newToken.textSource = Options.EOL;
			newToken.statementType = Statement.NONE;
			Token nextToken = tok.nextToken;
			for(; nextToken != null; nextToken = nextToken.nextToken) {
				if(nextToken.type == TokenType.EOL)
					return;
				if(nextToken.type != TokenType.SPACE)
					break;
			}
			newToken.prevToken = tok;
			newToken.nextToken = nextToken;
			nextToken.prevToken = newToken;
			tok.nextToken = newToken;
		}

		private bool hasSingleSpaceBetweenTokens(Token tokenFirst, Token tokenNext) {
			if(tokenFirst == tokenNext)
				return false;
			if(tokenFirst.nextToken == tokenNext.prevToken && tokenFirst.nextToken.textSource.Equals(" ")) {
				return true;
			}
			return false;
		}

		private int recall_posInTheLine(string text, int pos) {
			int posInTheLine = pos;
			for(int i = 0; i < text.Length; i++) {
				char c = text[i];
				if(c == '\n' || c == '\r' || c == 0x0C || c == 0x2028 || c == 0x2029) {
					posInTheLine = 0;
					continue;
				}
				if(c == '\t') {
					posInTheLine = (posInTheLine / Options.TabSize + 1) * Options.TabSize;
				}
				else posInTheLine++;
			}
			return posInTheLine;
		}

		// ***
		private void callBodyLevels() {
			try {
				int bodyLevelMax = 0;
				m_token = m_root;
				m_cur3.Clear();
				m_cur3.ClearDirectives();
				current3 = new Current3(this);
				current3.clear();

				while(m_token != null && m_token.type != TokenType.EOF) {
					setBodyLevel(bodyLevelMax, true);
				}
				m_cur3.Clear();
			} catch(Exception ) {}
		}

		private void setBodyLevel(int bodyLevel, bool incrementEnd) {
			if(m_token.bodyLevel == 0) {
				m_token.bodyLevel = bodyLevel;
			}
			Token tok = m_token;
			int keyWord = tok.keyWord;

			m_token = m_token.nextToken;

			int ppd = m_token.keyWord;
			//PPD preprocessor stack operations
			if(ppd == Token.D_IF /*if*/  || ppd == Token.D_IFDEF /*ifdef*/  || ppd == Token.D_IFNDEF /*ifndef*/) {
				m_cur3.DirectiveIf(current3.Clone() as Current3);
			}
			else if(ppd == Token.D_ELIF /*elif */) {
				current3 = m_cur3.DirectiveElseIf();
			}
			else if(ppd == Token.D_ELSE /*else */) {
				current3 = m_cur3.DirectiveElse();
			}
			else if(ppd == Token.D_ENDIF /*endif*/) {
				m_cur3.DirectiveEndif();
			}

			if(keyWord == Token.FOR) {
				tok.typeElement = TypeElement.FOR_LOOP;
				tok.statementType = Statement.FOR_LOOP;
				handleStatementAndCondition(true, Statement.FOR_LOOP, bodyLevel, incrementEnd);
			}
			else if(keyWord == Token.WHILE) {
				tok.typeElement = TypeElement.WHILE_LOOP;
				tok.statementType = Statement.WHILE_LOOP;
				handleStatementAndCondition(true, Statement.WHILE_LOOP, bodyLevel, incrementEnd);
			}
			else if(keyWord == Token.IF) {
				tok.typeElement = TypeElement.IF;
				tok.statementType = Statement.IF;
				handleStatementAndCondition(true, Statement.IF, bodyLevel, incrementEnd);
			}
			else if(keyWord == Token.SWITCH) {
				tok.typeElement = TypeElement.SWITCH;
				tok.statementType = Statement.SWITCH;
				handleStatementAndCondition(true, Statement.SWITCH, bodyLevel, incrementEnd);
			}
			else if(keyWord == Token.ELSE) {
				Token tp = getTokenMainBefore(tok);
				bool bPrevBrace = tp.type == TokenType.CLOSING_BRACE;
				bool bNewLineBeforeElse = !bPrevBrace
				|| Options.NewLineAfterBraceBeforeElse == LF_CASE.ALWAYS
				|| (Options.NewLineAfterBraceBeforeElse == LF_CASE.BEFORECLOSEIN && Utils.isFirstTokenInLine(tok));
				Token tok1 = getThisOrNextMainToken(m_token);

				bool bNewLineBetweenElseAndIf = Options.NewLineBetweenElseAndIf == LF_CASE.ALWAYS
				|| (Utils.isFirstTokenInLine(tok1) && Options.NewLineBetweenElseAndIf == LF_CASE.BEFORECLOSEIN);
				if(tok1.keyWord == Token.IF // if
					&& !bNewLineBetweenElseAndIf) {

					tok.typeElement = TypeElement.ELSEIF;
					if(bNewLineBeforeElse) {
						tok.statementType = Statement.ELSEIF;
					}

					while(m_token != tok1.nextToken) {
						m_token.bodyLevel = bodyLevel;
						m_token = m_token.nextToken;
						if(m_token == null)
							break;
					}
					handleStatementAndCondition(true, Statement.ELSEIF, bodyLevel, incrementEnd);
				}
				else {
					tok.typeElement = TypeElement.ELSE;
					if(bNewLineBeforeElse) {
						tok.statementType = Statement.ELSE;
					}
					handleStatementAndCondition(false, Statement.ELSE, bodyLevel, incrementEnd);
				}
			}
			else if(keyWord == Token.DO) {
				tok.typeElement = TypeElement.DO_LOOP;
				tok.statementType = Statement.DO_LOOP;
				handleStatementAndCondition(false, Statement.DO_LOOP, bodyLevel, incrementEnd);
			}
		}




		private void handleStatementAndCondition(bool withCondition, Statement type, int bodyLevel, bool incrementEnd) {
			m_cur3.Push(current3.Clone() as Current3);
			current3.startHandle = true;
			current3.startHandleLoop = true;
			current3.withCondition = withCondition;


			current3.type = type;
			current3.bodyLevel = bodyLevel;
			current3.incrementEnd = incrementEnd;

			while(m_token != null) {
				if(current3.withCondition) {
					if(current3.startHandle) {
						current3.startHandle = false;
						current3.bracesLevel = m_token.bracesLevel;
						current3.bracketsLevel = m_token.bracketLevel;
						current3.sqBracketsLevel = m_token.sqbracketLevel;
					}

					if(current3.startHandleLoop) {
						if(m_token != null && m_token.type == TokenType.CLOSING_BRACKET
							&& m_token.bracesLevel == current3.bracesLevel
							&& m_token.bracketLevel == current3.bracketsLevel
							&& m_token.sqbracketLevel == current3.sqBracketsLevel) {
							current3.startHandleLoop = false;
							setBodyLevel(current3.bodyLevel, true);
							continue;
						}
						setBodyLevel(current3.bodyLevel, true);
						continue;
					}
					else {
						if(m_token == null) {
							break;
						}
						handleStatementAndCondition(false, current3.type, current3.bodyLevel, current3.incrementEnd);
						break;
					}
				}
				else {
					if(current3.startHandleLoop) {
						if(m_token != null) {
							if(m_token.type == TokenType.SPACE || m_token.type == TokenType.EOL
								|| m_token.commentType != CommentType.NONE) {
								setBodyLevel(current3.bodyLevel, true);
								continue;
							}
						}
						if(m_token == null)
							break;
					}
				}
				current3.startHandleLoop = false;
				

				if(current3.type==Statement.NONE)
					break;

				if(current3.startHandle) {
					current3.startHandle = false;
					current3.inBraces = m_token.type == TokenType.OPENING_BRACE;
					current3.bracesLevel = m_token.bracesLevel;
					current3.bracketsLevel = m_token.bracketLevel;
					current3.sqBracketsLevel = m_token.sqbracketLevel;

					if(m_token.type != TokenType.SEMICOLON) { // Open brace is the only possibility
						if(m_token.typeElement == TypeElement.NONE)
							m_token.typeElement = TypeElement.BODY_START;
						if(m_token.statementType == Statement.NONE)
							if(!current3.inBraces || Options.NewLineBeforeOpeningBrace == LF_CASE.ALWAYS ||
								(Options.NewLineBeforeOpeningBrace == LF_CASE.BEFORECLOSEIN && Utils.isFirstTokenInLine(m_token))) {
								m_token.statementType = Statement.BODY_START;
							}
					}
					if(current3.inBraces && current3.startHandle) {
						Token tcb = getCorrespondingClosingBrace(m_token);
						if(tcb.typeElement == TypeElement.NONE)
							tcb.typeElement = TypeElement.UNKNOWN;
						if(tcb.statementType == Statement.NONE) {
							if(Options.NewLineBeforeClosingBrace == LF_CASE.ALWAYS ||
								(Options.NewLineBeforeClosingBrace == LF_CASE.BEFORECLOSEIN && Utils.isFirstTokenInLine(tcb))) {
								tcb.statementType = Statement.UNKNOWN;
							}
						}

					}
				}

				if(m_token == null)
					break;

				if(current3.bracesLevel == m_token.bracesLevel
					&& current3.bracketsLevel == m_token.bracketLevel
					&& current3.sqBracketsLevel == m_token.sqbracketLevel) {
					if(current3.inBraces) {
						if(m_token.type == TokenType.CLOSING_BRACE) {
							Token tnm = getTokenMainAfter(m_token);
							if(type == Statement.IF || type == Statement.ELSEIF) {
								if(tnm.keyWord == Token.ELSE // else
									) {
									setBodyLevel(current3.bodyLevel, current3.incrementEnd);
									break;
								}
							}
							if(type == Statement.DO_LOOP && tnm.keyWord == Token.WHILE) { // while
								tnm.typeElement = TypeElement.DO_WHILE_CONDITION;
								tnm.statementType = Statement.DO_WHILE_CONDITION;
								setBodyLevel(current3.bodyLevel, current3.incrementEnd);
								break;
							}
							if(m_token.bodyLevel == 0)
								m_token.bodyLevel = current3.bodyLevel;
							if(!current3.incrementEnd)
								break;
							setBodyLevel(current3.bodyLevel, false);
							break;
						}
						else {
							setBodyLevel(current3.bodyLevel, current3.incrementEnd);
						}
					}
					else {
						if(m_token.type == TokenType.SEMICOLON || m_token.type == TokenType.CLOSING_BRACE) {
							Token tnm = getTokenMainAfter(m_token);
							if(type == Statement.IF || type == Statement.ELSEIF) {
								if(tnm.keyWord == Token.ELSE // else
									) {
									setBodyLevel(current3.bodyLevel, false);
									break;
								}
							}
							if(type == Statement.DO_LOOP && tnm.keyWord == Token.WHILE) { // while
								tnm.typeElement = TypeElement.DO_WHILE_CONDITION;
								tnm.statementType = Statement.DO_WHILE_CONDITION;
								setBodyLevel(current3.bodyLevel, false);
								break;
							}
							if(!incrementEnd)
								break;
							setBodyLevel(current3.bodyLevel + 1, false);
							break;
						}
						else {
							setBodyLevel(current3.bodyLevel + 1, false);
						}
					}
				}
				else if(current3.inBraces) {
					setBodyLevel(current3.bodyLevel, true);
				}
				else {
					setBodyLevel(current3.bodyLevel, false);
				}
			}//while(m_token != null)
			current3 = m_cur3.Pop();
		}

		// Takes the right WORD for the statement start
		private Token getThisOrNextMainToken(Token tok) {
			for(Token token = tok; token != null; token = token.nextToken) {
				if(token.commentType == CommentType.NONE && token.type != TokenType.SPACE && token.type != TokenType.EOL) {
					return token;
				}
			}
			return Token.EMPTY_TOKEN;
		}



		// ***
		private void handleAlignments() {
			initModifications();

			try {
				m_token = m_root;
				while(m_token != null && m_token.type != TokenType.EOF) {
					verifyModificationMargins();
					int start = m_token.pos;
					int end = (m_token.nextToken != null) ? m_token.nextToken.pos : m_token.pos + m_token.textSource.Length + 1;

					if(m_modification.start <= start && end <= m_modification.end) {
						if(Options.AlignAttributes && m_token.typeElement == TypeElement.ATTRIBUTE) {
							Token t = Utils.getAttributeNameToken(m_token);
							if(t != null) {
								t.alignType = AlignType.ATTRIBUTE;
							}
						}

						// Assignments
						if(Options.AlignAssignments || Options.AlignInitializationNames || Options.AlignInitializations) {
							if(m_token.commentType == CommentType.NONE && m_token.textSource.Equals("=")
								&& m_token.bracketLevel == 0 && m_token.sqbracketLevel == 0) {
								Token[] tap = Utils.getAssignmentTokens(m_token);
								if(tap != null) {
									if(Options.AlignInitializations && tap[0] != null) {
										m_token.alignType = AlignType.ASSIGNMENT;
									}
									else if(Options.AlignAssignments && tap[0] == null) {
										m_token.alignType = AlignType.ASSIGNMENT;
									}
									if(Options.AlignInitializationNames && tap[0] != null && tap[1] != null) {
										tap[1].alignType = AlignType.ATTRIBUTE;
									}
								}
							}
						}

						if(m_token.statementType == Statement.PARAM_CONTINUATION
							|| m_token.statementType == Statement.PARAM_CONTINUATION_DECLARATION) {
							if(Options.AlignParameterNames) {
								handleParameterNamesAlign(m_token, AlignType.PARAM_DEF_NAME);
							}
						}

						// typedefs
						if(Options.AlignTypeDefs && m_token.keyWord == Token.TYPEDEF) { // typedef
							handleTypedefsAlign(m_token);
						}

						if(Options.AlignEndOfLineComments && !Utils.isFirstTokenInLine(m_token)
							&& (m_token.type == TokenType.INLINE_COMMENT_START || m_token.type == TokenType.INLINE_DOCCOMMENT_START
							|| (m_token.type == TokenType.COMMENT_START && Utils.isEndOfLineComment(m_token)))) { // a = 14; // comment1 // comment2
							m_token.alignType = AlignType.INLINE_COMMENTS;
						}
					}//limits
					m_token = m_token.nextToken;
				}
			} catch(Exception ) {
			}
		}

		//int t(int x, int y) // parameter defined before
		//int t(x: int, y: double) // parameter defined after
		private void handleParametersAlign(Token tok, AlignType alType) {
			tok.alignType = alType;
			Token gb = tok;
			bool isComma = false;
			int countLines = 0;
			Token t = tok;
			while(t != null && countLines <= Options.AlignMaxUnalignedLines) {
				t = t.prevToken;
				if(t.statementType != Statement.NONE)
					countLines++;
				if(t.commentType == CommentType.NONE && t.type != TokenType.SPACE && t.type != TokenType.EOL
					&& t.bracesLevel == tok.bracesLevel
					&& t.sqbracketLevel == tok.sqbracketLevel) {
					if(t.bracketLevel == tok.bracketLevel && t.type == TokenType.COMMA) {
						if(isComma)
							return;
						else isComma = true;
					}
					if(t.bracketLevel == tok.bracketLevel - 1 && t.type == TokenType.OPENING_BRACKET) {
						if(m_modification.start <= gb.pos && gb.pos <= m_modification.end) {
							gb.alignType = alType;
						}
						return;
					}
					gb = t;
				}
			}
		}
		//int t(int x, int y) // parameter defined before
		//int t(x: int, y: double) // parameter defined after
		private void handleParameterNamesAlign(Token tok, AlignType alType) {
			Token tn = getParameterName(tok);

			if(m_modification.start > tn.pos || tn.pos > m_modification.end)
				return;

			tn.alignType = alType;


			Token gb = null;
			bool isComma = false;
			int countLines = 0;
			Token t = tok;
			while(t != null && countLines <= Options.AlignMaxUnalignedLines) {
				t = t.prevToken;
				if(t.statementType != Statement.NONE)
					countLines++;
				if(t.commentType == CommentType.NONE && t.type != TokenType.SPACE && t.type != TokenType.EOL
					&& t.bracesLevel == tok.bracesLevel
					&& t.sqbracketLevel == tok.sqbracketLevel) {
					if(t.bracketLevel == tok.bracketLevel && t.type == TokenType.COMMA) {
						if(isComma)
							return;
						else isComma = true;
					}
					else if(t.bracketLevel == tok.bracketLevel - 1 && t.type == TokenType.OPENING_BRACKET) {
						if(gb != null && m_modification.start <= gb.pos && gb.pos <= m_modification.end) {
							gb.alignType = alType;
						}
						return;
					}
					else {
						if(gb == null && t.type == TokenType.WORD)
							gb = t;
					}
				}
			}
		}

		private Token getParameterName(Token tok) {
			Token tn = tok;
			Token tName = tok;
			while(tn != null) {
				tn = tn.nextToken;
				if(tn.commentType == CommentType.NONE && tn.bracesLevel <= tok.bracesLevel
					&& tn.sqbracketLevel <= tok.sqbracketLevel
					&& tn.type != TokenType.SPACE && tn.type != TokenType.EOL) {
					if(tn.bracketLevel == tok.bracketLevel) {
						if(tn.type == TokenType.WORD) {
							tName = tn;
							continue;
						}
						else if(tn.type == TokenType.COMMA) {
							return tName;
						}
						else if(tn.type == TokenType.CLOSING_BRACKET) {
							return tName;
						}
					}
					else return tName;
				}
			}
			return tn;
		}


		// typedef num TypeAlias;
		private void handleTypedefsAlign(Token tok) {
			if(tok.bracketLevel != 0 || tok.sqbracketLevel != 0 || tok.templateLevel != 0)
				return;

			Token tok1 = tok;

			bool isStarted = false;
			while(tok1 != null) {
				tok1 = tok1.nextToken;
				if(tok1.statementType != Statement.NONE)
					break;
				if(tok1.commentType == CommentType.NONE && tok1.bracesLevel <= tok.bracesLevel
					&& tok1.sqbracketLevel <= tok.sqbracketLevel
					&& tok1.templateLevel <= tok.templateLevel
					&& tok1.type != TokenType.SPACE && tok1.type != TokenType.EOL) {
					if(tok1.bracketLevel == tok.bracketLevel) {
						if(tok1.type == TokenType.POINTER || tok1.type == TokenType.POINTER1 || tok1.type == TokenType.POINTER2)
							continue;
						else if(tok1.type == TokenType.SCOPE_ACCESS) {
							isStarted = false;
							continue;
						}
						else if(tok1.type == TokenType.WORD) {
							if(tok1.keyWord == Token.NONE) {
								if(isStarted) {
									if(m_modification.start <= tok1.pos && tok1.pos <= m_modification.end) {
										tok1.alignType = AlignType.TYPEDEF;
									}
									return;
								}
								else isStarted = true;
							}
							else {
								for(int i = 0; i < Token.CPP_TYPES; i++) {
									if(tok1.keyWord == Token.cppTypes[i]) {
										isStarted = true;
										break;
									}
								}
								continue;
							}
						}
						else {
							if(m_modification.start <= tok1.pos && tok1.pos <= m_modification.end) {
								if(tok1.type == TokenType.WORD) {
									tok1.alignType = AlignType.TYPEDEF;
								}
							}
							return;
						}
					}
					else return;
				}
			}
		}

		private void markStatementByCondition(LF_CASE condition, Statement statementType, Token tok) {
			if(condition == LF_CASE.ALWAYS) {
				tok.statementType = statementType;
			}
			else if(condition == LF_CASE.BEFORECLOSEIN) {
				if(Utils.isFirstTokenInLine(tok)) {
					tok.statementType = statementType;
				}
			}
			else if(condition == LF_CASE.NONE) {
				tok.statementType = Statement.NONE;
			}
		}

		// Used for curly braces on the same string
		private void markStatementByConditionEx(bool condition, Statement statementType, Token tok) {
			if(condition) {
				tok.statementType = statementType;
			}
			else {
				tok.statementType = Statement.NONE;
			}
		}

		// Here are all methods related to Modifications
		private void initModifications() {
			i_Modification = 0;
			m_modification = null;
			i_statementPos = 0;
			i_indentDiff = 0;
		}
		private void verifyModificationMargins() {
			while((m_modification == null || (m_token.pos >= m_modification.end)) && i_Modification < m_modifications.Count) {
				m_modification = (Modification)m_modifications[i_Modification++];
			}
			if(m_token.pos < m_modification.start && Options.RecallIndentsInModifications) {
				RecallDiff();
			}
		}
		private void RecallDiff() {
			if(m_token != null && m_token.prevToken != null
				&& (m_token.statementType != Statement.NONE
					|| m_token.type == TokenType.COMMENT_START || m_token.type == TokenType.INLINE_COMMENT_START)
				&& m_token.commentType != CommentType.PREPROC
				&& Utils.isIndentToken(m_token.prevToken)
					) {
				int indentWithVariableTabInPrevToken = Utils.callSpaceWidth(m_token.prevToken.textSource);
				int indentWithTabSize = callCurrentIndentInt(m_token, 0);
				i_indentDiff = indentWithVariableTabInPrevToken - indentWithTabSize;
				if(i_indentDiff < 0)
					i_indentDiff = 0;
			}
		}


		private void deepDocCommentsFromNewLine() {
			try {
				m_token = m_root;
				while(m_token != null) {
					if(m_token.type == TokenType.INLINE_DOCCOMMENT_START) {
						m_token.typeElement = TypeElement.INLINE_DOC_COMMENT;
						m_token.statementType = Statement.INLINE_DOC_COMMENT;
					}
					if(m_token.type == TokenType.DOC_COMMENT_START) {
						m_token.typeElement = TypeElement.DOC_COMMENT;
						m_token.statementType = Statement.DOC_COMMENT;
					}
					m_token = m_token.nextToken;
				}
			}	catch (Exception ) { }
		}

		// Delete spaces before whole source code
		private void trimSource() {
			Token tok = Utils.getFirstTokenNoSpace(m_root);
			if(tok != null) {
				Modification mod = m_modificationsArray[0];
				if(((mod.start <= tok.pos) && (tok.pos <= mod.end)) || m_extendBlock) {
					m_root = tok;
					m_root.prevToken = null;
				}
			}

			// Delete spaces after whole source code
			tok = Utils.getLastTokenNoSpace(m_end);
			if(tok != null) {
				Modification mod = m_modificationsArray[m_modificationsArray.Length - 1];
				if(((mod.start <= tok.pos) && (tok.pos <= mod.end)) || m_extendBlock) {
					m_end = tok;
					m_end.nextToken = null;
					if(m_end.type != TokenType.EOL) {
						Token newTok = new Token(TokenType.EOL, Options.EOL, tok.pos, tok);
						m_end.nextToken = newTok;
					}
				}
			}
		}

		private Token getPrevMainTypeElement(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn != null && tn.commentType == CommentType.NONE
					&& tn.bracesLevel <= tok.bracesLevel && tn.bracketLevel == 0
					&& tn.sqbracketLevel == 0) {
					if(tn.typeElement != TypeElement.NONE &&
						tn.typeElement != TypeElement.UNKNOWN_CONTINUATION &&
						tn.typeElement != TypeElement.INHERITANCE_CONTINUATION &&
						tn.typeElement != TypeElement.INITIALIZER_CONTINUATION) {
						return tn;
					}
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getPrevMainTypeElementNoLabel(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn != null && tn.commentType == CommentType.NONE
					&& tn.bracesLevel <= tok.bracesLevel && tn.bracketLevel == 0
					&& tn.sqbracketLevel == 0) {
					if(tn.typeElement != TypeElement.NONE &&
						tn.typeElement != TypeElement.INHERITANCE_CONTINUATION &&
						tn.typeElement != TypeElement.INITIALIZER_CONTINUATION &&
						tn.typeElement != TypeElement.UNKNOWN_CONTINUATION &&
						tn.typeElement != TypeElement.LABEL &&
						tn.typeElement != TypeElement.LABELED_STATEMENT
					   ) {
						return tn;
					}
				}
			}
			return Token.EMPTY_TOKEN;
		}


		private void sortModifications() {
			m_modifications.Sort();
			ArrayList newModifications = new ArrayList();

			// Add the first 
			Modification m = (Modification)m_modifications[0];
			newModifications.Add(m);
			Modification newModification;

			// Merging all modifications
			for(int i = 0; i < m_modifications.Count; i++) {
				newModification = (Modification)m_modifications[i];
				if(m.start <= newModification.start && newModification.start <= m.end + 1) {
					m.end = Math.Max(m.end, newModification.end);
				}
				else {
					m = newModification;
					newModifications.Add(m);
				}
			}

			m_modifications = newModifications;

			object[] arrayModifications = m_modifications.ToArray();
			m_modificationsArray = new Modification[arrayModifications.Length];
			Array.Copy(arrayModifications, 0, m_modificationsArray, 0, arrayModifications.Length);
		}

		private bool isAttributeStatement(Token tok) {
			Token tna = tok;
			int idCount = 0;
			while(tna != null) {
				tna = tna.prevToken;
				if(tna == null)
					break;
				if(tna.commentType == CommentType.NONE && tna.templateLevel <= 0) {
					if(tna.type == TokenType.WORD) {
						idCount++;
					}
					else if(tna.type == TokenType.SEMICOLON || tna.type == TokenType.OPENING_BRACE || tna.statementType != Statement.NONE) {
						if(idCount >= 1) {
							return true;
						}
						else break;
					}
					else if(tna.type != TokenType.SPACE && tna.type != TokenType.EOL
						&& tna.type != TokenType.OPENING_SQBRACKET
						&& tna.type != TokenType.CLOSING_SQBRACKET
						&& tna.type != TokenType.COMMA
						&& !("*".Equals(tna.textSource))
						&& !("&".Equals(tna.textSource))
						&& tna.type != TokenType.NUMBER) {
						break;
					}

					if(tna.statementType != Statement.NONE) {
						if(idCount >= 1) {
							return true;
						}
						else break;
					}
				}
			}
			return false;
		}

		// Operation name detection
		private bool isOperation(Token tok) {
			Token tn = tok;
			bool bracketFound = false;
			int wordsBeforeOpeningBracket = 0;
			bool bTildaOperator = false;
			int numOfTokens = 0;
			while(tn != null && tn.type != TokenType.EOF) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE
					&& tn.templateLevel <= 0
					&& tn.type != TokenType.SPACE && tn.type != TokenType.EOL) {

					if(tn.keyWord == Token._OPERATOR) {
						return true;
					}

					numOfTokens++;
					if(numOfTokens == 1 && tn.textSource.Equals("0") && tok.type == TokenType.SEMICOLON) { // virtual void function() = 0;
						continue;
					}
					if(numOfTokens == 2 && tn.textSource.Equals("=") && tok.type == TokenType.SEMICOLON) { // virtual void function() = 0;
						continue;
					}

					// Check if we're outside the parameters
					if((tn.bracesLevel == tok.bracesLevel) && (tn.bracketLevel == tok.bracketLevel) && (tn.sqbracketLevel == tok.sqbracketLevel)) {

						if(tn.textSource.Equals("=")) {
							break;
						}
						if(tn.type == TokenType.CLOSING_BRACKET || tn.type == TokenType.OPENING_BRACKET) {
							bracketFound = true;
						}
						else if("\"C\"".Equals(tn.textSource)) { // extern "C"
						}
						else if(tn.type == TokenType.WORD && tn.keyWord == Token.NONE) {
							bTildaOperator = true;
							wordsBeforeOpeningBracket++;
						}
						else if(tn.type == TokenType.SEMICOLON || tn.type == TokenType.CLOSING_BRACE || tn.type == TokenType.OPENING_BRACE) {
							bool isWordsBefore = wordsBeforeOpeningBracket >= 1;
							if(bracketFound && isWordsBefore)
								return true;
							else break;
						}
						else if(tn.type != TokenType.WORD && tn.type != TokenType.SCOPE_ACCESS && tn.type != TokenType.POINTER && !("~".Equals(tn.textSource))) {
							if (bTildaOperator && !(":".Equals(tn.textSource))
								&& tn.type != TokenType.POINTER1 
								&& tn.type != TokenType.POINTER2
								&& tn.type != TokenType.COMMA) // x = a<b>()
								return false;
						}

						if(tn.type != TokenType.WORD && tn.type != TokenType.SCOPE_ACCESS) {
							bTildaOperator = false;
						}
					}
					else if(tn.bracesLevel > tok.bracesLevel || tn.bracketLevel > tok.bracketLevel || tn.sqbracketLevel > tok.sqbracketLevel) {
						continue;
					}
					else return false;

					if(tn.statementType != Statement.NONE
						&& tn.statementType != Statement.UNKNOWN_CONTINUATION
						&& tn.statementType != Statement.PARAM_CONTINUATION
						&& tn.statementType != Statement.PARAM_CONTINUATION_DECLARATION
						&& tn.statementType != Statement.PARAM_CONTINUATION_USAGE
						&& tn.statementType != Statement.INHERITANCE_CONTINUATION
						&& tn.statementType != Statement.INITIALIZER_CONTINUATION
						) {
						if(wordsBeforeOpeningBracket >= 1 && bracketFound)
							return true;
						break;
					}
				}
			}
			return false;
		}
		private bool isOperationAsStatement(Token tok, Token statementToken) {
			Token tn = tok;
			bool bracketFound = false;
			int wordsBeforeOpeningBracket = 0;
			bool bEqualFound = false;
			bool bTildaOperator = false;
			while(tn != null && tn.type != TokenType.EOF) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE
					&& tn.templateLevel <= 0
					&& tn.type != TokenType.SPACE && tn.type != TokenType.EOL
					) {
					if(tn.bracesLevel == tok.bracesLevel && tn.bracketLevel == tok.bracketLevel && tn.sqbracketLevel == tok.sqbracketLevel) {
						if(tn.textSource.Equals("=")) {
							if(wordsBeforeOpeningBracket >= 1 && bracketFound && !bEqualFound) { //it is operation not assignment operator
								bEqualFound = true;
								continue;
							}
							else break;
						}
						else if(bEqualFound) {
							if(tn.type == TokenType.CLOSING_SQBRACKET || tn.type == TokenType.OPENING_SQBRACKET)
								bTildaOperator = false;
							else if(tn.type == TokenType.WORD && tn.keyWord == Token.NONE) {
								bTildaOperator = true;
							}
							else if(tn.type == TokenType.SCOPE_ACCESS || tn.type == TokenType.POINTER || tn.type == TokenType.POINTER1 || tn.type == TokenType.POINTER2) {
								bTildaOperator = false;
							}
							else if(tn.type == TokenType.SEMICOLON || tn.type == TokenType.CLOSING_BRACE || tn.type == TokenType.OPENING_BRACE) {
								return true;
							}
							else return false;
						}
						else {
							if(tn.type == TokenType.CLOSING_BRACKET || tn.type == TokenType.OPENING_BRACKET) {
								bracketFound = true;
							}
							else if("\"C\"".Equals(tn.textSource)) { // extern "C"
							}
							else if(tn.type == TokenType.WORD && tn.keyWord == Token.NONE) {
								bTildaOperator = true;
								wordsBeforeOpeningBracket++;
							}
							else if(tn.type == TokenType.SEMICOLON || tn.type == TokenType.CLOSING_BRACE || tn.type == TokenType.OPENING_BRACE) {
								bool isWordsBefore = wordsBeforeOpeningBracket >= 1;
								if(bracketFound && isWordsBefore)
									return true;
								else break;
							}
							else if(tn.type != TokenType.WORD && tn.type != TokenType.SCOPE_ACCESS && tn.type != TokenType.POINTER && !("~".Equals(tn.textSource))) {
								if(bTildaOperator && !(":".Equals(tn.textSource))
									&& tn.type != TokenType.POINTER1 && tn.type != TokenType.POINTER2
									&& tn.type != TokenType.COMMA) // x = a<b>()
									return false;
							}

							if(tn.type != TokenType.WORD && tn.type != TokenType.SCOPE_ACCESS) {
								bTildaOperator = false;
							}
						}
					}
					else if(tn.bracesLevel > tok.bracesLevel || tn.bracketLevel > tok.bracketLevel || tn.sqbracketLevel > tok.sqbracketLevel) {
						continue;
					}
					else return false;
					if(tn.statementType != Statement.NONE
						&& tn.statementType != Statement.UNKNOWN_CONTINUATION
						&& tn.statementType != Statement.PARAM_CONTINUATION
						&& tn.statementType != Statement.PARAM_CONTINUATION_DECLARATION
						&& tn.statementType != Statement.PARAM_CONTINUATION_USAGE
						&& tn.statementType != Statement.INHERITANCE_CONTINUATION
						&& tn.statementType != Statement.INITIALIZER_CONTINUATION
						) {
						if(wordsBeforeOpeningBracket >= 1 && (bracketFound || bEqualFound))
							return true;
						break;
					}
				}
			}
			return false;
		}

		private void handleParameters(Token statementStart, Token statementFinish) {
			Token tnb = statementStart;
			Token token = tnb;
			Statement statement = Statement.NONE;
			TypeElement tE = TypeElement.NONE;
			bool lineOnlyFirstString = false;

			if(tnb.typeElement == TypeElement.OPERATION) {
				if(Options.NewLineParamTypesInFunction == LF_CASE.ALWAYS) {
					statement = Statement.PARAM_CONTINUATION;
					tE = TypeElement.PARAM_CONTINUATION;
				}
				else if(Options.NewLineParamTypesInFunction == LF_CASE.BEFORECLOSEIN) {
					statement = Statement.PARAM_CONTINUATION;
					tE = TypeElement.PARAM_CONTINUATION;
					lineOnlyFirstString = true;
				}
			}
			if(tnb.typeElement == TypeElement.OPERATION_DECLARATION) {
				if(Options.NewLineParamTypesInFunction == LF_CASE.ALWAYS) {
					statement = Statement.PARAM_CONTINUATION_DECLARATION;
					tE = TypeElement.PARAM_CONTINUATION_DECLARATION;
				}
				else if(Options.NewLineParamTypesInFunction == LF_CASE.BEFORECLOSEIN) {
					statement = Statement.PARAM_CONTINUATION_DECLARATION;
					tE = TypeElement.PARAM_CONTINUATION_DECLARATION;
					lineOnlyFirstString = true;
				}
			}
			if(tnb.typeElement == TypeElement.OPERATION_USAGE) {
				if(Options.NewLineParamValuesInFunction == LF_CASE.ALWAYS) {
					statement = Statement.PARAM_CONTINUATION_USAGE;
					tE = TypeElement.PARAM_CONTINUATION_USAGE;
				}
				else if(Options.NewLineParamValuesInFunction == LF_CASE.BEFORECLOSEIN) {
					statement = Statement.PARAM_CONTINUATION_USAGE;
					tE = TypeElement.PARAM_CONTINUATION_USAGE;
					lineOnlyFirstString = true;
				}
			}
			if(statement == Statement.NONE)
				return;
			int count = 0;
			token = null;
			for(Token tok = statementStart; tok != null && tok != statementFinish; tok = tok.nextToken) {
				if(tok.bracesLevel == statementStart.bracesLevel
					&& tok.sqbracketLevel == statementStart.sqbracketLevel
					&& tok.templateLevel == 0
					&& tok.commentType == CommentType.NONE
					&& tok.bracketLevel == statementStart.bracketLevel + 1
					&& tok.type != TokenType.SPACE && tok.type != TokenType.EOL) {
					if(token == null || token.type == TokenType.COMMA || (token.type == TokenType.OPENING_BRACKET && tok.type != TokenType.CLOSING_BRACKET))
						count++;
					token = tok;
				}
			}

			if(count <= MIN_PARAM) // default parameters
				return;
			token = statementStart;
			for(Token tok = statementStart; tok != null && tok != statementFinish; tok = tok.nextToken) {
				if(tok.bracesLevel == statementStart.bracesLevel
					&& tok.sqbracketLevel == statementStart.sqbracketLevel
					&& tok.templateLevel == 0
					&& tok.commentType == CommentType.NONE
					&& tok.bracketLevel == statementStart.bracketLevel + 1
					&& tok.type != TokenType.SPACE && tok.type != TokenType.EOL) {
					if(token.type == TokenType.COMMA || (token.type == TokenType.OPENING_BRACKET && tok.type != TokenType.CLOSING_BRACKET)) {
						if(!lineOnlyFirstString || Utils.isFirstTokenInLine(tok)) {
							tok.statementType = statement;
							tok.typeElement = tE;

							// Comments .. , /* Comment */ ..
							if(tok.prevToken.type == TokenType.COMMENT_FINISH) {
								Token space = new Token(TokenType.SPACE, " ", tok.prevToken.pos, tok.prevToken);
								space.bracesLevel = tok.bracesLevel;
								space.bracketLevel = tok.bracketLevel;
								space.sqbracketLevel = tok.sqbracketLevel;
								insertToken(space, tok.prevToken, tok);
							}
						}
					}

					token = tok;
				}
				if(tok.bracketLevel == statementStart.bracketLevel && tok.type == TokenType.OPENING_BRACKET) {
					token = tok;
				}
			}
		}


		private void correctPointersBack(Token tok) {
			Token t = tok;
			while(t != null && t.type != TokenType.EOF) {
				t = t.prevToken;
				if(t == null)
					return;
				if(t.commentType != CommentType.NONE || t.type == TokenType.SPACE || t.type == TokenType.EOL)
					continue;

				if(t.type == TokenType.SEMICOLON || t.type == TokenType.CLOSING_BRACE) {
					break;
				}
				else if(t.type == TokenType.OPENING_BRACE) {
					return;
				}
				else if(t.statementType != Statement.NONE) {
					return;
				}
				else if(t.textSource.Equals("*") || t.textSource.Equals("&")) {
					t.type = TokenType.POINTER2;
				}
			}
		}

		// use with isOperation()
		private bool isClassBrace(Token tok) {
			Token t = tok;
			int wordsBeforeOpeningBrace = 0;
			while(t != null) {
				t = t.prevToken;
				if(t == null)
					break;
				if(t.commentType != CommentType.NONE || t.type == TokenType.SPACE || t.type == TokenType.EOL)
					continue;
				if(t.bracesLevel < tok.bracesLevel
					|| t.bracketLevel < tok.bracketLevel
					|| t.sqbracketLevel < tok.sqbracketLevel) {
					// Incorrect reformatting of class declaration
					return false;
				}
				else if(t.bracesLevel == tok.bracesLevel
					&& t.bracketLevel == tok.bracketLevel
					&& t.sqbracketLevel == tok.sqbracketLevel
					&& t.templateLevel == 0) {

					if(t.type == TokenType.SEMICOLON
						|| t.type == TokenType.CLOSING_BRACE)
						return false;
					else if(t.keyWord == Token.NAMESPACE // namespace
						|| t.keyWord == Token.CLASS // class
						|| t.keyWord == Token.INTERFACE // interface
						|| t.keyWord == Token.STRUCT // struct       // typedef struct _XXX {} YYY;
						|| t.keyWord == Token.ENUM // enum           // typedef enum _XXX {} YYY;
						|| t.keyWord == Token.UNION // union           // typedef union _XXX {} YYY;
						) {
						if(wordsBeforeOpeningBrace > 0)
							return true;
					}
					if(t.type == TokenType.WORD && t.keyWord == Token.NONE) {
						wordsBeforeOpeningBrace++;
					}
				}
			}
			return false;
		}

		private bool isFirstMainTokenInLine(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null || tn.type == TokenType.EOL) {
					return true;
				}
				else if(tn.commentType == CommentType.NONE && tn.type != TokenType.SPACE) {
					return false;
				}
			}
			return false;
		}


		// This function skips semicolons
		private Token getNextNoBracketsMainToken(Token tok) {
			Token tn = tok;
			while(tn != null && tn.type != TokenType.EOF) {
				tn = tn.nextToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE && tn.type != TokenType.SPACE && tn.type != TokenType.EOL
					&& tn.bracketLevel == 0 && tn.sqbracketLevel == 0 && tn.type != TokenType.SEMICOLON) {
					return tn;
				}
			}
			return tn;
		}
		// This function doesn't skip semicolons
		private Token getNextNoBracketsMainToken1(Token tok) {
			Token tn = tok;
			while(tn != null && tn.type != TokenType.EOF) {
				tn = tn.nextToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE && tn.type != TokenType.SPACE && tn.type != TokenType.EOL
					&& tn.bracketLevel == 0 && tn.sqbracketLevel == 0) {
					return tn;
				}
			}
			return tn;
		}

		private void markEmptyVisibilityLabels(Token tok) {
			// Check for label:private,public idiom. Labels can follow labels in a row
			{
				Token tn = tok;
				while(tn != null) {
					Token tnw = getNextNoBracketsMainToken1(tn);
					if(tnw == null)
						break;
					if(tnw.type != TokenType.WORD)
						return;

					if(tnw.keyWord != Token.PRIVATE && tnw.keyWord != Token.PROTECTED && tnw.keyWord != Token.PUBLIC && tnw.keyWord != Token.PUBLISHED) { //public, protected, private, signals
						return;
					}
					Token tnc = getNextNoBracketsMainToken1(tnw);
					if(tnc == null)
						break;
					if(tnc.type != TokenType.COLON)
						return;
					tnw.typeElement = TypeElement.LABEL;
					tnw.statementType = Statement.LABEL;
					tnc.type = TokenType.LABEL_COLON;

					tn = tnc;
				}
			}
		}
		private bool isVisibilityNotEmpty(Token tok) {
			Token tn = tok;
			while(true) {
				tn = tn.prevToken;
				if(tn == null)
					return false;
				if(tn.type == TokenType.LABEL_COLON)
					return false;
				if(tn.commentType == CommentType.NONE && tn.type != TokenType.EOL && tn.type != TokenType.SPACE)
					break;
			}
			return true;
		}


		private Token getMainBlockBrace(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE
					&& tn.bracketLevel == tok.bracketLevel
					&& tn.sqbracketLevel == tok.sqbracketLevel) {
					if(tn.type == TokenType.OPENING_BRACE && tn.bracesLevel < tok.bracesLevel) {
						return tn;
					}
				}
			}
			return Token.EMPTY_TOKEN;
		}

		// Main token before the current one
		private Token getPrevMainToken(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE && tn.type != TokenType.SPACE && tn.type != TokenType.EOL) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getCorrespondingClosingBrace(Token tok) {
			Token tn = tok;
			while(tn != null && tn.type != TokenType.EOF) {
				tn = tn.nextToken;
				if(tn == null)
					break;
				if(tn.type == TokenType.CLOSING_BRACE
					&& tn.bracesLevel == tok.bracesLevel
					&& tn.bracketLevel == tok.bracketLevel
					&& tn.sqbracketLevel == tok.sqbracketLevel) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getCorrespondingOpeningBrace(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.type == TokenType.OPENING_BRACE
					&& tn.bracesLevel == tok.bracesLevel
					&& tn.bracketLevel == tok.bracketLevel
					&& tn.sqbracketLevel == tok.sqbracketLevel) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getCorrespondingClosingSqBracket(Token tok) {
			Token tn = tok;
			while(tn != null && tn.type != TokenType.EOF) {
				tn = tn.nextToken;
				if(tn == null)
					break;
				if(tn.type == TokenType.CLOSING_SQBRACKET
					&& tn.bracesLevel == tok.bracesLevel
					&& tn.bracketLevel == tok.bracketLevel
					&& tn.sqbracketLevel == tok.sqbracketLevel) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getCorrespondingClosingBracket(Token tok) {
			Token tn = tok;
			while(tn != null && tn.type != TokenType.EOF) {
				tn = tn.nextToken;
				if(tn == null)
					break;
				if(tn.type == TokenType.CLOSING_BRACKET
					&& tn.bracesLevel == tok.bracesLevel
					&& tn.bracketLevel == tok.bracketLevel
					&& tn.sqbracketLevel == tok.sqbracketLevel) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getTokenMainBefore(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE
					&&
					tn.type != TokenType.EOL && tn.type != TokenType.SPACE) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getPrevOpeningBrace(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE && tn.type != TokenType.EOL && tn.type != TokenType.SPACE
				   && tn.bracketLevel <= tok.bracketLevel && tn.sqbracketLevel <= tok.sqbracketLevel
					&& tn.templateLevel == 0) {
					if(tn.bracketLevel < tok.bracketLevel || tn.sqbracketLevel < tok.sqbracketLevel) {
						break;
					}
					if(tn.bracesLevel < tok.bracesLevel) {
						return tn;
					}
					else if(tn.type == TokenType.SEMICOLON || tn.typeElement == TypeElement.CLASS
					|| tn.typeElement == TypeElement.OPERATION || tn.typeElement == TypeElement.OPERATION_DECLARATION
					|| tn.typeElement == TypeElement.ATTRIBUTE) {
					if(tn.bracesLevel == tok.bracesLevel) {
						return tn;
					}
					}
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getTokenMainAfter(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.nextToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE
					&& tn.type != TokenType.EOF && tn.type != TokenType.EOL && tn.type != TokenType.SPACE) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}
		private Token getTokenAfterLabel(Token tok) {
			for(Token t = tok.nextToken; t != null; t = t.nextToken) {
				if(t.type == TokenType.COLON || t.type == TokenType.LABEL_COLON || t.type == TokenType.CASE_COLON) {
					t = t.nextToken; // Jump a colon
					for(; t != null; t = t.nextToken) {
						if(t.type != TokenType.SPACE && t.type != TokenType.EOL) {
							return t;
						}
					}
					return null;
				}
				else if(t.type != TokenType.SPACE && t.type != TokenType.EOL)
					return null;
			}
			return null;
		}


		//---Statements
		private Token getTokenMainFirstBefore(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE) {
					if(tn.sqbracketLevel != 0 || tn.bracketLevel != 0)
						break;
					if(tn.type != TokenType.EOL && tn.type != TokenType.SPACE) {
						return tn;
					}
				}
			}
			return Token.EMPTY_TOKEN;
		}



		private Token getMainStartStatement(Token tok) {
			Token tn = tok;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType != CommentType.NONE || tn.sqbracketLevel != 0 || tn.bracketLevel != 0)
					continue;
				if(tn.statementType != Statement.NONE) {
					return tn;
				}
			}
			return Token.EMPTY_TOKEN;
		}

		private Token getPrevMainStatementToken(Token tok) {
			Token tn = tok;
			int originalBracesLevel = tok.bracesLevel;
			Token auxToken = null;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE && tn.sqbracketLevel == 0 && tn.bracketLevel == 0) {

					int currentBracesLevel = tn.bracesLevel;
					if(tn.type == TokenType.CLOSING_BRACE)
						currentBracesLevel++;

					if((tn.statementType != Statement.NONE && tn.statementType != Statement.UNKNOWN_CONTINUATION && tn.statementType != Statement.INHERITANCE_CONTINUATION)
						|| (tn.typeElement != TypeElement.NONE && tn.typeElement != TypeElement.UNKNOWN_CONTINUATION && tn.typeElement != TypeElement.INHERITANCE_CONTINUATION && tn.typeElement != TypeElement.INITIALIZER_CONTINUATION)
						) {
						if(originalBracesLevel == currentBracesLevel)
							return tn;
						else if(auxToken != null)
							return auxToken;
					}

					if(originalBracesLevel == currentBracesLevel && tn.type != TokenType.SPACE && tn.type != TokenType.EOL)
						auxToken = tn;
				}
			}
			if(auxToken != null)
				return auxToken;
			return Token.EMPTY_TOKEN;
		}


		private bool isWhiteSpace(Token tok) {
			if(tok.type != TokenType.SPACE)
				return false;
			if(tok.prevToken == null || tok.prevToken.type == TokenType.EOL) {
				if(tok.nextToken != null && tok.nextToken.type != TokenType.EOL) {
					return true;
				}
			}
			return false;
		}

		private bool isWhiteSpacePlace(Token tok) {
			if(tok.commentType == CommentType.PREPROC)
				return false;
			if(tok.prevToken == null || tok.prevToken.type == TokenType.EOL) {
				if(tok.type == TokenType.EOL)
					return false;
				else if(tok.type != TokenType.SPACE)
					return true;
				else {
					Token tn = tok.nextToken;
					if(tn != null && tn.type != TokenType.EOL) {
						return true;
					}
				}
			}
			return false;
		}


		private string callCurrentIndentString(Token tok, int diff) {
			int indent = callCurrentIndentInt(tok, diff);
			int tab = indent / Options.TabSize;
			int sp = indent % Options.TabSize;
			return new string('\t', tab) + new string(' ', sp);
		}

		private int callCurrentIndentInt(Token tok, int diff) {
			Token tn = tok;
			while(tn.type == TokenType.SPACE && tn.nextToken != null) {
				tn = tn.nextToken;
			}
			bool isBrackets = Options.IndentBrackets || Options.IndentSqBrackets; // no new indent if indentBrackets is off
			bool isSqBrackets = isBrackets;
			int indent = 0;
			if(!((tn.commentType == CommentType.C || tn.commentType == CommentType.DOC)
				|| (tn.commentType == CommentType.INLINE || tn.commentType == CommentType.INLINE_DOC)
				) || Options.IndentComments != INDENT_COMMENTS.NOINDENT) {

				if(Options.IndentBracesContents) {
					indent += tn.bracesLevel - tn.namespaceLevel;
				}
				if(Options.IndentNamespaceContents) {
					indent += tn.namespaceLevel;
				}
				if(Options.IndentBraces) {
					indent += tn.bracesLevel;
					if(tok.type == TokenType.OPENING_BRACE || tok.type == TokenType.CLOSING_BRACE) {
						indent++;
					}
				}
				if(isBrackets)
					indent += tn.bracketLevel;
				if(isSqBrackets)
					indent += tn.sqbracketLevel;
				indent += tn.bodyLevel;
			}


			//Labels indention
			if(Utils.isVisibilityLabel(tn)) {
				if(Options.DecreaseVisibilityLabels == UNINDENT.LEFTDECREASE) {
					indent -= 1;
				}
				else if(Options.DecreaseVisibilityLabels == UNINDENT.UNINDENT) {
					return 0;
				}
			}
			else if(tn.statementType == Statement.LABEL) {
				if(Options.DecreaseLabelsIndent == UNINDENT.LEFTDECREASE) {
					indent -= 1;
				}
				else if(Options.DecreaseLabelsIndent == UNINDENT.UNINDENT) {
					return 0;
				}
			}
			else if(tn.statementType == Statement.CASE) {
				if(Options.DecreaseCaseLabelsIndent == UNINDENT.LEFTDECREASE) {
					indent -= 1;
				}
				else if(Options.DecreaseCaseLabelsIndent == UNINDENT.UNINDENT) {
					return 0;
				}
			}
			else if(tn.commentType != CommentType.NONE) {
				if(Options.IndentComments == INDENT_COMMENTS.INDENT_ONLY_INSIDE_BODIES
					&& (tn.commentType == CommentType.C || tn.commentType == CommentType.DOC
					|| tn.commentType == CommentType.INLINE || tn.commentType == CommentType.INLINE_DOC)) {
					indent += 1;
				}
			}
			else {
				if(Options.AdditionalIndentTemplate) {
					Token tt = getPrevMainStatementToken(tn);
					if(tt.statementType == Statement.TEMPLATE) {
						indent += 1;
					}
				}
			}


			indent *= Options.IndentSize;
			indent += diff;
			if(indent < 0)
				indent = 0;


			Token tokenPreBefore = getTokenMainBefore(tok);
			bool isStatement = tn.statementType == Statement.PREPROC
				|| tn.statementType == Statement.C_COMMENT
				|| tn.statementType == Statement.DOC_COMMENT
				|| tn.statementType == Statement.INLINE_COMMENT
				|| tn.statementType == Statement.INLINE_DOC_COMMENT;

			if(tokenPreBefore.type != TokenType.CASE_COLON) {
				if(tn.statementType == Statement.UNKNOWN_CONTINUATION
					|| tn.statementType == Statement.INHERITANCE_CONTINUATION
					|| tn.statementType == Statement.INITIALIZER_CONTINUATION) {
					indent += Options.ContinuationIndent;
				}
				else if(tn.statementType == Statement.PARAM_CONTINUATION
					|| tn.statementType == Statement.PARAM_CONTINUATION_DECLARATION
					|| tn.statementType == Statement.PARAM_CONTINUATION_USAGE) {
					if(!(isBrackets)) {
						indent += Options.ContinuationIndent;
					}
				}
				else if((tn.statementType != Statement.ARRAY_ELEMENT)
					&& (tokenPreBefore != Token.EMPTY_TOKEN)
					&& tokenPreBefore.type != TokenType.SEMICOLON
					&& tokenPreBefore.type != TokenType.OPENING_BRACE
					&& tokenPreBefore.type != TokenType.CLOSING_BRACE
					&& tokenPreBefore.type != TokenType.LABEL_COLON
				   ) {
					if(tokenPreBefore.type == TokenType.COMMA) {
						Token tOpenBrace = getPrevOpeningBrace(m_token);
						TypeElement typeOb = tOpenBrace.typeElement;
						if(!(tokenPreBefore.bracketLevel > 0 && isBrackets)
							&& (typeOb != TypeElement.OPENBR_CLASS && typeOb != TypeElement.OPENBR)
							&& (tn.type != TokenType.OPENING_BRACE && tn.type != TokenType.CLOSING_BRACE)) {

							indent += Options.ContinuationIndent;
						}
					}
					else if(tn.statementType == Statement.NONE) {
						if ((!isBrackets
							|| m_lastStatementLineToken.bracketLevel + m_lastStatementLineToken.sqbracketLevel == tn.bracketLevel + tn.sqbracketLevel)
							&& (tn.type != TokenType.OPENING_BRACE && tn.type != TokenType.CLOSING_BRACE)) {
							indent += Options.ContinuationIndent;
						}
					}
					else if(!isStatement) {
						m_lastStatementLineToken = tn;
					}
					else {
						indent += Options.ContinuationIndent;
					}
				}
			}


			//--------------
			if(Options.IndentComments != INDENT_COMMENTS.NOINDENT) {
				if(tn.commentType == CommentType.C || tn.commentType == CommentType.DOC) {
					if(!tn.textSource.StartsWith("/*"))
						indent += 1;
				}
			}

			return indent;
		}


		private void markStartOfStatement(Token tok) {
			Token tn = tok;
			Token tnPrev = null;
			while(tn != null) {
				tn = tn.prevToken;
				if(tn == null)
					break;
				if(tn.commentType == CommentType.NONE) {

					if(tn.type == TokenType.SEMICOLON) {
						return;
					}
					else if(tn.type == TokenType.CLOSING_BRACE || tn.type == TokenType.OPENING_BRACE) {
						if(tn.bracesLevel == tok.bracesLevel
							&& tn.bracketLevel == tok.bracketLevel
							&& tn.sqbracketLevel == tok.sqbracketLevel) {
							if(tnPrev == null || tnPrev.statementType != Statement.NONE)
								break;
							tnPrev.statementType = Statement.UNKNOWN;
							return;
						}
					}
					if(tn.statementType != Statement.NONE)
						return;
					if(tn.type != TokenType.SPACE && tn.type != TokenType.EOL) {
						tnPrev = tn;
					}
				}
			}
		}


		private void markNextStatementAndTypeElement(Token tok) {
			Token tn = tok;
			for(Token tnn = tn.nextToken; tnn != null; tnn = tnn.nextToken) {
				if(tnn.commentType == CommentType.NONE && tnn.type != TokenType.EOL && tnn.type != TokenType.SPACE && tnn.type != TokenType.SEMICOLON) {
					if(tnn.statementType == Statement.NONE)
						tnn.statementType = Statement.UNKNOWN;
					if(tnn.typeElement == TypeElement.NONE)
						tnn.typeElement = TypeElement.UNKNOWN;
					return;
				}
			}
		}
		private void markNextStatementAndTypeElementAfterSemicolon(Token tok) {
			Token tn = tok;
			Token tnn = tn.nextToken;
			bool semicolonFound = false;
			Token tStart = null;
			for(; tnn != null; tnn = tnn.nextToken) {
				if(semicolonFound == false) {
					if(tStart == null)
						if(tnn.commentType == CommentType.NONE && tnn.type != TokenType.EOL && tnn.type != TokenType.SPACE) {
							tStart = tnn;
						}
					if(tStart != null && tStart.bracesLevel == tnn.bracesLevel
						&& tStart.bracketLevel == tnn.bracketLevel
						&& tStart.sqbracketLevel == tnn.sqbracketLevel) {
						if(tnn.type == TokenType.SEMICOLON)
							semicolonFound = true;
					}
				}
				else if(tnn.commentType == CommentType.NONE && tnn.type != TokenType.EOL && tnn.type != TokenType.SPACE) {
					if(tnn.statementType == Statement.NONE)
						tnn.statementType = Statement.UNKNOWN;
					if(tnn.typeElement == TypeElement.NONE)
						tnn.typeElement = TypeElement.UNKNOWN;
					return;
				}
			}
		}
		private void markNextStatementAndTypeElementAfterWhileAndSemicolon(Token tok) {
			Token tn = tok;
			Token tnn = tn.nextToken;
			bool semicolonFound = false;
			Token tStart = null;
			for(; tnn != null; tnn = tnn.nextToken) {
				if(semicolonFound == false) {
					if(tStart == null)
						if(tnn.commentType == CommentType.NONE && tnn.type != TokenType.EOL && tnn.type != TokenType.SPACE) {
							tStart = tnn;
						}
					if(tStart != null && tStart.bracesLevel == tnn.bracesLevel
						&& tStart.bracketLevel == tnn.bracketLevel
						&& tStart.sqbracketLevel == tnn.sqbracketLevel
						&& tnn.type != TokenType.OPENING_BRACKET // while(a) user stays there and will not enter a semicolon
						&& tnn.type != TokenType.CLOSING_BRACKET) {
						if(tnn.type == TokenType.SEMICOLON)
							semicolonFound = true;
					}
				}
				else if(tnn.commentType == CommentType.NONE && tnn.type != TokenType.EOL && tnn.type != TokenType.SPACE) {
					if(tnn.statementType == Statement.NONE)
						tnn.statementType = Statement.UNKNOWN;
					if(tnn.typeElement == TypeElement.NONE)
						tnn.typeElement = TypeElement.UNKNOWN;
					return;
				}
			}
		}

		private void markNextStatementAndTypeElement(Token tok, LF_CASE condition) {
			Token tn = tok;
			for(Token tnn = tok.nextToken; tnn != null; tnn = tnn.nextToken) {
				if(tnn.commentType == CommentType.NONE && tnn.type != TokenType.EOL && tnn.type != TokenType.SPACE && tnn.type != TokenType.SEMICOLON) {
					if(tnn.statementType == Statement.NONE) {
						tnn.typeElement = TypeElement.UNKNOWN;
						if(condition == LF_CASE.ALWAYS) {
							tnn.statementType = Statement.UNKNOWN;
						}
						else if(condition == LF_CASE.BEFORECLOSEIN && Utils.isFirstTokenInLine(tnn)) {
							tnn.statementType = Statement.UNKNOWN;
						}
					}
					return;
				}
			}
		}


		private void unmarkNextStatement(Token tok, Token tok1) {
			Token tn = tok;
			for(Token tnn = tn.nextToken; tnn != null; tnn = tnn.nextToken) {
				if(tnn == tok1)
					break;
				if(tnn.commentType == CommentType.NONE && tnn.type != TokenType.EOL && tnn.type != TokenType.SPACE && tnn.type != TokenType.SEMICOLON) {
					if(tnn.statementType == Statement.UNKNOWN)
						tnn.statementType = Statement.NONE;
					return;
				}
			}
		}
		private Token getNextStatementToken(Token tok) {
			Token tn = tok;
			for(Token tnn = tn.nextToken; tnn != null; tnn = tnn.nextToken) {
				if(tnn.statementType != Statement.NONE)
					return tnn;
			}
			return null;
		}

		private void insertSingleSpace(Token tokenFirst, Token tokenNext) {
			if(tokenFirst.type == TokenType.SPACE) {
				Token t = tokenFirst.prevToken;
				while(t != null) {
					if(t.type == TokenType.EOL)
						return;
					else if(t.type != TokenType.SPACE)
						break;
					else return; // guarantees one space
				}
				tokenFirst.textSource = " ";
				return;
			}
			if(tokenNext.type == TokenType.SPACE) {
				tokenNext.textSource = " ";
				return;
			}
			Token tok = (Token)tokenFirst.Clone();
			tok.type = TokenType.SPACE;
			tok.textSource = " ";
			tok.statementType = Statement.NONE;
			tok.prevToken = tokenFirst;
			tok.nextToken = tokenNext;
			tokenFirst.nextToken = tok;
			tokenNext.prevToken = tok;
		}

		private void removePossibleSpaces(Token tokenFirst, Token tokenNext) {
			tokenFirst.nextToken = tokenNext;
			tokenNext.prevToken = tokenFirst;
		}

		private Token getLabelColonToken(Token tok) {
			Token tn = tok;
			for(; tn != null && tn.type != TokenType.COLON; tn = tn.nextToken) {

			}
			return tn;
		}

		private void handleDirectivesStack(Token tok) {
			if(tok.type != TokenType.PREPROC_START)
				return;

			Token ppd = tok.nextToken;
			if(ppd != null) {
				//PPD preprocessor stack operations
				if(ppd.keyWord == Token.D_IF /*if*/  || ppd.keyWord == Token.D_IFDEF /*ifdef*/  || ppd.keyWord == Token.D_IFNDEF /*ifndef*/) {
					saveStackDirectiveIf();
				}
				else if(ppd.keyWord == Token.D_ELSE /*else */) {
					saveStackDirectiveElse();
				}
				else if(ppd.keyWord == Token.D_ELIF /*elif */) {
					saveStackDirectiveElseIf();
				}
				else if(ppd.keyWord == Token.D_ENDIF /*endif*/) {
					saveStackDirectiveEndif();
				}
			}
		}
		private void saveStackDirectiveIf() {
			try {
				m_cur.DirectiveIf(current2);
				current2 = current2.Clone() as Current2;
			} catch(Exception ) {}
		}

		private void saveStackDirectiveElse() {
			try {
				current2 = m_cur.DirectiveElse();
			}
			catch(Exception ) {
			}
		}

		private void saveStackDirectiveElseIf() {
			try {
				current2 = m_cur.DirectiveElseIf();
			}
			catch(Exception ) {
			}
		}

		private void saveStackDirectiveEndif() {
			try {
				m_cur.DirectiveEndif();
			}
			catch(Exception ) {
			}
		}

		private void savePopStack() {
			try {
				if(m_cur.Count > 0) {
					current2 = m_cur.Pop();
				}
				else {
					current2 = new Current2(this);
				}
			} catch(Exception ) {
				current2 = new Current2(this);
			}
		}

		private void savePushStack() {
			m_cur.Push(current2);
			current2 = current2.Clone() as Current2;
			current2.subsectionLevel++;
		}

		private string stackContents() {
			StringBuilder sb = new StringBuilder("\nStackContents:");
			sb.Append("\n" + m_token);
			Current2[] mCur = new Current2[m_cur.Count];
			m_cur.CopyTo(mCur, 0);
			for(int i = 0; i < m_cur.Count; i++) {
				Current2 cur = mCur[i];
				sb.Append("\n    <" + i + ">: subsectionLevel=" + cur.subsectionLevel + " parentType=" + cur.parentType);
			}
			System.Diagnostics.StackTrace stkTrc = new System.Diagnostics.StackTrace(true);
			for(int i = 2; i < 3; i++) {
				sb.Append("\n" + stkTrc.GetFrame(i));
			}
			if(m_token.statementType == Statement.NONE) {
				m_token.statementType = Statement.UNKNOWN;
				for(Token tok = m_token.prevToken; tok != null; tok = tok.prevToken) {
					if(tok.statementType != Statement.NONE) {
						sb.Append("\n prevStatement=" + tok);
						break;
					}
				}
				m_token.statementType = Statement.NONE;
			}
			return sb.ToString();
		}

		private void handleDirectivesStackExt3(Token tok) {
			if(tok.type != TokenType.PREPROC_START)
				return;

			Token ppd = tok.nextToken;
			if(ppd != null) {
				if(ppd.keyWord == Token.D_IF /*if*/  || ppd.keyWord == Token.D_IFDEF /*ifdef*/  || ppd.keyWord == Token.D_IFNDEF /*ifndef*/) {
					saveStackDirectiveIf3();
				}
				else if(ppd.keyWord == Token.D_ELSE /*else */) {
					saveStackDirectiveElse3();
				}
				else if(ppd.keyWord == Token.D_ELIF /*elif */) {
					saveStackDirectiveElseIf3();
				}
				else if(ppd.keyWord == Token.D_ENDIF /*endif*/) {
					saveStackDirectiveEndif3();
				}
			}
		}

		private void saveStackDirectiveIf3() {
			try {
				m_cur3.DirectiveIf(current3.Clone() as Current3);
			} catch(Exception ) {}
		}

		private void saveStackDirectiveElse3() {
			try {
				current3 = m_cur3.DirectiveElse();
			} catch(Exception ) {}
		}

		private void saveStackDirectiveElseIf3() {
			try {
				current3 = m_cur3.DirectiveElseIf();
			} catch(Exception ) {}
		}

		private void saveStackDirectiveEndif3() {
			try {
				m_cur3.DirectiveEndif();
			} catch(Exception ) {}
		}


		// -----------------------------------
		protected internal class Current2 : ICloneable {
			private CppFormatterImpl parent;
			public int bodyIndent;
			public int subsectionLevel;
			public int namespaceLevel;
			public TypeElement parentType;

			public Current2(CppFormatterImpl parent) {
				this.parent = parent;
				clear();
			}

			public void clear() {
				bodyIndent = 0;
				subsectionLevel = 0; // Like Class-Operation-Class-Operation
				namespaceLevel = 0;
				parentType = TypeElement.NONE;
			}


			public void assignTo(Token tok) {
				if(tok == null)
					return;
				tok.parentType = parentType;
			}

			public bool Equals(Current2 c1, Current2 c2) {
				if(c1 == null && c2 == null)
					return true;
				if(c1 == null || c2 == null)
					return false;
				if(c1.bodyIndent == c2.bodyIndent
					&& c1.parentType == c2.parentType
					&& c1.subsectionLevel == c2.subsectionLevel
					&& c1.namespaceLevel == c2.namespaceLevel) {
					return true;
				}
				return false;
			}

			public virtual object Clone() {
				try {
					return MemberwiseClone();
				} catch(Exception ) {
				}
				return null;
			}
		}

		protected internal class StackExt {
			private List<Current2> curList = new List<Current2>(50);
			private Stack<int> intDirectiveStack = new Stack<int>(50);
			private Stack<Current2> curDirectiveStack = new Stack<Current2>();
			private int stackCount;
			private CppFormatterImpl parent;

			public StackExt(CppFormatterImpl parent) {
				this.parent = parent;
				Clear();
				ClearDirectives();
			}

			public int Count {
				set {
					stackCount = value;
				}
				get {
					return stackCount;
				}
			}

			public void Push(Current2 cur2) {
				try {
					if(stackCount >= 0) {
						if(stackCount < curList.Count) {
							curList[stackCount] = cur2;

						}
						else {
							while(stackCount >= curList.Count) {
								curList.Add(cur2);
							}
						}
					}
					stackCount++;
				} catch(Exception ) {
				}
			}

			public Current2 Pop() {
				Current2 cur2 = null;
				try {
					if(stackCount == 0) {
						return cur2;
					}
					stackCount--;
					cur2 = curList[stackCount];
				}
				catch(Exception ) {
				}
				return cur2;
			}

			public Current2 Peek(int i) {
				Current2 cur2 = null;
				try {
					if(stackCount <= i) {
						return cur2;
					}
					cur2 = curList[stackCount - i - 1].Clone()as Current2;
				}
				catch(Exception ) {
				}
				return cur2;
			}

			public void Clear() {
				stackCount = 0;
				curList.Clear();
			}

			public void CopyTo(Current2[] curArr, int start) {
				try {
					if(stackCount > 0)
						curList.CopyTo(0, curArr, start, stackCount);
				} catch(Exception ) { }
			}

			//----------------------------------------------
			public void ClearDirectives() {
				intDirectiveStack.Clear();
				curDirectiveStack.Clear();
			}

			public void DirectiveIf(Current2 cur2) {
				try {
					curDirectiveStack.Push(cur2);
					intDirectiveStack.Push(stackCount);
				}
				catch(Exception ) {
				}
			}

			public Current2 DirectiveElse() {
				Current2 cur2 = null;
				try {
					if(curDirectiveStack.Count > 0) {
						cur2 = curDirectiveStack.Peek();
						stackCount = intDirectiveStack.Peek();
					}
					else cur2 = parent.current2;
					DirectiveIf(cur2);
				}
				catch(Exception ) {
				}
				return cur2;
			}

			public Current2 DirectiveElseIf() {
				return DirectiveElse();
			}

			public Current2 DirectiveEndif() {
				Current2 cur2 = null;
				try {
					if(curDirectiveStack.Count > 0) {
						curDirectiveStack.Pop();
						intDirectiveStack.Pop();
					}
					else cur2 = parent.current2;
				}
				catch(Exception ) {
				}
				return cur2;
			}
		}

		//--------------
		protected internal class Current3 : ICloneable {
			private CppFormatterImpl parent;
			public bool startHandle;
			public bool startHandleLoop;
			public bool withCondition;
			public Statement type;
			public int bodyLevel;
			public bool incrementEnd;
			public bool inBraces;
			public int bracesLevel;
			public int bracketsLevel;
			public int sqBracketsLevel;

			public Current3(CppFormatterImpl parent) {
				this.parent = parent;
				clear();
			}

			public void clear() {
				startHandle = true;
				startHandleLoop = true;
				withCondition = false;
				type = Statement.NONE;
				bodyLevel = 0;
				incrementEnd = true;
				inBraces = false;
				bracesLevel = 0;
				bracketsLevel = 0;
				sqBracketsLevel = 0;
			}

			public virtual object Clone() {
				try {
					return MemberwiseClone();
				} catch(Exception ) {
				}
				return null;
			}
		}

		protected internal class StackExt3 {
			private List<Current3> curList = new List<Current3>(50);
			private Stack<int> intDirectiveStack = new Stack<int>(50);
			private Stack<Current3> curDirectiveStack = new Stack<Current3>();
			private int stackCount;
			private CppFormatterImpl parent;

			public StackExt3(CppFormatterImpl parent) {
				this.parent = parent;
				Clear();
				ClearDirectives();
			}

			public int Count {
				set {
					stackCount = value;
				}
				get {
					return stackCount;
				}
			}

			public void Push(Current3 cur3) {
				try {
					if(stackCount >= 0) {
						if(stackCount < curList.Count) {
							curList[stackCount] = cur3;

						}
						else {
							while(stackCount >= curList.Count) {
								curList.Add(cur3);
							}
						}
					}
					stackCount++;
				} catch(Exception ) {
				}
			}

			public Current3 Pop() {
				Current3 cur3 = parent.current3;
				try {
					if(stackCount == 0)
						return cur3;
					stackCount--;
					cur3 = curList[stackCount];
				}
				catch(Exception ) {
				}
				return cur3;
			}

			public Current3 Peek(int i) {
				Current3 cur3 = parent.current3;
				try {
					if(stackCount <= i)
						return cur3;
					cur3 = curList[stackCount - i - 1].Clone() as Current3;
				}
				catch(Exception ) {
				}
				return cur3;
			}

			public Current3 Peek() {
				return Peek(0);
			}

			public void Clear() {
				stackCount = 0;
				curList.Clear();
			}

			public void CopyTo(Current3[] curArr, int start) {
				try {
					if(stackCount > 0)
						curList.CopyTo(0, curArr, start, stackCount);
				} catch(Exception ) { }
			}

			//----------------------------------------------

			public void ClearDirectives() {
				intDirectiveStack.Clear();
				curDirectiveStack.Clear();
			}

			public void DirectiveIf(Current3 cur3) {
				try {
					curDirectiveStack.Push(cur3);
					intDirectiveStack.Push(stackCount);
				}
				catch(Exception ) {
				}
			}

			public Current3 DirectiveElse() {
				Current3 cur3 = null;
				try {
					if(curDirectiveStack.Count > 0) {
						cur3 = curDirectiveStack.Pop();
						stackCount = intDirectiveStack.Pop();
					}
					else {
						cur3 = parent.current3;
					}
					DirectiveIf(cur3);
				}
				catch(Exception ) {
				}
				return cur3;
			}

			public Current3 DirectiveElseIf() {
				Current3 cur3 = null;
				try {
					if(curDirectiveStack.Count > 0) {
						cur3 = curDirectiveStack.Pop();
						stackCount = intDirectiveStack.Pop();
					}
					else {
						cur3 = parent.current3;
					}
					DirectiveIf(cur3);
				}
				catch(Exception ) {
				}
				return cur3;
			}

			public Current3 DirectiveEndif() {
				Current3 cur3 = null;
				try {
					if(curDirectiveStack.Count > 0) {
						curDirectiveStack.Pop();
						intDirectiveStack.Pop();
					}
					else {
						cur3 = parent.current3;
					}
				}
				catch(Exception ) {
				}
				return cur3;
			}
		}
	}
}
