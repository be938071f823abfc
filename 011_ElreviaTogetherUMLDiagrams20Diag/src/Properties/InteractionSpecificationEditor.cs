/*
 * Configures the chooser for an interaction's specification: only design operations can be
 * selected, and classes appear as parents so operations nested in them can be reached.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaassociation specification
    internal class InteractionSpecificationEditor : SDPropertyEditor
    {
        internal InteractionSpecificationEditor(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity) : base(entity, "$interaction20.editor.interaction.specification")
        {
            myTitle = "InteractionSpecificationChooser.Title";
            myHelpKeyword = 15038;
            // Unlike the context editor, classes are parents here, not selectable targets.
            myVisibleParents = new string[] { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20", "ComponentDiagram20", "CompositeStructureDiagram20", "rc:design:Class20"};
            myVisibleElements = new string[] { "rc:design:Operation20" };
        }
    }
}
