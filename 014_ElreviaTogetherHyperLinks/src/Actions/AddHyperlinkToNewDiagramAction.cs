/*
 * Creates a new diagram for the selected element and then adds a hyperlink from that element to
 * the new diagram. PostApply lets the base action build the diagram and reads the result from the
 * "$result" context parameter. It then runs the nested undoable Command through the command
 * processor, and that command adds the diagram's URL to the element. Read-only library elements
 * are excluded, and the base class's location step is turned off.
 */
using System;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.HyperLinks.Actions {
    internal class AddHyperlinkToNewDiagramAction : AddNewDiagramAction {
        private class Command : IUndoableCommand {
            private Entity mySource;
            private Entity myDestintion;

            private IUndoContext[] myContext;
            private string myDescription;

            public Command(Entity source, Entity destination, ReferenceCollection diagram) {
                mySource = source;
                myDestintion = destination;
                // Without a current diagram the command reports an empty array of undo contexts,
                // not null, so GetUndoContexts never returns null.
                if(diagram != null) {
                    myContext = new IUndoContext[] { UndoContext.CreateContextForDiagram(diagram) };
                }
                else {
                    myContext = new IUndoContext[0];
                }
                myDescription = ResourcesAccess.ResManager.CallerResourceProvider().GetString("action_description_hyperlink_edit");
            }

            #region Undo
            public string Description {
                get {
                    return myDescription;
                }
            }

            public IUndoContext[] GetUndoContexts() {
                return myContext;
            }
            #endregion

            #region undoable
            public void Execute() {
                // The destination entity is first turned into a URL item, and only its Url string
                // is stored on the source element.
                IUrlItem url = HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem(myDestintion);
                HyperlinkManagerAccess.HyperlinkManager.AddHyperlink(mySource, url.Url);
            }
            #endregion
        }

        public AddHyperlinkToNewDiagramAction(AbstractAction.ActionInitializer initializer)
            : base(initializer) {
        }



        public override bool IsApplicable(IActionContext context) {
            Entity element = ModelSearchHelper.GetEntity(context.Subject);
            // Boolean.TrueString is "True", and Equals is case-sensitive, so only that exact
            // property value counts as read-only. Any other value falls through to the base check.
            if(IsLibraryElement(context, element) && Boolean.TrueString.Equals(element.getPropertyValue("$ReadOnly"))) {
                return false;
            }
            return base.IsApplicable(context);
        }

        public override void PostApply(IActionContext context) {
            // The source is resolved from the subject before the base step creates the diagram.
            Entity element = ModelSearchHelper.GetEntity(context.Subject);
            base.PostApply(context);
            Entity newDiagram = context.GetParameter("$result") as Entity;
            // When "$result" holds no Entity, because it is missing or of another type, no command
            // is executed and nothing is linked.
            if(newDiagram != null) {
                CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new Command(element, newDiagram, context.Diagram));
            }
        }

        protected override bool NeedSetLocation(IActionContext context) {
            return false;
        }


    }
}
