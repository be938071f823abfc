/*
 * Holds the counters and contract shared by the line counters. The processBuffer overloads scan
 * text and add to the protected counters. getTrueBounds widens a range to take in preceding
 * comments and the rest of the last line, and the span helpers do that backward and forward
 * search. Counts accumulate across calls until reset.
 */
using System;

namespace com.elrevia.sapient.metric.util
{

	/// <summary>
	/// Base class all LineCounter variants.
	/// </summary>
	public abstract class LineCounterBase
	{
		/// <summary>
		/// Scanner states for the character being read. KIND_SHARPD_COMMENT marks a triple-slash
		/// line in the C# counter.
		/// </summary>
		public const int KIND_NONE = 0;
		public const int KIND_C_COMMENT = 1;
		public const int KIND_CPP_COMMENT = 2;
		public const int KIND_STRING = 3;
		public const int KIND_LITERAL = 4;
		public const int KIND_JD_COMMENT = 5;
		public const int KIND_SHARPD_COMMENT = 6;

		protected internal int codeLines;
		protected internal int blankLines;
		/// <summary>
		/// docComments holds doc-comment lines matched to a member offset, and jdCmntInners those
		/// matched to the inner-class offset.
		/// </summary>
		protected internal int docComments;
		protected internal int cCmnt;
		protected internal int cppCmnt;
		protected internal int jdCmntInners;

		public abstract void processBuffer(System.String text);

		public abstract void processBuffer(System.String text, int start, int end);

		public abstract void processBuffer(System.String text, int start, int end, int[] memberOffsets, int innerOffset);

		public abstract int[] getTrueBounds(System.String fileText, int beg, int end);

		protected internal abstract int spanBegComment(System.String fileText, int beg);

		protected internal abstract int spanBegCppComment(System.String fileText, int beg);

		protected internal abstract int spanBegLine(System.String fileText, int beg);

		protected internal abstract int spanBegLines(System.String fileText, int beg);

		protected internal abstract int spanEndLine(System.String fileText, int end);

		public int DocCommentLines => this.docComments;

		public int CodeLines => this.codeLines;

		public int BlankLines => this.blankLines;

		/// <summary>
		/// Member doc comments are left out here and reported only through DocCommentLines, while
		/// inner-class doc comments are included.
		/// </summary>
		public int CommentLines => this.cCmnt + this.cppCmnt + this.jdCmntInners;

		public override System.String ToString()
		{
			return "code=" + this.codeLines + " blank=" + this.blankLines + " comments=" + this.CommentLines + " /*=" + this.cCmnt + " //=" + this.cppCmnt + " /**=" + this.docComments + " Inners /**=" + this.jdCmntInners;
		}

		/// <summary>
		/// processBuffer never clears the counters, so call this between inputs to get separate
		/// counts.
		/// </summary>
		public void reset()
		{
			this.codeLines = 0;
			this.blankLines = 0;
			this.cCmnt = 0;
			this.cppCmnt = 0;
			this.docComments = 0;
			this.jdCmntInners = 0;
		}
	}
}
