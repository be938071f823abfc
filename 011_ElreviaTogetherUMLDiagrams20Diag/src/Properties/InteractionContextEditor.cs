/*
 * Configures the chooser that picks an interaction's context: only class elements can be selected,
 * reached through class, package, component and composite structure diagrams.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaassociation context
    internal class InteractionContextEditor : SDPropertyEditor
    {
        internal InteractionContextEditor(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity) : base(entity, "$interaction20.editor.interaction.context")
        {
            myTitle = "InteractionContextChooser.Title";
            myHelpKeyword = 15038;
            // These parent classes are listed so the tree can be walked down to the classes.
            myVisibleParents = new string[] { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20", "ComponentDiagram20", "CompositeStructureDiagram20"};
            myVisibleElements = new string[] { "rc:design:Class20" };
        }
    }
}
