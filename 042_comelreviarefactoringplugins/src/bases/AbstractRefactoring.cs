using System;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.gate;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.bases
{
	/// <summary>
	/// Base of every refactoring offered in the menus. run takes a worker through its dialog,
	/// then shows its preview or performs it at once.
	/// </summary>
	public abstract class AbstractRefactoring : IRefactoring
	{
		public abstract string Id { get; }

		public abstract IAction getAction(RefactoringInvocationContext context);

		public abstract bool canProcessLanguage(string language);

		/// <summary>
		/// Shown when the command is run on a selection the refactoring does not accept.
		/// </summary>
		protected abstract string WrongSelectionMessage { get; }

		/// <summary>
		/// A disabled action that, when run anyway, tells the user what to select.
		/// </summary>
		protected virtual IAction getDummyAction(string text)
		{
			return getDummyAction(text, WrongSelectionMessage);
		}

		protected virtual IAction getDummyAction(string text, string message)
		{
			return new DummyAction(text, message);
		}

		/// <summary>
		/// Initializes the worker, lets the user set its parameters in the dialog registered for
		/// them, prepares it, then shows the preview when the worker has one, or refactors.
		/// A RefactoringException that needs a report is shown in a message box.
		/// </summary>
		protected internal virtual void run(AbstractRefactoringWorker worker)
		{
			try
			{
				worker.init();
				RefactoringDialogFactory factory = RefactoringManager.Instance as RefactoringDialogFactory;
				RefactoringDialog dialog = factory == null ? null : factory.createRefactoringDialog(worker.Parameters);
				if (dialog != null)
				{
					dialog.Worker = worker;
					if (!dialog.display())
						return;
				}
				worker.prepare();
				if (worker.canPreview() && UiFactoryAccess.Factory != null)
				{
					RefactoringPreviewPane pane = UiFactoryAccess.Factory.createPreviewPane();
					pane.init(worker);
					pane.show();
				}
				else
				{
					performRefactoring(worker);
				}
			}
			catch (RefactoringException e)
			{
				report(e, worker.Name);
			}
		}

		/// <summary>
		/// Performs a prepared worker as one undoable command of the platform, or directly when
		/// the platform gives no gate.
		/// </summary>
		public static void performRefactoring(RefactoringWorker worker)
		{
			try
			{
				if (!worker.canRefactor())
					return;
				if (PlatformGateAccess.Gate != null)
					PlatformGateAccess.Gate.wrapIntoUndoableCommand(new Performer(worker), worker.Description);
				else
					worker.refactor();
			}
			catch (RefactoringException e)
			{
				report(e, worker.Name);
			}
		}

		private static void report(RefactoringException e, string caption)
		{
			if (e.doesNeedReport())
				UiUtils.messageBox(e.Message, caption, MBType.ERROR);
		}

		private class Performer : IThreadRunnable
		{
			private RefactoringWorker worker;

			internal Performer(RefactoringWorker worker)
			{
				this.worker = worker;
			}

			/// <summary>
			/// The platform's command logs what the run throws and keeps it from the caller, so a
			/// RefactoringException (an expression it can't type) is reported to the user here.
			/// </summary>
			public void Run()
			{
				try
				{
					worker.refactor();
				}
				catch (RefactoringException e)
				{
					report(e, worker.Name);
					throw;
				}
			}
		}

		/// <summary>
		/// The action of a refactoring's menu item; enabled unless told otherwise.
		/// </summary>
		public class ActionBase : com.elrevia.refactoring.plugins.bases.ActionBase
		{
			public ActionBase(string text) : base(true, text)
			{
			}

			public ActionBase(string text, bool enabled) : base(enabled, text)
			{
			}
		}

		private class DummyAction : ActionBase
		{
			private string message;

			internal DummyAction(string text, string message) : base(text, false)
			{
				this.message = message;
			}

			public override void actionPerformed()
			{
				UiUtils.messageBox(message, Text, MBType.INFO);
			}
		}
	}
}
