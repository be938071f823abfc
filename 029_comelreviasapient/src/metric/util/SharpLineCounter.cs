using System;

namespace com.elrevia.sapient.metric.util
{

	/// <summary>
	/// Line counter for C# source: /// comments are counted as doc comments.
	/// </summary>
	public class SharpLineCounter : LineCounter
	{
		/// <summary>
		/// Checks a string against comments in order to compute its size.
		/// Each sub-part that is not a comment is presumed to be a
		/// statement and hence is added to the total count.
		/// The sub-text is described by the \c start and \c end offsets.
		/// </summary>
		public override void processBuffer(String text,int start,int end,int[] memberOffsets,int innerOffset)
		{
			int buff_kind = KIND_NONE;

			bool has_code = false,has_ccomment = false,has_dcomment = false;
			int localJdoc = 0;

			char prev_c;
			char ch = '\0';

			int textLength = text.Length;

			// This fragment can be used to find where the current line of code starts
			int one_line = 0;

			// Clamps end so a range past the text cannot index out of bounds.
			if (textLength < end)
				end = textLength;

			for (int j = start;j < end;j++)
			{
				prev_c = ch;
				ch = text[j];

				// Normal code or entering a comment
				if (buff_kind == KIND_NONE)
				{
					switch (ch)
					{
						case '*':
							if (prev_c == '/')  // C block
							{
								if (j < (end - 1) && text[j + 1] == '*')
								{
									// entering a javadoc
									buff_kind = KIND_JD_COMMENT;
									has_dcomment = true;
									if (localJdoc > 0)
									{
										cCmnt += localJdoc;
										localJdoc = 0;
									}
								}
								else
								{
									buff_kind = KIND_C_COMMENT;
									has_ccomment = true;
								}
							}
							break;

						case '/':
							// not a combination like /*/ (is a C comment)
							if (prev_c == '/')
							{
								// A third slash right after // makes a C# doc comment line; two
								// slashes make a plain line comment.
								if (j < (end - 1) && text[j + 1] == '/')
								{
									buff_kind = KIND_SHARPD_COMMENT;
								}
								else
								{
									buff_kind = KIND_CPP_COMMENT;
								}
							}
							break;

						case '"':
							buff_kind = KIND_STRING;
							break;

						case '\'':
							buff_kind = KIND_LITERAL;
							break;

						default:
							if (!char.IsWhiteSpace(ch))
							{
								if (!has_code)
								{
									has_code = true;

									// Mark the beginning
									one_line = j;
								}
							}
							break;
					}
				}
				else
				{
					// exiting string or character literal
					if ((buff_kind == KIND_STRING || buff_kind == KIND_LITERAL))
					{
						if (ch == '\\')
						{
							// Skips the escaped character; a backslash at the end of the range
							// stops the scan.
							if (((j = j + 1) >= end))
							{
								break;
							}

							// The escaped character is skipped
							prev_c = '\0';
							ch = '\0';
						}

						if (buff_kind == KIND_STRING && (ch == '\"'))
						{
							buff_kind = KIND_NONE;
						}
						else if (buff_kind == KIND_LITERAL && (ch == '\''))
						{
							buff_kind = KIND_NONE;
						}
					}
					if (buff_kind == KIND_C_COMMENT || buff_kind == KIND_JD_COMMENT)
					{
						// c-style comment got flagged
						if (buff_kind == KIND_C_COMMENT)
						{
							has_ccomment = true;
						}
						else
						{
							has_dcomment = true;
						}

						// exiting a C || JavaDoc comment
						if (prev_c == '*' && ch == '/')
						{
							buff_kind = KIND_NONE;
						}
					}
				}

				// Notice KIND_SHARPD_COMMENT wasn't handled above since
				// it is counted further as a doc comment.

				// End of line, or the last character of the buffer
				if (ch == '\n' || (j >= end - 1) || (j >= textLength - 1))
				{
					if ((buff_kind == KIND_C_COMMENT) || (has_ccomment)) cCmnt++;

					// Each line of a doc comment counts (comments were once counted only once)
					if (buff_kind == KIND_JD_COMMENT || has_dcomment)
					{
						localJdoc++;
					}

					if (buff_kind == KIND_CPP_COMMENT)
						cppCmnt++;

					if (buff_kind == KIND_SHARPD_COMMENT)
						docComments++;

					if (has_code)
						codeLines++;

					if (has_code || (j == end - 1))
					{
						int docStart = has_code ? one_line : end;

						if (localJdoc > 0)
						{
							// Pass possible doc comments to the member offsets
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
										// line without a newline.
										break;
									}
								}

								// Add any other localJdoc comments
								if (localJdoc > 0)
								{
									cCmnt += localJdoc;
									localJdoc = 0;
								}
							}
							else
							{
								docComments += localJdoc;
								localJdoc = 0;
							}
						}
					}

					// A line in an open block or doc comment, or one with code or a comment, is
					// not blank.
					if (buff_kind == KIND_NONE && (!has_code && !has_ccomment && !has_dcomment))
						blankLines++;

					has_dcomment = false;
					has_ccomment = false;
					has_code = false;

					// Actually C comments and JavaDoc comments might
					// stop earlier so here we mark them as its effective end
					if (buff_kind != KIND_C_COMMENT 
					    && buff_kind != KIND_JD_COMMENT)
                    {
                        buff_kind = KIND_NONE;
                    }
                } // if (ch == '\n')
            } // for

            // Add any remaining localJdoc comments
            if (localJdoc > 0)
            {
                cCmnt += localJdoc;
                localJdoc = 0;
            }
		} // end processBuffer
	}
}
