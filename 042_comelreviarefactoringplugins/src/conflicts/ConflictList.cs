using System.Collections;
using com.elrevia.refactoring.plugins.changes;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.conflicts
{
	/// <summary>
	/// The conflicts a refactoring found; their problems together, and their changes added to
	/// the refactoring's changes.
	/// </summary>
	public class ConflictList
	{
		private ArrayList conflicts = new ArrayList();

		public virtual void add(Conflict conflict)
		{
			conflicts.Add(conflict);
		}

		public virtual ProblemList Problems
		{
			get
			{
				ProblemList problems = new ProblemList();
				foreach (Conflict conflict in conflicts)
					problems.add(conflict.Problems);
				return problems;
			}
		}

		public virtual void addChanges(ChangesList changes)
		{
			foreach (Conflict conflict in conflicts)
				conflict.addChanges(changes);
		}
	}
}
