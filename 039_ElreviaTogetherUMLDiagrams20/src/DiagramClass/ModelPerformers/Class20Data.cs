/*
 * Declares the metadata of the 2.0 design class: its family, type, metaclass and registration
 * class. It also sets which child kinds the class may contain, which outgoing links it may start
 * and to which targets, and which links may loop back to the class itself. The public constructor
 * supplies the Class20 identifiers. The protected one lets a subclass reuse the same child and
 * link rules under other identifiers.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.ModelPerformers
{
    /// <summary>
    /// Provides metadata information for metaclass Class.
    /// Describes the design model framework, including element child structure 
    /// and hyperlink acceptance.
    /// </summary>
    internal class Class20Data : NodeMetaData
    {
        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        public Class20Data() : this(
            "mf:design:Classifier",
            "mt:design:Class",
            "Class20",
            "rc:design:Class20")
        {
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        protected Class20Data (string metaFamily, string metaType, string metaclass, string regClass) 
            : base(metaFamily, metaType, metaclass, regClass) 
        {
            // Allowed children are given by registration class or by name.
            addChild("rc:design:Attribute20");
            addChild("rc:design:Operation20");
            addChild("rc:design:Constructor20");
            addChild("rc:design:Class20");
            addChild("rc:design:AssociationClass20");
            addChild("rc:design:AssociationClassLinkAspect20");
            addChild("rc:design:Interface20");
            // "Enumeration" and "DataType" match the strings that the Enumeration and DataType
            // registration performers return, which carry no "rc:" prefix.
            addChild("Enumeration");
            addChild("DataType");
            addChild("Port20");
            addChild("Part20");
            addChild("CollaborationOccurrence20");            
            addChild("SD20_Interaction");
                                                   
            addOutgoing("Note Link", new string[] { "Note" });
            addOutgoing("Image Link", new string[] { "Image Point", "Image Node" });

            // Generalization and association targets come from shared Types20 lists, while the
            // other link kinds name their targets here.
            addOutgoing("Generalization20", Types20.CLASS_ANCESTORS);
            // Implementation may point only at an interface, which matches the helper's choice of
            // Implementation20 when a class links to an interface.
            addOutgoing("Implementation20", new string[] { "rc:design:Interface20" });
            addOutgoing("KernelAssociation20", Types20.ASSOCIATION_ENDS);
            addOutgoing("Dependency20", new string[] { "rc:design:Class20", "rc:design:Interface20", "rc:design:AssociationClass20" });
            // Connectors may reach ports, parts and components, as well as the class-like kinds.
            addOutgoing("rc:connector20", new string[] { "Port20", "Part20", "rc:design:Class20", "rc:design:Interface20", "Component20", "rc:design:AssociationClass20" });
            addOutgoing("ProvidedInterface20", new string[] { "rc:design:Interface20" });
            addOutgoing("RequiredInterface20", new string[] { "rc:design:Class20", "rc:design:Interface20", "rc:design:AssociationClass20" });

            // Only association and dependency may link a class to itself. Generalization and
            // implementation are not allowed as self links.
            addSelfLink("KernelAssociation20");
            addSelfLink("Dependency20");
        }
    }
}
