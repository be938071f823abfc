/*
 * Represents a source location as start and end character offsets in a file and converts lazily
 * between offsets and 1-based line numbers. Line numbers come from a table of line-start offsets,
 * built once per file path from the file's text and kept in a Hashtable that the constructors and
 * subpositions pass along. The file is either given directly or reached through the scope's
 * compilation unit. Its qualified name is the path that keys that table and drives equality,
 * hashing and ordering. The comment is fetched from the model's source accessor on first request.
 */
using System;

using System.Collections;

using Elrevia.SCI;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.converter.sci
{
	public class AptPositionImpl:AptPosition, System.IComparable
	{
		private int start;
		private int end;
		private int startLine;
		private int endLine;
		private System.String path;
		private AptDeclaration scope;
		internal SciFile file;
		private System.String comment = null;
		/// <summary>
		/// Maps a file path to its int array of line-start offsets; every position given the same
		/// table reuses arrays built by the others.
		/// </summary>
		private Hashtable myLinesCache;
		/// <summary>
		/// Set once a lookup has been tried, so a position without a comment does not query the
		/// accessor again.
		/// </summary>
		private bool commentInited = false;

		~AptPositionImpl()
		{
		}

		public int StartOffset
		{
			get
			{
				return start;
			}
		}
		public int EndOffset
		{
			get
			{
				return end;
			}
		}
		public AptDeclaration Scope
		{
			get
			{
				return scope;
			}
		}
		public System.String ScopeName
		{
			get
			{
				return (scope != null) ? scope.Name : null;
			}
		}
		public AptMethod DeclaringMethod
		{
			get
			{
				if (scope == null)
				{
					return null;
				}
				return (scope is AptMethod) ? ((AptMethod) scope) : scope.DeclaringMethod;
			}
		}
		public AptClass DeclaringClass
		{
			get
			{
				if (scope == null)
				{
					return null;
				}
				return (scope is AptClass) ? ((AptClass) scope) : scope.DeclaringClass;
			}
		}
		public bool SourcePosition
		{
			get
			{
				return !(file == null);
			}
		}
		public System.String Comment
		{
			get
			{
				// The local below shadows the field; only its Content is stored.
				if (!commentInited && comment == null)
				{
					commentInited = true;
					AptComment comment = AptModelImpl.Instance.SourceAccessor.getComment(this, false);
					if (comment != null)
					{
						this.comment = comment.Content;
					}
				}
				return comment;
			}

		}
		private SciFile File
		{
			get
			{
				// Without a direct file, the scope's compilation unit supplies one, so scope-only
				// positions still resolve a path.
				if (file != null)
                {
                    return file;
                }

                if (scope != null)
                {
                    AptCompilationUnit unit = scope.CompilationUnit;
                    if (unit != null)
                    {
                        return (SciFile)unit.getUnderlyingObject();
                    }
                }
                return null;
            }
		}
		public System.String FilePath
		{
			get
			{
				// A found path is cached; a null result is retried on the next call.
				if (path == null && File != null)
				{
					path = File.QualifiedName;
				}
				return path;
			}
		}
		private System.String GetFileText()
		{
			SciFile file = File;
			if (file != null)
			{
				return file.GetText();
			}
			return null;
		}
		public int StartLine
		{
			get
			{
				// -1 means not yet computed, but getLine also returns -1 when no path is known, so
				// that case is recomputed each time.
				if (startLine == - 1)
				{
					startLine = getLine(start);
				}
				return startLine;
			}

		}
		public int EndLine
		{
			get
			{
				if (endLine == - 1)
				{
					endLine = getLine(end);
				}
				return endLine;
			}

		}
		public int StartColumn
		{
			get
			{
				// Columns are not tracked; both always report 0.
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

		/// <summary> Constructor for position with start and end offsets</summary>
		public AptPositionImpl(AptDeclaration scope, SciFile file, int startOffset, int endOffset, Hashtable lines)
		{
			this.scope = scope;
			this.file = file;
			this.start = startOffset;
			this.end = endOffset;
			this.startLine = - 1;
			this.endLine = - 1;
			myLinesCache = lines;
		}
		
		/// <summary> Constructor for position with line and column info</summary>
		public AptPositionImpl(AptDeclaration scope, SciFile file, int startLine, int startPosition, int endLine, int endPosition, Hashtable lines)
		{
			this.scope = scope;
			this.file = file;
			this.startLine = startLine;
			this.endLine = endLine;
			// Scope, file and cache must be set before the offsets are derived, because getOffset
			// reads the line table through FilePath and myLinesCache.
			myLinesCache = lines;
			start = getOffset(startLine, startPosition);
			end = getOffset(endLine, endPosition);
		}
		
		/// <summary> Constructor for subposition</summary>
		public AptPositionImpl(AptPosition pos, int startOffset, int endOffset, Hashtable lines)
		{
			// Throws InvalidCastException if pos is any other AptPosition implementation.
			AptPositionImpl pi = (AptPositionImpl) pos;
			this.scope = pos.Scope;
			this.file = pi.file;
			this.start = startOffset;
			this.end = endOffset;
			this.startLine = - 1;
			this.endLine = - 1;
			myLinesCache = lines;
		}

        public AptPosition getSubposition(int offs, int length)
		{
			// The offset is relative to this position's start: with start 100, offs 5 and length 3
			// the result spans 105 to 108.
			return new AptPositionImpl(scope, file, start + offs, start + offs + length, myLinesCache);
		}
		
		/// <summary> Compares the file name and the Start offset</summary>
		public  override System.Boolean Equals(System.Object o)
		{
			if (o is AptPosition)
			{
				// With a path, equality means the same path and start offset; without one, it
				// falls back to matching scopes.
				if (FilePath != null)
				{
					return CompareTo(o) == 0;
				}
				AptDeclaration scope = ((AptPosition) o).Scope;
				return this.scope == scope || (scope != null && scope.Equals(this.scope));
			}
			return false;
		}
		
		/// <summary> Hashcode based on file.hashCode^offset</summary>
		public  override int GetHashCode()
		{
			int hash = 0;
			System.String path = FilePath;
			if (path != null)
			{
				hash = path.GetHashCode();
			}
			else if (scope != null)
			{
				hash = scope.GetHashCode();
			}
            // Positions in the same file at the same start offset hash alike whatever their end.
            return (hash ^ start);
		}

        public int CompareTo(System.Object o)
		{
			AptPosition pos = (AptPosition) o;
			System.String path1 = this.FilePath;
			System.String path2 = pos.FilePath;
			if (path1 != null && path2 != null)
			{
				int i = System.String.CompareOrdinal(path1, path2);
				return i == 0 ? this.start - pos.StartOffset : i;
			}
			// If either path is null, the positions compare as equal.
			return 0;
		}
		
		private int getLine(int offset)
		{
			int[] lines = getLines();
			if (lines == null)
				return - 1;
			int lo = 0;
			int hi = lines.Length - 1;
			while (lo <= hi)
			{
				int mid = (lo + hi) >> 1;
				long t = lines[mid];
				if (t < offset)
				{
					lo = mid + 1;
				}
				else if (t > offset)
				{
					hi = mid - 1;
				}
				else
				{
					return mid + 1;
				}
			}
			return lo;
		}
		
		private int getOffset(int line, int position)
		{
			int[] lines = getLines();
			if (lines == null)
			{
				return - 1;
			}
			if (line - 1 >= 0 && line - 1 < lines.Length)
			{
				if (position > 0)
				{
					return lines[line - 1] + position - 1;
				}
				return lines[line - 1];
			}
			return 0;
		}

        private int[] getLines()
		{
			if (FilePath == null)
			{
				return null;
			}
			// Stored arrays are reused as is and never rebuilt.
			int[] res = (int[]) myLinesCache[FilePath];
			if (res == null)
			{
				System.String text = GetFileText();
				if (text != null)
				{
					int i = 1;
					res = new int[1024];
					
					// first line starts at 0
					res[0] = 0;
					
					int textLength = text.Length;
					for (int j = 0; j < textLength; ++j)
					{
						char c = text[j];
						if (c == (char) ('\r') || c == (char) ('\n'))
						{
							// A \r\n pair counts as one break, so the next line starts after the
							// \n.
							if (c == (char) ('\r') && (j + 1) < textLength && text[j + 1] == '\n')
							{
								++j;
							}
							// Doubles the array before it fills, keeping one free slot ahead of
							// each write.
							if ((i + 1) >= res.Length)
							{
								int newSize = res.Length * 2;
								int[] newArr = new int[newSize];
								Array.Copy(res, 0, newArr, 0, res.Length);
								res = newArr;
							}
							res[i] = j + 1;
							++i;
						}
					}
					// Trims to the i entries actually written, so Length equals the number of
					// lines.
					int[] trunc = new int[i];
					Array.Copy(res, 0, trunc, 0, i);
					res = trunc;
				}
				else
				{
					// Unreadable text is cached as an empty table, for which getLine returns 0 and
					// getOffset returns 0.
					res = new int[0];
				}
				myLinesCache[FilePath] = res;
			}
			return res;
		}
	}
}
