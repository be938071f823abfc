using Elrevia.SCI;
using com.elrevia.refactoring.service;

namespace com.elrevia.refactoring.bases
{
	/// <summary>
	/// Base of every refactoring worker: keeps the parameters, the state and the preview tree,
	/// and checks the state before refactoring, undoing or redoing. Subclasses do the work in
	/// init, prepare, _refactor, _undo and _redo.
	/// </summary>
	public abstract class AbstractRefactoringWorker : RefactoringWorker
	{
		private RefactoringParameters parameters;
		private State state = State.INITIAL;
		private PreviewInfoNode previewRoot;

		protected AbstractRefactoringWorker(RefactoringParameters parameters)
		{
			this.parameters = parameters;
		}

		public abstract string Name { get; }

		public abstract string Description { get; }

		public virtual RefactoringParameters Parameters
		{
			get
			{
				return parameters;
			}
		}

		/// <summary>
		/// The project the refactoring changes.
		/// </summary>
		public virtual SciProject Project
		{
			get
			{
				return parameters.Project;
			}
		}

		public abstract ProblemList Problems { get; }

		/// <summary>
		/// Built on first use from createPreviewRoot.
		/// </summary>
		public virtual PreviewInfoNode PreviewRoot
		{
			get
			{
				if (previewRoot == null)
					previewRoot = createPreviewRoot();
				return previewRoot;
			}
		}

		public virtual State getState()
		{
			return state;
		}

		/// <summary>
		/// Runs before the dialog; throws RefactoringException when the refactoring can't start.
		/// </summary>
		public virtual void init()
		{
		}

		public abstract bool checkParameters();

		public abstract void prepare();

		public virtual bool canPreview()
		{
			return true;
		}

		protected abstract PreviewInfoNode createPreviewRoot();

		/// <summary>
		/// Only once, and not while a problem is fatal.
		/// </summary>
		public virtual bool canRefactor()
		{
			return state == State.INITIAL && Problems.MaxSeverity.compareTo(Problem.Severity.FATAL) < 0 && _canRefactor();
		}

		public virtual void refactor()
		{
			if (!canRefactor())
				throw new RefactoringException("Refactoring can't be performed");
			_refactor();
			state = State.DONE;
		}

		public virtual bool canUndo()
		{
			return state == State.DONE && _canUndo();
		}

		public virtual void undo()
		{
			if (!canUndo())
				throw new RefactoringException("Refactoring can't be undone");
			_undo();
			state = State.UNDONE;
		}

		public virtual bool canRedo()
		{
			return state == State.UNDONE && _canRedo();
		}

		public virtual void redo()
		{
			if (!canRedo())
				throw new RefactoringException("Refactoring can't be redone");
			_redo();
			state = State.DONE;
		}

		public virtual void cleanup()
		{
		}

		protected abstract bool _canRefactor();

		protected abstract void _refactor();

		protected virtual bool _canUndo()
		{
			return false;
		}

		protected virtual void _undo()
		{
		}

		protected virtual bool _canRedo()
		{
			return false;
		}

		protected virtual void _redo()
		{
		}
	}
}
