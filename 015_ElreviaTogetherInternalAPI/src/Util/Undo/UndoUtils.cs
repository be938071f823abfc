/*
 * Wraps three model clipboard operations (copy, move and paste-shortcut of elements into a
 * container entity, with a template entity) as undoable commands. Each public static method builds
 * a private command that captures its arguments and hands it to the shared command processor,
 * which calls Execute. Execute looks up the model's copy helper and forwards the stored arguments
 * to the matching helper method.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using ModelClipboard = Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.InternalAPI.Util.Undo {
    public sealed class UndoUtils {
        /// <summary>
        /// The private constructor stops instantiation, so the class is used only through its
        /// static methods.
        /// </summary>
        private UndoUtils() {
        }

        /// <summary>
        /// Holds the arguments for a copy until the command processor runs it, and forwards them
        /// unchanged to the copy helper's CopyTo.
        /// </summary>
        private class CopyCommand : IUndoableCommand {
            private Entity myContainer;
            private Entity myTemplate;
            private Element[] myElements;
            private string myDescription;
            /// <summary>
            /// One zero-length array shared by every CopyCommand instance; GetUndoContexts returns
            /// this same instance each time.
            /// </summary>
            private static IUndoContext[] ourUndoContexts = new IUndoContext[] { };

            public CopyCommand(Element[] elements, Entity container, Entity template) {
                myContainer = container;
                myElements = elements;
                myTemplate = template;
                // The localized text is read once, when the command is built, so later resource
                // changes do not affect an already created command.
                myDescription = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Copy.Text");
            }

            public string Description {
                get { return myDescription; }
            }

            public IUndoContext[] GetUndoContexts() {
                return ourUndoContexts;
            }

            public void Execute() {
                // The helper is fetched when Execute runs, not at construction. The elements array
                // is stored by reference, so changes made to it after construction are seen here.
                ModelClipboard.ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
                helper.CopyTo(myElements, myContainer, myTemplate);
            }
        }

        /// <summary>
        /// Same shape as CopyCommand, but Execute calls the helper's MoveTo and the description
        /// uses the move resource key.
        /// </summary>
        private class MoveCommand : IUndoableCommand {
            private Entity myContainer;
            private Entity myTemplate;
            private Element[] myElements;
            private string myDescription;
            private static IUndoContext[] ourUndoContexts = new IUndoContext[] { };

            public MoveCommand(Element[] elements, Entity container, Entity template) {
                myContainer = container;
                myElements = elements;
                myTemplate = template;
                myDescription = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Move.Text");
            }

            public string Description {
                get { return myDescription; }
            }

            public IUndoContext[] GetUndoContexts() {
                return ourUndoContexts;
            }

            public void Execute() {
                ModelClipboard.ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
                helper.MoveTo(myElements, myContainer, myTemplate);
            }
        }

        /// <summary>
        /// Same shape as CopyCommand, but Execute calls the helper's PasteShortcut with the stored
        /// arguments.
        /// </summary>
        private class PasteShortcutCommand : IUndoableCommand {
            private Entity myContainer;
            private Entity myTemplate;
            private Element[] myElements;
            private string myDescription;
            private static IUndoContext[] ourUndoContexts = new IUndoContext[] { };

            public PasteShortcutCommand(Element[] elements, Entity container, Entity template) {
                myContainer = container;
                myElements = elements;
                myTemplate = template;
                myDescription = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.PasteShortcut.Text");
            }

            public string Description {
                get { return myDescription; }
            }

            public IUndoContext[] GetUndoContexts() {
                return ourUndoContexts;
            }

            public void Execute() {
                ModelClipboard.ICopyHelper helper = ModelAccess.getInstance().getCopyHelper();
                helper.PasteShortcut(myElements, myContainer, myTemplate);
            }
        }

        /// <summary>
        /// Arguments are passed through as given; no null or empty checks happen before the command
        /// reaches the processor.
        /// </summary>
        public static void CopyElements(Element[] elements, Entity container, Entity template) {
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new CopyCommand(elements, container, template));
        }

        /// <summary>
        /// Builds a MoveCommand and runs it through the same command processor as the copy path.
        /// </summary>
        public static void MoveElements(Element[] elements, Entity container, Entity template) {
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new MoveCommand(elements, container, template));
        }

        public static void PasteShortcuts(Element[] elements, Entity container, Entity template) {
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new PasteShortcutCommand(elements, container, template));
        }
    }
}
