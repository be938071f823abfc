/*
 * Declares the Subsystem node's rules. It has the same outgoing dependency, note and image links
 * and self-dependency as Component, but it may contain Subsystems, Components and Notes, whereas
 * Component allows only nested Components.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Inspector;


namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{
    public class SubsystemData : NodeMetaData
    {
        public SubsystemData() : base("Subsystem", "Subsystem")
        {
            addOutgoing("rc:design:DependencyLink", new string[] { "Subsystem", "Component" });
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] { "Image Point", "Image Node" });
            addSelfLink("rc:design:DependencyLink");
            addChild("Subsystem");
            addChild("Component");
            addChild("Note");
        }
    }
}
