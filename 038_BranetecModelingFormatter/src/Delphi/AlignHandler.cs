/*
 * Aligns marked tokens into a shared column across neighbouring lines by inserting space tokens
 * into the token list. align first has fillLines cut the list at EOL tokens into LineAlign
 * records, each holding the line's end column and its marked tokens with their start columns.
 * alignTokens then works through each align bit present on any line, grouping nearby lines whose
 * marked token can share a column without reaching Options.RightMargin or Options.AlignMaxColumn.
 * The static lineArray and globalAlignTypes carry this state between the two steps and are set up
 * afresh by each align call. Columns are counted with tab stops of Options.TabSize.
 */
using System;
using System.Collections;

namespace Branetec.Modeling.Formatter.Delphi
{
    internal class AlignHandler
    {
        /// <summary>
        /// One source line. alignTypes is the OR of its tokens' align bits, lineEndPos is the
        /// column after its last character, alignArray holds its marked tokens from left to right,
        /// and align tells whether the line belongs to the group being built.
        /// </summary>
        protected internal class LineAlign
        {
            public bool align;
            public int alignTypes;
            public int lineEndPos;
            public TokenAlign[] alignArray;

            public LineAlign(int alignTypes, int lineEndPos, TokenAlign[] alignArray)
            {
                this.alignTypes = alignTypes;
                this.lineEndPos = lineEndPos;
                this.alignArray = alignArray;
                this.align = false;
            }
        }

        /// <summary>
        /// A marked token, the column where it starts, and its align bits.
        /// </summary>
        protected internal class TokenAlign
        {
            public int linePos;
            public int alignType;
            public Token token;

            public TokenAlign(int linePos, int alignType, Token token)
            {
                this.linePos = linePos;
                this.alignType = alignType;
                this.token = token;
            }
        }

        private static LineAlign[] lineArray;
        private static int globalAlignTypes;

        /// <summary>
        /// Alignment edits the token list in place, and lineArray is released afterwards because
        /// its columns describe only this pass.
        /// </summary>
        public static void align(Token startToken)
        {
            fillLines(startToken);
            alignTokens();
            lineArray = null;
        }

        private static void fillLines(Token startToken)
        {
            try
            {
                ArrayList list = new ArrayList();
                globalAlignTypes = 0;
                for (Token token = startToken; token != null; token = token.nextToken)
                {
                    int alignTypes = 0;
                    int posInTheLine = 0;
                    ArrayList listEx = new ArrayList();
                    // Each pass of this inner loop consumes one line, and the outer loop's step
                    // then moves past the EOL. A list ending without an EOL still adds its last
                    // line before the break, while a trailing EOL adds no empty line.
                    while (token != null && token.type != TokenType.EOL)
                    {
                        // alignType is used as a bit mask, so one token may carry several align
                        // bits and a line's mask is the union of them.
                        if (token.alignType != AlignType.NONE)
                        {
                            int alignType = (int)token.alignType;
                            TokenAlign tokenEx = new TokenAlign(posInTheLine, alignType, token);
                            alignTypes |= alignType;
                            listEx.Add(tokenEx);
                        }
                        // The column advances by each token's full text, so a token spanning
                        // lines, such as a block comment, restarts the count on its last line.
                        posInTheLine = recall_posInTheLine(token.textSource, posInTheLine);
                        token = token.nextToken;
                    }
                    LineAlign lineEx = new LineAlign(alignTypes, posInTheLine, (TokenAlign[])listEx.ToArray(typeof(TokenAlign)));
                    list.Add(lineEx);
                    globalAlignTypes |= alignTypes;
                    if (token == null)
                    {
                        break;
                    }
                }
                lineArray = (LineAlign[])list.ToArray(typeof(LineAlign));
            }
            catch
            {
                // pass;
            }
        }

        private static void alignTokens()
        {
            try
            {
            { // BEGIN OF ALGNMENT CODE
                int i;
                int j;
                int indx = 0;
                // Handles one align bit at a time, from the lowest upward, and skips bits that no
                // line uses. Columns shifted for an earlier bit carry over, because
                // setAlignTokenToAlignPos keeps linePos and lineEndPos current.
                while ((globalAlignTypes >> indx) != 0)
                {
                    int alignKey = 1 << indx;
                    if ((globalAlignTypes & alignKey) == 0)
                    {
                        indx += 1;
                        continue;
                    }
                    // Mask that clears this bit from lines once they have been covered by a group.
                    int alignChar = ~alignKey;
                    for (i = 0; i < lineArray.Length; i++)
                    {
                        LineAlign linei = lineArray[i];
                        int alignTypes = linei.alignTypes;
                        if ((alignKey & alignTypes) == 0)
                        {
                            continue;
                        }
                        // A line already at or past the right margin cannot start a group.
                        if (linei.lineEndPos >= Options.RightMargin)
                        {
                            continue;
                        }
                        TokenAlign tokenExi = getAlignTokenEx(alignKey, linei.alignArray);
                        if (tokenExi == null)
                        {
                            continue;
                        }
                        // alignPos is the group's shared column so far, and linePos is the widest
                        // line end the group would have once aligned to that column.
                        int alignPos = tokenExi.linePos;
                        int linePos = linei.lineEndPos;
                        int commonChanges = 0;
                        int unalignedLines = 0;
                        linei.align= true;
                        for (j = i + 1; j < lineArray.Length; j++)
                        {
                        LineAlign linej = lineArray[j];
                        // Cleared first so that a flag left over from an earlier group or bit
                        // cannot make this line move.
                        linej.align= false;
                        if ((linej.alignTypes & alignKey) == 0)
                        {
                            unalignedLines++;
                            continue;
                        }
                        TokenAlign tokenExj = getAlignTokenEx(alignKey, linej.alignArray);
                        if (tokenExj == null)
                        {
                            unalignedLines++;
                            continue;
                        }
                        int alignPosj = tokenExj.linePos;
                        int lineEndj = linej.lineEndPos;
                        // Positive when line j's token sits right of the group column: the column
                        // moves to it and every earlier member grows by allowDiff. Otherwise only
                        // line j shifts, by -allowDiff. Example: line i has its token at 6 and
                        // ends at 12, and line j has its token at 9 and ends at 15. Then allowDiff
                        // is 3, the new end is max(12 + 3, 15) = 15, and the column becomes 9.
                        int allowDiff = alignPosj - alignPos;

                        if (allowDiff > 0) {
                        { // allowDiff > 0
                        int newLineEnd = Math.Max(linePos + allowDiff, lineEndj);
                        if (newLineEnd < Options.RightMargin
                                && alignPosj < Options.AlignMaxColumn) {
                            alignPos += allowDiff;
                            linePos = newLineEnd;
                            unalignedLines =0;
                            commonChanges++;
                            linej.align= true;
                        } else {
                            unalignedLines++;
                        }
                        }
                        } else { // allowDiff <= 0;
                        int newLineEnd = Math.Max(linePos, lineEndj - allowDiff);
                        if (newLineEnd < Options.RightMargin
                                && alignPos < Options.AlignMaxColumn) {
                            linePos = newLineEnd;
                            unalignedLines =0;
                            commonChanges++;
                            linej.align= true;
                        } else {
                            unalignedLines++;
                        }
                        } // allowDiff <= 0;
                        // Lines that lack the bit or would break the limits are tolerated until
                        // more than Options.AlignMaxUnalignedLines occur in a row, and any
                        // accepted line resets the count.
                        if (unalignedLines > Options.AlignMaxUnalignedLines) {
                            break;
                        }
                        } // for (j = i + 1; j < lineArray.Length; j++) 
                        // lastj is the first line outside the group: the line where the scan
                        // stopped, or the array length.
                        int lastj = j;
                        if (commonChanges > 0) {
                        for (j = i; j < lineArray.Length && j < lastj; j++) {
                            LineAlign linej = lineArray[j];
                            if (linej.align) {
                            TokenAlign tokenExj = getAlignTokenEx(alignKey, linej.alignArray);
                            if (tokenExj == null) {
                            continue;
                            }
                            int alignPosj = tokenExj.linePos;
                            int lineEndj = linej.lineEndPos;
                            // Each accepted line moves to the final column only if its shifted end
                            // still stays left of the margin.
                            if (linej.lineEndPos + (alignPos - alignPosj) < Options.RightMargin) {
                            setAlignTokenToAlignPos(alignKey, alignPos, linej);
                            }
                            }
                            // The bit is cleared on every line in the range, accepted or not, so
                            // none of them starts another group for the same bit.
                            linej.alignTypes &= alignChar;
                        }
                        // Resumes at line lastj after a group; with no group, at the next line.
                        i = lastj - 1;
                        }
                    } // for (i = 0; i < lineArray.Length; i++)
                    indx++;
                }
            } // END OF ALGNMENT CODE
            } // try
            catch
            {
                // pass;
            }
        }

        /// <summary>
        /// Moves the line's first token carrying alignKey to alignPos by inserting spaces before
        /// it. It then shifts the recorded columns of that token and all later marked tokens, and
        /// the line end, by the same amount, so later bits work with current positions.
        /// </summary>
        private static void setAlignTokenToAlignPos(int alignKey, int alignPos, LineAlign linej)
        {
            int allowDiff = 0;
            bool started = false;
            TokenAlign[] alignArray = linej.alignArray;
            for (int k = 0; k < alignArray.Length; k++)
            {
                TokenAlign tokenExj = alignArray[k];
                if ((alignArray[k].alignType & alignKey) != 0)
                {
                    if (!started)
                    {
                        allowDiff = alignPos - tokenExj.linePos;
                        insertSpaces(tokenExj, allowDiff);
                    }
                    started = true;
                }
                if (started)
                {
                    tokenExj.linePos += allowDiff;
                }
            }
            linej.lineEndPos += allowDiff;
        }

        /// <summary>
        /// Inserts a SPACE token of def spaces directly before the token. Nothing happens for a
        /// non-positive amount or when the token has no predecessor. The new token receives prev
        /// through the Token constructor, and the current token's back link is repointed to it.
        /// </summary>
        private static void insertSpaces(TokenAlign tokEx, int def)
        {
            if (def <= 0)
            {
                return;
            }
            Token curToken = tokEx.token;
            Token prev = curToken.prevToken;
            if (prev == null)
            {
                return;
            }
            Token spc = new Token(TokenType.SPACE, new String(' ', def), curToken.pos, prev);
            curToken.prevToken = spc;
            spc.nextToken = curToken;
        }

        /// <summary>
        /// Returns the first marked token in the line whose bits include alignKey, or null if there
        /// is none.
        /// </summary>
        private static TokenAlign getAlignTokenEx(int alignKey, TokenAlign [] alignArray)
        {
            TokenAlign retTokenEx = null;
            for (int k = 0; k < alignArray.Length; k++)
            {
                Token curToken = alignArray[k].token;
                if ((alignArray[k].alignType & alignKey) != 0)
                {
                    return alignArray[k];
                }
            }
            return retTokenEx;
        }

        /// <summary>
        /// Returns the column after text when it starts at column pos. Line and page breaks reset
        /// the column to 0, a tab jumps to the next multiple of Options.TabSize, and every other
        /// character counts 1. With TabSize 4, starting at pos 3, a tab followed by two letters
        /// gives 4, then 5, then 6.
        /// </summary>
        private static int recall_posInTheLine(String text, int pos)
        {
            int ret = pos;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\n' || c == '\r'
                        || c == '\f' || c == '\u2028'
                        || c == '\u2029')
                {
                    ret = 0;
                    continue;
                }
                if (c == '\t')
                {
                    ret = (ret / Options.TabSize + 1) * Options.TabSize;
                }
                else
                {
                    ret += 1;
                }
            }
            return ret;
        }

    }
}
