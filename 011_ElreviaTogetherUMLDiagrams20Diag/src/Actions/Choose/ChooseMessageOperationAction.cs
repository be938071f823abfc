/*
 * Lets the user pick an existing operation or constructor for a message or invocation
 * specification and writes its UIN into "signalOrOperationName". For a message, CanApply reads the
 * read-only flag from the message's parent: the parent reference when the subject is a Reference,
 * otherwise getParent. For a message, Apply switches to the link's source entity. Apply then uses
 * GetDestLifeline and InteractionModelHelper.GetType to find the receiving lifeline's type, roots
 * the chooser at that type, and falls back to the project when no type is found.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Choose
{
    /// <summary>
    /// Action used to choose a message operation in interaction context menu
    /// </summary>
    class ChooseMessageOperationAction : AbstractAction
    {
        public ChooseMessageOperationAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            // Check read only
            bool result = false;
            Element classSDSubject = context.Subject;
            string regClass = classSDSubject.getMetaInfo().TheRegistrationClass;

            // A message takes its editability from its owner, so the flag is read from the parent
            // instead of from the message itself.
            if ("SD20_Message".Equals(regClass)) 
                classSDSubject = ((classSDSubject is Reference) ? (classSDSubject as Reference).getParentReference() : classSDSubject.getParent());

            if (classSDSubject != null)
            {
                result = !Boolean.TrueString.Equals(classSDSubject.getPropertyValue("$ReadOnly"));
            }

            return result;
        }

        public override bool Apply(IActionContext objContext)
        {
            Entity classSDEntity = ModelSearchHelper.GetEntity(objContext.Subject);

            String classSDRegistrationClass = classSDEntity.getMetaInfo().TheRegistrationClass;

            if ("SD20_Message".Equals(classSDRegistrationClass))
            {
                // From here on, the source end stands in for the message, both for the lifeline
                // lookup and as the entity whose property is written.
                classSDEntity = (classSDEntity as Link).Source as Entity;
            }

            // GetDestLifeline receives the entity after the swap above, so its message branch
            // applies only when that entity's metaclass is "SD20_Message".
            Entity destinationLifeline = InteractionModelHelper.GetType(GetDestLifeline(classSDEntity));

            if (destinationLifeline == null)
            {
                // Without a lifeline type, the chooser is rooted at the whole project.
                destinationLifeline = ModelSearchHelper.FindParentByMetaclass(classSDEntity, "Project");
            }

            String[] diagramsRegClasses = { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20",
                                            "ComponentDiagram20", "CompositeStructureDiagram20",
                                            "rc:design:Class20"};
            // Both operations and constructors are selectable, which matches the two kinds that
            // AddMessageOperationAction can create.
            String[] elementsRegClasses = { "rc:design:Operation20", "rc:design:Constructor20" };
            SDElementChooser chooser = new SDElementChooser(destinationLifeline,
                                                               diagramsRegClasses,
                                                               elementsRegClasses,
                                                               "InvocationSignatureChooser.Title",
                                                               15038);

            if (chooser.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
            {
                Element selectedElement = chooser.SelectedElement;

                if (selectedElement != null)
                {
                    String selectedElementUIN = (ModelSearchHelper.GetEntity(selectedElement)).getUniqueName().getUin();

                    try
                    {
                        // For a message, this writes to the source entity chosen above, not to the
                        // link.
                        classSDEntity.setPropertyValue("signalOrOperationName", selectedElementUIN);
                    }
                    catch (VetoException ve)
                    {
                        // never mind
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the lifeline that receives the call. For a message, identified by the metaclass in
        /// its unique name, it climbs from the link destination. For any other entity it climbs
        /// from the receive execution given by InteractionModelHelper.
        /// </summary>
        private Entity GetDestLifeline(Entity entity)
        {
            string unqMeta = entity.getUniqueName().getMetaclass();
            if ("SD20_Message".Equals(unqMeta))
            {
                return ModelSearchHelper.FindParentByMetaclass((entity as Link).Destination as Entity, "SD20_Lifeline", true);
            }

            Entity exe = InteractionModelHelper.GetReceiveExecution(entity);
            return ModelSearchHelper.FindParentByMetaclass(exe, "SD20_Lifeline", true);
        }
    }
}
