/*
 * Registers the diagram metadata for the Component node. It declares which link kinds may leave it
 * and to which targets, allows a dependency from a node back to itself, and allows a Component to
 * nest inside another.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    public class ComponentData : NodeMetaData
    {
        public ComponentData() : base("Component", "Component")
        {
            addOutgoing("rc:design:DependencyLink", new string[] { "Subsystem", "Component" });
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] { "Image Point", "Image Node" });
            addSelfLink("rc:design:DependencyLink");
            addChild("Component");
        }
    }
}
