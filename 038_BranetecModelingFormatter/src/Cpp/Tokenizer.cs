/*
 * A C/C++ lexer that splits a source string into tokens, one per call, with each token's position
 * and its link to the previous token. init loads the text and resets all state, and every
 * nextToken call then picks a token kind for the character at the current position and advances
 * past it through buildNewToken. State kept between calls (the open comment kind, the brace,
 * bracket and square-bracket depths, and whether only whitespace or comments precede the position
 * on the line) is copied onto every token. A stack saves that state at #if-style directives so
 * #else and #elif branches restart from the same nesting. One lazily created instance is shared
 * through Instance, so each source must be fully tokenized after its own init call before another
 * is loaded.
 */
using System;
using System.Collections.Generic;

namespace Branetec.Modeling.Formatter.Cpp
{
	public class Tokenizer
	{
		/// <summary>
		/// Characters that form a two-character escape sequence with a preceding backslash in
		/// tryEscSequence.
		/// </summary>
		private const string EscChars = @"abfnrtv'""\?";

		public static Tokenizer Instance
		{
			get
			{
				// Created on first access and reused by every later caller, since the constructor
				// is private.
				if (ourInstance == null) {
					ourInstance = new Tokenizer();
				}
				return ourInstance;
			}
		}

		private Tokenizer()
		{
			this.clear();
		}

		public void init(string source)
		{
			// All state is reset before the new text is loaded, so a half-read previous source
			// leaves no comment mode, nesting or #if stack behind.
			this.clear();
			this.m_strLen = source.Length;
			this.ch_source = source.ToCharArray();
		}

		public void clear()
		{
			// With length zero, nextToken on a cleared tokenizer returns EOF at once.
			this.m_pos = 0;
			this.m_strLen = 0;
			this.ch_source = null;
			this.m_prevToken = null;
			this.m_firstPreprocWord = false;
			this.m_firstInLine = true;
			this.current1 = new Tokenizer.Current1();
			this.m_cur.Clear();
		}

		public Token nextToken()
		{
			// EOF carries an empty string, so the position does not move and repeated calls keep
			// returning EOF.
			if (this.m_pos >= this.m_strLen) {
				return this.buildNewToken(TokenType.EOF, string.Empty);
			}
			if (this.isEOL(this.m_pos)) {
				this.m_firstInLine = true;
				// Line comments and preprocessor lines end at a line break, while block comments
				// stay open across it.
				if (this.current1.commentType == CommentType.INLINE || this.current1.commentType == CommentType.INLINE_DOC || this.current1.commentType == CommentType.PREPROC) {
					this.current1.commentType = CommentType.NONE;
				}
				// "\r\n" becomes one EOL token, and a lone '\r' or '\n' becomes a one-character
				// EOL.
				if (this.test("\r\n", this.m_pos)) {
					return this.buildNewToken(TokenType.EOL, "\r\n");
				}
				return this.buildNewToken(TokenType.EOL, new string(this.getChar(this.m_pos), 1));
			}
			else {
				if (this.current1.commentType != CommentType.NONE) {
					// Inside a comment or directive the rest of the line goes to nextCommentLine,
					// so operators and strings there are never tokenized separately.
					return this.nextCommentLine();
				}
				this.m_firstPreprocWord = false;
				if (this.test("/**/", this.m_pos)) {
					this.current1.commentType = CommentType.C;
					return this.buildNewToken(TokenType.COMMENT_START, "/*");
				}
				// A banner start of three or more stars becomes a plain comment whose start token
				// keeps the whole star run (see getCommentStartLine).
				if (this.test("/***", this.m_pos)) {
					string commentStartLine = this.getCommentStartLine(this.m_pos);
					this.current1.commentType = CommentType.C;
					return this.buildNewToken(TokenType.COMMENT_START, commentStartLine);
				}
				if (this.test("/**", this.m_pos)) {
					this.current1.commentType = CommentType.DOC;
					return this.buildNewToken(TokenType.DOC_COMMENT_START, "/**");
				}
				if (this.test("/*", this.m_pos)) {
					this.current1.commentType = CommentType.C;
					return this.buildNewToken(TokenType.COMMENT_START, "/*");
				}
				if (this.test("///", this.m_pos)) {
					this.current1.commentType = CommentType.INLINE_DOC;
					return this.buildNewToken(TokenType.INLINE_DOCCOMMENT_START, "///");
				}
				if (this.test("//", this.m_pos)) {
					this.current1.commentType = CommentType.INLINE;
					return this.buildNewToken(TokenType.INLINE_COMMENT_START, "//");
				}
				// Comment tokens return before m_firstInLine is cleared, so '#' after leading
				// whitespace or a comment on the same line still starts a directive.
				if (this.m_firstInLine && this.getChar(this.m_pos) == '#') {
					this.current1.commentType = CommentType.PREPROC;
					this.m_firstPreprocWord = true;
					return this.buildNewToken(TokenType.PREPROC_START, "#");
				}
				Token token = this.tryWhiteSpace();
				if (token != null) {
					return token;
				}
				this.m_firstInLine = false;

				int num = this.stringStartTokenLength();
				if (num > 0) {
					return this.nextStringToken(num);
				}
				num = this.quoteStartTokenLength();
				if (num > 0) {
					return this.nextQuotedToken(num);
				}
				int patternLength = 0;
				num = 0;
				// A PatternData prefix match skips the operator table, and its length is handed to
				// tryWord so the prefix becomes part of the word.
				while (num < Token.PATTERN_DATA_LEN) {
					if (this.test(Token.PatternData[num], this.m_pos)) {
						patternLength = Token.PatternData[num].Length;
						break;
					}
					num++;
				}
				if (patternLength == 0) {
					char ch2 = this.getChar(this.m_pos + 1);
					num = 0;
					while (num < Token.CPP_DATA_LEN) {
						string entry = Token.CppData[num].entry;
						if (this.test(entry, this.m_pos)) {
							TokenType type = Token.CppData[num].type;
							// Closing symbols decrement before the token is built and opening ones
							// increment after, so both symbols of a pair carry the outer level:
							// "{" at depth 0 is stamped 0 and raises it to 1, and the matching "}"
							// lowers it back and is stamped 0.
							if (type == TokenType.CLOSING_BRACE) {
								this.current1.bracesLevel--;
							} else if (type == TokenType.CLOSING_BRACKET) {
								this.current1.bracketLevel--;
							} else if (type == TokenType.CLOSING_SQBRACKET) {
								this.current1.sqbracketLevel--;
							}
							// A '.' followed by a digit is not an operator, so ".5" falls through
							// to tryDecNumber.
							if (!entry.Equals(".") || !this.isDigit(ch2)) {
								Token token2 = this.buildNewToken(type, entry);
								if (type == TokenType.OPENING_BRACE) {
									this.current1.bracesLevel++;
								} else if (type == TokenType.OPENING_BRACKET) {
									this.current1.bracketLevel++;
								} else if (type == TokenType.OPENING_SQBRACKET) {
									this.current1.sqbracketLevel++;
								}
								return token2;
							}
						}
						num++;
					}
					token = this.tryEscSequence();
					if (token != null) {
						return token;
					}
				}
				token = this.tryWord(patternLength);
				if (token != null) {
					return token;
				}
				token = this.tryHexNumber();
				if (token != null) {
					return token;
				}
				token = this.tryDecNumber();
				if (token != null) {
					return token;
				}
				// Anything no rule claims becomes a one-character UNKNOWN token, so the lexer
				// always moves forward.
				return this.buildNewToken(TokenType.UNKNOWN, this.m_pos, this.m_pos + 1);
			}
		}

		/// <summary>
		/// Scans a decimal literal: digits, at most one dot before any exponent, one exponent
		/// marker (d, D, e or E), and a sign only right after that marker. For "1.5e-3f" the loop
		/// stops at 'f', a one-character float suffix is added, and the token is "1.5e-3f".
		/// </summary>
		private Token tryDecNumber()
		{
			char ch = this.getChar(this.m_pos);
			char ch2 = this.getChar(this.m_pos + 1);
			if (!this.isDigit(ch)) {
				if (ch != '.' || !this.isDigit(ch2)) {
					return null;
				}
			}
			bool hasDot = false;
			bool hasExponent = false;
			bool signAllowed = false;
			TokenType type = TokenType.NUMBER;
			if (ch == '.') {
				hasDot = true;
				type = TokenType.NUMBER;
			}
			int end;
			for (end = this.m_pos + 1; end < this.m_strLen; end++) {
				ch = this.getChar(end);
				if (this.isDigit(ch)) {
					signAllowed = false;
				} else {
					if (!hasExponent && (ch == 'd' || ch == 'D' || ch == 'e' || ch == 'E')) {
						hasExponent = true;
						signAllowed = true;
					} else {
						if (signAllowed && (ch == '+' || ch == '-')) {
							signAllowed = false;
							continue;
						}
						// A second dot, a dot after the exponent, or a dot followed by another dot
						// ends the number, so "1..2" yields "1" first.
						if (hasDot || hasExponent || ch != '.' || this.getChar(end + 1) == '.') {
							break;
						}
						hasDot = true;
					}
				}
			}
			int floatSuffixLength = this.floatingSuffixLength(end);
			int suffixLength = this.intSuffixLength(end);
			// The longer of the two suffix readings wins: for "10ul" the float reading gives 1 and
			// the integer reading gives 2, so "ul" is taken.
			if (floatSuffixLength > suffixLength) {
				suffixLength = floatSuffixLength;
			}
			end += suffixLength;
			return this.buildNewToken(type, this.m_pos, end);
		}

		private bool isDigit(char ch)
		{
			return char.IsDigit(ch);
		}

		/// <summary>
		/// Counts an integer suffix: any number of u/U, one l or ll in either case, and one width
		/// suffix of i8, i16, i32, i64 or ii. "UL" gives 2 and "i64" gives 3, and a lone 'i'
		/// followed by anything else adds nothing.
		/// </summary>
		private int intSuffixLength(int pos)
		{
			bool hasWidth = false;
			bool hasLong = false;
			int length = 0;
			while (pos < this.m_strLen) {
				char ch = this.getChar(pos);
				char ch2 = this.getChar(pos + 1);
				if (ch == 'u' || ch == 'U') {
					length++;
					pos++;
				} else if (!hasLong && (ch == 'l' || ch == 'L') && (ch2 == 'l' || ch2 == 'L')) {
					hasLong = true;
					length += 2;
					pos += 2;
				} else if (!hasLong && (ch == 'l' || ch == 'L')) {
					hasLong = true;
					length++;
					pos++;
				} else {
					if (hasWidth || (ch != 'i' && ch != 'I')) {
						break;
					}
					hasWidth = true;
					if (ch2 == 'i' || ch2 == 'I') {
						length += 2;
						pos += 2;
					} else if (this.test("64", pos + 1) || this.test("32", pos + 1) || this.test("16", pos + 1)) {
						length += 3;
						pos += 3;
					} else {
						if (!this.test("8", pos + 1)) {
							break;
						}
						length += 2;
						pos += 2;
					}
				}
			}
			return length;
		}

		private int potentSuffixLength(int pos)
		{
			int length = 0;
			char ch = this.getChar(pos);
			char ch2 = this.getChar(pos + 1);
			if (ch == 'd' || ch == 'D' || ch == 'e' || ch == 'E') {
				length++;
				pos++;
				if (ch2 == '+' || ch2 == '-') {
					length++;
					pos++;
				}
			}
			while (pos < this.m_strLen) {
				ch = this.getChar(pos);
				if (!this.isDigit(ch)) {
					break;
				}
				length++;
				pos++;
			}
			return length;
		}

		/// <summary>
		/// Only a single suffix character is recognised here, so "1.0fl" takes just the 'f'.
		/// </summary>
		private int floatingSuffixLength(int pos)
		{
			char ch = this.getChar(pos);
			if (ch == 'u' || ch == 'U' || ch == 'f' || ch == 'F' || ch == 'd' || ch == 'D' || ch == 'l' || ch == 'L') {
				return 1;
			}
			return 0;
		}

		private bool isOctalDigit(char ch)
		{
			return ch >= '0' && ch < '8';
		}

		private Token tryHexNumber()
		{
			char ch = this.getChar(this.m_pos);
			char c = this.getChar(this.m_pos + 1);
			// Requires a literal "0x" or "0X" prefix; a number such as "12" is left to
			// tryDecNumber.
			if (ch != '0' || (c != 'x' && c != 'X')) {
				return null;
			}
			int length = 0;
			// getChar returns '\0' past the end, which is not a hex digit, so the scan stops at
			// the end of the source. "0x" with no digits still becomes a two-character NUMBER.
			while (true) {
				ch = this.getChar(this.m_pos + 2 + length);
				if (!Uri.IsHexDigit(ch)) {
					break;
				}
				length++;
			}
			int suffixLength = this.intSuffixLength(this.m_pos + 2 + length);
			length += suffixLength;
			return this.buildNewToken(TokenType.NUMBER, this.m_pos, this.m_pos + 2 + length);
		}

		private Token tryWhiteSpace()
		{
			int i;
			for (i = this.m_pos; i < this.m_strLen; i++) {
				// The scan stops at a line break so line ends always come out as their own EOL
				// tokens.
				if (this.isEOL(i)) {
					break;
				}
				char c = this.getChar(i);
				if (!char.IsWhiteSpace(c)) {
					break;
				}
			}
			if (i == this.m_pos) {
				return null;
			}
			return this.buildNewToken(TokenType.SPACE, this.m_pos, i);
		}

		private Token tryWord(int patternLength)
		{
			// end starts past any PatternData prefix matched in nextToken; without a prefix a word
			// must begin with a letter, '$' or '_'.
			int end = this.m_pos + patternLength;
			bool startsIdentifier = this.isCppIdentifierStart(end);
			if (patternLength == 0 && !startsIdentifier) {
				return null;
			}
			if (startsIdentifier) {
				end++;
				// '$' may start an identifier but isIdentifierPart does not accept it, so "a$b"
				// splits into "a" and "$b".
				while (end < this.m_strLen && this.isCppIdentifierPart(end)) {
					end++;
				}
			}
			Token token = this.buildNewToken(TokenType.WORD, this.m_pos, end);
			string textSource = token.textSource;
			// The first keyword table entry equal to the whole word sets keyWord; other words keep
			// the keyWord value the Token constructor gives them.
			for (int i = 0; i < Token.CPP_KEYWORDS_NUM; i++) {
				if (textSource.Equals(Token.cppKeyWordData[i].entry)) {
					token.keyWord = Token.cppKeyWordData[i].id;
					break;
				}
			}
			return token;
		}

		public bool isCppIdentifierStart(int i)
		{
			char c = this.getChar(i);
			return char.IsLetter(c) || c == '$' || c == '_';
		}

		private bool isCppIdentifierPart(int i)
		{
			char c = this.getChar(i);
			return char.IsLetterOrDigit(c) || c == '_';
		}

		/// <summary>
		/// Handles a backslash outside a string: a listed escape character gives two characters,
		/// '0'-'7' gives up to four octal digits, x/X gives "\x" plus up to four hex digits, and a
		/// backslash before a line break becomes a LINE_CONTIN that includes the break. "\x1F" has
		/// length 4.
		/// </summary>
		private Token tryEscSequence()
		{
			if (this.getChar(this.m_pos) != '\\') {
				return null;
			}
			int length = 1;
			TokenType type = TokenType.ESC_SEQUENCE;
			char c = this.getChar(this.m_pos + 1);
			if (EscChars.IndexOf(c) >= 0) {
				length = 2;
			} else {
				int digitCount = 0;
				if (this.isOctalDigit(c)) {
					while (digitCount < 4) {
						length++;
						c = this.getChar(this.m_pos + length);
						if (!this.isOctalDigit(c)) {
							break;
						}
						digitCount++;
					}
				} else if (c == 'x' || c == 'X') {
					while (digitCount < 5) {
						length++;
						c = this.getChar(this.m_pos + length);
						if (!Uri.IsHexDigit(c)) {
							break;
						}
						digitCount++;
					}
				} else {
					if (!this.isEOL(this.m_pos + 1)) {
						// Any other character after the backslash returns null, and the backslash
						// later becomes a one-character UNKNOWN token.
						return null;
					}
					type = TokenType.LINE_CONTIN;
					length = (this.test("\r\n", this.m_pos + 1) ? 3 : 2);
				}
			}
			return this.buildNewToken(type, this.m_pos, this.m_pos + length);
		}

		/// <summary>
		/// '\0' past the end lets every lookahead read beyond the text without bounds checks at the
		/// call sites.
		/// </summary>
		private char getChar(int pos)
		{
			try {
				if (pos < this.m_strLen) {
					return this.ch_source[pos];
				}
			} catch {
				return '\0';
			}
			return '\0';
		}

		private char getChar(string s, int offset)
		{
			try {
				if (offset < s.Length) {
					return s[offset];
				}
			} catch {
				return '\0';
			}
			return '\0';
		}

		public Token nextStringToken(int startLength)
		{
			// The character after a backslash is skipped so an escaped quote does not end the
			// string; an unterminated string runs to the end of the text, across line breaks.
			for (int pos = this.m_pos + startLength; pos < this.m_strLen; pos++) {
				if (this.test("\\", pos)) {
					pos++;
				} else {
					int endLength = this.stringEndTokenLength(pos);
					if (endLength > 0) {
						return this.buildNewToken(TokenType.STRING, this.m_pos, pos + endLength);
					}
				}
			}
			return this.buildNewToken(TokenType.STRING, this.m_pos, this.m_strLen);
		}

		private Token nextQuotedToken(int startLength)
		{
			// Same scan as nextStringToken but ends at a single quote.
			for (int pos = this.m_pos + startLength; pos < this.m_strLen; pos++) {
				if (this.test("\\", pos)) {
					pos++;
				} else {
					int endLength = this.quoteEndTokenLength(pos);
					if (endLength > 0) {
						return this.buildNewToken(TokenType.QUOTED, this.m_pos, pos + endLength);
					}
				}
			}
			return this.buildNewToken(TokenType.STRING, this.m_pos, this.m_strLen);
		}

		private int stringStartTokenLength()
		{
			// Recognised prefixes are S, L, u and U directly before the double quote; the returned
			// length is where the body scan starts.
			if (this.test("\"", this.m_pos)) {
				return 1;
			}
			if (this.test("S\"", this.m_pos) || this.test("L\"", this.m_pos) || this.test("u\"", this.m_pos) || this.test("U\"", this.m_pos)) {
				return 2;
			}
			return 0;
		}

		private int stringEndTokenLength(int j)
		{
			if (this.test("\"", j)) {
				return 1;
			}
			return 0;
		}

		private int quoteStartTokenLength()
		{
			if (this.test("'", this.m_pos)) {
				return 1;
			}
			if (this.test("S'", this.m_pos) || this.test("L'", this.m_pos)) {
				return 2;
			}
			return 0;
		}

		private int quoteEndTokenLength(int j)
		{
			if (this.test("'", j)) {
				return 1;
			}
			return 0;
		}

		private bool isEOL(int pos)
		{
			// '\r' and '\n' each count as a line end here; the "\r\n" pair is merged only in
			// nextToken and the continuation checks.
			if (pos >= this.m_strLen) {
				return false;
			}
			try {
				char c = this.ch_source[pos];
				if (c == '\r' || c == '\n') {
					return true;
				}
			} catch {
				return false;
			}
			return false;
		}

		/// <summary>
		/// Characters that may follow a directive name, so an entry that is a prefix of a longer
		/// directive name only matches when one of these follows it.
		/// </summary>
		private bool isSpaceOrEOLForPreproc(char ch)
		{
			return ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n' || ch == '\\';
		}

		private Token nextCommentLine()
		{
			int end = this.m_pos;
			Token token = null;
			if (this.current1.commentType == CommentType.C || this.current1.commentType == CommentType.DOC) {
				while (end < this.m_strLen) {
					if (this.test("*/", end)) {
						token = this.buildNewToken(TokenType.COMMENT_FINISH, this.m_pos, end + 2);
						token.commentType = this.current1.commentType;
						this.current1.commentType = CommentType.NONE;
						return token;
					}
					if (this.ch_source[end] != '*') {
						break;
					}
					end++;
				}
				end = this.m_pos;
				while (end < this.m_strLen) {
					if (this.isEOL(end) || this.test("*/", end)) {
						break;
					}
					end++;
				}
				token = this.buildNewToken(TokenType.COMMENT_LINE, this.m_pos, end);
			} else if (this.current1.commentType == CommentType.INLINE || this.current1.commentType == CommentType.INLINE_DOC) {
				while (end < this.m_strLen && !this.isEOL(end)) {
					// A backslash before a line break extends a line comment: the break is taken
					// into this token and never reaches the EOL path, so the comment mode carries
					// on to the next line.
					if (this.test("\\", end) && this.isEOL(end + 1)) {
						end += 2;
						if (this.test("\r\n", end)) {
							end++;
						}
						break;
					}
					end++;
				}
				token = this.buildNewToken(TokenType.COMMENT_LINE, this.m_pos, end);
			} else if (this.current1.commentType == CommentType.PREPROC) {
				while (end < this.m_strLen) {
					if (this.isEOL(end)) {
						break;
					}
					if (this.test("\\", end) && this.isEOL(end + 1)) {
						end++;
						if (this.test("\r\n", end)) {
							end++;
						}
						end++;
						break;
					}
					end++;
				}
				token = this.buildNewToken(TokenType.PREPROC_LINE, this.m_pos, end);
				string text = token.textSource.Trim();
				// Only the first line token after '#' is classified; it is trimmed, so whitespace
				// after '#' is allowed. Text shorter than two characters leaves the flag set and
				// keyWord unchanged.
				if (this.m_firstPreprocWord && text.Length > 1) {
					this.m_firstPreprocWord = false;
					token.keyWord = Token.D_OTHER;
					int index = 0;
					while (index < Token.PREPROC_DATA_LEN) {
						string entry = Token.preprocData[index].entry;
						if (text.Equals(entry) || (text.StartsWith(entry) && this.isSpaceOrEOLForPreproc(this.getChar(text, entry.Length)))) {
							token.keyWord = Token.preprocData[index].id;
							break;
						}
						index++;
					}
					int keyWord = token.keyWord;
					// #if, #ifdef and #ifndef save the current nesting, #else and #elif restore
					// it, and #endif drops the saved copy while keeping the state the last branch
					// left. For "#if A {" then "#else {" then "#endif", the depth goes 0, 1, back
					// to 0, then 1, and stays 1.
					if (keyWord == Token.D_IF || keyWord == Token.D_IFDEF || keyWord == Token.D_IFNDEF) {
						this.m_cur.Push((Tokenizer.Current1)this.current1.Clone());
					} else if (this.m_cur.Count > 0) {
						if (keyWord == Token.D_ELSE) {
							this.current1 = (Tokenizer.Current1)this.m_cur.Peek().Clone();
						} else if (keyWord == Token.D_ELIF) {
							this.current1 = (Tokenizer.Current1)this.m_cur.Peek().Clone();
						} else if (keyWord == Token.D_ENDIF) {
							this.m_cur.Pop();
						}
					}
				}
			}
			return token;
		}

		private Token buildNewToken(TokenType type, int start, int finish)
		{
			// finish is clamped to the text length, so callers may pass an end past the last
			// character, as the suffix scans can.
			if (finish > this.m_strLen) {
				finish = this.m_strLen;
			}
			string text = new string(this.ch_source, start, finish - start);
			// The token's position is m_pos before the advance, and each token links to the one
			// built before it.
			Token token = new Token(type, text, this.m_pos, this.m_prevToken);
			token.commentType = this.current1.commentType;
			token.bracesLevel = this.current1.bracesLevel;
			token.bracketLevel = this.current1.bracketLevel;
			token.sqbracketLevel = this.current1.sqbracketLevel;
			this.m_prevToken = token;
			this.m_pos += text.Length;
			return token;
		}

		private Token buildNewToken(TokenType type, string src)
		{
			// src is not read from the source, so it must equal the text at m_pos; m_pos advances
			// by its length.
			Token token = new Token(type, src, this.m_pos, this.m_prevToken);
			token.commentType = this.current1.commentType;
			token.bracesLevel = this.current1.bracesLevel;
			token.bracketLevel = this.current1.bracketLevel;
			token.sqbracketLevel = this.current1.sqbracketLevel;
			this.m_prevToken = token;
			this.m_pos += src.Length;
			return token;
		}

		private bool test(string str, int pos)
		{
			try {
				for (int i = 0; i < str.Length; i++) {
					// Returns false when the pattern would extend past the end instead of failing.
					if (pos + i >= this.m_strLen || str[i] != this.ch_source[pos + i]) {
						return false;
					}
				}
			} catch {
				return false;
			}
			return true;
		}

		private string getCommentStartLine(int pos)
		{
			int i = 4;
			try {
				while (i < this.ch_source.Length) {
					if (pos + i >= this.m_strLen || '*' != this.ch_source[pos + i]) {
						break;
					}
					i++;
				}
				if (pos + i < this.m_strLen && this.ch_source[pos + i] == '/') {
					i--;
				}
			} catch {
				return "/***";
			}
			return new string(this.ch_source, pos, i);
		}

		private static Tokenizer ourInstance;

		private char[] ch_source;

		private int m_pos;

		private int m_strLen;

		private Token m_prevToken;

		private bool m_firstPreprocWord;

		/// <summary>
		/// True at the start of the text and after each line break, and cleared by the first token
		/// that is not whitespace or a comment.
		/// </summary>
		private bool m_firstInLine;

		private Tokenizer.Current1 current1 = new Tokenizer.Current1();

		/// <summary>
		/// One saved snapshot per open #if-style directive, taken while the directive line is being
		/// read.
		/// </summary>
		private Stack<Tokenizer.Current1> m_cur = new Stack<Tokenizer.Current1>();

		/// <summary>
		/// Snapshot of the nesting depths and comment kind that nextToken stamps onto each token
		/// and that the #if stack saves and restores.
		/// </summary>
		protected internal class Current1 : ICloneable
		{
			public Current1()
			{
				this.clear();
			}

			public void clear()
			{
				this.bracesLevel = 0;
				this.bracketLevel = 0;
				this.sqbracketLevel = 0;
				this.commentType = CommentType.NONE;
			}

			/// <summary>
			/// Compares the two arguments field by field and ignores the instance it is called on;
			/// two nulls count as equal.
			/// </summary>
			public bool Equals(Tokenizer.Current1 c1, Tokenizer.Current1 c2)
			{
				if (c1 == null && c2 == null) {
					return true;
				}
				if (c1 == null || c2 == null) {
					return false;
				}
				if (c1.bracesLevel != c2.bracesLevel || c1.bracketLevel != c2.bracketLevel || c1.sqbracketLevel != c2.sqbracketLevel || c1.commentType != c2.commentType) {
					return false;
				}
				return true;
			}

			/// <summary>
			/// Copies all four fields, so a pushed or restored snapshot shares no state with the
			/// live one.
			/// </summary>
			public virtual object Clone()
			{
				try {
					return new Tokenizer.Current1
					{
						bracesLevel = this.bracesLevel,
						bracketLevel = this.bracketLevel,
						commentType = this.commentType,
						sqbracketLevel = this.sqbracketLevel
					};
				} catch {
					return null;
				}
			}

			public int bracesLevel;

			public int bracketLevel;

			public int sqbracketLevel;

			public CommentType commentType;
		}
	}
}
