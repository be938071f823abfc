/*
 * Configures the chooser that picks the interaction an interaction occurrence refers to: only
 * SD20_Interaction elements, found under sequence and communication diagrams, can be selected.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaassociation interactionName
    internal class InteractionOccurenceInteractionEditor : SDPropertyEditor
    {
        internal InteractionOccurenceInteractionEditor(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity) : base(entity, "$interaction20.editor.interactionOccurence.interaction")
        {
            myTitle = "InteractionOccurenceInteractionChooser.Title";
            myHelpKeyword = 15038;
            myVisibleParents = new string[] { "SequenceDiagram20", "CommunicationDiagram20" };
            // Only this class passes CanSelectElement; the diagrams serve only for navigation.
            myVisibleElements = new string[] { "SD20_Interaction" };
        }
    }
}
