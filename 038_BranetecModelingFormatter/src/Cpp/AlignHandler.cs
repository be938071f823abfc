/*
 * Lines up marked tokens of a token list in columns by inserting space tokens. align first splits
 * the list into lines at TOK_BREAK_LINE tokens and records each line's align-type bits, end column
 * and marked tokens in the static lineArray. Then, for each align-type bit that occurs, it gathers
 * runs of nearby lines into groups and moves their tokens of that type to one shared column.
 * Options.RightMargin, AlignMaxColumn and AlignMaxUnalignedLines limit how wide and how long a
 * group may get. The static fields are shared by every call, and exceptions are swallowed.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.IDEInterop;

namespace Branetec.Modeling.Formatter.Cpp
{
	///<summary>This class is used as a methods and variables container.</summary>
	///<remarks>The main method for align handling is <c>AlignHandler.align( startToken )</c>.</remarks>
	internal class AlignHandler
	{
		/// <summary>
		/// One source line: alignTypes is the OR of its tokens' align bits, lineEndPos is the
		/// column after its last token, and alignArray holds its marked tokens in order; align
		/// marks the lines picked for the current group.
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
				align = false;
			}
		}
		
		protected internal class TokenAlign
		{
			/// <summary>
			/// linePos is the column where the token starts, and it is updated when the token is
			/// shifted.
			/// </summary>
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

		static LineAlign[] lineArray;
		static int globalAlignTypes;

		/// <summary>This method starts align logic.</summary>
		public static void align( Token startToken )
		{
			fillLines( startToken );
			alignTokens();
			lineArray = null;
		}
		
		/// <summary>This method fills the lineArray (array of <c>LineAlign</c>) and set the global align types variable.</summary>
		private static void fillLines( Token startToken )
		{
			try
			{
				ArrayList lineAligns = new ArrayList();
				globalAlignTypes = 0;
				Token tok = startToken;
				
				// Each pass of the outer loop builds one line; the inner loop uses up the break
				// token, so a trailing break does not add an empty line.
				while (tok != null)
				{
					int lineAlignTypes = 0;
					int linePos = 0;
					ArrayList tokenArray = new ArrayList();
					
					while (tok != null)
					{
						if (tok.type == TokenType.TOK_BREAK_LINE)
						{
							tok = tok.nextToken;
							break;
						}
						
						int tokenAlignType = (int)tok.alignType;
						
						if (tokenAlignType != 0)
						{
			                TokenAlign tokEx = new TokenAlign(linePos, tokenAlignType, tok);
			                lineAlignTypes |= tokenAlignType;
			                tokenArray.Add(tokEx);
			            }
						
						// The column is advanced after the token is recorded, so the TokenAlign
						// above got the token's start column.
						linePos = recall_posInTheLine(tok.textSource, linePos);
						tok = tok.nextToken;
					}
					
					lineAligns.Add(new LineAlign(lineAlignTypes, linePos, (TokenAlign[])tokenArray.ToArray(typeof(TokenAlign))));
					
					globalAlignTypes |= lineAlignTypes;
						
					if (tok == null) 
						break;
				}
				
				lineArray = (LineAlign[])lineAligns.ToArray(typeof(LineAlign));
			}
			catch
			{}
		}
		
		/// <summary>This method implement align logic - changes the position of tokens.</summary>
		private static void alignTokens()
		{
			try
			{
				// Visits every bit up to the highest one set; for example, 0b101 tries k = 0, 1
				// and 2, and the check below skips bit 1.
				for(int k=0; globalAlignTypes >> k != 0; k++)		//For each Token Align Type
				{
					int alignKey = (1 << k);
					if ((globalAlignTypes & alignKey) != 0)         // If exists tokens with this align type
					{
						int ialign = ~alignKey;
						int lineAlignTypes;
						for(int i=0; i<lineArray.Length; i++)
						{
							LineAlign linei = (LineAlign)lineArray[i];
							lineAlignTypes = linei.alignTypes;
		                    // A group can only start on a line that has this type and ends before
		                    // the right margin.
		                    if ((alignKey & lineAlignTypes) != 0 && linei.lineEndPos < Options.RightMargin)
	                    	{
								LineAlign linej;
		                        TokenAlign tok = getAlignTokenEx(alignKey, linei.alignArray);
								if (tok == null)
									continue;
		                        // alignPos is the group's target column: it starts at this line's
		                        // token and only moves right as later lines join.
		                        int alignPos = tok.linePos;
		                        
		                        int lineEndPos = linei.lineEndPos;
		                        int fixedCount = 0;
		                        int nolineCount = 0;
		                        linei.align = true;
		                        
		                        int j = i + 1;
		                        while(j < lineArray.Length)
		                        {
		                            linej = (LineAlign)lineArray[j];
		                            linej.align = false;
		                            if ((linej.alignTypes & alignKey) != 0) 
		                            {
		                                TokenAlign tokj = getAlignTokenEx(alignKey, linej.alignArray);
		                                if (tokj != null) 
		                                {
		                                    int linePosj = tokj.linePos;
		                                    int lineEndj = linej.lineEndPos;
		                                    // If line j's token lies to the right, the target
		                                    // moves right by addj and every earlier group line
		                                    // grows by addj; for example, alignPos 10, token at
		                                    // 14, lineEndPos 30 and lineEndj 20 give max(34, 20) =
		                                    // 34.
		                                    int addj = linePosj - alignPos;
		                                    if (addj > 0)
		                                    {
		                                        int newLineEnd = System.Math.Max(lineEndPos + addj, lineEndj);
		                                        if (newLineEnd < Options.RightMargin && linePosj < Options.AlignMaxColumn)
		                                        {
		                                            alignPos += addj;
		                                            lineEndPos = newLineEnd;
		                                            nolineCount = 0;
		                                            fixedCount++;
		                                            linej.align = true;
		                                        }
		                                        else
		                                        {
		                                            nolineCount++;
		                                        }
		                                    }
		                                    else
		                                    {
		                                        // Line j's token lies left of the target, so only
		                                        // line j grows, by -addj; for example, alignPos 10,
		                                        // token at 6 and lineEndj 25 give 29.
		                                        int newLineEnd = System.Math.Max(lineEndPos, lineEndj - addj);
		                                        if (newLineEnd < Options.RightMargin && alignPos < Options.AlignMaxColumn)
		                                        {
		                                            lineEndPos = newLineEnd;
		                                            nolineCount = 0;
		                                            fixedCount++;
		                                            linej.align = true;
		                                        }
		                                        else
		                                        {
		                                            nolineCount++;
		                                        }
		                                    }
		                                }
		                                else
		                                {
		                                    nolineCount++;
		                                }
		                            }
		                            else
		                            {
		                                nolineCount++;
		                            }
		
		                            // Counts lines in a row that fail to join, and each joining
		                            // line resets the count; once it exceeds
		                            // AlignMaxUnalignedLines the scan stops, with j at that line.
		                            if (nolineCount > Options.AlignMaxUnalignedLines)// Align only Max Unaligned Lines
		                            {
		                                break;
		                            }
		
		                            j++;     
		                        }

                                // Lines i..stopi-1 belong to this group. The outer loop resumes at
                                // stopi after a group; with no group, at the next line.
                                int stopi = j;  

		                        // Aligns only when at least one further line joined; a lone line
		                        // is left as it is.
		                        if (fixedCount > 0)
		                        {
		                            j = i;
		                            while(j<lineArray.Length && j<stopi)
		                            {
		                                linej = (LineAlign)lineArray[j];
		                                if (linej.align)
		                                {
		                                    TokenAlign tokj = getAlignTokenEx(alignKey, linej.alignArray);
		                                    if (tokj != null) 
		                                    {
		                                        int linePosj = tokj.linePos;
		                                        int lineEndj = linej.lineEndPos;

                                                // Checks again against the final alignPos, because a
                                                // line that joined early may have been pushed past
                                                // the margin by later lines.
                                                int newf = linej.lineEndPos + (alignPos-linePosj);
                                                if (newf < Options.RightMargin)
    		                                    	setAlignTokenToAlignPos(alignKey, alignPos, linej);
		                                    }
		                                }
	                                    // This type is removed from every line in the group,
	                                    // including lines that were not shifted.
	                                    linej.alignTypes &= ialign;    
		                                j++;
		                            }
		                            i = stopi - 1;
		                        }
                         	} 
						}
					}
				}
			}
			catch
			{}
		}

    	/// <summary>
    	/// The first token with this type gets enough spaces to reach alignPos, and it and every
    	/// later marked token on the line, plus the line end, shift by the same amount.
    	/// </summary>
    	private static void setAlignTokenToAlignPos(int alignKey, int alignPos, LineAlign linej)
    	{
			int newPos = 0;
		    bool found = false;
		    TokenAlign tok;
    		TokenAlign[] lineTokens = linej.alignArray;
            for (int m = 0; m < lineTokens.Length; m++)
            {
                tok = lineTokens[m];
                if ((lineTokens[m].alignType & alignKey) != 0)
                {
                    if (!found)
                    {
                        newPos = alignPos - tok.linePos;
                        insertSpaces(tok, newPos);
                    }
                    found = true;
                }
                if (found)
                    tok.linePos+=newPos;
            }
            linej.lineEndPos += newPos;
    	}
		
		private static void insertSpaces(TokenAlign tokEx, int def)
		{
			// Adds nothing when the shift is zero or negative, or when the token has no
			// predecessor to insert after.
			if (def <= 0)
				return;
			Token token = tokEx.token;
			Token prevToken = token.prevToken;
			if (prevToken == null)
				return;
		    // A SPACE token of def blanks is made with prevToken and the target's position, then
		    // linked as the target's new predecessor.
		    Token tok = new Token(TokenType.SPACE, new String(' ', def), token.pos, prevToken);
		    token.prevToken = tok;
		    tok.nextToken = token;
		}
		
		/// <summary>Find the token with the align type wanted in the array.</summary>
		private static TokenAlign getAlignTokenEx(int alignKey, TokenAlign[] alignArray)
		{
			// Returns the first token whose bits include alignKey, or null when none does.
			for (int i = 0; i < alignArray.Length; i++) 
			{
				TokenAlign tokEx = (TokenAlign) alignArray[i];
				if ((tokEx.alignType & alignKey) == 0) continue;
	            return tokEx;
			}
	        return null;
		}
		
		/// <summary>
		/// Returns the column after text when it starts at pos: a line-break character resets it to
		/// 0, and a tab jumps to the next multiple of TabSize; with TabSize 4, column 5 goes to 8
		/// and column 8 goes to 12.
		/// </summary>
		private static int recall_posInTheLine(string text, int pos)
		{
			char ch;
			int result = pos;
			for (int i=0; i<text.Length; i++)
			{
				ch = text[i];
				if ( (ch == '\n') || (ch == '\r') || (ch == '\f') || (ch == '\u2028')|| (ch == '\u2029'))
				{
					result = 0;
					continue;
				}
				if (ch == '\t') 
					result = (result / Options.TabSize + 1)*Options.TabSize;
				else
					result++;
			}
			return result;
		}
	}
}
