/*
 * Splits Delphi source text into a linked chain of Token objects, one per nextToken call, after
 * init has loaded the text. State that must outlive a single token, such as bracket depths, an
 * open comment or directive, and asm mode, lives in current1 and is stamped onto every token
 * built. States saved at conditional directives wait on the m_cur stack. While tokenizing, the
 * class records the written spelling of unit-header names and compiler directives, and
 * saveIdentifierTables later records identifiers and keywords from a finished chain. getTokenText
 * and getCompilerDirectiveText then use those tables and Options to re-case token text; init and
 * clear empty every table, so recorded spellings only last until the next source is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Delphi
{
    public class Tokenizer
    {
        /// <summary>
        /// Created on first access to Instance and kept for the life of the process.
        /// </summary>
        private static Tokenizer ourInstance = null;

        /// <summary>
        /// All callers share this one instance, so its position, state and tables belong to
        /// whichever source was last passed to init.
        /// </summary>
        public static Tokenizer Instance
        {
            get
            {
                if (ourInstance == null)
                {
                    ourInstance = new Tokenizer();
                }

                return ourInstance;
            }
        }

        /// <summary>
        /// Filled by init; buildNewToken slices token text directly from it.
        /// </summary>
        private char[] ch_source;
        private int m_pos;  // current position in char array
        private int m_strLen;  // length of char array

        /// <summary>
        /// Last token built; each new token is linked to it, and nextToken reads its type to tell a
        /// directive name from later directive text.
        /// </summary>
        private Token m_prevToken;
        /// <summary>
        /// True from the first program, unit or library keyword until the next semicolon token;
        /// while set, tryWord records each word into namespaces.
        /// </summary>
        private bool handleNamespace;
        /// <summary>
        /// Set the first time a header keyword is seen, so only the first header's name is
        /// recorded; only clear resets it.
        /// </summary>
        private bool namespaceHandled;

        /// <summary>
        /// Tokenizer state that spans tokens: round and square bracket depth, the kind of comment
        /// or directive currently open, and whether asm code is being read.
        /// </summary>
        protected internal class Current1 : ICloneable
        {
            public int bracketLevel;
            public int sqbracketLevel;
            public CommentType commentType;
            public bool asmCode;

            public Current1()
            {
                clear();
            }

            public void clear()
            {
                bracketLevel = 0;
                sqbracketLevel = 0;
                commentType = CommentType.NONE;
                asmCode = false;
            }

            /// <summary>
            /// Compares the two arguments field by field and ignores the instance it is called on;
            /// two nulls compare equal, one null does not.
            /// </summary>
            public bool Equals(Current1 c1, Current1 c2)
            {
                if (c1 == null && c2 == null) return true;
                if (c1 == null || c2 == null) return false;

                if (c1.bracketLevel == c2.bracketLevel &&
                    c1.sqbracketLevel == c2.sqbracketLevel &&
                    c1.commentType == c2.commentType &&
                    c1.asmCode == c2.asmCode)
                    return true;

                return false;
            }

            /// <summary>
            /// MemberwiseClone gives an independent copy here because every field is a value type,
            /// so the saved state on m_cur does not change as tokenizing continues.
            /// </summary>
            public virtual object Clone()
            {
                try
                {
                    return MemberwiseClone();
                }
                catch
                { }
                return null;
            }
        }

        /// <summary>
        /// nextDirective and clear replace this object rather than changing it, so it should always
        /// be read through the field and not kept in a local across calls.
        /// </summary>
        private Current1 current1 = new Current1();

        /// <summary>
        /// Holds one saved state for each D_IF directive that has not yet reached its D_ENDIF.
        /// </summary>
        private Stack<Current1> m_cur = new Stack<Current1>();

        private Tokenizer()
        {
            clear();
        }

        /// <summary>
        /// Calls clear first, so the static spelling tables filled for a previous source are
        /// emptied; saveIdentifierTables therefore has to run after init and after the chain is
        /// built, not before.
        /// </summary>
        public void init(string source)
        {
            clear();

            m_strLen = source.Length;
            ch_source = source.ToCharArray();
        }

        /// <summary>
        /// Besides the position and state, this empties the static tables used by the
        /// EXCEPT_API_IDENTIFIERS capitalization, so spellings from one source are not applied to
        /// the next.
        /// </summary>
        public void clear()
        {
            m_pos = 0;
            m_strLen = 0;
            ch_source = null;
            m_prevToken = null;

            identifiers.Clear();
            keywords.Clear();
            compiler_directives.Clear();

            current1 = new Current1();

            m_cur.Clear();

            namespaces.Clear();
            handleNamespace = false;
            namespaceHandled = false;
        }

        /// <summary>
        /// Returns one token and advances m_pos by its text length. The checks run in a fixed
        /// order: end of text, line end, an open comment or directive, comment and directive
        /// openers, whitespace, strings, symbols from DelphiData, words, hex numbers, then decimal
        /// numbers. Anything left, or any exception thrown along the way, becomes a one-character
        /// UNKNOWN token, so every call except at end of text moves forward.
        /// </summary>
        public Token nextToken()
        {
            try
            {
                // The EOF token has empty text, so m_pos stays put and every further call returns
                // EOF again.
                if (m_pos >= m_strLen)
                {
                    return buildNewToken(TokenType.EOF, string.Empty);
                }

                if (isEOL(m_pos))
                {
                    // Covers a line comment that ends right after its opener, such as "//" then a
                    // newline, where nextCommentLine never ran to clear the state; the EOL token
                    // is then built with state NONE.
                    if (current1.commentType == CommentType.INLINE || 
                        current1.commentType == CommentType.INLINE_DOC)
                    {
                        current1.commentType = CommentType.NONE;
                    }

                    // A CR LF pair becomes one EOL token; a lone CR or LF becomes a one-character
                    // EOL token.
                    if (test("\r\n", m_pos))
                        return buildNewToken(TokenType.EOL, "\r\n");

                    return buildNewToken(TokenType.EOL, new string(getChar(m_pos), 1));
                }

                // Inside a comment or directive everything except line ends goes to
                // nextCommentLine; only the token right after a directive opener is read as the
                // directive name.
                if (current1.commentType != CommentType.NONE)
                {
                    if ((current1.commentType == CommentType.DIRECTIVE || 
                        current1.commentType == CommentType.ALTERNATE_DIRECTIVE) && 
                        m_prevToken.type == TokenType.DIRECTIVE_START)
                    {
                        return nextDirective();
                    }

                    return nextCommentLine();
                }

                // Longer openers are tested before their prefixes, so "(*$" becomes a directive
                // opener instead of a "(*" comment, "{$" instead of "{", and "///" instead of
                // "//".
                if (test("(*$", m_pos))
                {
                    current1.commentType = CommentType.ALTERNATE_DIRECTIVE;
                    return buildNewToken(TokenType.DIRECTIVE_START, "(*$");
                }
                if (test("(*%", m_pos))
                {
                    current1.commentType = CommentType.ALTERNATE_DIRECTIVE;
                    return buildNewToken(TokenType.DIRECTIVE_START, "(*%");
                }
                if (test("(*", m_pos))
                {
                    current1.commentType = CommentType.ALTERNATE_BRACES;
                    return buildNewToken(TokenType.COMMENT_START, "(*");
                }
                if (test("{$", m_pos))
                {
                    current1.commentType = CommentType.DIRECTIVE;
                    return buildNewToken(TokenType.DIRECTIVE_START, "{$");
                }
                if (test("{%", m_pos))
                {
                    current1.commentType = CommentType.DIRECTIVE;
                    return buildNewToken(TokenType.DIRECTIVE_START, "{%");
                }
                if (test("{", m_pos))
                {
                    current1.commentType = CommentType.BRACES;
                    return buildNewToken(TokenType.COMMENT_START, "{");
                }
                if (test("///", m_pos))
                {
                    current1.commentType = CommentType.INLINE_DOC;
                    return buildNewToken(TokenType.INLINE_COMMENT_START, "///");
                }
                if (test("//", m_pos))
                {
                    current1.commentType = CommentType.INLINE;
                    return buildNewToken(TokenType.INLINE_COMMENT_START, "//");
                }

                // Whitespace and strings are tried before the symbol table, so a quote or '#'
                // starts a string token here.
                Token tok;
                tok = tryWhiteSpace();
                if (tok != null)
                {
                    return tok;
                }

                tok = tryStringToken();
                if (tok != null)
                {
                    return tok;
                }

                // The first matching DelphiData entry wins, so the table's order decides between
                // entries that share a prefix.
                for (int i = 0; i < Token.DELPHI_DATA_LEN; i++)
                {
                    string st = Token.DelphiData[i].entry;
                    if (test(st, m_pos))
                    {
                        TokenType t = Token.DelphiData[i].type;
                        if (t == TokenType.SEMICOLON)
                            handleNamespace = false;

                        // When the next character that is not space or comment is '>', ';' or ',',
                        // ">>" is skipped and a later table entry can match the text instead.
                        if (">>".Equals(st))
                        {
                            char nextChar = nextNoSpace(2);
                            if (nextChar == '>' || nextChar == ';' || nextChar == ',')
                                continue;
                        }

                        // A closing bracket is counted down before the token is built and an
                        // opening one is counted up after, so both brackets of a pair carry the
                        // outer level: in "(a)" the brackets get level 0 and "a" gets level 1.
                        if (t == TokenType.CLOSING_BRACKET)
                            current1.bracketLevel--;
                        else if (t == TokenType.CLOSING_SQBRACKET)
                            current1.sqbracketLevel--;

                        Token tk = buildNewToken(t, st);

                        if (t == TokenType.OPENING_BRACKET)
                            current1.bracketLevel++;
                        else if (t == TokenType.OPENING_SQBRACKET)
                            current1.sqbracketLevel++;

                        return tk;
                    }
                }

                // If the text starts with a PatternData entry, tryWord begins its identifier scan
                // after it, so the prefix becomes part of the same WORD token.
                int patternLength = 0;
                for (int i = 0; i < Token.PATTERN_DATA_LEN; i++)
                {
                    if (test(Token.PatternData[i], m_pos))
                    {
                        patternLength = Token.PatternData[i].Length;
                        break;
                    }
                }

                tok = tryWord(patternLength);
                if (tok != null)
                {
                    return tok;
                }

                tok = tryHexNumber();
                if (tok != null)
                {
                    return tok;
                }

                tok = tryDecNumber();
                if (tok != null)
                {
                    return tok;
                }
            }
            catch
            { }

            // The end index is clamped to the text length, so this still yields a valid
            // one-character or empty token at the edge.
            return buildNewToken(TokenType.UNKNOWN, m_pos, m_pos + 1);
        }

        /// <summary>
        /// Scans from m_pos plus def, skipping spaces, line ends, "(* *)" and "{ }" comments and
        /// "//" comments up to their line end, and returns the first other character. For "&gt;&gt;
        /// ;" with def 2 it returns ';'. If the text ends first, the last character read is
        /// returned, or a space if nothing was read.
        /// </summary>
        private char nextNoSpace(int def)
        {
            CommentType commentType = CommentType.NONE;
            char rChar = ' ';
            try
            {
                int i = m_pos + def;
                while (i < m_strLen)
                {
                    rChar = getChar(i);
                    if (isSpace(i) || isEOL(i))
                    {
                        if (commentType == CommentType.INLINE)
                            commentType = CommentType.NONE;

                        i++;
                        continue;
                    }
                    else if (commentType == CommentType.NONE)
                    {
                        // testComment moves i past the whole block comment, or to the end of the
                        // text if it is never closed.
                        if (testComment("(*", "*)", ref i))
                            continue;
                        if (testComment("{", "}", ref i))
                            continue;
                        if (test("//", i))
                        {
                            commentType = CommentType.INLINE;
                            i += 2;
                            continue;
                        }

                        // Reached only on a character outside any comment, which is the one
                        // returned.
                        break;
                    }
                    else if (commentType != CommentType.NONE)
                    {
                        i++;
                        continue;
                    }
                }
            }
            catch
            { }
            return rChar;
        }

        /// <summary>
        /// When the text at pos starts with startSign, moves pos just past the matching endSign, or
        /// to the end of the text if none follows, and returns true; otherwise pos is left
        /// unchanged and false is returned.
        /// </summary>
        private bool testComment(string startSign, string endSign, ref int pos)
        {
            if (!test(startSign, pos)) return false;
            pos += startSign.Length;
            while (pos < m_strLen)
            {
                if (test(endSign, pos)) { pos += endSign.Length; break; }
                pos++;
            }
            return true;
        }

        /// <summary>
        /// Returns the token's text re-cased by the Options setting for its kind: plain words and
        /// additional words use the other-words style, reserved words and directives use the
        /// keyword style, numbers use the number style and compiler directive tokens the directive
        /// style. All other tokens, and words with other keyword codes, come back as written.
        /// </summary>
        public string getTokenText(Token tok)
        {
            if (tok == null)
                return "";

            string text = tok.textSource;

            int kw = tok.keyWord;
            if (tok.type == TokenType.WORD)
            {
                // Code 0 means tryWord found no keyword entry, including words after a POINTER
                // token, which skip the lookup.
                if (kw == 0)
                {
                    return convertCapitalization(Options.OtherWordsCapitalization, text, false);
                }
                // Reserved words and directives both use keyword capitalization, and additional
                // words use the other-words setting. Preprocessor codes, or codes below
                // reserved_offset but not 0, are returned as written.
                if (kw >= Token.reserved_offset)
                {
                    if (kw < Token.directives_offset)
                    {
                        return convertCapitalization(Options.KeywordsCapitalization, text, true);
                    }
                    if (kw < Token.additional_offset)
                    {
                        return convertCapitalization(Options.KeywordsCapitalization, text, true);
                    }
                    if (kw < Token.preproc_offset)
                    {
                        return convertCapitalization(Options.OtherWordsCapitalization, text, true);
                    }
                }
            }
            else if (tok.type == TokenType.NUMBER)
            {
                return convertCapitalization(Options.NumbersCapitalization, text, false);
            }
            else if (tok.type == TokenType.DIRECTIVE)
            {
                return convertCompilerDirectiveCapitalization(Options.CompilerDirectivesCapitalization, text);
            }

            return text;
        }

        /// <summary>
        /// Tests for a WORD whose keyword code lies in the directive range, which getTokenText
        /// cases as a keyword; this is unrelated to compiler directive tokens of type DIRECTIVE.
        /// </summary>
        public static bool isDirective(Token tok)
        {
            if (tok != null)
            {
                int kw = tok.keyWord;
                if (tok.type == TokenType.WORD && kw >= Token.directives_offset && kw < Token.additional_offset)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Like getTokenText but only re-cases compiler directive tokens; words and numbers are
        /// returned exactly as written.
        /// </summary>
        public string getCompilerDirectiveText(Token tok)
        {
            if (tok == null)
                return "";

            string text = tok.textSource;

            if (tok.type == TokenType.DIRECTIVE)
            {
                return convertCompilerDirectiveCapitalization(Options.CompilerDirectivesCapitalization, text);
            }

            return text;
        }
        
        /// <summary>
        /// Each table maps lowercase text to the first spelling recorded. nextDirective fills
        /// compiler_directives, tryWord fills namespaces, and saveIdentifierTables fills
        /// identifiers and keywords.
        /// </summary>
        static Hashtable identifiers = new Hashtable();
        static Hashtable keywords = new Hashtable();
        static Hashtable compiler_directives = new Hashtable();
        static Hashtable namespaces = new Hashtable();

        /// <summary>
        /// A unit-header name wins over every style except NONE: if "MyUnit" was recorded, "myunit"
        /// anywhere comes back as "MyUnit". Otherwise LOWER and UPPER change the whole word,
        /// UC_FIRST uppercases only the first character and keeps the rest, and
        /// EXCEPT_API_IDENTIFIERS returns the first recorded spelling from the keyword or
        /// identifier table chosen by asKeyword. Text with no rule that applies is returned
        /// unchanged.
        /// </summary>
        private string convertCapitalization(CAPITALIZATION capitalization, string text, bool asKeyword)
        {
            string st = text.ToLower();

            if (namespaces.ContainsKey(st))
                return (capitalization != CAPITALIZATION.NONE) ? namespaces[st] as string : text;

            switch ((int)capitalization)
            {
                case (int)CAPITALIZATION.LOWER:
                    {
                        return text.ToLower();
                    }
                case (int)CAPITALIZATION.UPPER:
                    {
                        return text.ToUpper();
                    }
                // Empty text breaks out of the switch and is returned as is.
                case (int)CAPITALIZATION.UC_FIRST:
                    {
                        if (text.Length > 0)
                            return text.Substring(0, 1).ToUpper() + text.Substring(1);
                    }
                    break;
                // If "WriteLn" was the first spelling saved, a later "writeln" is returned as
                // "WriteLn"; a word missing from the table keeps its own spelling.
                case (int)CAPITALIZATION.EXCEPT_API_IDENTIFIERS:
                    {
                        if (asKeyword)
                        {
                            if (keywords.ContainsKey(st))
                                return keywords[st] as string;
                        }
                        else
                        {
                            if (identifiers.ContainsKey(st))
                                return identifiers[st] as string;
                        }
                    }
                    break;
                default:
                    break;
            }

            return text;
        }

        /// <summary>
        /// Same styles as convertCapitalization, except that no namespace lookup is done and
        /// EXCEPT_API_IDENTIFIERS uses the first spelling recorded by nextDirective.
        /// </summary>
        private string convertCompilerDirectiveCapitalization(CAPITALIZATION capitalization, string text)
        {
            switch ((int)capitalization)
            {
                case (int)CAPITALIZATION.LOWER:
                    {
                        return text.ToLower();
                    }
                case (int)CAPITALIZATION.UPPER:
                    {
                        return text.ToUpper();
                    }
                case (int)CAPITALIZATION.UC_FIRST:
                    {
                        if (text.Length > 0)
                            return text.Substring(0, 1).ToUpper() + text.Substring(1);
                    }
                    break;
                case (int)CAPITALIZATION.EXCEPT_API_IDENTIFIERS:
                    {
                        string st = text.ToLower();
                        if (compiler_directives.ContainsKey(st))
                            return compiler_directives[st] as string;
                    }
                    break;
                default:
                    break;
            }

            return text;
        }

        /// <summary>
        /// Every caller passes m_pos as start, which is why the token is given m_pos as its
        /// position and m_pos then moves on by the text length.
        /// </summary>
        private Token buildNewToken(TokenType type, int start, int finish)
        {
            if (finish > m_strLen)
                finish = m_strLen;

            string newText = new string(ch_source, start, finish - start);
            // The new token is linked to the previous one, and it becomes the previous token for
            // the next call.
            Token t = new Token(type, newText, m_pos, m_prevToken);

            t.commentType = current1.commentType;
            t.bracketLevel = current1.bracketLevel;
            t.sqbracketLevel = current1.sqbracketLevel;

            // In asm mode every token, comments included, is marked ASM_COMMENT, overriding the
            // comment state.
            if (current1.asmCode)
                t.commentType = CommentType.ASM_COMMENT;

            m_prevToken = t;
            m_pos += newText.Length;

            return t;
        }

        /// <summary>
        /// Used for fixed texts that the caller has already matched at m_pos with test, so
        /// advancing by src.Length stays in step with the source.
        /// </summary>
        private Token buildNewToken(TokenType type, string src)
        {
            Token t = new Token(type, src, m_pos, m_prevToken);

            t.commentType = current1.commentType;
            t.bracketLevel = current1.bracketLevel;
            t.sqbracketLevel = current1.sqbracketLevel;

            if (current1.asmCode)
                t.commentType = CommentType.ASM_COMMENT;

            m_prevToken = t;
            m_pos += src.Length;

            return t;
        }

        /// <summary>
        /// Returns '\0' for any position outside the loaded text, so scanners can read one past the
        /// end without checking first.
        /// </summary>
        private char getChar(int pos)
        {
            try
            {
                if (pos < m_strLen)
                    return ch_source[pos];
            }
            catch (Exception)
            { }
            return '\0';
        }

        private bool isEOL(int pos)
        {
            try
            {
                char ch = getChar(pos);
                if (ch == '\r' || ch == '\n')
                    return true;
            }
            catch (Exception)
            { }
            return false;
        }

        private bool isSpace(int pos)
        {
            try
            {
                char ch = getChar(pos);
                if (ch == ' ' || ch == '\t')
                    return true;
            }
            catch (Exception)
            { }
            return false;
        }

        private bool isDigit(char ch)
        {
            return Char.IsDigit(ch);
        }

        private bool isHexDigit(char ch)
        {
            return Uri.IsHexDigit(ch);
        }

        /// <summary>
        /// Reads a run of quoted strings and #nn or #$hh character codes written with nothing
        /// between them as one STRING_TYPE token; for example 'ab'#13#10'cd' is a single token.
        /// Returns null when the text does not start with a quote or '#'.
        /// </summary>
        private Token tryStringToken()
        {
            int cursor = m_pos;
            bool quoted = false;
            bool ordered = false;
            bool ordered16 = false;
            for (; cursor < m_strLen; cursor++)
            {
                char ch = getChar(cursor);
                // Outside every mode only a quote or '#' can start or continue the token.
                if (!quoted && !ordered && !ordered16 && ch != '\'' && ch != '#')
                {
                    break;  // not a string
                }

                // A doubled quote needs no special case: 'it''s' closes at the second quote, and
                // the third quote opens quoting again at the top of the loop.
                if (quoted)
                {
                    // Quoting also ends before a line end, so an unclosed string stops at the end
                    // of its line and the line end is not part of the token.
                    if (ch == '\'' || isEOL(cursor + 1))
                    {
                        quoted = false;
                    }
                    continue;
                }
                else if (ordered)
                {
                    // A run of decimal digits ends at the first non-digit, which may start a
                    // quoted part or another code, or end the token.
                    if (!isDigit(ch))
                    {
                        ordered = false;
                        if (ch == '\'')
                        {
                            quoted = true;
                        }
                        else if (test("#$", cursor))
                        {
                            // Steps over the '$' here; the loop's increment then moves past '#' to
                            // the first hex digit.
                            cursor += 1;
                            ordered16 = true;
                        }
                        else if (ch == '#')
                        {
                            ordered = true;
                        }
                        else
                        {
                            break;
                        }
                    }
                    continue;
                }
                else if (ordered16)
                {
                    // Same as the decimal case, but with hex digits after "#$".
                    if (!isHexDigit(ch))
                    {
                        ordered16 = false;
                        if (ch == '\'')
                        {
                            quoted = true;
                        }
                        else if (test("#$", cursor))
                        {
                            cursor += 1;
                            ordered16 = true;
                        }
                        else if (ch == '#')
                        {
                            ordered = true;
                        }
                        else
                        {
                            break;
                        }
                    }
                    continue;
                }

                // The first character decides the mode; when cursor equals m_pos only the quote or
                // '#' branch can be taken, because anything else broke out earlier.
                if (ch == '\'')
                {
                    quoted = true;
                }
                else if (test("#$", cursor))
                {
                    cursor += 1;
                    ordered16 = true;
                }
                else if (ch == '#')
                {
                    ordered = true;
                }
                else
                {
                    break; // not a string
                }
            }

            // Nothing was consumed, so the caller goes on to the next kind of token.
            if (cursor <= m_pos)
            {
                return null;
            }

            return buildNewToken(TokenType.STRING_TYPE, m_pos, cursor);
        }

        /// <summary>
        /// Collects spaces and tabs up to a line end or other character; line ends are left for
        /// their own EOL tokens.
        /// </summary>
        private Token tryWhiteSpace()
        {
            int cursor = m_pos;
            while (cursor < m_strLen)
            {
                if (isEOL(cursor) || !isSpace(cursor))
                {
                    break;
                }

                cursor++;
            }

            if (cursor == m_pos)
            {
                return null;
            }

            return buildNewToken(TokenType.SPACE, m_pos, cursor);
        }

        /// <summary>
        /// Builds a WORD from an optional pattern prefix of patternLength characters and the
        /// identifier after it. It then looks up the lowercase text among the Delphi keywords,
        /// switches asm mode on ASM and off on a matching END, and records the unit-header name.
        /// Returns null only when there is neither a prefix nor an identifier start.
        /// </summary>
        private Token tryWord(int patternLength)
        {
            int cursor = m_pos + patternLength;

            // An identifier starts with a letter, '_' or '&'; later characters may be letters,
            // digits or '_'.
            bool wasIdentifier = isDelphiIdentifierStart(cursor);

            // With a pattern prefix and no identifier after it, the WORD token is just the prefix.
            if (patternLength == 0 && !wasIdentifier)
            {
                return null;
            }

            if (wasIdentifier)
            {
                cursor++;
                while (cursor < m_strLen)
                {
                    if (!isDelphiIdentifierPart(cursor))
                        break;
                    cursor++;
                }
            }

            Token t = buildNewToken(TokenType.WORD, m_pos, cursor);
            string text = t.textSource;
            string text_low = text.ToLower();

            // The keyword lookup is skipped when the previous token other than space and comments
            // is of type POINTER, so such a word keeps code 0.
            Token prev_tok = Utils.getPrevNoSpaceNoComment(t);

            if (prev_tok.type != TokenType.POINTER)
            {
                int cKeywordNumber = Token.DELPHI_KEYWORDS_NUM;
                for (int i = 0; i < cKeywordNumber; i++)
                {
                    if (Token.delphiKeyWordData[i].entry.Equals(text_low))
                    {
                        t.keyWord = Token.delphiKeyWordData[i].id;

                        // ASM switches on asm mode; from here until it ends, every token
                        // built is marked ASM_COMMENT.
                        if (t.keyWord == Token.ASM)
                        {
                            current1.asmCode = true;
                            t.commentType = CommentType.ASM_COMMENT;
                            t.type = TokenType.ASM_START;
                            t.statementType = Statement.ASM;
                        }
                        else if (t.keyWord == Token.END && current1.asmCode && t.prevToken.type != TokenType.ADDRESS)
                        {
                            // The END token was built while asm mode was on, so it stays marked
                            // ASM_COMMENT and becomes ASM_FINISH; tokens after it are back to
                            // normal.
                            current1.asmCode = false;
                            t.type = TokenType.ASM_FINISH;
                        }
                        break;
                    }
                }
            }

            // parse unit naming
            if (handleNamespace && t.keyWord != Token.PROGRAM && t.keyWord != Token.UNIT && t.keyWord != Token.LIBRARY && t.keyWord != Token.DEPRECATED)
            {
                // Every word between the header keyword and the semicolon is recorded under its
                // lowercase form, first spelling kept; for "unit MyUnit;" that is "MyUnit".
                if (!namespaces.ContainsKey(text_low))
                    namespaces[text_low] = text;
                return t;
            }

            // The header keyword itself is not recorded; it only turns recording on for the words
            // after it.
            if (!namespaceHandled)
            {
                if (t.keyWord == Token.PROGRAM || t.keyWord == Token.UNIT || t.keyWord == Token.LIBRARY)
                {
                    handleNamespace = true;
                    namespaceHandled = true;
                }
            }

            return t;
        }

        /// <summary>
        /// Walks the chain from root through nextToken and records the first spelling of each WORD,
        /// putting words with a keyword code above 0 into keywords and all others into identifiers.
        /// Spellings already recorded are kept, so the earliest occurrence in the chain decides the
        /// casing.
        /// </summary>
        public static void saveIdentifierTables(Token root)
        {
            Token cur1 = root;

            while (cur1 != null)
            {
                if (cur1.type == TokenType.WORD)
                {
                    string st1 = cur1.textSource;
                    string st2 = st1.ToLower();

                    bool isKeywordToken = cur1.keyWord > 0;
                    if (!isKeywordToken && !identifiers.ContainsKey(st2))
                        identifiers[st2] = st1;
                    if (isKeywordToken && !keywords.ContainsKey(st2))
                        keywords[st2] = st1;
                }

                cur1 = cur1.nextToken;
            }
        }

        /// <summary>
        /// Reads '$' followed by at least one hex digit, then every further hex digit; "$1F;" gives
        /// "$1F". A '$' with no hex digit after it returns null.
        /// </summary>
        private Token tryHexNumber()
        {
            if (m_pos + 1 >= m_strLen)
                return null;

            char ch1 = getChar(m_pos);
            char ch2 = getChar(m_pos + 1);

            if (ch1 != '$' || !Uri.IsHexDigit(ch2))
                return null;

            int cursor = m_pos + 2;
            while (cursor < m_strLen)
            {
                ch1 = getChar(cursor);

                if (!isHexDigit(ch1))
                    break;

                cursor++;
            }

            return buildNewToken(TokenType.NUMBER, m_pos, cursor);
        }

        /// <summary>
        /// Reads digits with at most one decimal point and at most one exponent marker, optionally
        /// signed. "1.5e-3" is one token, as the point, the 'e' and the '-' are each accepted once.
        /// </summary>
        private Token tryDecNumber()
        {
            char ch1 = getChar(m_pos);
            if (!isDigit(ch1))
                return null;

            TokenType t = TokenType.NUMBER;
            bool noDot = false;
            bool noE = false;
            bool exp_sign = false;

            // exp_sign is true only right after 'e' or 'E', so a sign is accepted just in that
            // place.
            int cursor = m_pos + 1;
            for (; cursor < m_strLen; cursor++)
            {
                ch1 = getChar(cursor);
                if (isDigit(ch1))
                    exp_sign = false;
                else
                {
                    if (!noE && (ch1 == 'e' || ch1 == 'E'))
                    {
                        noE = true;
                        exp_sign = true;
                    }
                    else if (exp_sign && (ch1 == '+' || ch1 == '-'))
                    {
                        exp_sign = false;
                    }
                    else if (!noDot && !noE && ch1 == '.' && getChar(cursor + 1) != '.')
                    {
                        // A point followed by another point is not taken, so "1..10" yields "1"
                        // and leaves ".." for the symbol table; a point after the exponent is not
                        // taken either.
                        noDot = true;
                    }
                    else
                        break;
                }
            }

            return buildNewToken(t, m_pos, cursor);
        }

        private bool isDelphiIdentifierStart(int i)
        {
            char ch = getChar(i);

            return (Char.IsLetter(ch) || ch == '_' || ch == '&');
        }

        private bool isDelphiIdentifierPart(int i)
        {
            char ch = getChar(i);
            return (Char.IsLetterOrDigit(ch) || ch == '_');
        }

        /// <summary>
        /// True only if the whole of str fits before the end of the text and matches character for
        /// character, case-sensitively.
        /// </summary>
        private bool test(string str, int pos)
        {
            try
            {
                for (int i = 0; i < str.Length; i++)
                {
                    if (pos + i >= m_strLen || str[i] != ch_source[pos + i])
                        return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the text of an open comment or directive, one line at a time. A line comment runs
        /// to its line end and closes the state. A brace or "(*" comment gives one COMMENT_LINE per
        /// line, with EOL tokens between, until its closer, which becomes COMMENT_END or
        /// DIRECTIVE_END and closes the state. "{ a" then a new line and " b }" gives "{", " a",
        /// EOL, " b ", "}".
        /// </summary>
        private Token nextCommentLine()
        {
            int finish = m_pos;

            Token t = null;

            // The line end is left for nextToken, which returns it as an EOL token on the next
            // call.
            if (current1.commentType == CommentType.INLINE || 
                current1.commentType == CommentType.INLINE_DOC)
            {
                while (finish < m_strLen)
                {
                    if (isEOL(finish))
                        break;
                    finish++;
                }

                t = buildNewToken(TokenType.COMMENT_LINE, m_pos, finish);
                t.commentType = current1.commentType;
                current1.commentType = CommentType.NONE;

                if (current1.asmCode)
                    t.commentType = CommentType.ASM_COMMENT;

                return t;
            }

            // After a "{$" opener, any text after the directive name, such as its arguments, also
            // comes through here as COMMENT_LINE with state DIRECTIVE.
            if (current1.commentType == CommentType.BRACES || current1.commentType == CommentType.DIRECTIVE)
            {
                if (test("}", m_pos))
                {
                    TokenType tt = current1.commentType == CommentType.BRACES ? TokenType.COMMENT_END : TokenType.DIRECTIVE_END;
                    t = buildNewToken(tt, "}");
                    t.commentType = current1.commentType;
                    current1.commentType = CommentType.NONE;

                    if (current1.asmCode)
                        t.commentType = CommentType.ASM_COMMENT;

                    return t;
                }

                // The state is left open here, so the next call continues the comment on the next
                // line or closes it.
                while (finish < m_strLen)
                {
                    if (isEOL(finish) || test("}", finish))
                        break;
                    finish++;
                }

                t = buildNewToken(TokenType.COMMENT_LINE, m_pos, finish);
                t.commentType = current1.commentType;

                if (current1.asmCode)
                    t.commentType = CommentType.ASM_COMMENT;
            }
            else if (current1.commentType == CommentType.ALTERNATE_BRACES || current1.commentType == CommentType.ALTERNATE_DIRECTIVE)
            {
                // Same as the brace form, but closed by "*)".
                if (test("*)", m_pos))
                {
                    TokenType tt = current1.commentType == CommentType.ALTERNATE_BRACES ? TokenType.COMMENT_END : TokenType.DIRECTIVE_END;
                    t = buildNewToken(tt, "*)");
                    t.commentType = current1.commentType;
                    current1.commentType = CommentType.NONE;

                    if (current1.asmCode)
                        t.commentType = CommentType.ASM_COMMENT;

                    return t;
                }

                while (finish < m_strLen)
                {
                    if (isEOL(finish) || test("*)", finish))
                        break;
                    finish++;
                }

                t = buildNewToken(TokenType.COMMENT_LINE, m_pos, finish);
                t.commentType = current1.commentType;

                if (current1.asmCode)
                    t.commentType = CommentType.ASM_COMMENT;
            }

            return t;
        }

        /// <summary>
        /// Reads the directive name that follows a directive opener, up to a space, "}" or "*)",
        /// and records its first spelling. It then finds the name's code in preprocData and keeps
        /// the tokenizer state in step with conditional blocks. For "{$IFDEF X}" it returns
        /// "IFDEF"; " X" and "}" come later from nextCommentLine.
        /// </summary>
        private Token nextDirective()
        {
            int cursor = m_pos;

            Token t = null;

            while (cursor < m_strLen)
            {
                if (isSpace(cursor) || test("}", cursor) || test("*)", cursor))
                    break;
                cursor++;
            }

            // m_prevToken is now this DIRECTIVE token, so the rest of the directive goes to
            // nextCommentLine and not here again.
            t = buildNewToken(TokenType.DIRECTIVE, m_pos, cursor);

            string text = t.textSource;
            string text_low = text.ToLower();

            if (!compiler_directives.ContainsKey(text_low))
                compiler_directives[text_low] = text;

            for (int i = 0; i < Token.PREPROC_DATA_LEN; i++)
            {
                // Any entry whose code is D_OTHER matches regardless of text, so a directive that
                // matches nothing earlier in the table takes the first D_OTHER entry's code.
                if (Token.preprocData[i].entry.Equals(text_low) || Token.preprocData[i].id == Token.D_OTHER)
                {
                    t.keyWord = Token.preprocData[i].id;

                    int cur_kw = t.keyWord;
                    // D_IF saves the bracket, comment and asm state so that later D_ELSE or D_ELIF
                    // directives can restore it; each branch then tokenizes from the same starting
                    // state.
                    if (cur_kw == Token.D_IF)
                    {
                        m_cur.Push(current1.Clone() as Current1);
                        break;
                    }
                    else if (m_cur.Count == 0)
                    {
                        // With no open D_IF, else, elif and endif codes change nothing.
                        break;
                    }
                    else if (cur_kw == Token.D_ELSE)
                    {
                        // A clone is taken so that tokenizing this branch does not alter the saved
                        // state still needed by a later D_ELIF or by D_ENDIF.
                        current1 = m_cur.Peek().Clone() as Current1;
                        break;
                    }
                    else if (cur_kw == Token.D_ELIF)
                    {
                        current1 = m_cur.Peek().Clone() as Current1;
                        break;
                    }
                    else if (cur_kw == Token.D_ENDIF)
                    {
                        // D_ENDIF only discards the saved state; the state reached at the end of the
                        // last branch stays current.
                        m_cur.Pop();
                        break;
                    }

                    break;
                }
            }

            // Example with bracket depth: if a D_IF branch contains "(", its D_ELSE branch starts
            // again at the depth saved at D_IF, and after D_ENDIF the depth left by the else
            // branch stays current.
            return t;
        }
    }
}
