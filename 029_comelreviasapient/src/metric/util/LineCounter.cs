using System;

namespace com.elrevia.sapient.metric.util
{

	/// <summary>
	/// LineCounter is an object that is able to calculate the LOC (Lines Of Code)
	/// metric for a block of text by taking the text as string argument to a specified method.
	/// This specific object will measure LOC for block of code belonging to the Java
	/// programming language.
	/// </summary>
	public class LineCounter : LineCounterBase
	{
		public override void processBuffer(System.String text)
		{
			// Whole text, with no member offsets and innerOffset -1, so every doc comment counts
			// as a member doc comment.
			processBuffer(text, 0, text.Length);
		}

		public override void processBuffer(System.String text, int start, int end)
		{
			processBuffer(text, start, end, new int[0], - 1);
		}

		public override void processBuffer(System.String text, int start, int end, int[] memberOffsets, int innerOffset)
		{
			int buffKind = KIND_NONE;

			bool hasCode = false, hasCcomment = false, hasJDcomment = false;
			// Doc comment lines held until the next code line shows whether they belong to a
			// member, an inner class or neither.
			int localJdoc = 0;

			char prevChar;
			char ch = '\0';

			int textLength = text.Length;
			// Clamps end so a range past the text cannot index out of bounds.
			if (textLength < end)
				end = textLength;

			// This fragment can be used to find where the current line of code starts
			int oneLine = 0;

			// prevChar carries over lines, so two-character tokens are recognized across the loop.
			for (int j = start; j < end; j++)
			{
				prevChar = ch;
				ch = text[j];

				// Normal code or entering a comment
				if (buffKind == KIND_NONE)
				{
					switch (ch)
					{
						case '*':
							if (prevChar == '/')
							{
								// C block
								if (j < (end - 1) && text[j + 1] == '*')
								{
									// entering a javadoc
									buffKind = KIND_JD_COMMENT;
									hasJDcomment = true;
									// Pending doc lines not yet claimed by code become ordinary
									// block comment lines when a new doc comment opens.
									if (localJdoc > 0)
									{
										cCmnt += localJdoc;
										localJdoc = 0;
									}
								}
								else
								{
									buffKind = KIND_C_COMMENT;
									hasCcomment = true;
								}
							}
							break;

						case '/':
							// C++
							if (prevChar == '/')
							{
								buffKind = KIND_CPP_COMMENT;
								// Counted once, when the end of the line is met
							}

							break;

						case '"':
							buffKind = KIND_STRING;
							break;

						case '\'':
							buffKind = KIND_LITERAL;
							break;

						default:
							if (!System.Char.IsWhiteSpace(ch))
							{
								if (!hasCode)
								{
									hasCode = true;
									// Mark the beginning
									oneLine = j;
								}
							}
							break;
					} // End normal code switch
				}
				// Entering or context inside some comment or literal text
				else
				{
					// End of string / literal check
					if ((buffKind == KIND_STRING || buffKind == KIND_LITERAL))
					{
						if (ch == '\\')
						{
							// Make sure the backslash isn't the very last character
							// because this is not processed afterwards
							if (((j = j + 1) >= end))
							{
								break;
							}

							// The escaped character is skipped
							prevChar = '\0';
							ch = '\0';
						}

						if (buffKind == KIND_STRING && (ch == '\"'))
						{
							buffKind = KIND_NONE;
						}
						else if (buffKind == KIND_LITERAL && (ch == '\''))
						{
							buffKind = KIND_NONE;
						}
					}

					// Inside a C or javadoc comment
					if (buffKind == KIND_C_COMMENT || buffKind == KIND_JD_COMMENT)
					{
						// c-style comment got flagged
						if (buffKind == KIND_C_COMMENT)
						{
							hasCcomment = true;
						}
						else
						{
							hasJDcomment = true;
						}

						// ending a C or JavaDoc comment
						if (prevChar == '*' && ch == '/')
						{
							buffKind = KIND_NONE;
						}
					}
				}

				// End of line, or the last character of the buffer
				// even if it isn't '\n'
				if (ch == '\n' || (j >= end - 1) || (j >= textLength - 1))
				{
					// A line counts as a block comment line if it is inside one or touched one, so
					// a line can count as code and comment both.
					if ((buffKind == KIND_C_COMMENT) || (hasCcomment))
						cCmnt++;

					if (buffKind == KIND_JD_COMMENT || hasJDcomment)
					{
						localJdoc++;
					}

					if (buffKind == KIND_CPP_COMMENT)
						cppCmnt++;

					if (hasCode)
						codeLines++;

					// Determine the beginning of the javadoc section
					if (hasCode || (j == end - 1))
					{
						int docStart = hasCode ? oneLine : end;

						// Nested comments counted on their enclosing member
						if (localJdoc > 0)
						{
							// With offsets supplied, doc lines count as member doc comments only
							// when the following code starts exactly at a member offset.
							if (memberOffsets.Length > 0 || innerOffset > 0)
							{
								// Find the match of this doc comment in the members array
								for (int i = 0; i < memberOffsets.Length; i++)
								{
									if (docStart == memberOffsets[i])
									{
										docComments += localJdoc;
										localJdoc = 0;
										break;
									}
								}

								// Maybe the doc comment enclosed an inner class
								if (docStart == innerOffset)
								{
									jdCmntInners += localJdoc;
									localJdoc = 0;
									if (ch != '\n')
									{
										// Leaves the loop when the inner-class match falls on a
										// line not ending in a newline, skipping blank-line
										// accounting and the state reset.
										break;
									}
								}

								// Add any remaining localJdoc comments
								if (localJdoc > 0)
								{
									cCmnt += localJdoc;
									localJdoc = 0;
								}
							}
							else
							{
								docComments += localJdoc;
								// Source code not available
								// Just add to doc comments
								localJdoc = 0;
							}
						}
					}

					// Leave the buffKind as is when in comment mode
					if (buffKind == KIND_NONE && (!hasCode && !hasCcomment && !hasJDcomment))
						blankLines++;

					hasJDcomment = false;
					hasCcomment = false;
					hasCode = false;

					// Only C and javadoc comments span several lines
					if (buffKind != KIND_C_COMMENT && buffKind != KIND_JD_COMMENT)
						buffKind = KIND_NONE;
				}
			}
			// Add remaining localJdoc comments
			if (localJdoc > 0)
			{
				cCmnt += localJdoc;
				localJdoc = 0;
			}
		}

		// Make sure the preceding comment lines are taken into the bounds
		public override int[] getTrueBounds(System.String fileText, int beg, int end)
		{
			// Skips a line break at beg, so the range starts on the next line.
			if (fileText.Length > beg && fileText[beg] == '\n')
			{
				beg++;
			}
			else if (fileText.Length > (beg + 1) && fileText[beg] == '\r' && fileText[beg + 1] == '\n')
			{
				beg += 2;
			}

			int nb;
			// Repeats until no step moves beg, so blank lines, block comments and // comments
			// stacked above are all pulled into the range.
			do
			{
				nb = beg;

				// Get beginning of line
				beg = spanBegLines(fileText, beg);
				// Get beginning of comment that may span the selection
				beg = spanBegComment(fileText, beg);

				// Work on C++ Comments
				// May find no change also
				beg = spanBegCppComment(fileText, beg);
			}
			while (nb != beg);

			// Get rid of the unprintable whitespaces at the end of line
			end = spanEndLine(fileText, end);

			int[] rez = new int[2];
			rez[0] = beg;
			rez[1] = end;
			return rez;
		}

		/// <summary>
		/// Backtraces the text until a C-style comment is spotted. Warning :
		/// the /* */ blocks are counted, but can not be detected if the areas
		/// outlined by these tokens are occupied by string literals.
		/// </summary>
		/// <param name="fileText">File text
		/// </param>
		/// <param name="beg">Begin index where method should start the backtrace
		/// </param>
		/// <returns> offset within the fileText (it might also be negative,
		/// since the algorithm is backtracing a string using negative
		/// indexes
		/// </returns>
		protected internal override int spanBegComment(System.String fileText, int beg)
		{
			int save_beg = beg;

			// 1. If the previous string is empty, we're done
			if (beg <= 0 || fileText[beg - 1] != '\n')
			{
				// Only looks for a comment when beg is at the start of a line.
				return save_beg;
			}

			// 2. If the string may contain a comment
			beg--;
			// Span beginning of line first
			beg = spanBegLine(fileText, beg);

			// Check for
			// */
			if (beg <= 3 || fileText[beg - 1] != '/' || fileText[beg - 2] != '*')
			{
				return save_beg;
			}

			beg -= 3;
			char prev = fileText[beg];
			// 3. Now we decisively know the /* is to our left
			// But we must be aware that something like :
			// - * - / - * is is not something telling the code is inside the
			// comment
			while (beg > 0)
			{
				char cur = fileText[beg - 1];
				if ((prev == '*') && (cur == '/'))
				{
					// Warning : legal to have a /* close to our left,
					// but made illegal by a /* closer to our right
					// So its important to reset the counter
					beg--;
					return spanBegLine(fileText, beg);
				}
				prev = cur;
				beg--;
			}
			return save_beg;
		}

		/// <summary>
		/// Backtraces the text until a C++ style comment is spotted.
		/// </summary>
		/// <param name="fileText">File text
		/// </param>
		/// <param name="beg">Begin index where method should start the backtrace
		/// </param>
		/// <returns> offset within the fileText (it might also be negative,
		/// since the algorithm is backtracing a string using negative
		/// indexes
		/// </returns>
		protected internal override int spanBegCppComment(System.String fileText, int beg)
		{
			while (true)
			{

				int save_beg = beg;

				// fail condition
				if (beg < 2)
				{
					return save_beg;
				}

				beg--;
				char cur = fileText[beg];

				// 2. If the previous string is empty, we're done
				if (fileText[beg - 1] == '\n')
				{
					return save_beg;
				}

				// Walk back to the beginning of the line looking for a // comment
				// that has nothing but white space before it
				bool found = false;
				while (beg > 0)
				{
					char prev = fileText[beg - 1];
					// Gives up when a line holds the end of a block comment, leaving it to
					// spanBegComment.
					if (cur == '/' && prev == '*')
					{
						return save_beg;
					}
					if (cur == '/' && prev == '/')
					{
						found = true;
						beg--;
						if (beg == 0)
						{
							return beg;
						}
					}
					else
					{
						if (prev == '\n')
						{
							if (found)
							{
								break;
							}
							return save_beg;
						}
						// A non-space character before // resets found, so only a line that holds
						// nothing but whitespace before // counts.
						if (!char.IsWhiteSpace(prev))
						{
							found = false;
						}
						cur = prev;
						beg--;
					}
				}
				// Loops back to check the line above while whole comment lines keep being found.
				if (beg == 0)
				{
					if (found)
					{
						return beg;
					}
					return save_beg;
				}
			}
		}

		/// <summary>
		/// Searches backwards the code for the beginning of the line.
		/// </summary>
		/// <param name="fileText">File text
		/// </param>
		/// <param name="beg">Begin index where method should start the backtrace
		/// </param>
		/// <returns> beginning of line boundry within the fileText (it might also be negative,
		/// since the algorithm is backtracing a string using negative
		/// indexes
		/// </returns>
		protected internal override int spanBegLine(System.String fileText, int beg)
		{
			// Steps back over whitespace only within the current line.
			while (beg > 0)
			{
				char c = fileText[beg - 1];
				if (c == '\n')
				{
					return beg;
				}
				if (!char.IsWhiteSpace(c))
				{
					return beg;
				}
				beg--;
			}
			return beg;
		}

		/// <summary>
		/// Searches backwards the code for the beginning of the line.
		/// </summary>
		/// <param name="fileText">File text
		/// </param>
		/// <param name="beg">Begin index where method should start the backtrace
		/// </param>
		/// <returns> beginning of line boundry within the fileText (it might also be negative,
		/// since the algorithm is backtracing a string using negative
		/// indexes
		/// </returns>
		protected internal override int spanBegLines(System.String fileText, int beg)
		{
			int save_beg = beg;
			// Steps back over blank lines and returns the start of the highest one; reaching the
			// start of the text returns 0.
			while (beg > 0)
			{
				char c = fileText[beg - 1];
				if (c == '\n')
				{
					save_beg = beg;
				}
				else if (!char.IsWhiteSpace(c))
				{
					return save_beg;
				}
				beg--;
			}
			if (beg == 0)
			{
				save_beg = 0;
			}
			return save_beg;
		}

		/// <summary>
		/// Searches forward the code for the end of the line.
		/// </summary>
		/// <param name="fileText">File text
		/// </param>
		/// <param name="end">End index where method should start the forward search
		/// </param>
		/// <returns> end of line boundry 
		/// </returns>
		protected internal override int spanEndLine(System.String fileText, int end)
		{
			int max = fileText.Length;
			while (end < max)
			{
				char c = fileText[end];
				if (c == '\n')
				{
					return end + 1;
				}
				// A // comment after the end is taken into the range up to and including its line
				// break.
				if (c == '/' && end + 1 < max && fileText[end + 1] == '/')
				{
					end++;
					while (end < max)
					{
						c = fileText[end];
						if (c == '\n')
						{
							return end + 1;
						}
						end++;
					}
					return end;
				}
				if (!char.IsWhiteSpace(c))
				{
					return end;
				}
				end++;
			}
			return end;
		}
	}
}
