/*
 * Describes which elements may nest inside components and ports, and which links may leave them.
 * Each addOutgoing call pairs a link type with its allowed targets, given either as a
 * comma-separated list of registration classes or as a Types20 list, so these tables define what a
 * component or port can be connected to.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramComponent.ModelPerformers
{
    using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
    using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;
    using Elrevia.Together.OpenAPI3.ModuleManager;

    /// <summary>This class provides the metadata for component.</summary>
    internal class Component20Data : NodeMetaData
    {
        public Component20Data() : base("Component20", "Component20")
        {
            // A component may contain further components, which allows nested component
            // hierarchies.
            this.addChild("Component20");
            this.addChild("Port20");
            this.addChild("rc:design:Interface20");
            this.addChild("rc:design:Class20");
            this.addChild("Part20");
            this.addChild("CollaborationOccurrence20");
            this.addChild("InstanceSpecification20");
            this.addChild("Note");

            this.addOutgoing("Note Link", "Note");
            this.addOutgoing("Image Link", "Image Point,Image Node");
            this.addOutgoing("Dependency20", "Component20,rc:design:Interface20");
            this.addOutgoing("KernelAssociation20", Types20.ASSOCIATION_ENDS);
            this.addOutgoing("classifierBehavior", Types20.BEHAVIOR_CLASSIFIERS);
            this.addOutgoing("ProvidedInterface20", "rc:design:Interface20");
            this.addOutgoing("RequiredInterface20", "rc:design:Interface20");
            // Delegation connectors leaving a component may end on ports as well as on components,
            // instances, interfaces and classes; Port20Data lists the same targets.
            this.addOutgoing("rc:delegationConnector20", "Component20,InstanceSpecification20,rc:design:Interface20,rc:design:Class20,Port20");
            this.addOutgoing("Implementation20", "rc:design:Interface20");
            this.addOutgoing("Generalization20", Types20.CLASSIFIERS);
            this.addOutgoing("Realization20", Types20.CLASSIFIERS);

            // Allows a KernelAssociation20 that runs from a component back to itself.
            this.addSelfLink("KernelAssociation20");
        }
    }

    /// <summary>This class provides the metadata for Port.</summary>
    internal class Port20Data : NodeMetaData
    {
        /// <summary>
        /// Ports add no children, so nothing nests inside them, and their only outgoing links are
        /// notes, images, provided and required interfaces and delegation connectors.
        /// </summary>
        public Port20Data()
            : base("Port20", "Port20")
        {
            this.addOutgoing("Note Link", "Note");
            this.addOutgoing("Image Link", "Image Point,Image Node");
            this.addOutgoing("ProvidedInterface20", "rc:design:Interface20");
            this.addOutgoing("RequiredInterface20", "rc:design:Interface20");
            this.addOutgoing("rc:delegationConnector20", "Component20,InstanceSpecification20,rc:design:Interface20,rc:design:Class20,Port20");
        }
    }
}
