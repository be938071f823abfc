/*
 * Lets the user pick an existing class, interface or association class and sets the selected
 * lifeline element's "_connectableElementType" to that element's UIN. CanApply enables the action
 * only when the element is not flagged read-only and InteractionModelHelper.RepresentsWasSet is
 * false for it. Apply roots an SDElementChooser at the enclosing "Project" and shows it modally
 * over the main IDE window. It changes the model only when the dialog returns OK with a selection.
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
    /// Action used to choose a lifeline class in interaction context menu
    /// </summary>
    class ChooseLifelineClassAction : AbstractAction
    {
        public ChooseLifelineClassAction(AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override bool CanApply(IActionContext context)
        {
            // Check read only
            bool result = false;
            Element classSDSubject = context.Subject;
            if (classSDSubject != null)
            {
                result = !Boolean.TrueString.Equals(classSDSubject.getPropertyValue("$ReadOnly"));
            }

            // Disable if taken from designer or is a Participant
            if (result && InteractionModelHelper.RepresentsWasSet(ModelSearchHelper.GetEntity(classSDSubject)))
            {
                result = false;
            }

            return result;
        }

        public override bool Apply(IActionContext objContext)
        {
            Entity sdEntity = ModelSearchHelper.GetEntity(objContext.Subject);

            Entity parentProject = ModelSearchHelper.FindParentByMetaclass(sdEntity, "Project");

            // The chooser gets two lists of registration classes, one of diagram kinds and one of
            // element kinds, which here covers classes, interfaces and association classes.
            String[] diagramsRegClasses = { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20",
                                            "ComponentDiagram20", "CompositeStructureDiagram20"};
            String[] elementsRegClasses = { "rc:design:Class20", "rc:design:Interface20",
                                            "rc:design:AssociationClass20" };

            SDElementChooser chooser = new SDElementChooser(parentProject,
                                                               diagramsRegClasses,
                                                               elementsRegClasses,
                                                               "LifelineTypeChooser.Title",
                                                               15038);

            if (chooser.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
            {
                Element selectedElement = chooser.SelectedElement;

                if (selectedElement != null)
                {
                    // This resolves the same subject entity as sdEntity, so the property is
                    // written on the selected lifeline element.
                    Entity parentDiagram = ModelSearchHelper.GetEntity(objContext.Subject);
                    String selectedElementUIN = ModelSearchHelper.GetEntity(selectedElement).getUniqueName().getUin();

                    try
                    {
                        // A veto is swallowed, and the method still returns true below.
                        parentDiagram.setPropertyValue("_connectableElementType", selectedElementUIN);
                    }
                    catch (VetoException ve)
                    {
                        // never mind
                    }

                    return true;
                }
            }

            // Reached when the dialog is cancelled or nothing was selected.
            return false;
        }
    }
}
