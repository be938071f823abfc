/*
 * Configures the chooser for a lifeline's decomposing interaction: only SD20_Interaction elements
 * under sequence or communication diagrams can be picked, the same filter the interaction
 * occurrence editor uses.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaassociation decomposingInteraction
    internal class LifelineDecompositionEditor : SDPropertyEditor
    {
        internal LifelineDecompositionEditor(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity) : base(entity, "$interaction20.editor.lifeline.decomposition")
        {
            myTitle = "LifelineDecompositionChooser.Title";
            myHelpKeyword = 15038;
            myVisibleParents = new string[] { "SequenceDiagram20", "CommunicationDiagram20" };
            myVisibleElements = new string[] { "SD20_Interaction" };
        }
    }
}
