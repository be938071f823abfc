using System;

namespace com.elrevia.refactoring.service
{
	/// <summary>
	/// A problem found before refactoring: a severity, a one-line text and a full text.
	/// </summary>
	public class Problem
	{
		/// <summary>
		/// Ordered severities; compareTo follows the order NONE, WARNING, ERROR, FATAL. A FATAL
		/// problem stops the refactoring.
		/// </summary>
		public class Severity
		{
			public static readonly Severity NONE = new Severity( 0, "NONE" );
			public static readonly Severity WARNING = new Severity( 1, "WARNING" );
			public static readonly Severity ERROR = new Severity( 2, "ERROR" );
			public static readonly Severity FATAL = new Severity( 3, "FATAL" );

			private int level;
			private string name;

			private Severity( int level, string name )
			{
				this.level = level;
				this.name = name;
			}

			public int compareTo( Severity other )
			{
				return level.CompareTo( other.level );
			}

			public override string ToString()
			{
				return name;
			}
		}

		private Severity severity;
		private string brief;
		private string full;

		public Problem( Severity severity, string brief, string full )
		{
			this.severity = severity;
			this.brief = brief;
			this.full = full;
		}

		public Severity getSeverity()
		{
			return severity;
		}

		public string Brief
		{
			get
			{
				return brief;
			}
		}

		public string Full
		{
			get
			{
				return full;
			}
		}
	}
}
