/*
 * Static helpers for a Delphi formatter that works on a doubly linked token list. Each Token
 * carries its type, commentType and keyWord, its round, square and template nesting levels, an
 * indent level, and tags such as typeElement and statementType. Most methods walk nextToken or
 * prevToken from a given token to find a neighbouring token of a wanted kind. Others test whether
 * the tokens ahead form a declaration or statement of a certain shape, matching nesting levels
 * against those the caller passes in. A few change the list: skipToFirstTokenNoSpaceInComments
 * unlinks blank tokens, and the var-element scanners clear keyWord on directive-marked words and
 * tag property selectors. Indent strings come from the static Options, and a static log buffer and
 * debug folder are shared by all callers.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Config = Elrevia.Together.OpenAPI3.Config;

namespace Branetec.Modeling.Formatter.Delphi
{
    public class Utils
    {
        /// <summary>
        /// Folder that writeFile puts in front of every dump file; setDebugDir replaces it for all
        /// later writes. It is joined to the file name with a literal backslash, so a value that
        /// already ends in a backslash yields a doubled separator in the path.
        /// </summary>
        private static String debugDir = "C:\\TMP";

        /// <summary>
        /// Process-wide text collected by log; being static, every run in the process appends to
        /// the same buffer until init_log swaps in a new empty one.
        /// </summary>
        private static StringBuilder m_sbDebug = new StringBuilder();
        /// <summary>
        /// Starts a clean log; has_log then reports false until log is next called with non-empty
        /// text.
        /// </summary>
        public static void init_log()
        {
            m_sbDebug = new StringBuilder();
        }

        public static String get_log()
        {
            return m_sbDebug.ToString();
        }

        /// <summary>
        /// True once any non-empty text has been logged since the last init_log, since appending an
        /// empty or null string leaves Length at zero.
        /// </summary>
        public static bool has_log()
        {
            return (m_sbDebug.Length > 0);
        }

        /// <summary>
        /// Appends the text exactly as given, with no separator or line break, so callers supply
        /// their own newlines; a null argument appends nothing. Any exception thrown by Append is
        /// caught and dropped, so a logging call never ends the caller's work.
        /// </summary>
        public static void log(String text)
        {
            try
            {
                m_sbDebug.Append(text);
            }
            catch (Exception e)
            {
            }
        }

        public static void setDebugDir(String newDebugDir)
        {
            debugDir = newDebugDir;
        }

        /// <summary>
        /// Writes source to a new file named debugDir + "\src_" + the current DateTime ticks + "_"
        /// + filename, so repeated dumps under one name get distinct files unless two fall in the
        /// same tick, when File.CreateText overwrites the earlier one. WriteLine adds a line break
        /// after the source. Any failure, such as a missing folder, is caught and the call returns
        /// without a file.
        /// </summary>
        public static void writeFile(String filename, String source)
        {
            try
            {
                long val_sec = DateTime.Now.Ticks;
                FileInfo xx = new FileInfo(debugDir + "\\src_" + val_sec + "_" + filename);
                StreamWriter f = File.CreateText(xx.FullName);
                f.WriteLine(source);
                f.Close();
            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// Lowercases letters only, using char.ToLower with the current culture; digits,
        /// punctuation and whitespace come back unchanged. Because ch is copied into ret first, an
        /// exception still leaves the original character as the result.
        /// </summary>
        public static char safeToLowerCase(char ch)
        {
            char ret = ch;
            try
            {
                if (char.IsLetter(ch))
                {
                    ret = char.ToLower(ch);
                }
            }
            catch (Exception e)
            {
            }
            return ret;
        }

        /// <summary>
        /// True for the five routine-header keywords. The declaration scanners below use it to stop
        /// when a var or const run reaches a routine header, and to note a procedural type that
        /// follows a colon.
        /// </summary>
        public static bool isFunctionOrProcedure(int keyWord)
        {
            if (
                    (keyWord == Token.FUNCTION)
                    || (keyWord == Token.PROCEDURE)
                    || (keyWord == Token.CONSTRUCTOR)
                    || (keyWord == Token.DESTRUCTOR)
                    || (keyWord == Token.OPERATOR)
                    )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches forward starting at startToken itself, skipping SPACE and EOL tokens. It
        /// returns the first other token, the EOF token if that is reached, or the very last token
        /// of the list even when that is whitespace, so the result is null only when startToken is
        /// null.
        /// </summary>
        public static Token getFirstTokenNoSpace(Token startToken)
        {
            Token tok_to = startToken;
            for (; tok_to != null; tok_to = tok_to.nextToken)
            {
                if (tok_to.type == TokenType.EOF)
                {
                    break;
                }
                if ((
                       (tok_to.type != TokenType.SPACE)
                       && (tok_to.type != TokenType.EOL)
                       ) || (tok_to.nextToken == null))
                {
                    break;
                }
            }
            return tok_to;
        }

        /// <summary>
        /// Walks forward from startToken and, unlike the plain searches, removes each token whose
        /// textSource is blank after Trim and that is not EOL or EOF, linking its previous token
        /// straight to its next one. It returns the first token with visible text, an EOL, the EOF,
        /// or the last token of the list. Example: for the tokens " " then "x", the space token is
        /// unlinked and "x" is returned.
        /// </summary>
        public static Token skipToFirstTokenNoSpaceInComments(Token startToken)
        {
            Token tok_ret = startToken;
            try
            {
                Token tok_to;
                for (; tok_ret != null; tok_ret = tok_to)
                {
                    if (tok_ret.type == TokenType.EOF)
                    {
                        break;
                    }
                    if (tok_ret.type == TokenType.EOL)
                    {
                        break;
                    }
                    if (tok_ret.textSource.Trim().Length > 0)
                    {
                        break;
                    }
                    tok_to = tok_ret.nextToken;
                    // A blank token that is last in the list is kept and returned, since there is
                    // no following token to link its neighbour to.
                    if (tok_to == null)
                    {
                        break;
                    }
                    // The unlinked token keeps its own links, which is why the loop moves on
                    // through tok_to. If the blank token has no previous token, the dereference
                    // throws, the catch ends the walk, and that token is returned still in the
                    // list.
                    tok_ret.prevToken.nextToken = tok_to;
                    tok_to.prevToken = tok_ret.prevToken;
                }
            }
            catch (Exception e)
            {
            }
            return tok_ret;
        }

        /// <summary>
        /// Backward mirror of getFirstTokenNoSpace, starting at lastToken itself: SPACE, EOL and
        /// EOF are skipped, and the first token of the list is returned if nothing else is found.
        /// For "end;" followed by EOL and EOF, starting at the EOF returns the semicolon.
        /// </summary>
        public static Token getLastTokenSpace(Token lastToken)
        {
            Token tok_from = lastToken;
            for (; tok_from != null; tok_from = tok_from.prevToken)
            {
                if (
                      (
                          (tok_from.type != TokenType.SPACE) &&
                          (tok_from.type != TokenType.EOL) &&
                          (tok_from.type != TokenType.EOF)
                      )
                    || (tok_from.prevToken == null)
                    )
                {
                    break;
                }
            }
            return tok_from;
        }

        /// <summary>
        /// True only for a SPACE token that opens a line, at list start or right after an EOL, and
        /// is followed by something other than EOL, i.e. leading indentation on a line with
        /// content. A space-only line, or a space that is the last token of the list, gives false.
        /// </summary>
        public static bool isWhiteSpace(Token tok)
        {
            if (tok.type != TokenType.SPACE)
            {
                return false;
            }
            if ((tok.prevToken == null) || (tok.prevToken.type == TokenType.EOL))
            {
                if ((tok.nextToken != null) && (tok.nextToken.type != TokenType.EOL))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the display width of the blanks in str, counting a space as one column and
        /// moving a tab to the next multiple of Options.TabSize; other characters add nothing. With
        /// TabSize 4, " \t  " gives 1, then ((1 / 4) + 1) * 4 = 4 for the tab, then 5 and 6.
        /// Options.TabSize must be nonzero because the tab step divides by it.
        /// </summary>
        public static int callSpaceWidth(String str)
        {
            if (str == null)
            {
                return 0;
            }
            int ret = 0;
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                if (ch == '\t')
                {
                    ret = ((ret / Options.TabSize) + 1) * Options.TabSize;
                }
                else if (ch == ' ')
                {
                    ret++;
                }
            }
            return ret;
        }

        /// <summary>
        /// True for a SPACE token directly after an EOL whose next token exists and is neither EOL
        /// nor SPACE. Unlike isWhiteSpace, a space at the very start of the list gives false
        /// because a previous token is required, and tokens inside a directive are rejected before
        /// any other check.
        /// </summary>
        public static bool isIndentToken(Token tok)
        {
            if (tok == null)
            {
                return false;
            }
            if (tok.commentType == CommentType.DIRECTIVE)
            {
                return false;
            }
            if (tok.commentType == CommentType.ALTERNATE_DIRECTIVE)
            {
                return false;
            }
            Token tok_from = tok.nextToken;
            if (tok_from == null)
            {
                return false;
            }
            if (tok_from.type == TokenType.EOL)
            {
                return false;
            }
            if (tok_from.type == TokenType.SPACE)
            {
                return false;
            }
            Token tok_prev = tok.prevToken;
            if (tok_prev == null)
            {
                return false;
            }
            if ((tok_prev.type == TokenType.EOL) && (tok.type == TokenType.SPACE))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides whether tok sits where line indentation belongs: it must open a line, at list
        /// start or after an EOL, and must not be an EOL itself. A non-space token qualifies at
        /// once; a SPACE qualifies only when the line goes on after it. Directive tokens are
        /// refused unless Options.IndentCompilerDirectives is set, and then they go through the
        /// same line-start test.
        /// </summary>
        public static bool isWhiteSpacePlace(Token tok)
        {
            if (tok.commentType == CommentType.DIRECTIVE)
            {
                if (!Options.IndentCompilerDirectives)
                {
                    return false;
                }
            }
            if (tok.commentType == CommentType.ALTERNATE_DIRECTIVE)
            {
                if (!Options.IndentCompilerDirectives)
                {
                    return false;
                }
            }
            if ((tok.prevToken == null) || (tok.prevToken.type == TokenType.EOL))
            {
                if (tok.type == TokenType.EOL)
                {
                    return false;
                }
                if (tok.type != TokenType.SPACE)
                {
                    return true;
                }
                Token nextTok = tok.nextToken;
                if ((nextTok != null) && (nextTok.type != TokenType.EOL))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Core test for the scanners: a plain code token at exactly the caller's round and square
        /// bracket levels. Comments, spaces, EOLs and all four bracket tokens are excluded, so
        /// words, punctuation and operators at that depth match. EOF is not excluded and
        /// templateLevel is not checked, which is why callers add "templateLevel == 0" themselves.
        /// </summary>
        public static bool isSignificantMain(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return false;
            }
            bool significant = (
                (tok.commentType == CommentType.NONE) &&
                (tok.type != TokenType.SPACE) &&
                (tok.type != TokenType.EOL) &&
                (tok.type != TokenType.OPENING_BRACKET) &&
                (tok.type != TokenType.CLOSING_BRACKET) &&
                (tok.type != TokenType.OPENING_SQBRACKET) &&
                (tok.type != TokenType.CLOSING_SQBRACKET) &&
                (tok.bracketLevel == level) &&
                (tok.sqbracketLevel == sq_level)
                );
            return significant;

        }

        /// <summary>
        /// Same as isSignificantMain except that round bracket tokens count as significant; square
        /// bracket tokens are still excluded.
        /// </summary>
        public static bool isSignificantMainOrBrackets(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return false;
            }
            bool significant = (
                (tok.commentType == CommentType.NONE) &&
                (tok.type != TokenType.SPACE) &&
                (tok.type != TokenType.EOL) &&
                (tok.type != TokenType.OPENING_SQBRACKET) &&
                (tok.type != TokenType.CLOSING_SQBRACKET) &&
                (tok.bracketLevel == level) &&
                (tok.sqbracketLevel == sq_level)
                );
            return significant;

        }

        /// <summary>
        /// Accepts opening round and square brackets but not closing ones, excludes EOF, and also
        /// requires templateLevel 0, so a token inside template nesting never matches even at the
        /// right bracket depth.
        /// </summary>
        public static bool isSignificantMainOrSqBracketsOrBracket(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return false;
            }
            bool significant = (
                (tok.commentType == CommentType.NONE) &&
                (tok.type != TokenType.EOF) &&
                (tok.type != TokenType.SPACE) &&
                (tok.type != TokenType.EOL) &&
                (tok.type != TokenType.CLOSING_BRACKET) &&
                (tok.type != TokenType.CLOSING_SQBRACKET) &&
                (tok.templateLevel == 0) &&
                (tok.bracketLevel == level) &&
                (tok.sqbracketLevel == sq_level)
                );
            return significant;

        }

        /// <summary>
        /// Level-independent test: any token that is outside comments and is not SPACE or EOL,
        /// brackets and EOF included.
        /// </summary>
        public static bool isSignificant(Token tok)
        {
            if (tok == null)
            {
                return false;
            }
            bool significant = (
                (tok.commentType == CommentType.NONE) &&
                (tok.type != TokenType.SPACE) &&
                (tok.type != TokenType.EOL)
                );
            return significant;

        }

        /// <summary>
        /// Looks back along the current line for an INLINE or INLINE_DOC comment token before tok,
        /// passing over spaces and comments of other kinds. Reaching an EOL or a significant token
        /// first gives null, so only a comment with no code between it and tok on the same line is
        /// returned. tok must be non-null.
        /// </summary>
        public static Token prevInlineComment(Token tok)
        {
            for (Token t = tok.prevToken; t != null; t = t.prevToken)
            {
                if ((t.commentType == CommentType.INLINE) || (t.commentType == CommentType.INLINE_DOC))
                {
                    return t;
                }
                if (t.type == TokenType.EOL)
                {
                    return null;
                }
                if (isSignificant(t))
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// True when only SPACE tokens lie between tok and the previous EOL or the list start; tok
        /// itself is not examined. Any other token between them, a comment token included, makes
        /// the answer false.
        /// </summary>
        public static bool isFirstTokenInLine(Token tok)
        {
            Token t = tok;
            while (t != null)
            {
                t = t.prevToken;
                if ((t == null) || (t.type == TokenType.EOL))
                {
                    return true;
                }
                if (t.type != TokenType.SPACE)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Forward counterpart of isFirstTokenInLine that also passes over INLINE comment tokens,
        /// so a statement followed only by spaces and an inline comment still counts as last on its
        /// line. Any other token that is neither SPACE nor in an INLINE comment gives false.
        /// </summary>
        public static bool isLastTokenInLine(Token tok)
        {
            Token t = tok;
            while (t != null)
            {
                t = t.nextToken;
                if ((t == null) || (t.type == TokenType.EOL))
                {
                    return true;
                }
                if ((t.type != TokenType.SPACE) && (t.commentType != CommentType.INLINE))
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Next token after tok that is not SPACE; EOL, comment and EOF tokens are returned as
        /// found, and null comes back only past the list end. tok must be non-null.
        /// </summary>
        public static Token getNextNoSpace(Token tok)
        {
            Token t = tok.nextToken;
            for (; t != null; t = t.nextToken)
            {
                if (t.type != TokenType.SPACE)
                {
                    break;
                }
            }
            return t;
        }

        /// <summary>
        /// Backward search for the nearest plain code token at the given round and square levels,
        /// skipping spaces, EOLs, comments and every token at another depth. Tokens at other depths
        /// do not end the search, so it can cross an enclosing bracket and return a same-level
        /// token outside it, or null at list start.
        /// </summary>
        public static Token getPrevNoSpaceNoCommentMain(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return null;
            }
            Token t = tok;
            while (t != null)
            {
                t = t.prevToken;
                if (t == null)
                {
                    break;
                }
                if (
                    (t.commentType == CommentType.NONE) &&
                    (t.bracketLevel == level) &&
                    (t.sqbracketLevel == sq_level) &&
                    (t.type != TokenType.SPACE) &&
                    (t.type != TokenType.EOL)
                    )
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the comment token immediately before tok when only SPACE tokens separate them.
        /// The first non-space token decides, so an EOL or a code token in between gives null.
        /// </summary>
        public static Token getPrevCommentInTheLine(Token tok)
        {
            if (tok == null)
            {
                return null;
            }
            Token t = tok;
            while (t != null)
            {
                t = t.prevToken;
                if (t == null)
                {
                    return null;
                }
                if (t.commentType != CommentType.NONE)
                {
                    return t;
                }
                if (t.type != TokenType.SPACE)
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Forward search for the next code token at the outermost level, where round, square and
        /// template nesting are all zero; nested tokens and comments are passed over.
        /// </summary>
        public static Token getNextNoSpaceNoCommentNoTemplateMain(Token tok)
        {
            if (tok == null)
            {
                return null;
            }
            for (Token t = tok.nextToken; t != null; t = t.nextToken)
            {
                if (
                    (t.commentType == CommentType.NONE) &&
                    (t.bracketLevel == 0) &&
                    (t.sqbracketLevel == 0) &&
                    (t.templateLevel == 0) &&
                    (t.type != TokenType.SPACE) &&
                    (t.type != TokenType.EOL)
                    )
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Forward search for the next code token at the given round and square levels; bracket
        /// tokens qualify if their levels match, and templateLevel is not checked. Returns null for
        /// a null tok or past the list end. The procedural-type tails below chain it to step
        /// through a declaration tail one token at a time.
        /// </summary>
        public static Token getNextNoSpaceNoCommentMain(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return null;
            }
            for (Token t = tok.nextToken; t != null; t = t.nextToken)
            {
                if (
                    (t.commentType == CommentType.NONE) &&
                    (t.bracketLevel == level) &&
                    (t.sqbracketLevel == sq_level) &&
                    (t.type != TokenType.SPACE) &&
                    (t.type != TokenType.EOL)
                    )
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as getNextNoSpaceNoCommentMain, but string literal tokens are passed over as well,
        /// so a run of adjacent string tokens is stepped across as if absent.
        /// </summary>
        public static Token getNextNoSpaceNoCommentNoStringMain(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return null;
            }
            for (Token t = tok.nextToken; t != null; t = t.nextToken)
            {
                if (
                    (t.commentType == CommentType.NONE) &&
                    (t.bracketLevel == level) &&
                    (t.sqbracketLevel == sq_level) &&
                    (t.type != TokenType.SPACE) &&
                    (t.type != TokenType.EOL) &&
                    (t.type != TokenType.STRING_TYPE)
                    )
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Requires tok itself to be at the given levels, then returns the next code token at those
        /// levels, passing over round bracket tokens. When the tokens between the brackets have a
        /// higher bracketLevel, "TFoo = class(TBase) private" searched from "class" yields
        /// "private".
        /// </summary>
        public static Token getClassDeclarationEnd(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return null;
            }
            if (tok.bracketLevel != level)
            {
                return null;
            }
            if (tok.sqbracketLevel != sq_level)
            {
                return null;
            }
            for (Token t = tok.nextToken; t != null; t = t.nextToken)
            {
                if (
                    (t.commentType == CommentType.NONE) &&
                    (t.bracketLevel == level) &&
                    (t.sqbracketLevel == sq_level) &&
                    (t.type != TokenType.SPACE) &&
                    (t.type != TokenType.EOL) &&
                    (t.type != TokenType.OPENING_BRACKET) &&
                    (t.type != TokenType.CLOSING_BRACKET)
                    )
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Tests whether the main-level code from tokStart up to, but not including, tokFinish has
        /// the shape "[target :=] name[^name...] (" and returns that opening bracket, else null.
        /// wasIdenOrKeyWord means a word may come next; POINTER after a word reopens that slot; one
        /// ASSIGN is allowed and also reopens it. Tokens at other depths, in templates or in
        /// comments are skipped. Example "x := Foo(": x, :=, Foo, then "(" is returned; "a + b("
        /// returns null at "+".
        /// </summary>
        public static Token getOperationOpeningBracket(Token tokStart, Token tokFinish, int level, int sq_level)
        {
            // tokStart must itself be a plain main-level token outside templates and comments, or
            // the test fails at once; it must also be non-null.
            if (tokStart.bracketLevel != level)
            {
                return null;
            }
            if (tokStart.sqbracketLevel != sq_level)
            {
                return null;
            }
            if (tokStart.templateLevel != 0)
            {
                return null;
            }
            if (tokStart.commentType != CommentType.NONE)
            {
                return null;
            }
            bool wasAssign = false;
            bool wasIdenOrKeyWord = true;
            for (Token t = tokStart; t != null; t = t.nextToken)
            {
                if (t == tokFinish)
                {
                    break;
                }
                if (
                    (t.bracketLevel == level) &&
                    (t.sqbracketLevel == sq_level) &&
                    (t.templateLevel == 0) &&
                    (t.commentType == CommentType.NONE) &&
                    (t.type != TokenType.SPACE) &&
                    (t.type != TokenType.EOL)
                    )
                {
                    if ((t.type == TokenType.ASSIGN) && (!wasAssign))
                    {
                        wasAssign = true;
                        wasIdenOrKeyWord = true;
                    }
                    else if (wasIdenOrKeyWord && (t.type == TokenType.WORD))
                    {
                        wasIdenOrKeyWord = false;

                        // A keyword in the word slot is accepted only if Token.delphiFunctions
                        // lists it; it then sets wasAssign, which bars a later ASSIGN and any
                        // later square bracket. Any other keyword makes the whole test fail.
                        if (t.keyWord != Token.NONE)
                        {
                            bool isFunctionKeyword = false;
                            for (int i = 0; i < Token.delphiFunctions.Length; i++)
                            {
                                if (t.keyWord == Token.delphiFunctions[i])
                                {
                                    isFunctionKeyword = true;
                                    break;
                                }
                            }
                            if (!isFunctionKeyword)
                            {
                                return null;
                            }
                            wasAssign = true;
                        }
                    }
                    else if ((!wasIdenOrKeyWord) && (t.type == TokenType.POINTER))
                    {
                        wasIdenOrKeyWord = true;
                    }
                    else if (t.type == TokenType.OPENING_BRACKET)
                    {
                        return t;
                    }
                    else
                    {
                        // Every other token fails the test. Square brackets pass only while no
                        // ASSIGN or function keyword has been seen, so "arr[i] := f(" reaches its
                        // bracket but "x := arr[i](" fails at "[". A second WORD with no POINTER
                        // before it also ends up here and fails.
                        if (wasAssign || ((t.type != TokenType.OPENING_SQBRACKET) && (t.type != TokenType.CLOSING_SQBRACKET)))
                        {
                            return null;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Forward search for the next non-comment, non-whitespace token at any nesting depth.
        /// </summary>
        public static Token getNextNoSpaceNoComment(Token tok)
        {
            if (tok == null)
            {
                return null;
            }
            for (Token t = tok.nextToken; t != null; t = t.nextToken)
            {
                if (
                    (t.commentType == CommentType.NONE) &&
                    (t.type != TokenType.SPACE) &&
                    (t.type != TokenType.EOL)
                    )
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Tests whether the tokens from tok form a var-style element "names : type [= value];" at
        /// the given levels; a PROPERTY start passes at once. A routine keyword before the colon or
        /// BEGIN anywhere fails; "=" before any colon fails; a colon after that "=" fails; the
        /// first semicolon decides by whether a colon was seen. "a, b: Integer;" passes, "x = 5;"
        /// fails, and "F: procedure;" passes because the routine keyword follows the colon. Running
        /// off the list gives false.
        /// </summary>
        public static bool testVarElement(Token tok, int llevel, int lsq_level)
        {
            if (tok == null)
            {
                return false;
            }
            bool wasColon = false;
            bool wasAssing = true;
            bool checkAlternateDirectives = false;
            int alternateDirectivesLevel = 0;
            if (tok.keyWord == Token.PROPERTY)
            {
                return true;
            }
            for (Token t = tok; t != null; t = t.nextToken)
            {
                // Conditional-compilation handling shared by the scanners: an ELSE or ELIF
                // directive keyword turns skipping on and an ENDIF or IF turns it off, so, walking
                // forward, only the first branch of a directive block is examined. Here both
                // DIRECTIVE and ALTERNATE_DIRECTIVE tokens are watched.
                if ((t.commentType == CommentType.DIRECTIVE) || (t.commentType == CommentType.ALTERNATE_DIRECTIVE))
                {
                    if (t.keyWord == Token.D_IF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel--;
                    }
                    else if (t.keyWord == Token.D_ELSE)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ELIF)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ENDIF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel++;
                    }
                }
                if (checkAlternateDirectives)
                {
                    continue;
                }
                // Only tokens at the caller's depth and outside template nesting drive the shape
                // test; the contents of nested brackets, such as parameter lists or initialiser
                // values, are stepped over.
                bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                if (aidpsOK)
                {
                    bool isFunctionOrProcedure = Utils.isFunctionOrProcedure(t.keyWord);
                    // A procedure keyword before the colon, or BEGIN at any point, means
                    // this is not a simple element.
                    if (
                        (isFunctionOrProcedure && (!wasColon))
                        || (t.keyWord == Token.BEGIN)
                        )
                    {
                        return false;
                    }
                    // wasAssing starts true and turns false at the first "=" after a colon, so
                    // colons are accepted until then; "a: T = b: c;" fails at the second colon.
                    if (t.type == TokenType.COLON)
                    {
                        if (!wasAssing)
                        {
                            return false;
                        }
                        wasColon = true;
                    }
                    else if (t.type == TokenType.EQUALS)
                    {
                        if (!wasColon)
                        {
                            return false;
                        }
                        wasAssing = false;
                    }
                    else if (t.type == TokenType.SEMICOLON)
                    {
                        if (wasColon)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the semicolon that ends a var, field or property element starting at tok,
        /// extended over a trailing "default;" for properties and over trailing routine directives
        /// for procedural types, or null if no end is found. The first phase walks like
        /// testVarElement but stops instead of failing: at a routine keyword before any colon, at
        /// BEGIN, or at "=" before a colon. The first main semicolon becomes tokEnd. Only
        /// ALTERNATE_DIRECTIVE tokens drive branch skipping here.
        /// </summary>
        public static Token skipVarElement(Token tok, int llevel, int lsq_level)
        {
            if (tok == null)
            {
                return null;
            }
            bool wasColon = false;
            bool wasAssignment = false;
            bool wasProcedure = false;
            bool checkAlternateDirectives = false;
            int alternateDirectivesLevel = 0;
            Token tokEnd = null;
            Token t = tok;
            for (; t != null; t = t.nextToken)
            {
                if (t.commentType == CommentType.ALTERNATE_DIRECTIVE)
                {
                    if (t.keyWord == Token.D_IF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel--;
                    }
                    else if (t.keyWord == Token.D_ELSE)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ELIF)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ENDIF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel++;
                    }
                }
                if (!checkAlternateDirectives)
                {
                    bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                    if (aidpsOK)
                    {
                        bool isFunctionOrProcedure = Utils.isFunctionOrProcedure(t.keyWord);
                        if (
                        (isFunctionOrProcedure && (!wasColon))
                        || (t.keyWord == Token.BEGIN)
                        )
                        {
                            break;
                        }
                        // wasAssignment is set only by a PROPERTY keyword and selects the property
                        // tail below. wasProcedure is set by a routine keyword met after the
                        // colon, as in a procedural-type field, and selects the directive tail.
                        if (t.keyWord == Token.PROPERTY)
                        {
                            wasAssignment = true;
                        }
                        if (isFunctionOrProcedure)
                        {
                            wasProcedure = true;
                        }
                        if (t.type == TokenType.COLON)
                        {
                            wasColon = true;
                        }
                        else if (t.type == TokenType.EQUALS)
                        {
                            if (wasColon)
                            {
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else if (t.type == TokenType.SEMICOLON)
                        {
                            tokEnd = t;
                            break;
                        }
                    }
                }
            }
            // t is null only when the scan ran off the list without breaking, and since every
            // semicolon breaks the scan, tokEnd is still null in that case.
            if (t == null)
            {
                return tokEnd;
            }
            // Property tail: past the first end, DEFAULT keywords are stepped over, a following
            // semicolon becomes the new end, and any other main token leaves the end where it was.
            // "property Items[I: Integer]: T read Get; default;" therefore ends at its second
            // semicolon.
            if (wasAssignment)
            {
                t = t.nextToken;
                if (t == null)
                {
                    return tokEnd;
                }
                while (t != null)
                {
                    bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                    if (aidpsOK)
                    {
                        if ((t.keyWord != Token.DEFAULT) && (t.type != TokenType.SEMICOLON))
                        {
                            break;
                        }
                        if (t.type == TokenType.SEMICOLON)
                        {
                            tokEnd = t;
                            break;
                        }
                    }
                    t = t.nextToken;
                }
                if (tokEnd == null)
                {
                    return tokEnd;
                }
                // With Options.NewLineInPropertyDeclaration set and tok itself a PROPERTY keyword,
                // each top-level word strictly between tok and the end whose keyWord appears in
                // Options.propertyKeywords gets statementType UNKNOWN_CONTINUATION. A PROPERTY
                // keyword met later than tok does not trigger this tagging.
                if (Options.NewLineInPropertyDeclaration && (tok.keyWord == Token.PROPERTY))
                {
                    Token tok11 = tok;
                    while (tok11 != null)
                    {
                        tok11 = tok11.nextToken;
                        if (tok11 == null)
                        {
                            break;
                        }
                        if (tok11 == tokEnd)
                        {
                            break;
                        }
                        if
                        (
                        (tok11.bracketLevel == 0) &&
                        (tok11.sqbracketLevel == 0) &&
                        (tok11.templateLevel == 0) &&
                        (tok11.type == TokenType.WORD)
                        )
                        {
                            for (int i = 0; i < Options.propertyKeywords.Length; i++)
                            {
                                if (Options.propertyKeywords[i] == tok11.keyWord)
                                {
                                    tok11.statementType = Statement.UNKNOWN_CONTINUATION;
                                }
                            }
                        }
                    }
                }

            }

            else if (wasProcedure)
            {
                // Procedural-type tail, starting from t: each round looks at the next two main
                // tokens. A LIBRARY, LOCAL, STATIC, DYNAMIC or FUNC_SUFFIX keyword directly
                // followed by a semicolon is absorbed as one unit. An EXTERNAL, DISPID, MESSAGE,
                // DEPRECATED, PLATFORM or ASSEMBLER keyword is absorbed with everything up to its
                // next main semicolon. Anything else ends the tail, and each absorbed semicolon
                // becomes the new tokEnd.
                while (t != null)
                {
                    Token tokProc = Utils.getNextNoSpaceNoCommentMain(t, llevel, lsq_level);
                    Token tokFinish = Utils.getNextNoSpaceNoCommentMain(tokProc, llevel, lsq_level);
                    if ((tokProc != null) && (tokFinish != null))
                    {
                        if (
                            (tokProc.keyWord == Token.LIBRARY) ||
                            (tokProc.keyWord == Token.LOCAL) ||
                            (tokProc.keyWord == Token.STATIC) ||
                            (tokProc.keyWord == Token.DYNAMIC) ||
                            (tokProc.keyWord == Token.FUNC_SUFFIX)
                            )
                        {
                            if (tokFinish.type == TokenType.SEMICOLON)
                            {
                                t = tokFinish;
                                tokEnd = tokFinish;
                                continue;
                            }
                        }
                    }
                    if (tokProc == null)
                    {
                        break;
                    }
                    if (tokProc.keyWord == Token.EXTERNAL)
                    {
                    }
                    else if (tokProc.keyWord == Token.DISPID)
                    {
                    }
                    else if (tokProc.keyWord == Token.MESSAGE)
                    {
                    }
                    else if (tokProc.keyWord == Token.DEPRECATED)
                    {
                    }
                    else if (tokProc.keyWord == Token.PLATFORM)
                    {
                    }
                    else if (tokProc.keyWord == Token.ASSEMBLER)
                    {
                    }
                    else
                    {
                        break;
                    }
                    // If no semicolon follows the directive keyword, tokFinish ends null, t
                    // becomes null, the loop stops, and the previous end is returned.
                    for (tokFinish = tokProc; tokFinish != null; tokFinish = Utils.getNextNoSpaceNoCommentMain(tokFinish, llevel, lsq_level))
                    {
                        if (tokFinish.type == TokenType.SEMICOLON)
                        {
                            tokEnd = tokFinish;
                            break;
                        }
                    }
                    t = tokFinish;
                }
            }
            return tokEnd;
        }

        /// <summary>
        /// Variant of skipVarElement that also drops directive keywords from words that stand in
        /// identifier positions: the element's first token, the first type token after the colon,
        /// and, in property declarations, each word after the colon that follows the type or a
        /// property selector. Ends and tails are found exactly as in skipVarElement.
        /// </summary>
        public static Token skipVarElementName1(Token tok, int llevel, int lsq_level)
        {
            if (tok == null)
            {
                return null;
            }
            Token varIdentTok = tok;
            Token firstTypeTok = null;
            bool wasColon = false;
            bool wasAssignment = false;
            bool wasProcedure = false;
            bool possibleWord = false;
            bool checkAlternateDirectives = false;
            int alternateDirectivesLevel = 0;
            Token tokEnd = null;
            Token t = tok;
            for (; t != null; t = t.nextToken)
            {
                if (t.commentType == CommentType.ALTERNATE_DIRECTIVE)
                {
                    if (t.keyWord == Token.D_IF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel--;
                    }
                    else if (t.keyWord == Token.D_ELSE)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ELIF)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ENDIF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel++;
                    }
                }
                if (!checkAlternateDirectives)
                {
                    bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                    if (aidpsOK)
                    {
                        bool isFunctionOrProcedure = Utils.isFunctionOrProcedure(t.keyWord);
                        if (
                        (isFunctionOrProcedure && (!wasColon))
                        || (t.keyWord == Token.BEGIN)
                        )
                        {
                            break;
                        }
                        if (t.keyWord == Token.PROPERTY)
                        {
                            wasAssignment = true;
                        }
                        if (isFunctionOrProcedure)
                        {
                            wasProcedure = true;
                        }
                        if (t.type == TokenType.COLON)
                        {
                            // firstTypeTok is taken only at the first colon, as the next main
                            // token after it.
                            if (!wasColon)
                            {
                                firstTypeTok = Utils.getNextNoSpaceNoCommentMain(t, llevel, lsq_level);
                            }
                            wasColon = true;
                        }
                        else if (t.type == TokenType.EQUALS)
                        {
                            if (wasColon)
                            {
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else if (t.type == TokenType.SEMICOLON)
                        {
                            tokEnd = t;
                            break;
                        }
                        else if (wasAssignment)
                        {
                            // In a property after its colon, possibleWord alternates. A main token
                            // met while it is false has any directive keyword cleared and sets it
                            // true; while it is true, only a selector listed in
                            // Options.propertyKeywords resets it. So in "property P: T read FRead
                            // write FWrite;" T, FRead and FWrite lose any directive keyword, while
                            // read and write keep theirs.
                            if (wasColon)
                            {
                                if (possibleWord)
                                {
                                    bool isPropertySelector = false;
                                    for (int i = 0; i < Options.propertyKeywords.Length; i++)
                                    {
                                        if (t.keyWord == Options.propertyKeywords[i])
                                        {
                                            isPropertySelector = true;
                                            break;
                                        }
                                    }
                                    if (isPropertySelector)
                                    {
                                        possibleWord = false;
                                    }
                                }
                                else
                                {
                                    if (Tokenizer.isDirective(t))
                                    {
                                        // Setting keyWord to 0 drops the directive keyword from
                                        // this token for every later pass that reads it.
                                        t.keyWord = 0;
                                    }
                                    possibleWord = true;
                                }
                            }

                        }
                    }
                }
            }
            if (t == null)
            {
                return tokEnd;
            }
            if (wasAssignment)
            {
                t = t.nextToken;
                if (t == null)
                {
                    return tokEnd;
                }
                while (t != null)
                {
                    bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                    if (aidpsOK)
                    {
                        if ((t.keyWord != Token.DEFAULT) && (t.type != TokenType.SEMICOLON))
                        {
                            break;
                        }
                        if (t.type == TokenType.SEMICOLON)
                        {
                            tokEnd = t;
                            break;
                        }
                    }
                    t = t.nextToken;
                }
                if (tokEnd == null)
                {
                    return tokEnd;
                }
                if (Options.NewLineInPropertyDeclaration && (tok.keyWord == Token.PROPERTY))
                {
                    Token tok11 = tok;
                    while (tok11 != null)
                    {
                        tok11 = tok11.nextToken;
                        if (tok11 == null)
                        {
                            break;
                        }
                        if (tok11 == tokEnd)
                        {
                            break;
                        }
                        if
                        (
                        (tok11.bracketLevel == 0) &&
                        (tok11.sqbracketLevel == 0) &&
                        (tok11.templateLevel == 0) &&
                        (tok11.type == TokenType.WORD)
                        )
                        {
                            for (int i = 0; i < Options.propertyKeywords.Length; i++)
                            {
                                if (Options.propertyKeywords[i] == tok11.keyWord)
                                {
                                    tok11.statementType = Statement.UNKNOWN_CONTINUATION;
                                }
                            }
                        }
                    }
                }
            }
            else if (wasProcedure)
            {
                while (t != null)
                {
                    Token tokProc = Utils.getNextNoSpaceNoCommentMain(t, llevel, lsq_level);
                    Token tokFinish = Utils.getNextNoSpaceNoCommentMain(tokProc, llevel, lsq_level);
                    if ((tokProc != null) && (tokFinish != null))
                    {
                        if (
                            (tokProc.keyWord == Token.LIBRARY) ||
                            (tokProc.keyWord == Token.LOCAL) ||
                            (tokProc.keyWord == Token.STATIC) ||
                            (tokProc.keyWord == Token.DYNAMIC) ||
                            (tokProc.keyWord == Token.FUNC_SUFFIX)
                            )
                        {
                            if (tokFinish.type == TokenType.SEMICOLON)
                            {
                                t = tokFinish;
                                tokEnd = tokFinish;
                                continue;
                            }
                        }
                    }
                    if (tokProc == null)
                    {
                        break;
                    }
                    if (tokProc.keyWord == Token.EXTERNAL)
                    {
                    }
                    else if (tokProc.keyWord == Token.DISPID)
                    {
                    }
                    else if (tokProc.keyWord == Token.MESSAGE)
                    {
                    }
                    else if (tokProc.keyWord == Token.DEPRECATED)
                    {
                    }
                    else if (tokProc.keyWord == Token.PLATFORM)
                    {
                    }
                    else if (tokProc.keyWord == Token.ASSEMBLER)
                    {
                    }
                    else
                    {
                        break;
                    }
                    for (tokFinish = tokProc; tokFinish != null; tokFinish = Utils.getNextNoSpaceNoCommentMain(tokFinish, llevel, lsq_level))
                    {
                        if (tokFinish.type == TokenType.SEMICOLON)
                        {
                            tokEnd = tokFinish;
                            break;
                        }
                    }
                    t = tokFinish;
                }

            }
            // The element's first token and first type token are changed only when an end was
            // found; keyWord clearing already done on property words during the scan stays even
            // when no end is found.
            if (tokEnd != null)
            {
                if (Tokenizer.isDirective(varIdentTok))
                {
                    varIdentTok.keyWord = 0;
                }
                if (Tokenizer.isDirective(firstTypeTok))
                {
                    firstTypeTok.keyWord = 0;
                }
            }
            return tokEnd;
        }

        /// <summary>
        /// Tests for the head "name : [packed] record" at the given levels, tracked by progress: 0
        /// expects a WORD, 1 a colon, 2 RECORD or PACKED, and 3 RECORD. Any other main token fails,
        /// so a name list such as "a, b: record" gives false at the comma. Only ALTERNATE_DIRECTIVE
        /// tokens drive branch skipping.
        /// </summary>
        public static bool testVarRecordElement(Token tok, int llevel, int lsq_level)
        {
            if (tok == null)
            {
                return false;
            }
            bool checkAlternateDirectives = false;
            int alternateDirectivesLevel = 0;
            int progress = 0;
            for (Token t = tok; t != null; t = t.nextToken)
            {
                if (t.commentType == CommentType.ALTERNATE_DIRECTIVE)
                {
                    if (t.keyWord == Token.D_IF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel--;
                    }
                    else if (t.keyWord == Token.D_ELSE)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ELIF)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ENDIF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel++;
                    }
                }
                if (checkAlternateDirectives)
                {
                    continue;
                }
                bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                if (aidpsOK)
                {
                    if (progress == 0)
                    {
                        if (t.type != TokenType.WORD)
                        {
                            break;
                        }
                        progress = 1;
                    }
                    else if (progress == 1)
                    {
                        if (t.type != TokenType.COLON)
                        {
                            break;
                        }
                        progress = 2;
                    }
                    else if (progress == 2)
                    {
                        if (t.keyWord == Token.RECORD)
                        {
                            return true;
                        }
                        if (t.keyWord != Token.PACKED)
                        {
                            break;
                        }
                        progress = 3;
                    }
                    else
                    {
                        if (t.keyWord == Token.RECORD)
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same state machine as testVarRecordElement, but it returns the RECORD token itself, e.g.
        /// the word record in "R: packed record", and null wherever the test would fail.
        /// </summary>
        public static Token skipVarRecordName(Token tok, int llevel, int lsq_level)
        {
            if (tok == null)
            {
                return null;
            }
            bool checkAlternateDirectives = false;
            int alternateDirectivesLevel = 0;
            int progress = 0;
            for (Token t = tok; t != null; t = t.nextToken)
            {
                if (t.commentType == CommentType.ALTERNATE_DIRECTIVE)
                {
                    if (t.keyWord == Token.D_IF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel--;
                    }
                    else if (t.keyWord == Token.D_ELSE)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ELIF)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ENDIF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel++;
                    }
                }
                if (checkAlternateDirectives)
                {
                    continue;
                }
                bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                if (aidpsOK)
                {
                    if (progress == 0)
                    {
                        if (t.type != TokenType.WORD)
                        {
                            return null;
                        }
                        progress = 1;
                    }
                    else if (progress == 1)
                    {
                        if (t.type != TokenType.COLON)
                        {
                            return null;
                        }
                        progress = 2;
                    }
                    else if (progress == 2)
                    {
                        if (t.keyWord == Token.RECORD)
                        {
                            return t;
                        }
                        if (t.keyWord != Token.PACKED)
                        {
                            return null;
                        }
                        progress = 3;
                    }
                    else
                    {
                        if (t.keyWord == Token.RECORD)
                        {
                            return t;
                        }
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tests for a const element "name [: type] = value;" starting after tok, so tok itself is
        /// checked only against BEGIN. A routine keyword anywhere fails; a colon after "=" fails;
        /// the first semicolon succeeds only if "=" was seen. "C = 5;" and "C: Integer = 5;" pass,
        /// while "C: Integer;" fails.
        /// </summary>
        public static bool testConstElement(Token tok, int llevel, int lsq_level)
        {
            if (tok == null)
            {
                return false;
            }
            bool wasAssingNotColon = true;
            bool checkAlternateDirectives = false;
            int alternateDirectivesLevel = 0;
            for (Token t = tok.nextToken; t != null; t = t.nextToken)
            {
                if ((t.commentType == CommentType.DIRECTIVE) || (t.commentType == CommentType.ALTERNATE_DIRECTIVE))
                {
                    if (t.keyWord == Token.D_IF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel--;
                    }
                    else if (t.keyWord == Token.D_ELSE)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ELIF)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ENDIF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel++;
                    }
                }
                if (checkAlternateDirectives)
                {
                    continue;
                }
                bool aidpsOK = Utils.isSignificantMain(t, llevel, lsq_level) && (t.templateLevel == 0);
                if (aidpsOK)
                {
                    // Note that BEGIN is tested on tok, the start token, not on t.
                    if (
                        (isFunctionOrProcedure(t.keyWord)) ||
                        (tok.keyWord == Token.BEGIN)
                        )
                    {
                        return false;
                    }
                    if (t.type == TokenType.COLON)
                    {
                        if (!wasAssingNotColon)
                        {
                            return false;
                        }
                    }
                    else if (t.type == TokenType.EQUALS)
                    {
                        wasAssingNotColon = false;
                    }
                    else if (t.type == TokenType.SEMICOLON)
                    {
                        if (!wasAssingNotColon)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first main-level semicolon after tok outside templates, or null if the list
        /// ends first. No shape check or directive-branch skipping is done; only that semicolon
        /// matters.
        /// </summary>
        public static Token skipConstElement(Token tok, int level, int sq_level)
        {
            if (tok == null)
            {
                return null;
            }
            Token t = tok.nextToken;
            for (; t != null; t = t.nextToken)
            {
                bool aidpsOK = Utils.isSignificantMain(t, level, sq_level) && (t.templateLevel == 0);
                if (aidpsOK)
                {
                    if (t.type == TokenType.SEMICOLON)
                    {
                        break;
                    }
                }
            }
            return t;
        }

        /// <summary>
        /// Finds the token that opens the right-hand side of a type declaration "Name = ...": the
        /// first significant token outside templates after tok must be "=", otherwise null. Caret
        /// tokens are skipped, then the first word, "(", ellipsis, "+", "-", number or string token
        /// is returned, and any other kind gives null. "TPtr = ^TRec;" yields TRec and "TColors =
        /// (Red, Green);" yields "(". Nesting levels are not checked.
        /// </summary>
        public static Token getTypeElement(Token tok)
        {
            if (tok == null)
            {
                return null;
            }
            Token t2 = null;
            bool wasEqu = false;
            Token t = tok.nextToken;
            for (; t != null; t = t.nextToken)
            {
                if (Utils.isSignificant(t) && (t.templateLevel == 0))
                {
                    if (t.type == TokenType.EQUALS)
                    {
                        wasEqu = true;
                    }
                    else
                    {
                        if (!wasEqu)
                        {
                            break;
                        }
                        if (t.textSource.Equals("^"))
                        {
                            continue;
                        }
                        if (t.type == TokenType.WORD)
                        {
                            t2 = t;
                            break;
                        }
                        else if (t.type == TokenType.OPENING_BRACKET)
                        {
                            t2 = t;
                            break;
                        }
                        else if (t.type == TokenType.ELLIPSE)
                        {
                            t2 = t;
                            break;
                        }
                        else if (t.textSource.Equals("+") || t.textSource.Equals("-"))
                        {
                            t2 = t;
                            break;
                        }
                        else if (t.type == TokenType.NUMBER)
                        {
                            t2 = t;
                            break;
                        }
                        else if (t.type == TokenType.STRING_TYPE)
                        {
                            t2 = t;
                            break;
                        }
                        break;
                    }
                }
            }
            return t2;
        }

        /// <summary>
        /// True for the USES, LABEL, EXPORTS, REQUIRES and CONTAINS subsections; the overload below
        /// runs the same test on a token's keyword and gives false for null.
        /// </summary>
        public static bool isUsesLabelExportsRequiresContains(Subsection s)
        {
            if (
                (s == Subsection.USES) ||
                (s == Subsection.LABEL) ||
                (s == Subsection.EXPORTS) ||
                (s == Subsection.REQUIRES) ||
                (s == Subsection.CONTAINS)
                )
            {
                return true;
            }
            return false;
        }

        public static bool isUsesLabelExportsRequiresContains(Token tok)
        {
            if (tok == null)
            {
                return false;
            }
            int keyWord = tok.keyWord;
            if (
                (keyWord == Token.USES) ||
                (keyWord == Token.LABEL) ||
                (keyWord == Token.EXPORTS) ||
                (keyWord == Token.REQUIRES) ||
                (keyWord == Token.CONTAINS)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the indent for tok from its indentLevel, plus bracketLevel and sqbracketLevel
        /// when Options.IndentBrackets is set, times Options.IndentSize, capped at
        /// Options.DoNotIndentAfterPos. With tabs the width is split into whole tabs plus leftover
        /// spaces. Example: indentLevel 2, bracketLevel 1, IndentSize 2 gives 6 columns, which with
        /// TabSize 4 is one tab and two spaces. A width of zero or less gives "".
        /// </summary>
        public static String getCurrentIndent(Token tok)
        {
            int ind_levle = tok.indentLevel;
            if (Options.IndentBrackets)
            {
                ind_levle += tok.bracketLevel + tok.sqbracketLevel;
            }
            int ind = ind_levle * Options.IndentSize;
            if (ind <= 0)
            {
                return "";
            }
            if (ind > Options.DoNotIndentAfterPos)
            {
                ind = Options.DoNotIndentAfterPos;
            }
            bool useTabs = Options.UseTabs;
            StringBuilder sb = new StringBuilder();
            if (useTabs)
            {
                int nt_t = ind / Options.TabSize;
                int nt_t1 = ind % Options.TabSize;
                sb.Append('\t', nt_t);
                sb.Append(' ', nt_t1);
            }
            else
            {
                sb.Append(' ', ind);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same string building for an explicit column count; a negative count is clamped to zero
        /// and gives "", and the DoNotIndentAfterPos cap still applies.
        /// </summary>
        public static String getCurrentIndent(int ind)
        {
            if (ind < 0)
            {
                ind = 0;
            }
            if (ind > Options.DoNotIndentAfterPos)
            {
                ind = Options.DoNotIndentAfterPos;
            }
            bool useTabs = Options.UseTabs;
            StringBuilder sb = new StringBuilder();
            if (useTabs)
            {
                int nt_t = ind / Options.TabSize;
                int nt_t1 = ind % Options.TabSize;
                sb.Append('\t', nt_t);
                sb.Append(' ', nt_t1);
            }
            else
            {
                sb.Append(' ', ind);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Walks back from tok through comment tokens to the COMMENT_START of the comment and
        /// returns true if the token just after the opener begins with a space or tab, as in "{
        /// text}" against "{text}". A non-comment token met first, or an opener followed by nothing
        /// or by unindented text, gives false.
        /// </summary>
        public static bool hasInnerSpaceComment(Token tok)
        {
            for (Token t = tok.prevToken; t != null; t = t.prevToken)
            {
                if (t.commentType == CommentType.NONE)
                {
                    return false;
                }
                if (t.type == TokenType.COMMENT_START)
                {
                    if ((t.nextToken != null) && (t.nextToken.textSource.StartsWith(" ") || t.nextToken.textSource.StartsWith("\t")))
                    {
                        return true;
                    }
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Nearest previous token that is not SPACE; EOLs and comments are returned as found, and
        /// null comes back at list start.
        /// </summary>
        public static Token getPrevNoSpace(Token tok)
        {
            Token t = tok;
            while (t != null)
            {
                t = t.prevToken;
                if ((t == null) || (t.type != TokenType.SPACE))
                {
                    break;
                }
            }
            return t;
        }

        /// <summary>
        /// Like getPrevNoSpace but also skips EOL tokens, so it crosses line breaks; comment tokens
        /// still stop it.
        /// </summary>
        public static Token getPrevNoSpaceNoEOL(Token tok)
        {
            Token t = tok;
            while (t != null)
            {
                t = t.prevToken;
                if (t == null)
                {
                    return null;
                }
                if ((t.type != TokenType.SPACE) && (t.type != TokenType.EOL))
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Nearest previous plain code token, skipping spaces, EOLs and all comment tokens at any
        /// depth. When none exists it returns Token.EMPTY_TOKEN instead of null, so callers test
        /// against that token rather than null.
        /// </summary>
        public static Token getPrevNoSpaceNoComment(Token tok)
        {
            Token t = tok;
            while (t != null)
            {
                t = t.prevToken;
                if ((t == null) || 
                    (
                    (t.commentType == CommentType.NONE) && (t.type != TokenType.SPACE) && (t.type != TokenType.EOL)
                    )
                    )
                {
                    break;
                }
            }
            if (t == null)
            {
                return Token.EMPTY_TOKEN;
            }
            return t;
        }

        /// <summary>
        /// Next token after startToken that is not SPACE, stopping at the EOF token if reached; EOL
        /// and comment tokens are returned as found. startToken must be non-null.
        /// </summary>
        public static Token getNextTokenNoSpace(Token startToken)
        {
            Token tok_to = startToken.nextToken;
            for (; tok_to != null; tok_to = tok_to.nextToken)
            {
                if (tok_to.type == TokenType.EOF)
                {
                    break;
                }
                if (tok_to.type != TokenType.SPACE)
                {
                    break;
                }
            }
            return tok_to;
        }

        /// <summary>
        /// Like getNextTokenNoSpace but also skips EOL tokens, so it can cross line breaks;
        /// startToken must be non-null.
        /// </summary>
        public static Token getNextTokenNoSpaceNoEOL(Token startToken)
        {
            Token tok_to = startToken.nextToken;
            for (; tok_to != null; tok_to = tok_to.nextToken)
            {
                if (tok_to.type == TokenType.EOF)
                {
                    break;
                }
                if ((tok_to.type != TokenType.SPACE) && (tok_to.type != TokenType.EOL))
                {
                    break;
                }
            }
            return tok_to;
        }

        /// <summary>
        /// Nearest earlier token outside comments, at round and square level zero, whose
        /// typeElement is not NONE, i.e. the previous tagged declaration element; null if there is
        /// none.
        /// </summary>
        public static Token getPrevMainElementToken(Token tok)
        {
            Token t = tok;
            while (t != null)
            {
                t = t.prevToken;
                if (t == null)
                {
                    break;
                }
                if (
                    (t.commentType == CommentType.NONE) &&
                    (t.sqbracketLevel == 0) &&
                    (t.bracketLevel == 0) &&
                    (t.typeElement != TypeElement.NONE)
                    )

                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Nearest earlier DIRECTIVE_START token anywhere in the list. The search is bounded
        /// neither by line nor by the directive tok belongs to, so for a token outside any
        /// directive it returns the opener of some earlier directive.
        /// </summary>
        public static Token getDirectiveStart(Token tok)
        {
            for (Token tok_from = tok.prevToken; tok_from != null; tok_from = tok_from.prevToken)
            {
                if (tok_from.type == TokenType.DIRECTIVE_START)
                {
                    return tok_from;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks forward while tokens stay DIRECTIVE or ALTERNATE_DIRECTIVE comment tokens and
        /// returns the DIRECTIVE_FINISH token; leaving the directive first, or reaching the list
        /// end, gives null.
        /// </summary>
        public static Token getDirectiveFinish(Token tok)
        {
            for (Token tok_to = tok.nextToken; tok_to != null; tok_to = tok_to.nextToken)
            {
                if ((tok_to.commentType != CommentType.DIRECTIVE) && (tok_to.commentType != CommentType.ALTERNATE_DIRECTIVE))
                {
                    break;
                }
                if (tok_to.type == TokenType.DIRECTIVE_FINISH)
                {
                    return tok_to;
                }
            }
            return null;
        }

        /// <summary>
        /// True when the previous code token, skipping spaces, EOLs and every comment token, is a
        /// semicolon, "(", comma or BEGIN, or when no such token exists. tok must be non-null
        /// because the do loop reads tok.prevToken before any check.
        /// </summary>
        public static bool isStartOfStatement(Token tok)
        {
            Token t = tok;
            do
            {
                t = t.prevToken;
                if (t == null)
                {
                    return true;
                }
            } while (t.type == TokenType.SPACE || t.type == TokenType.EOL || t.commentType != CommentType.NONE);
            if (
                (t.type == TokenType.SEMICOLON) ||
                (t.type == TokenType.OPENING_BRACKET) ||
                (t.type == TokenType.COMMA) ||
                (t.keyWord == Token.BEGIN)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extended form of isStartOfStatement that also accepts THEN, TRY, EXCEPT, FINALLY,
        /// REPEAT, VAR and CONST before tok. Walking backward, ENDIF clears the skip flag and ELSE
        /// or ELIF sets it until IF, so the last branch of a directive block is examined and
        /// earlier branches are skipped, the reverse of the forward scanners, which keep the first
        /// branch.
        /// </summary>
        public static bool isStartOfStatementExt(Token tok)
        {
            Token t = tok;
            bool checkAlternateDirectives = false;
            int alternateDirectivesLevel = 0;
            do
            {
                t = t.prevToken;
                if (t == null)
                {
                    return true;
                }
                if ((t.commentType == CommentType.DIRECTIVE) || (t.commentType == CommentType.ALTERNATE_DIRECTIVE))
                {
                    if (t.keyWord == Token.D_IF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel--;
                    }
                    else if (t.keyWord == Token.D_ELSE)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ELIF)
                    {
                        checkAlternateDirectives = true;
                    }
                    else if (t.keyWord == Token.D_ENDIF)
                    {
                        checkAlternateDirectives = false;
                        alternateDirectivesLevel++;
                    }
                }
            } while (checkAlternateDirectives || t.type == TokenType.SPACE || t.type == TokenType.EOL || t.commentType != CommentType.NONE);
            if (
                (t.type == TokenType.SEMICOLON) ||
                (t.type == TokenType.OPENING_BRACKET) ||
                (t.keyWord == Token.THEN) ||
                (t.keyWord == Token.TRY) ||
                (t.keyWord == Token.EXCEPT) ||
                (t.keyWord == Token.FINALLY) ||
                (t.keyWord == Token.REPEAT) ||
                (t.keyWord == Token.VAR) ||
                (t.keyWord == Token.CONST) ||
                (t.type == TokenType.COMMA) ||
                (t.keyWord == Token.BEGIN)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks forward from tokenFirst and returns true at the first SPACE token, checking
        /// tokenNext itself before stopping, so a SPACE tokenNext also counts. tokenNext must lie
        /// ahead of tokenFirst in the list.
        /// </summary>
        public static bool hasSpaceBetween(Token tokenFirst, Token tokenNext)
        {
            Token t = tokenFirst;
            while (t != null)
            {
                t = t.nextToken;
                if (t.type == TokenType.SPACE)
                {
                    return true;
                }
                if (t == tokenNext)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk looking for EOL tokens, telling whether tokenNext sits on a later line than
        /// tokenFirst; tokenNext must lie ahead of tokenFirst.
        /// </summary>
        public static bool hasEolBetween(Token tokenFirst, Token tokenNext)
        {
            Token t = tokenFirst;
            while (t != null)
            {
                t = t.nextToken;
                if (t.type == TokenType.EOL)
                {
                    return true;
                }
                if (t == tokenNext)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Starting after token, the first significant token must be VAR or the answer is false.
        /// After it, tokens tagged VAR_ELEMENT are counted, and the first token with another
        /// non-NONE typeElement gives true if at most one var element came before. A second
        /// VAR_ELEMENT, or reaching the list end, gives false.
        /// </summary>
        public static bool isSingleClassVarElement(Token token)
        {
            Token t = token.nextToken;
            bool wasVar = true;
            int count = 0;
            for (; t != null; t = t.nextToken)
            {
                bool isElement = isSignificant(t);
                if (isElement)
                {
                    if (wasVar)
                    {
                        if (t.keyWord != Token.VAR)
                        {
                            break;
                        }
                        else
                        {
                            wasVar = false;
                        }
                    }
                    else
                    {
                        if (t.typeElement == TypeElement.VAR_ELEMENT)
                        {
                            count++;
                            if (count > 1)
                            {
                                break;
                            }
                        }
                        else if (t.typeElement != TypeElement.NONE)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// A statement counts as simple when its first token is outside comments and is not the
        /// BEGIN of a compound block.
        /// </summary>
        public static bool isSimpleStatement(Token tok)
        {
            if (tok.commentType != CommentType.NONE)
            {
                return false;
            }
            if (tok.type == TokenType.WORD)
            {
                if (tok.keyWord == Token.BEGIN)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// BEGIN and comment tokens give false. Otherwise
        /// Options.NewLineBeforeSimpleInstructionInControlBlock decides: FORCE_ADD_LF gives false
        /// and FORCE_DELETE_LF gives true, and any other setting falls back to whether tok already
        /// opens its line.
        /// </summary>
        public static bool isSimpleOnSameLine(Token tok)
        {
            if (tok.type == TokenType.WORD)
            {
                if (tok.keyWord == Token.BEGIN)
                {
                    return false;
                }
            }
            if (tok.commentType != CommentType.NONE)
            {
                return false;
            }
            if (Options.NewLineBeforeSimpleInstructionInControlBlock == Config.LF_CASE.FORCE_ADD_LF)
            {
                return false;
            }
            if (Options.NewLineBeforeSimpleInstructionInControlBlock == Config.LF_CASE.FORCE_DELETE_LF)
            {
                return true;
            }
            if (isFirstTokenInLine(tok))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks that tok starts the only statement of a repeat...until body, then applies the
        /// same option test as isSimpleOnSameLine. Forward at tok's levels outside templates, the
        /// walk must reach UNTIL with no code after a semicolon and no THEN, DO, BEGIN or END.
        /// Backward, it must reach REPEAT before any semicolon, BEGIN, END, THEN or DO. A missing
        /// UNTIL or REPEAT gives false. In "repeat Inc(i); until i &gt; 9", both walks from Inc
        /// succeed.
        /// </summary>
        public static bool isSimpleOnSameLineRepeat(Token tok)
        {
            if (tok.type == TokenType.WORD)
            {
                if (tok.keyWord == Token.BEGIN)
                {
                    return false;
                }
            }
            if (tok.commentType != CommentType.NONE)
            {
                return false;
            }
            Token t = tok;
            bool wasSemicolon = false;
            for (; t != null; t = t.nextToken)
            {
                // Both depths must be lower for this early exit, so leaving only round brackets or
                // only square brackets does not stop the walk.
                if ((t.bracketLevel < tok.bracketLevel) && (t.sqbracketLevel < tok.sqbracketLevel))
                {
                    return false;
                }
                if ((t.commentType == CommentType.NONE) && (t.bracketLevel == tok.bracketLevel) && (t.sqbracketLevel == tok.sqbracketLevel) && (t.templateLevel == 0))
                {
                    if (t.keyWord == Token.UNTIL)
                    {
                        break;
                    }
                    if ((wasSemicolon) && (t.type != TokenType.SPACE) && (t.type != TokenType.EOL))
                    {
                        return false;
                    }
                    if ((t.keyWord == Token.THEN) || (t.keyWord == Token.DO) || (t.keyWord == Token.BEGIN) || (t.keyWord == Token.END))
                    {
                        return false;
                    }
                    if (t.type == TokenType.SEMICOLON)
                    {
                        wasSemicolon = true;
                    }
                }

            }
            if (t == null)
            {
                return false;
            }
            t = tok;
            for (; t != null; t = t.prevToken)
            {
                if ((t.bracketLevel < tok.bracketLevel) && (t.sqbracketLevel < tok.sqbracketLevel))
                {
                    return false;
                }
                if ((t.commentType == CommentType.NONE) && (t.bracketLevel == tok.bracketLevel) && (t.sqbracketLevel == tok.sqbracketLevel) && (t.templateLevel == 0))
                {
                    if ((t.type == TokenType.SEMICOLON) || (t.keyWord == Token.BEGIN) || (t.keyWord == Token.END) || (t.keyWord == Token.THEN) || (t.keyWord == Token.DO))
                    {
                        return false;
                    }
                    if (t.keyWord == Token.REPEAT)
                    {
                        break;
                    }
                }

            }
            if (t == null)
            {
                return false;
            }
            if (Options.NewLineBeforeSimpleInstructionInControlBlock == Config.LF_CASE.FORCE_ADD_LF)
            {
                return false;
            }
            if (Options.NewLineBeforeSimpleInstructionInControlBlock == Config.LF_CASE.FORCE_DELETE_LF)
            {
                return true;
            }
            if (isFirstTokenInLine(tok))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same two-way check for a statement in a try, except or finally section. Forward, the
        /// walk must reach END, EXCEPT or FINALLY with no code after a semicolon and no THEN or DO.
        /// Backward, it must reach TRY, EXCEPT or FINALLY before any semicolon, BEGIN, END, THEN or
        /// DO. The final decision uses Options.NewLineBeforeSimpleInstructionInTryCatchBlock in the
        /// same way as the control-block option.
        /// </summary>
        public static bool isSimpleExceptOnSameLine(Token tok)
        {
            if (tok.type == TokenType.WORD)
            {
                if (tok.keyWord == Token.BEGIN)
                {
                    return false;
                }
            }
            if (tok.commentType != CommentType.NONE)
            {
                return false;
            }
            Token t = tok;
            bool wasSemicolon = false;
            for (; t != null; t = t.nextToken)
            {
                if ((t.bracketLevel < tok.bracketLevel) && (t.sqbracketLevel < tok.sqbracketLevel))
                {
                    return false;
                }
                if ((t.commentType == CommentType.NONE) && (t.bracketLevel == tok.bracketLevel) && (t.sqbracketLevel == tok.sqbracketLevel) && (t.templateLevel == 0))
                {
                    if ((t.keyWord == Token.END) || (t.keyWord == Token.EXCEPT) || (t.keyWord == Token.FINALLY))
                    {
                        break;
                    }
                    if ((wasSemicolon) && (t.type != TokenType.SPACE) && (t.type != TokenType.EOL))
                    {
                        return false;
                    }
                    if ((t.keyWord == Token.THEN) || (t.keyWord == Token.DO))
                    {
                        return false;
                    }
                    if (t.type == TokenType.SEMICOLON)
                    {
                        wasSemicolon = true;
                    }
                }

            }
            if (t == null)
            {
                return false;
            }
            t = tok;
            for (; t != null; t = t.prevToken)
            {
                if ((t.bracketLevel < tok.bracketLevel) && (t.sqbracketLevel < tok.sqbracketLevel))
                {
                    return false;
                }
                if ((t.commentType == CommentType.NONE) && (t.bracketLevel == tok.bracketLevel) && (t.sqbracketLevel == tok.sqbracketLevel) && (t.templateLevel == 0))
                {
                    if ((t.type == TokenType.SEMICOLON) || (t.keyWord == Token.BEGIN) || (t.keyWord == Token.END) || (t.keyWord == Token.THEN) || (t.keyWord == Token.DO))
                    {
                        return false;
                    }
                    if ((t.keyWord == Token.TRY) || (t.keyWord == Token.EXCEPT) || (t.keyWord == Token.FINALLY))
                    {
                        break;
                    }
                }

            }
            if (t == null)
            {
                return false;
            }
            if (Options.NewLineBeforeSimpleInstructionInTryCatchBlock == Config.LF_CASE.FORCE_ADD_LF)
            {
                return false;
            }
            if (Options.NewLineBeforeSimpleInstructionInTryCatchBlock == Config.LF_CASE.FORCE_DELETE_LF)
            {
                return true;
            }
            if (isFirstTokenInLine(tok))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same walk as isSingleClassVarElement, but returns the first VAR_ELEMENT-tagged token
        /// after the leading VAR. It returns null if the first significant token is not VAR, if a
        /// differently tagged element comes first, or if the list ends.
        /// </summary>
        public static Token getVarElement(Token token)
        {
            Token tEnd = null;
            Token t = token.nextToken;
            bool wasVar = true;
            for (; t != null; t = t.nextToken)
            {
                bool isElement = isSignificant(t);
                if (isElement)
                {
                    if (wasVar)
                    {
                        if (t.keyWord != Token.VAR)
                        {
                            break;
                        }
                        else
                        {
                            wasVar = false;
                        }
                    }
                    else
                    {
                        if (t.typeElement == TypeElement.VAR_ELEMENT)
                        {
                            tEnd = t;
                            break;
                        }
                        else if (t.typeElement != TypeElement.NONE)
                        {
                            tEnd = null;
                            break;
                        }
                    }
                }
            }
            return tEnd;
        }

        /// <summary>
        /// For a token just inside a square bracket: its next token must be a CLOSING_SQBRACKET at
        /// square level 0. Walking back from the token itself, the result is true if a token tagged
        /// NET_ATTRIBUTE is found up to and including the first token at square level 0, since that
        /// token is checked for the tag before the walk stops.
        /// </summary>
        public static bool ensureBeforeSqBracketIsNetAttribute(Token token)
        {
            Token t = token;
            if ((t.nextToken == null) || (t.nextToken.sqbracketLevel != 0) || (t.nextToken.type != TokenType.CLOSING_SQBRACKET))
            {
                return false;
            }
            for (; t != null; t = t.prevToken)
            {
                if (t.typeElement == TypeElement.NET_ATTRIBUTE)
                {
                    return true;
                }
                if (t.sqbracketLevel == 0)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test when token is the closing square bracket itself, at square level 0; the
        /// backward walk starts at the token before it.
        /// </summary>
        public static bool ensureSqBracketIsNetAttribute(Token token)
        {
            Token t = token;
            if ((t.sqbracketLevel != 0) || (t.type != TokenType.CLOSING_SQBRACKET))
            {
                return false;
            }
            t = t.prevToken;
            for (; t != null; t = t.prevToken)
            {
                if (t.typeElement == TypeElement.NET_ATTRIBUTE)
                {
                    return true;
                }
                if (t.sqbracketLevel == 0)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks forward from tok through comment tokens. It returns true when a COMMENT_FINISH is
        /// followed directly by an EOL or by nothing, or when the list ends inside the comment, and
        /// false at the first EOL or non-comment token. The finish check runs before the
        /// non-comment check, so a COMMENT_FINISH is examined whatever its commentType.
        /// </summary>
        public static bool isEndOfLineComment(Token tok)
        {
            for (Token t = tok.nextToken; t != null; t = t.nextToken)
            {
                if (t.type == TokenType.COMMENT_FINISH)
                {
                    if ((t.nextToken == null) || (t.nextToken.type == TokenType.EOL))
                    {
                        return true;
                    }
                }
                if ((t.commentType == CommentType.NONE) || (t.type == TokenType.EOL))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks back from tok, passing over comment tokens of any type and spaces outside
        /// comments. An EOL outside a comment, or the list start, gives true, and any other code
        /// token gives false, so a comment with only blanks and other comments before it on its
        /// line counts as starting the line.
        /// </summary>
        public static bool isStartOfLineComment(Token tok)
        {
            for (Token t = tok.prevToken; t != null; t = t.prevToken)
            {
                if (t.commentType == CommentType.NONE)
                {
                    if (t.type == TokenType.EOL)
                    {
                        return true;
                    }
                    if (t.type != TokenType.SPACE)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Backward search for a colon at tok's bracket, square bracket and indent levels. A
        /// semicolon at those levels ends it with null, deeper tokens are skipped, and a token
        /// shallower in any of the three ends it too. The | operators evaluate all three
        /// comparisons but give the same result as ||. Searching from x in "1: x := 0;" finds the
        /// label's colon.
        /// </summary>
        public static Token getPrevMainColon(Token tok)
        {
            Token t = tok;
            for (; ; )
            {
                t = t.prevToken;
                if (t == null)
                {
                    return null;
                }
                if (
                    (t.bracketLevel == tok.bracketLevel) &&
                    (t.sqbracketLevel == tok.sqbracketLevel) &&
                    (t.indentLevel == tok.indentLevel)
                    )
                {
                    if (t.type == TokenType.COLON)
                    {
                        return t;
                    }
                    else if (t.type == TokenType.SEMICOLON)
                    {
                        return null;
                    }
                }
                else if (
                    (t.bracketLevel < tok.bracketLevel) |
                    (t.sqbracketLevel < tok.sqbracketLevel) |
                    (t.indentLevel < tok.indentLevel)
                    )
                {
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// Forward mirror of getPrevMainColon: returns the next colon at tok's three levels before
        /// a same-level semicolon or a drop to a shallower level, else null. From "a" in "a, b:
        /// Integer;" it returns the colon.
        /// </summary>
        public static Token getNextMainColon(Token tok)
        {
            Token t = tok;
            for (; ; )
            {
                t = t.nextToken;
                if (t == null)
                {
                    return null;
                }
                if (
                   (t.bracketLevel == tok.bracketLevel) &&
                    (t.sqbracketLevel == tok.sqbracketLevel) &&
                    (t.indentLevel == tok.indentLevel)
                    )
                {
                    if (t.type == TokenType.COLON)
                    {
                        return t;
                    }
                    else if (t.type == TokenType.SEMICOLON)
                    {
                        return null;
                    }
                }
                else if (
                    (t.bracketLevel < tok.bracketLevel) |
                    (t.sqbracketLevel < tok.sqbracketLevel) |
                    (t.indentLevel < tok.indentLevel)
                    )
                {
                    break;
                }
            }
            return null;
        }


    }
}
