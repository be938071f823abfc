using System;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Undo;
using Moq;
using Xunit;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.gate;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace Elrevia.Together.Refactoring.Manager.Tests
{
	/// <summary>
	/// The preview pane's Undo (issue 148.6).
	/// </summary>
	public class PreviewUndoTests
	{
		/// <summary>
		/// The pane's Undo runs the undo of the command the platform gate filed for its
		/// refactoring, as Edit > Undo does, not the worker's own undo, and only once the pane's
		/// refactoring has run (another with the same description shares the context).
		/// </summary>
		[Fact]
		public void PaneUndoUndoesTheRefactoringsCommand()
		{
			var services = new TestServices();
			IUndoableCommand filed = null;
			var processor = new Mock<ICommandProcessor>();
			processor.Setup(p => p.ExecuteUndoableCommand(It.IsAny<IUndoableCommand>())).Callback((IUndoableCommand c) => filed = c);
			services.Services[typeof(ICommandProcessor)] = processor.Object;
			var refactoringSteps = new Mock<IUndoManager>();
			refactoringSteps.Setup(m => m.CanUndo()).Returns(true);
			var otherSteps = new Mock<IUndoManager>();
			var undo = new Mock<IUndoService>();
			undo.Setup(u => u.GetUndoManager(It.IsAny<IUndoContext>())).Returns((IUndoContext c) =>
				Array.Exists(filed.GetUndoContexts(), f => f.Equals(c)) ? refactoringSteps.Object : otherSteps.Object);
			services.Services[typeof(IUndoService)] = undo.Object;
			services.Services[typeof(Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher)] = new Mock<Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher>().Object;
			I18n.setInstance(new Mock<I18n>().Object);
			var worker = new Mock<RefactoringWorker>();
			worker.Setup(w => w.Description).Returns("Rename class TFoo to TBaz");
			var gate = (PlatformGate)Activator.CreateInstance(typeof(I18nImpl).Assembly.GetType("Elrevia.Together.Refactoring.Manager.PlatformGateImpl"), true);
			gate.wrapIntoUndoableCommand(new Mock<IThreadRunnable>().Object, worker.Object.Description);
			var pane = (RefactoringPreviewPane)Activator.CreateInstance(typeof(I18nImpl).Assembly.GetType("Elrevia.Together.Refactoring.Manager.Preview.PreviewPaneImpl"), true);
			pane.init(worker.Object);

			ToolBar toolBar = ((Elrevia.Together.OpenAPI3.IDECore.MessagePane.IMessagePane)pane).ToolBar;
			((IButtonControl)toolBar.Buttons[1]).PerformClick();
			refactoringSteps.Verify(m => m.Undo(), Times.Never());
			worker.Setup(w => w.getState()).Returns(State.DONE);
			((IButtonControl)toolBar.Buttons[1]).PerformClick();

			refactoringSteps.Verify(m => m.Undo(), Times.Once());
			worker.Verify(w => w.undo(), Times.Never());
		}
	}
}
