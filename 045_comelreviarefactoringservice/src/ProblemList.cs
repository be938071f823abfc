using System.Collections;

namespace com.elrevia.refactoring.service
{
	/// <summary>
	/// The problems of a refactoring in the order they were added.
	/// </summary>
	public class ProblemList : IEnumerable
	{
		private ArrayList problems = new ArrayList();

		public void add( Problem problem )
		{
			problems.Add( problem );
		}

		public void add( ProblemList list )
		{
			problems.AddRange( list.problems );
		}

		public bool Empty
		{
			get
			{
				return problems.Count == 0;
			}
		}

		/// <summary>
		/// The highest severity in the list; NONE for an empty list.
		/// </summary>
		public Problem.Severity MaxSeverity
		{
			get
			{
				Problem.Severity max = Problem.Severity.NONE;
				foreach ( Problem problem in problems )
				{
					if ( problem.getSeverity().compareTo( max ) > 0 )
						max = problem.getSeverity();
				}
				return max;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return problems.GetEnumerator();
		}
	}
}
