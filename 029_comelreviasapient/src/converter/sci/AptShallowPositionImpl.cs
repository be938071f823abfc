/*
 * Holds a detached copy of another position's offsets, lines, file path, comment, source flag and
 * scope name, without keeping the scope or file. Scope, declaring method and declaring class
 * always return null, columns always return 0, and no subpositions are produced.
 */
using System;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.converter.sci
{
	/// <summary> Shallow position impelemntation to save memory (not storing compilation unit)</summary>
	public class AptShallowPositionImpl:AptPosition, System.IComparable
	{
		private int startOffset;
		private int endOffset;
		private int startLine;
		private int endLine;
		private readonly System.String filePath;
		private System.String comment;
		private System.String scopeName;
		private bool isSource;
		
		public static AptPosition shallow(AptPosition source)
		{
			// Returns the given position itself; no shallow copy is made here.
			return source;
		}

        private AptShallowPositionImpl(AptPosition source)
		{
			startOffset = source.StartOffset;
			endOffset = source.EndOffset;
			startLine = source.StartLine;
			endLine = source.EndLine;
            // A null path is stored as an empty string. source.Scope must be non-null, or reading
            // its Name throws.
            filePath = (source.FilePath != null ? source.FilePath : System.String.Empty);
			isSource = source.SourcePosition;
			comment = source.Comment;
            scopeName = source.Scope.Name;
		}
		public int StartOffset
		{
			get
			{
				return startOffset;
			}
		}
		public int EndOffset
		{
			get
			{
				return endOffset;
			}
		}
		public System.String FilePath
		{
			get
			{
				return filePath;
			}
		}
		public int StartLine
		{
			get
			{
				return startLine;
			}
		}
		public int EndLine
		{
			get
			{
				return endLine;
			}
		}
		public int StartColumn
		{
			get
			{
				return 0;
			}
		}
		public int EndColumn
		{
			get
			{
				return 0;
			}
		}
		public AptDeclaration Scope
		{
			get
			{
				return null;
			}
		}
		public AptMethod DeclaringMethod
		{
			get
			{
				return null;
			}
		}
		public AptClass DeclaringClass
		{
			get
			{
				return null;
			}
		}
		public System.String Comment
		{
			get
			{
				return comment;
			}
		}
		public bool SourcePosition
		{
			get
			{
				return isSource;
			}
		}
		public System.String ScopeName
		{
			get
			{
				return scopeName;
			}
		}
		/// <summary>
		/// Always returns null.
		/// </summary>
		public AptPosition getSubposition(int offs, int length)
		{
			return null;
		}

		public int CompareTo(System.Object obj)
		{
			// Orders by start offset alone, ignoring the file path, so positions in different
			// files with the same start compare as 0.
			return StartOffset - ((AptPosition)obj).StartOffset;
		}
	}
}
