/*
 * Configures the chooser for what a lifeline represents: only Part20 elements are selectable,
 * reached through design, component and composite structure diagrams and through classes.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaassociation represents
    internal class LifelineRepresentsEditor : SDPropertyEditor
    {
        internal LifelineRepresentsEditor(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity) : base(entity, "$interaction20.editor.lifeline.represents")
        {
            myTitle = "LifelineRepresentsChooser.Title";
            myHelpKeyword = 15038;
            myVisibleParents = new string[] { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20", "ComponentDiagram20", "CompositeStructureDiagram20", "rc:design:Class20"};
            // This is the single selectable class; every other listed class serves only for
            // navigation.
            myVisibleElements = new string[] { "Part20"};
        }
    }
}
