/*
 * Lets the user pick a "Part20" element from the project and records its UIN in the selected
 * lifeline's "_represents" property. CanApply checks only the "$ReadOnly" flag; unlike the class
 * actions, it does not look at represents. Apply roots an SDElementChooser at the enclosing
 * "Project", shows it modally, and writes the property only when the dialog returns OK with a
 * selection.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Choose
{
    /// <summary>
    /// Action used to choose the part a lifeline represents in interaction context menu
    /// </summary>
    class ChooseLifelinePartAction : AbstractAction
    {
        public ChooseLifelinePartAction(AbstractAction.ActionInitializer initializer)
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

            return result;
        }

        public override bool Apply(IActionContext objContext)
        {
            Entity lifelineEntity = ModelSearchHelper.GetEntity(objContext.Subject);

            Entity parentProject = ModelSearchHelper.FindParentByMetaclass(lifelineEntity, "Project");

            // Compared with the lifeline class chooser, this diagram list also includes
            // "rc:design:Class20".
            String[] diagramsRegClasses = { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20",
                                            "ComponentDiagram20", "CompositeStructureDiagram20",
                                            "rc:design:Class20"};
            // Only parts are offered as elements here.
            String[] elementsRegClasses = { "Part20" };

            SDElementChooser chooser = new SDElementChooser(parentProject,
                                                             diagramsRegClasses,
                                                             elementsRegClasses,
                                                             "LifelineRepresentsChooser.Title",
                                                             15038);

            if (chooser.ShowDialog(IdeService.Instance.MainIDEWindow) == DialogResult.OK)
            {
                Element selectedElement = chooser.SelectedElement;

                if (selectedElement != null)
                {
                    Entity parentDiagram = ModelSearchHelper.GetEntity(objContext.Subject);
                    String selectedElementUIN = ModelSearchHelper.GetEntity(selectedElement).getUniqueName().getUin();

                    try
                    {
                        // The property is written on the lifeline entity, even though the variable
                        // is named as a diagram.
                        parentDiagram.setPropertyValue("_represents", selectedElementUIN);
                    }
                    catch (VetoException ve)
                    {
                        // never mind
                        return false;
                    }

                    return true;
                }
            }

            // Reached when the dialog is cancelled or no element was selected.
            return false;
        }
    }
}
