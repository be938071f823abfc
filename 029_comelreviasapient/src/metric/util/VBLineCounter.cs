using System;

namespace com.elrevia.sapient.metric.util
{

    /// <summary>
    /// VB line counter
	/// </summary>
	public class VBLineCounter : LineCounter
	{
		/// <summary>
		/// Checks a string against comments in order to compute its size.
		/// Each sub-part that is not a comment is presumed to be a
		/// statement and hence is added to the total count.
		/// The sub-text is described by the \c start and \c end offsets.
		/// </summary>
        public override void processBuffer(String text,int start,int end)
		{
			int buff_kind = KIND_NONE;

			bool has_code = false,has_ccomment = false,has_dcomment = false;

			char prev_c ='\0';
			char ch = '\0';

			int textLength = text.Length;

			// As in the Java scan, end is clamped to the text length.
			if (end > textLength)
				end = textLength;
			for (int j = start;j < end;j++)
			{
				ch = text[j];

				// Normal code or entering a comment
				if (buff_kind == KIND_NONE)
				{
					switch (ch)
					{
						// An apostrophe opens a VB comment to the end of the line.
						case '\'':
							buff_kind = KIND_CPP_COMMENT;
							break;

						case '"':
							buff_kind = KIND_STRING;
							break;

						case 'R':
						case 'r':
							// REM counts only at a line start, after whitespace or after a colon.
							if (has_code == false ||
							    char.IsWhiteSpace(prev_c) || 
							    prev_c == ':')
							{
								// Requires a character after REM, so a REM at the very end of the
								// range is not treated as a comment.
								if ((j + 3) < end)
								{
									if ((text[j + 1] == 'E' || text[j + 1] == 'e') && 
									    (text[j + 2] == 'M' || text[j + 2] == 'm') && 
									    char.IsWhiteSpace(text[j + 3]))
									{
										// Consume the characters also
										// They might be C++ comment characters
										j = j + 2;
										buff_kind = KIND_CPP_COMMENT;
									}
								}
							}
							break;
					}
					// Comment and string starts do not count as code
					if (buff_kind == KIND_NONE && !char.IsWhiteSpace(ch))
					{
						if (!has_code)
						{
							has_code = true;
						}
					}
				}
				else
				{
					// exiting string  literal
					if (buff_kind == KIND_STRING)
					{
						// Any quote ends the string, so a doubled quote closes it and reopens it
						// at once.
						if ((ch == '"'))
						{
							buff_kind = KIND_NONE;
						}
					}
				}

				if (ch == '\n' || (j >= end - 1) || (j >= textLength - 1))
				{
					if (buff_kind == KIND_CPP_COMMENT)
						cppCmnt++;

					if (has_code)
						codeLines++;

					// Only code lines, comment lines and blank lines are counted here; the block
					// and doc flags are never set.
					if (buff_kind == KIND_NONE && (!has_code && !has_ccomment && !has_dcomment))
						blankLines++;

					has_dcomment = false;
					has_ccomment = false;
					has_code = false;

					// VB comments and strings always end with the line.
					buff_kind = KIND_NONE;
				}
				// prev_c is kept at the end of the loop, so the REM check sees the character
				// before the current one.
				prev_c = ch;
			} // for
		} // end processBuffer

		protected internal override int spanBegComment(String fileText, int beg)
		{
			// VB has no block comments, so the start never moves here.
			return beg;
		}

		protected internal override int spanBegCppComment(String fileText, int beg)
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

				// 2. If the previous string is empty, we're done
				if (fileText[beg - 1] == '\n')
				{
					return save_beg;
				}

				// Go to beginning of line
				while (beg > 0)
				{
					if (fileText[beg - 1] == '\n')
						break;
					beg--;
				}

				for (int beg2 = beg; beg2 < save_beg; beg2++)
				{
					char c = fileText[beg2];

					// Inside a quote, nothing else matters
					if (c == '\'')
						return beg;

					// String literal stuff detection
					if ((c == 'R' || c == 'r') && (beg2 + 3) < save_beg && 
					    (fileText[beg2 + 1] == 'E' || fileText[beg2 + 1] == 'e') && 
					    (fileText[beg2 + 2] == 'M' || fileText[beg2 + 2] == 'm') && 
					    char.IsWhiteSpace(fileText[beg2 + 3]))
					{
						return beg;
					}

					// A line with code before any comment marker ends the walk.
					if (char.IsWhiteSpace(c) == false)
					{
						return save_beg;
					}
				}
			}
		}

		protected internal override int spanBegLine(String fileText, int beg)
		{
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

		protected internal override int spanEndLine(String fileText, int end)
		{
			int max = fileText.Length;
			while (end < max)
			{
				char c = fileText[end];
				if (c == '\n')
				{
					return end + 1;
				}
				// An apostrophe after the end takes the trailing comment into the range up to the
				// line break.
				if (c == '\'')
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
