using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.Registry;

namespace Elrevia.Together.XMIExchange.Extension {
    /// @cond doc_ignore_cond
    /// <summary>Class providing the XMI elements of a given XMI group to the exchange mechanizm.
    ///
    /// <p>&nbsp;</p><b>Important Note for Tool Programmers:</b> This class has been introduced to extend <i>Together</i> functionality. From the backward
    ///    compatibility point of view such an extension requires modifications in the used OpenAPI. However, such an extension is possible only
    ///    for the <i>Together</i> version 2006.01. Thus in the current version 2006.01 the OpenAPI is not so clean as usual but it should
    ///    not harm any <i>Together</i> customization made with version 2006.01.
    /// </summary>
    /// @endcond doc_ignore_cond
    public class XMIExportElementsProvider : XMIExtensionProviderBase {
        /// <summary>The list of supported elements of concrete XMI group. The group is given as parameter in constructor.
        /// For each element only basic information are added that anyway assure the successful export.
        /// @param group The name of the XMI group
        /// </summary>
        public XMIExportElementsProvider( string group ) : base( XMIExtensionProviderType.EXCH_EXPORT_ELEMENTS, group ) {
            // Each call registers one exportable element under this provider's group; a null
            // parent and null version or language leave that field unset, so the entry is not tied
            // to any diagram, XMI version or language.
            addxmielement( "Package", null, new XMIPackage() );
            addxmielement( "Class", null, new XMIClass() );
            // Several element kinds share one XMI representation: actors, use cases and interfaces
            // are exported through the same class element type as plain classes.
            addxmielement( "Actor", null, new XMIClass() );
            addxmielement( "Use Case", null, new XMIClass() );
            addxmielement( "Interface", null, new XMIClass() );
            addxmielement( "Object", null, new XMIClassifierRole() );
            addxmielement( "Component", null, new XMIComponent() );
            addxmielement( "Subsystem", null, new XMISubsystem() );
            addxmielement( "Node", null, new XMINode() );
            addxmielement( "Swimlane", null, new XMIPartition() );
            addxmielement( "Note", null, new XMIComment() );
            addxmielement( "Constraint", null, new XMIConstraint() );
            addxmielement( "Activity", null, new XMIActionState() );
            // Signal receipt and sending are registered only with XMI version "1", unlike the
            // plain activity entry above, which carries no version.
            addxmielement( "Signal Receipt", null, "1", null, new XMIActionState() );
            addxmielement( "Signal Sending", null, "1", null, new XMIActionState() );
            addxmielement( "State", null, new XMIState() );
            addxmielement( "Start State", null, new XMIState() );
            addxmielement( "End State", null, new XMIState() );
            addxmielement( "Decision", null, new XMIState() );
            addxmielement( "Synchronization Bar", null, new XMIState() );
            addxmielement( "Operation", null, new XMIOperation() );
            addxmielement( "Attribute", null, new XMIAttribute() );
            addxmielement( "rc:EnumValue", null, new XMIAttribute() );
            addxmielement( "Generalization Link", null, new XMIGeneralization() );
            addxmielement( "Implementation Link", null, new XMIGeneralization() );
            addxmielement( "Transition", null, new XMITransition() );
            // Dependency links get one entry for version "1" with no parent and one version "2"
            // entry per listed diagram; in version "2" only these seven parent diagrams are
            // registered, so a dependency link inside any other diagram gets no version "2" entry
            // here.
            addxmielement( "Dependency Link", null, "1", null, new XMIDependency() );
            addxmielement( "Dependency Link", "Interaction Diagram", "2", null, new XMIDependency() );
            addxmielement( "Dependency Link", "Activity Diagram", "2", null, new XMIDependency() );
            addxmielement( "Dependency Link", "Class Diagram", "2", null, new XMIDependency() );
            addxmielement( "Dependency Link", "Package Diagram", "2", null, new XMIDependency() );
            addxmielement( "Dependency Link", "Use Case Diagram", "2", null, new XMIDependency() );
            addxmielement( "Dependency Link", "Component Diagram", "2", null, new XMIDependency() );
            addxmielement( "Dependency Link", "State Diagram", "2", null, new XMIDependency() );
            addxmielement( "Association Link", null, new XMIAssociation() );
            addxmielement( "Includes Link", null, new XMIAssociation() );
            addxmielement( "Extends Link", null, new XMIAssociation() );
            addxmielement( "AssociationClass", null, new XMIAssociationClass() );
            addxmielement( "Object Flow", null, new XMIFlow() );
            addxmielement( "Extension Point", null, new XMIExtensionPoint() );
            addxmielement( "System Boundary", null, new XMISystemBoundary() );

            // A single diagram provider instance is shared by all diagram registrations below
            // rather than created per diagram kind.
            TmpDiagramProvider diagprov = new TmpDiagramProvider();
            addxmielement( "Activity Diagram", diagprov );
            addxmielement( "Class Diagram", diagprov );
            addxmielement( "Package Diagram", diagprov );
            addxmielement( "Component Diagram", diagprov );
            addxmielement( "Deployment Diagram", diagprov );
            addxmielement( "Interaction Diagram", diagprov );
            addxmielement( "State Diagram", diagprov );
            addxmielement( "Use Case Diagram", diagprov );
        }

        /// <summary>Adds given XMI element information into the provider list.
        /// @param element The Together element
        /// @param parent The parent of the Together element
        /// @param xmi The xmi element for the given element
        /// </summary>
        public virtual void addxmielement( string element, string parent, XMIElement xmi ) {
            // Version and language are passed as null, so elements registered this way carry no
            // version or language in their entry.
            addxmielement( element, parent, null, null, xmi );
        }

        /// <summary>Adds given XMI element information into the provider list.
        /// @param element The Together element
        /// @param prov The diagram export provider
        /// </summary>
        public virtual void addxmielement( string element, TmpDiagramProvider prov ) {
            // Diagrams register with no parent, version or language; the cast picks the overload
            // that takes a provider so the diagram provider is stored as it is.
            addxmielement( element, null, null, null, prov );
        }

        /// <summary>Adds given XMI element information into the provider list.
        /// @param element The Together element
        /// @param parent The parent of the Together element
        /// @param xmiversion The xmi version for which the given xmi element should be used
        /// @param lang The language for which the given xmi element should be used
        /// @param xmi The xmi element
        /// </summary>
        public virtual void addxmielement( string element, string parent, string xmiversion, string lang, XMIElement xmi ) {
            // Only the runtime type of the given element is kept, wrapped in a new provider; the
            // instance itself is not stored, and a null element throws here.
            addxmielement( element, parent, xmiversion, lang, new TmpXMIElementProvider( xmi.GetType() ) );
        }

        /// <summary>Adds given XMI element information into the provider list.
        /// @param element The Together element
        /// @param parent The parent of the Together element
        /// @param xmiversion The xmi version for which the given xmi element should be used
        /// @param lang The language for which the given xmi element should be used
        /// @param prov The export provider
        /// </summary>
        public virtual void addxmielement( string element, string parent, string xmiversion, string lang, TmpXMIElementProvider prov ) {
            // The field order element, parent, version, language, provider forms the registry
            // entry, so readers of the registry depend on this position order.
            addItem( new RegistryItemDescriptor( new object[] { element, parent, xmiversion, lang, prov } ) );
        }
    }
}
