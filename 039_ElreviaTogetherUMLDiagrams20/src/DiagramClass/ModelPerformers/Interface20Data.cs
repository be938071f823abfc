using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Provides metadata information for metaclasses Interface.
    /// Describes the design model framework, including element child structure 
    /// and hyperlink acceptance.
    /// </summary>
    internal class Interface20Data : NodeMetaData
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public Interface20Data () : 
            base ("mf:design:Classifier",
            "mt:design:Interface",
            "Interface20",
            "rc:design:Interface20") 
        {
            // An interface holds no nested classes, interfaces, ports or parts, unlike
            // Class20Data.
            addChild("rc:design:Attribute20");
            addChild("rc:design:Operation20");
            addChild("rc:design:Constructor20");
            addChild("Enumeration");
            addChild("DataType");
            addChild("SD20_Interaction");

            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] { "Image Point", "Image Node" });

            // Interfaces generalize only to interfaces and have no Implementation20 outgoing link.
            addOutgoing("Generalization20", new string[] { "rc:design:Interface20" }); 
            addOutgoing("KernelAssociation20", Types20.ASSOCIATION_ENDS);
            addOutgoing("Dependency20", new string[] { "rc:design:Class20", "rc:design:Interface20", "rc:design:AssociationClass20" });
            // On component diagrams an interface also starts delegation connectors.
            addOutgoing("rc:delegationConnector20", new string[] { "Component20", "InstanceSpecification20", "rc:design:Interface20", "rc:design:Class20", "Port20" });

            // As with classes, only associations and dependencies may link an interface to itself.
            addSelfLink("KernelAssociation20");
            addSelfLink("Dependency20");
        }
    }
}
