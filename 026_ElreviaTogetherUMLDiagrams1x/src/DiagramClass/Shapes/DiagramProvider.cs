/*
 * Registers what the design class diagram needs with the diagram extension framework: the viewmap
 * that draws each model element type, satellite labels for names and association ends, route tools
 * for association class connectors, and view options that show or hide elements. Each view option
 * follows one pattern. A setter stores the option, filters keyed by an "mt:" metatype test
 * elements against it, and a handler reacts when it changes. Several options filter the same
 * metatype, so a class, for example, is tested by the filters of every option that names it.
 */
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Tool;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
  internal class DiagramProvider : DiagramExtensionProvider
   {
    public DiagramProvider(string group) : base(group)
    {
      // Runs during construction, after the base constructor has taken the group, so the provider
      // is fully registered once it exists.
      registerViewmaps();
    }


    private void registerViewmaps()
    {
      addViewmap(new object[] { "rc:Design Class Diagram", new DiagramViewmap() });

      addViewmap(new object[] { "rc:design:Attribute", new DesignAttributeViewmap() });
      addViewmap(new object[] { "rc:design:Class", new ClassViewmap() });
      addViewmap(new object[] { "rc:design:Interface", new InterfaceViewmap() });
      addViewmap(new object[] { "rc:design:Operation", new DesignOperationViewmap() });
      // Constructors reuse the operation viewmap and association classes reuse the class viewmap,
      // so each is drawn like its counterpart.
      addViewmap(new object[] { "rc:design:Constructor", new DesignOperationViewmap() });
      addViewmap(new object[] { "rc:design:Namespace", new PackageViewmap() });
      // An association class appears as a link aspect with a "$name" satellite, and its connector
      // aspect is drawn with the note link viewmap.
      addViewmap(new object[] { "rc:design:AssociationClassLinkAspect", new AssociationClassLinkAspectViewmap() });
      addViewmap(new object[] { "rc:design:AssociationClass", new ClassViewmap() });
      addViewmap(new object[] { "rc:design:association_end", new AssociationEndLinkViewmap() });
      addViewmap(new object[] { "rc:design:AssociationClassConnectorAspect", new NoteLinkViewmap() });
      addSatelliteViewmap(new object[] { "$name", "rc:design:AssociationClassLinkAspect", new AssociationClassNameSatelliteViewmap("$name") });

      // Association ends take their whole set of satellites from AssociationEndLinkViewmap instead
      // of listing them here.
      ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:design:association_end", AssociationEndLinkViewmap.getSatelliteViewmaps());

      addSatelliteViewmap(new object[] { "$name", "rc:design:Interface", new InterfaceNameSatelliteViewmap("$name") });
      // The same kind of factory is registered for both the "Route_Link_Source" and
      // "Route_Link_Dest" tools on the connector aspect.
      addToolFactory(new object[] { "Route_Link_Source", "mf:AssociationClassConnectorAspect", new AssociationClassConnectorLinkRouteToolFactory() });
      addToolFactory(new object[] { "Route_Link_Dest", "mf:AssociationClassConnectorAspect", new AssociationClassConnectorLinkRouteToolFactory() });

      addConfigOptionSetter(new object[] { "ViewManag.ShowClasses", ViewOptionSetter.Instance });
      // Top-level classes, association classes and association class link aspects are all tested
      // against ShowClasses.
      addFilter(new object[] { "mt:design:Class", new TopClassifierFilter("ViewManag.ShowClasses") });
      addFilter(new object[] { "mt:design:AssociationClass", new TopClassifierFilter("ViewManag.ShowClasses") });
      addFilter(new object[] { "mt:design:AssociationClassLinkAspect", new TopClassifierFilter("ViewManag.ShowClasses") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowClasses", VisibilityHandler.Instance });

      addConfigOptionSetter(new object[] { "ViewManag.ShowNonPublicClasses", ViewOptionSetter.Instance });
      addFilter(new object[] { "mt:design:Class", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses") });
      addFilter(new object[] { "mt:design:AssociationClass", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses") });
      addFilter(new object[] { "mt:design:AssociationClassLinkAspect", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowNonPublicClasses", VisibilityHandler.Instance });

      addConfigOptionSetter(new object[] { "ViewManag.ShowInterfaces", ViewOptionSetter.Instance });
      addFilter(new object[] { "mt:design:Interface", new TopClassifierFilter("ViewManag.ShowInterfaces") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowInterfaces", VisibilityHandler.Instance });

      addConfigOptionSetter(new object[] { "ViewManag.ShowAttributes", ViewOptionSetter.Instance });
      addFilter(new object[] { "mt:design:Attribute", new TrueFilter("ViewManag.ShowAttributes") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowAttributes", VisibilityHandler.Instance });

      addConfigOptionSetter(new object[] { "ViewManag.ShowOperations", ViewOptionSetter.Instance });
      addFilter(new object[] { "mt:design:Operation", new TrueFilter("ViewManag.ShowOperations") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowOperations", VisibilityHandler.Instance });

      addConfigOptionSetter(new object[] { "ViewManag.ShowPackages", ViewOptionSetter.Instance });
      addFilter(new object[] { "mt:design:Namespace", new TrueFilter("ViewManag.ShowPackages") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowPackages", VisibilityHandler.Instance });

      addConfigOptionSetter(new object[] { "ViewManag.ShowMembers", ViewOptionSetter.Instance });
      // ShowMembers applies TrueFilter to attributes and operations and InnerClassifierFilter to
      // nested classifiers. An attribute is therefore checked against both ShowAttributes and
      // ShowMembers.
      addFilter(new object[] { "mt:design:Attribute", new TrueFilter("ViewManag.ShowMembers") });
      addFilter(new object[] { "mt:design:Operation", new TrueFilter("ViewManag.ShowMembers") });
      addFilter(new object[] { "mt:design:Class", new InnerClassifierFilter("ViewManag.ShowMembers") });
      addFilter(new object[] { "mt:design:AssociationClass", new InnerClassifierFilter("ViewManag.ShowMembers") });
      addFilter(new object[] { "mt:design:Interface", new InnerClassifierFilter("ViewManag.ShowMembers") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowMembers", VisibilityHandler.Instance });

      addConfigOptionSetter(new object[] { "ViewManag.ShowNonPublicMembers", ViewOptionSetter.Instance });
      // These non-public filters do for members and nested classifiers what the
      // ShowNonPublicClasses filters do for top-level ones.
      addFilter(new object[] { "mt:design:Attribute", new NonPublicFilter("ViewManag.ShowNonPublicMembers") });
      addFilter(new object[] { "mt:design:Operation", new NonPublicFilter("ViewManag.ShowNonPublicMembers") });
      addFilter(new object[] { "mt:design:Class", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers") });
      addFilter(new object[] { "mt:design:AssociationClass", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers") });
      addFilter(new object[] { "mt:design:Interface", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers") });
      addConfigOptionHandler(new object[] { "ViewManag.ShowNonPublicMembers", VisibilityHandler.Instance });

      // This option has no filter and uses OptionSetter with a diagram refresh handler. ClassShape
      // reads it on each update to show or hide its inheritance box.
      addConfigOptionSetter(new object[] { "UML.ShowReferencedClassNames", OptionSetter.Instance });
      addConfigOptionHandler(new object[] { "UML.ShowReferencedClassNames", RefreshDiagramHandler.Instance });
    }
  }
}
