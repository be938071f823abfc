/*
 * Holds one comment tag whose kind, tag, value and position are set once by the constructor and
 * then only read back through getter-only properties.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.apt
{
	public class AptCommentTagImpl : AptCommentTag
	{
		private AptPosition pos;
		private string tag;
		private string val;
		private int kind;

		public AptPosition Position
		{
			get
			{
				return pos;
			}
		}

		public int Kind
		{
			get
			{
				return kind;
			}
		}

		public string Tag
		{
			get
			{
				return tag;
			}
		}

		public string Value
		{
			get
			{
				return val;
			}
		}

		/// <summary>
		/// Stores each argument as given, without null or range checks.
		/// </summary>
		public AptCommentTagImpl(int kind, string tag, string val, AptPosition pos)
		{
			this.kind = kind;
			this.tag = tag;
			this.val = val;
			this.pos = pos;
		}
	}
}
