using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changes;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.plugins.conflicts
{
	/// <summary>
	/// A class like sample can't be pasted into the namespace a new class goes to.
	/// </summary>
	public class PasteConflict : Conflict
	{
		private SciClass sample;
		private SciNamespace destination;

		public PasteConflict(SciClass sample, SciNamespace destination)
		{
			this.sample = sample;
			this.destination = destination;
		}

		public virtual ProblemList Problems
		{
			get
			{
				ProblemList problems = new ProblemList();
				// A namespace not yet there is made with the class.
				if (destination != null && !destination.CanPaste(sample, null, false))
				{
					string brief = I18n.getInstance().loadString("ChangerBase.cant.Paste.class", sample.Name, destination.QualifiedName);
					problems.add(new Problem(Problem.Severity.FATAL, brief, brief));
				}
				return problems;
			}
		}

		public virtual void addChanges(ChangesList changes)
		{
		}
	}
}
