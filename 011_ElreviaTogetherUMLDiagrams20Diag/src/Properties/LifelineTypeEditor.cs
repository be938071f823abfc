/*
 * Configures the chooser for a lifeline's type: classes, association classes and interfaces can be
 * selected, reached through class, package, component and composite structure diagrams.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties
{
    //editor for the metaassociation type
    internal class LifelineTypeEditor : SDPropertyEditor
    {
        internal LifelineTypeEditor(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity) : base(entity, "$interaction20.editor.lifeline.type")
        {
            myTitle = "LifelineTypeChooser.Title";
            myHelpKeyword = 15038;
            myVisibleParents = new string[] { "rc:Design Class Diagram 20", "rc:Design Package Diagram 20", "ComponentDiagram20", "CompositeStructureDiagram20"};
            // Three selectable classes; an element of any of them passes CanSelectElement.
            myVisibleElements = new string[] { "rc:design:Class20", "rc:design:AssociationClass20", "rc:design:Interface20" };
        }
    }
}
