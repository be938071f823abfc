/*
 * Registers the viewmaps for the design class diagram, keyed by metaclass name, when the provider
 * is constructed. Node, member and link viewmaps are added first, then satellite viewmaps for
 * names and link ends. Some viewmap types serve more than one metaclass.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	internal class DiagramProvider : DiagramExtensionProvider
	{
		public DiagramProvider(String group)
			: base(group)
		{
			// Registration runs inside the constructor, so every viewmap is available as soon as
			// the provider exists.
			registerViewmaps();
		}

		private void registerViewmaps()
		{
			addViewmap("rc:Design Class Diagram 20", new DiagramViewmap());
			addViewmap("rc:design:Class20", new ClassViewmap20());
			addViewmap("rc:design:Interface20", new InterfaceViewmap20());
			addViewmap("rc:design:Attribute20", new DesignAttributeViewmap());
			addViewmap("rc:design:Operation20", new DesignOperationViewmap());
			// Constructors use the same viewmap type as operations, each through its own instance.
			addViewmap("rc:design:Constructor20", new DesignOperationViewmap());
			addViewmap("rc:design:Namespace20", new PackageViewmap20());
			addViewmap("Enumeration", new EnumerationViewmap());
			addViewmap("EnumerationLiteral", new EnumLiteralViewmap());
			addViewmap("DataType", new DataTypeViewmap20());
			// association class
			addViewmap("rc:design:AssociationClassLinkAspect20", new AssociationClassLinkAspectViewmap());
			// Association classes are drawn with the ordinary class viewmap. Their link and
			// connector parts get separate viewmaps.
			addViewmap("rc:design:AssociationClass20", new ClassViewmap20());
			addViewmap("rc:design:AssociationClassConnectorAspect20", new NoteLinkViewmap());
			addViewmap("rc:design:association_end_20", new AssociationEndLinkViewmap());
			addViewmap("InstantiatesLink20", new DependencyLinkViewmap());
			// The "$name" satellite is attached to the association class link aspect, so the name
			// label follows that link.
			addSatelliteViewmap("$name", "rc:design:AssociationClassLinkAspect20", new AssociationClassNameSatelliteViewmap("$name"));
			// The satellites for association ends and instantiation links come from the static
			// lists of their link viewmaps, so those lists decide which labels appear.
			ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:design:association_end_20", AssociationEndLinkViewmap.getSatelliteViewmaps());
			ViewmapRegistrationUtil.addSatelliteViewmaps(this, "InstantiatesLink20", DependencyLinkViewmap.getSatelliteViewmaps());
			addSatelliteViewmap("$name", "rc:design:Interface20", new InterfaceNameSatelliteViewmap("$name"));
		}
	}
}
