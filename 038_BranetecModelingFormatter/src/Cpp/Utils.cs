/*
 * Static helpers for a C++ formatter that walks a doubly linked list of Token objects through
 * nextToken and prevToken. Most methods scan forward or backward from a given token, skipping
 * spaces, line ends or comment tokens, either to find a neighbour or to classify a position: a
 * line start, a statement start, a short body or a declaration. The indentation helpers measure
 * and build leading whitespace from Options.TabSize, Options.UseTabs and
 * Options.DoNotIndentAfterPos. A static text buffer collects debug log text until init_log
 * replaces it, and writeFile dumps text into a debug directory that setDebugDir can change.
 */
using System;
using System.Text;
using Branetec.Modeling.Formatter.Cpp;

namespace Branetec.Modeling.Formatter.Cpp
{
    public class Utils
    {
        /// <summary>
        /// Directory that writeFile writes into; setDebugDir replaces it for all later writes.
        /// </summary>
        private static String debugDir = "C:\\TMP";
        /// <summary>
        /// Process-wide log buffer. log appends to it with no separator, so callers must supply
        /// their own line breaks, and init_log swaps in a new empty buffer rather than clearing
        /// this one.
        /// </summary>
        private static StringBuilder m_sbDebug = new StringBuilder();

        public static void init_log()
        {
            m_sbDebug = new StringBuilder();
        }

        public static string get_log()
        {
            return m_sbDebug.ToString();
        }

        public static bool has_log()
        {
            // True once any text, even a single character, has been logged since the last
            // init_log.
            return m_sbDebug.Length > 0;
        }

        public static void log(string text)
        {
            m_sbDebug.Append(text);
        }

        public static void setDebugDir(String newDebugDir)
        {
            debugDir = newDebugDir;
        }

        /// <summary>
        /// Writes source plus a trailing line break into a new file in debugDir named src_, then
        /// the current tick count, then an underscore and filename. Repeated writes of the same
        /// name therefore land in separate files. The path is joined with a backslash, and any
        /// exception, such as a missing directory, is swallowed.
        /// </summary>
        public static void writeFile(String filename, String source)
        {
            try
            {
                long ticks = DateTime.Now.Ticks;
                System.IO.FileInfo file = new System.IO.FileInfo(debugDir + @"\src_" + ticks + "_" + filename);
                System.IO.StreamWriter fp = System.IO.File.CreateText(file.FullName);
                fp.WriteLine(source);
                fp.Close();
            }
            catch
            {
                // noop
            }
        }


        /// <summary>
        /// A token is significant when it is neither SPACE nor EOL and has commentType NONE.
        /// Preprocessor tokens, whose commentType is PREPROC, are therefore not significant.
        /// </summary>
        public static bool isSignificant(Token tok)
        {
            bool ret = (
                (tok.commentType == CommentType.NONE) &&
                (tok.type != TokenType.SPACE) &&
                (tok.type != TokenType.EOL)
            );
            return ret;
        }

        /// <summary>
        /// Returns the nearest following token that passes the same test as isSignificant. It
        /// returns null when tok is null or when no such token follows. Unlike
        /// getNextTokenNoSpaceNoEOLNoComment, it has no separate stop at EOF.
        /// </summary>
        public static Token getNextNoSpaceNoComment(Token tok)
        {
            if (tok == null) return null;
            Token p = tok.nextToken;
            while (p != null)
            {
                if (p.commentType == CommentType.NONE && p.type != TokenType.SPACE && p.type != TokenType.EOL)
                {
                    return p;
                }
                p = p.nextToken;
            }
            return null;
        }

        /// <summary>
        /// Skips only SPACE tokens after startToken, so an EOL, a comment or EOF is returned as
        /// found. Null means the list ended in spaces, and startToken itself must not be null.
        /// </summary>
        public static Token getNextTokenNoSpace(Token startToken)
        {
            Token p = startToken.nextToken;
            while (p != null)
            {
                if (p.type == TokenType.EOF)
                {
                    break;
                }
                if (p.type != TokenType.SPACE)
                {
                    break;
                }
                else
                {
                    p = p.nextToken;
                }
            }
            return p;
        }
        /// <summary>
        /// Mirror of getNextTokenNoSpace that follows prevToken links. It returns the closest
        /// earlier token that is not a SPACE, or null at the list start.
        /// </summary>
        public static Token getPrevTokenNoSpace(Token startToken)
        {
            Token p = startToken.prevToken;
            while (p != null)
            {
                if (p.type == TokenType.EOF)
                {
                    break;
                }
                if (p.type != TokenType.SPACE)
                {
                    break;
                }
                else
                {
                    p = p.prevToken;
                }
            }
            return p;
        }

        /// <summary>
        /// Gives the same result as getPrevTokenNoSpace, except that a null tok yields null instead
        /// of being dereferenced.
        /// </summary>
        public static Token getPrevNoSpace(Token tok)
        {
            Token ret = tok;
            while (ret != null)
            {
                ret = ret.prevToken;
                if (ret == null || ret.type != TokenType.SPACE)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Skips spaces, line ends and tokens with any comment type after startToken. EOF is tested
        /// first, so it is returned even if it carries a comment type. Null means the list ended
        /// first.
        /// </summary>
        public static Token getNextTokenNoSpaceNoEOLNoComment(Token startToken)
        {
            Token p = startToken.nextToken;
            while (p != null)
            {
                if (p.type == TokenType.EOF)
                {
                    break;
                }
                if (p.type != TokenType.SPACE && p.type != TokenType.EOL
                    && p.commentType == CommentType.NONE)
                {
                    break;
                }
                else
                {
                    p = p.nextToken;
                }
            }
            return p;
        }

        /// <summary>
        /// Unlike the next and prev helpers, the scan starts at startToken itself, so a startToken
        /// that is neither SPACE nor EOL is returned unchanged. Comment tokens are not skipped.
        /// </summary>
        public static Token getFirstTokenNoSpace(Token startToken)
        {
            Token p = startToken;
            while (p != null)
            {
                if (p.type == TokenType.EOF)
                {
                    break;
                }
                if (p.type != TokenType.SPACE && p.type != TokenType.EOL)
                {
                    break;
                }
                else
                {
                    p = p.nextToken;
                }
            }
            return p;
        }
        /// <summary>
        /// Walks backward from lastToken, inclusive, past trailing SPACE, EOL and EOF tokens to the
        /// last token with content. Comment tokens count as content, and the result is null if only
        /// such blank tokens remain.
        /// </summary>
        public static Token getLastTokenNoSpace(Token lastToken)
        {
            Token p = lastToken;
            while (p != null)
            {
                if (p.type != TokenType.SPACE
                    && p.type != TokenType.EOL
                    && p.type != TokenType.EOF)
                {
                    break;
                }
                else
                {
                    p = p.prevToken;
                }
            }
            return p;
        }
        /// <summary>
        /// True only for a SPACE token that opens a line, being first in the list or right after an
        /// EOL, and that is followed by a token other than EOL. In effect it is the indentation of
        /// a non-blank line. A space run alone on its line, or one with no following token, gives
        /// false.
        /// </summary>
        public static bool isWhiteSpace(Token tok)
        {
            if (tok.type != TokenType.SPACE)
            {
                return false;
            }
            if (tok.prevToken == null || tok.prevToken.type == TokenType.EOL)
            {
                if (tok.nextToken != null && tok.nextToken.type != TokenType.EOL)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Measures the width of the spaces and tabs in str: a tab advances to the next multiple of
        /// Options.TabSize, a space adds 1, and any other character adds nothing. With TabSize 4, a
        /// space, a tab and a space give 1, then (1 / 4 + 1) * 4 = 4, then 5.
        /// </summary>
        public static int callSpaceWidth(String str)
        {
            if (str == null)
            {
                return 0;
            }
            int width = 0;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                if (c == '\t')
                {
                    width = (width / Options.TabSize + 1) * Options.TabSize;
                }
                else if (c == ' ')
                {
                    width += 1;
                }
            }
            return width;
        }
        /// <summary>
        /// Stricter than isWhiteSpace. Preprocessor tokens are rejected first, tok must be a SPACE
        /// directly after an EOL, and the next token must exist and be neither EOL nor another
        /// SPACE. A leading space on the very first line of the list, which has no previous token,
        /// does not count.
        /// </summary>
        public static bool isIndentToken(Token tok)
        {
            if (tok == null)
            {
                return false;
            }
            if (tok.commentType == CommentType.PREPROC)
            {
                return false;
            }
            Token nextToken = tok.nextToken;
            if (nextToken == null || nextToken.type == TokenType.EOL || nextToken.type == TokenType.SPACE)
            {
                return false;
            }
            Token prevToken = tok.prevToken;
            if (prevToken == null)
            {
                return false;
            }
            if (prevToken.type == TokenType.EOL && tok.type == TokenType.SPACE)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Tells whether tok is the first token of its line, where indentation belongs, whether or
        /// not a space is already there. A leading non-space token gives true, while a leading
        /// SPACE gives true only when a token other than EOL follows it. The EOL of an empty line
        /// gives false, and preprocessor tokens are excluded unless
        /// Options.IndentCompilerDirectives is set.
        /// </summary>
        public static bool isWhiteSpacePlace(Token tok)
        {
            if (tok.commentType == CommentType.PREPROC && !Options.IndentCompilerDirectives)
            {
                return false;
            }
            if (tok.prevToken == null || tok.prevToken.type == TokenType.EOL)
            { // The 1st non EOL in line
                if (tok.type == TokenType.EOL)
                {
                    return false;
                }
                if (tok.type != TokenType.SPACE)
                {
                    return true;
                }
                else
                {
                    Token nextToken = tok.nextToken;
                    if (nextToken != null && nextToken.type != TokenType.EOL)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Walks back over SPACE tokens only and returns true on reaching the list start or an EOL.
        /// Any other earlier token on the line, comments included, makes the result false.
        /// </summary>
        public static bool isFirstTokenInLine(Token tok)
        {
            Token p = tok;
            while (p != null)
            {
                p = p.prevToken;
                if (p == null || p.type == TokenType.EOL)
                {
                    return true;
                }
                else if (p.type != TokenType.SPACE)
                { // not EOL but not SPACE
                    break;
                }
            }
            return false;
        }
        /// <summary>
        /// Accepts the public, private, protected and signal keywords only when the next
        /// significant token is a LABEL_COLON. Spaces, line breaks and comments may sit between the
        /// keyword and the colon.
        /// </summary>
        public static bool isVisibilityLabel(Token tok)
        {
            if (tok.keyWord == Token.W_PUBLIC
                || tok.keyWord == Token.W_PRIVATE
                || tok.keyWord == Token.W_PROTECTED
                || tok.keyWord == Token.W_SIGNAL)
            {
                Token p = getNextNoSpaceNoComment(tok);
                if (p != null && p.type == TokenType.LABEL_COLON)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the leading whitespace for column ind after clamping it into
        /// 0..Options.DoNotIndentAfterPos. With tabs enabled, whole tab stops become tabs and the
        /// remainder becomes spaces: ind 10 with TabSize 4 gives two tabs and two spaces. Without
        /// tabs the result is ind spaces.
        /// </summary>
        public static string getCurrentIndent(int ind)
        {
            if (ind < 0)
            {
                ind = 0;
            }
            if (ind > Options.DoNotIndentAfterPos)
            {
                ind = Options.DoNotIndentAfterPos;
            }
            bool useTabsForIndent = Options.UseTabs;
            StringBuilder initSpaces = new StringBuilder();
            if (useTabsForIndent)
            {
                int tabs = ind / Options.TabSize;
                int spaces = ind % Options.TabSize;
                initSpaces.Append('\t', tabs);
                initSpaces.Append(' ', spaces);
            }
            else
            {
                initSpaces.Append(' ', ind);
            }
            return initSpaces.ToString();
        }

        /// <summary>
        /// Checks the tokens after tokenFirst up to and including tokenNext for a SPACE. The SPACE
        /// test runs before the end test, so a tokenNext that is itself a SPACE counts. tokenNext
        /// has to lie after tokenFirst in the list.
        /// </summary>
        public static bool hasSpaceBetween(Token tokenFirst, Token tokenNext)
        {
            Token p = tokenFirst;
            while (p != null)
            {
                p = p.nextToken;
                if (p.type == TokenType.SPACE)
                {
                    return true;
                }
                if (p == tokenNext)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Steps back past spaces, line ends and every comment token, preprocessor lines included.
        /// Returns true when nothing significant precedes tok or when the previous significant
        /// token is a semicolon, an opening brace or a closing brace. For example, x in "{ x = 1;"
        /// starts a statement, but y in "a + y" does not.
        /// </summary>
        public static bool isStartOfStatement(Token tok)
        {
            Token p = tok;
            do
            {
                p = p.prevToken;
                if (p == null)
                {
                    return true;
                }
            }
            while (p.type == TokenType.SPACE
                    || p.type == TokenType.EOL
                    || p.commentType != CommentType.NONE);
            if (p.type == TokenType.SEMICOLON
                    || p.type == TokenType.OPENING_BRACE
                    || p.type == TokenType.CLOSING_BRACE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same backward skip as isStartOfStatement, but returns true only after a
        /// LABEL_COLON, as for the token after "public:", or at the list start.
        /// </summary>
        public static bool isStartOfLabeledStatement(Token tok)
        {
            Token p = tok;
            do
            {
                p = p.prevToken;
                if (p == null)
                {
                    return true;
                }
            }
            while (p.type == TokenType.SPACE
                    || p.type == TokenType.EOL
                    || p.commentType != CommentType.NONE);
            if (p.type == TokenType.LABEL_COLON)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same walk as hasSpaceBetween but looks for an EOL, so it tells whether tokenFirst and
        /// tokenNext sit on different lines.
        /// </summary>
        public static bool hasEolBetween(Token tokenFirst, Token tokenNext)
        {
            Token p = tokenFirst;
            while (p != null)
            {
                p = p.nextToken;
                if (p.type == TokenType.EOL)
                {
                    return true;
                }
                if (p == tokenNext)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks forward from the token after tok while tokens still carry a comment type. It
        /// returns true if a COMMENT_FINISH is directly followed by an EOL or by the list end, or
        /// if the list ends first. It returns false as soon as a token with commentType NONE or an
        /// EOL is reached.
        /// </summary>
        public static bool isEndOfLineComment(Token tok)
        {
            Token p = tok.nextToken;
            while (p != null)
            {
                if (p.type == TokenType.COMMENT_FINISH)
                {
                    if (p.nextToken == null || p.nextToken.type == TokenType.EOL)
                    {
                        return true;
                    }
                }
                if (p.commentType == CommentType.NONE || p.type == TokenType.EOL)
                {
                    return false;
                }
                p = p.nextToken;
            }
            return true;
        }

        /// <summary>
        /// Walks backward past every comment token and every SPACE. It returns true at an EOL or
        /// the list start and false at any other code token, so a comment preceded only by
        /// whitespace on its line counts as starting the line.
        /// </summary>
        public static bool isStartOfLineComment(Token tok)
        {
            Token p = tok.prevToken;
            while (p != null)
            {
                if (p.commentType == CommentType.NONE)
                {
                    if (p.type == TokenType.EOL)
                    {
                        return true;
                    }
                    if (p.type != TokenType.SPACE)
                    {
                        return false;
                    }
                }
                p = p.prevToken;
            }
            return true;
        }

        /// <summary>
        /// Decides whether the tokens strictly between tok and tok1 form at most one single-line
        /// statement at tok's bracket depth. Tokens nested deeper in brackets or inside templates
        /// are ignored, except that line ends are checked everywhere. The result is false if tok1
        /// is never reached, if an INLINE, INLINE_DOC or PREPROC token appears, if a token drops
        /// below tok's depth, or if any token at that depth follows the semicolon.
        /// </summary>
        public static bool
        isShortBody(Token tok, Token tok1)
        {
            Token p = tok;
            // Set when the first token at tok's depth is seen, not when an EOL is seen. After that
            // point an EOL makes the result false unless the semicolon has already been seen.
            bool seenEol = false;
            bool seenSemi = false;
            while (true)
            {
                p = p.nextToken;
                if (p == null)
                {
                    return false;
                }
                if (p == tok1)
                {
                    break;
                }
                if (p.type != TokenType.SPACE)
                {
                    if (p.type == TokenType.EOL)
                    {
                        if (!seenEol)
                        {
                            continue;
                        }
                        if (seenSemi)
                        {
                            continue;
                        }
                        return false;
                    }
                    if (p.commentType == CommentType.INLINE
                        || p.commentType == CommentType.INLINE_DOC
                        || p.commentType == CommentType.PREPROC)
                    {
                        return false;
                    }
                    // Example, with all tokens at tok's depth: for "x = 1;" then a line end, the
                    // tokens x, = and 1 start the statement, the semicolon sets seenSemi, and the
                    // following EOL is allowed. "a; b;" fails at b, and "x =" with "1;" on the
                    // next line fails at the line end.
                    if (p.bracketLevel <= tok.bracketLevel
                        && p.sqbracketLevel <= tok.sqbracketLevel
                        && p.templateLevel == 0)
                    {
                        if (p.bracketLevel < tok.bracketLevel
                            || p.sqbracketLevel < tok.sqbracketLevel)
                        {
                            return false;
                        }
                        if (seenSemi)
                        {
                            return false;
                        }
                        if (p.type == TokenType.SEMICOLON)
                        {
                            seenSemi = true;
                        }
                        seenEol = true;
                        continue;
                    }
                    continue;
                } // Spaces
            } // while (true)
            if (p == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Scans forward from tok itself, at tok's brace and bracket depth, for the name in a
        /// declaration. The first plain word, or a keyword listed in Token.cppTypes, marks the
        /// type, and the next plain word is returned, so "Foo * bar" gives bar when both are plain
        /// words. Other keywords and any spaces, line ends, square brackets, &amp; and * are passed
        /// over, and deeper tokens are ignored. Any other token, or a move to a shallower depth,
        /// gives null.
        /// </summary>
        public static Token getAttributeNameToken(Token tok)
        {
            bool seenType = false;
            for (Token p = tok; p != null; p = p.nextToken)
            {
                if (tok.commentType == CommentType.NONE
                    && p.bracesLevel == tok.bracesLevel
                    && p.bracketLevel == tok.bracketLevel
                    && p.sqbracketLevel == tok.sqbracketLevel)
                {
                    if (p.type == TokenType.WORD)
                    {
                        if (p.keyWord == Token.W_NONE)
                        {
                            if (seenType)
                            {
                                return p;
                            }
                            seenType = true;
                            continue;
                        }
                        for (int i = 0; i < Token.CPP_TYPES; i++)
                        {
                            if (p.keyWord == Token.cppTypes[i])
                            {
                                seenType = true;
                                break;
                            }
                        }
                        continue;
                    }
                    if (p.type != TokenType.SPACE
                        && p.type != TokenType.EOL
                        && p.commentType == CommentType.NONE
                        && p.type != TokenType.OPENING_SQBRACKET
                        && p.type != TokenType.CLOSING_SQBRACKET
                        && !p.textSource.Equals("&")
                        && !p.textSource.Equals("*"))
                    {
                        return null;
                    }
                    continue;
                }
                if (p.bracesLevel < tok.bracesLevel
                    || p.bracketLevel < tok.bracketLevel
                    || p.sqbracketLevel < tok.sqbracketLevel)
                {
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// Walks back from the token before tok, over code outside parentheses and square brackets,
        /// to find what tok's statement assigns to. It stops at a semicolon at tok's brace depth,
        /// at any shallower brace depth, or at a LABEL_COLON. It returns a pair of the declaration
        /// part and the target, either of which may be null, or null for a typedef or any
        /// unexpected token.
        /// </summary>
        public static Token[] getAssignmentTokens(Token tok)
        {
            Token[] result = new Token[2];
            Token[] tokens = result;
            Token tokenAfter = null;
            for (Token p = tok.prevToken; p != null; p = p.prevToken)
            {
                if (p.commentType == CommentType.NONE
                    && p.bracketLevel == 0
                    && p.sqbracketLevel == 0
                    && p.type != TokenType.SPACE
                    && p.type != TokenType.EOL)
                {
                    if (p.type == TokenType.SEMICOLON && p.bracesLevel == tok.bracesLevel
                        || p.bracesLevel < tok.bracesLevel)
                    {
                        break;
                    }
                    if (p.keyWord == Token.W_TYPEDEF)
                    {
                        return null;
                    }
                    // While tokens[0] is unset, the scan is still reading the target. The nearest
                    // word, and then the leftmost word of a chain such as a.b or x->y, ends up in
                    // tokens[1]. A word left of a word target goes to tokens[0], and a * or & puts
                    // a placeholder there and is remembered in tokenAfter.
                    if (tokens[0] == null)
                    {
                        if (p.type == TokenType.OPENING_SQBRACKET
                            || p.type == TokenType.CLOSING_SQBRACKET)
                        {
                            tokens[1] = Token.EMPTY_TOKEN;
                        }
                        else if (p.type == TokenType.WORD)
                        {
                            if (tokens[1] != null && tokens[1].type == TokenType.WORD)
                            {
                                tokens[0] = p;
                            }
                            else
                            {
                                tokens[1] = p;
                            }
                        }
                        else if (p.type == TokenType.SCOPE_ACCESS
                                 || p.textSource.Equals(".") || p.textSource.Equals("->"))
                        {
                            tokens[1] = p;
                        }
                        else if (p.textSource.Equals("*") || p.textSource.Equals("&"))
                        {
                            tokens[0] = Token.EMPTY_TOKEN;
                            tokenAfter = p;
                        }
                        else
                        {
                            return null;
                        }
                        continue;
                    }
                    // Once tokens[0] is set, each further word or scope operator to the left
                    // replaces it, so it ends at the leftmost word: "static int x" gives static.
                    if (p.type == TokenType.WORD || p.type == TokenType.SCOPE_ACCESS)
                    {
                        tokens[0] = p;
                        continue;
                    }
                    else if (p.textSource.Equals("*") || p.textSource.Equals("&"))
                    {
                        tokenAfter = p;
                        tokens[0] = Token.EMPTY_TOKEN;
                        continue;
                    }
                    else if (p.type == TokenType.LABEL_COLON)
                    {
                        break;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            // Worked results: "int x" gives int and x, "x" alone gives null and x, and "int *p"
            // gives int and p. "*p" gives null and the * token, because a placeholder left in
            // tokens[0] is dropped and the recorded * or & becomes the target.
            if (tokens[1] == Token.EMPTY_TOKEN)
            {
                tokens[1] = null;
            }
            if (tokens[0] == Token.EMPTY_TOKEN)
            {
                if (tokens[1] != null)
                {
                    tokens[1] = tokenAfter;
                }
                tokens[0] = null;
            }
            return tokens;
        }
    }
}
