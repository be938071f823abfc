/*
 * Supplies the refactoring engine's platform gate: the user's local application data folder serves
 * as the user home, and any refactoring step can be run as one undoable IDE command.
 * wrapIntoUndoableCommand wraps the runnable and its description in the nested Wrapper and passes
 * it to the command processor's ExecuteUndoableCommand. When Wrapper executes, it runs the step,
 * then has the model synchronize external changes, and logs any exception as severe instead of
 * letting it escape.
 */
using System;

using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;

using com.elrevia.refactoring.api;
using com.elrevia.refactoring.gate;

namespace Elrevia.Together.Refactoring.Manager {
    internal class PlatformGateImpl : PlatformGate {

        string PlatformGate.UserHome {
            get {
                // The per-user local application data folder, not the roaming profile folder.
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return localAppData;
            }
        }

        void PlatformGate.wrapIntoUndoableCommand( IThreadRunnable executor, string description ) {
            Wrapper command = new Wrapper(executor, description);
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(command);
        }

        private class Wrapper : IUndoableCommand {
            private IThreadRunnable executor;
            private string description;
            private Elrevia.Together.OpenAPI3.Undo.IUndoContext[] contexts;
            public Wrapper( IThreadRunnable executor, string description ) {
                this.executor = executor;
                this.description = description;
                // The command's own context, named by its description: the refactoring's preview
                // pane undoes and redoes it there (PreviewPaneImpl).
                contexts = new Elrevia.Together.OpenAPI3.Undo.IUndoContext[] { new Elrevia.Together.InternalAPI.Util.Undo.UndoContext(description) };
            }

            string IUndoableCommand.Description {
                get {
                    return description;
                }
            }
            
            Elrevia.Together.OpenAPI3.Undo.IUndoContext[] IUndoableCommand.GetUndoContexts() {
                return contexts;
            }

            void ICommand.Execute() {
                try {
                    try {
                        executor.Run();
                        // Reached only when Run returns normally, so a step that throws skips the
                        // synchronization.
                        ModelAccess.getInstance().synchronizeExternalChanges();
                    }
                    catch( Exception exc ) {
                        Logger.getLogger().severe(new Exception("Execute", exc));
                    }
                }
                finally {
                    // The runnable is released once it has run, whether it succeeded or threw.
                    executor = null;
                }
            }
        }
    }
}
