/*
 * Registers this module's diagram behaviour for its group. That covers a viewmap for each node and
 * link registration class, the satellite viewmaps shown on those links, a perimeter drag tool for
 * ports, and show/hide options for four link kinds. Each option key is tied to a setter, a filter
 * on one registration class and a visibility handler, and all three calls for an option use the
 * same key string.
 */
using System;

using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    class DiagramProvider : DiagramExtensionProvider
    {
        /// <summary>
        /// registerViewmaps runs after the base constructor, so the provider is already initialised
        /// when entries are added.
        /// </summary>
        public DiagramProvider(String group) : base(group)
        {
            registerViewmaps();
        }

        private void registerViewmaps()
        {
            addViewmap("InstanceSpecification20", new InstanceSpecificationViewmap());
            addViewmap("Port20", new PortViewmap());
            addViewmap("Slot20", new SlotViewmap());

            // Two separate AssociationLinkViewmap20 instances serve the two association classes,
            // but both receive the one satellite list from getSatelliteViewmaps.
            addViewmap("KernelAssociation20", new AssociationLinkViewmap20());
            // the UML 1.x association (026's model serves this viewmap's satellites, @link and @directed)
            addViewmap("rc:design:AssociationLink", new AssociationLinkViewmap20());
            addViewmap("Dependency20", new DependencyLinkViewmap());
            addViewmap("Implementation20", new ImplementationLinkViewmap());
            addViewmap("rc:connector20", new ConnectorLinkViewmap());
            addViewmap("Generalization20", new GeneralizationLinkViewmap());
            addViewmap("RequiredInterface20", new RequiredInterfaceLinkViewmap());
            addViewmap("ProvidedInterface20", new ProvidedInterfaceLinkViewmap());

            // Port20 gets a single satellite whose key and property name are the same string.
            addSatelliteViewmap("$inplace_string", "Port20", new Elrevia.Together.Diagram.Basics.Diagram.Shapes.PropertySatelliteViewmap("$inplace_string"));

            // Each call passes one viewmap class's static satellite list for one registration
            // class.
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "KernelAssociation20", AssociationLinkViewmap20.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:design:AssociationLink", AssociationLinkViewmap20.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Dependency20", DependencyLinkViewmap.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Implementation20", ImplementationLinkViewmap.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:connector20", ConnectorLinkViewmap.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "Generalization20", GeneralizationLinkViewmap.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "RequiredInterface20", RequiredInterfaceLinkViewmap.getSatelliteViewmaps());
            ViewmapRegistrationUtil.addSatelliteViewmaps(this, "ProvidedInterface20", ProvidedInterfaceLinkViewmap.getSatelliteViewmaps());

            // Port20 is the only class given this move-tool factory here.
            addToolFactory("Move_Node", "Port20", new PerimeterDragToolFactory());
            
            // Only these four link classes get visibility options. The UML 1.x association,
            // connector and interface links get none.
            addConfigOptionSetter("ViewManag.ShowDependencyLinks", ViewOptionSetter.Instance);
            addFilter("Dependency20", new TrueFilter("ViewManag.ShowDependencyLinks"));
            addConfigOptionHandler("ViewManag.ShowDependencyLinks", VisibilityHandler.Instance);

            addConfigOptionSetter("ViewManag.ShowAssociationLinks", ViewOptionSetter.Instance);
            addFilter("KernelAssociation20", new TrueFilter("ViewManag.ShowAssociationLinks"));
            addConfigOptionHandler("ViewManag.ShowAssociationLinks", VisibilityHandler.Instance);       

            // The option key spells Generalisation with an s, and the setter, filter and handler
            // all use that spelling.
            addConfigOptionSetter("ViewManag.ShowGeneralisationLinks", ViewOptionSetter.Instance);
            addFilter("Generalization20", new TrueFilter("ViewManag.ShowGeneralisationLinks"));
            addConfigOptionHandler("ViewManag.ShowGeneralisationLinks", VisibilityHandler.Instance);

            addConfigOptionSetter("ViewManag.ShowImplementationLinks", ViewOptionSetter.Instance);
            addFilter("Implementation20", new TrueFilter("ViewManag.ShowImplementationLinks"));
            addConfigOptionHandler("ViewManag.ShowImplementationLinks", VisibilityHandler.Instance);
        }
    }
}
