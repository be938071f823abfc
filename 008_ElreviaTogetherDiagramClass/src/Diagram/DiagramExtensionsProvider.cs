/*
 * Registers, in one constructor, what the class-diagram group needs: viewmaps that draw each
 * element type, satellite viewmaps for names and link labels, double-click tool factories, and
 * visibility filters tied to named view options. Every registration is keyed by a string, so an
 * element type such as "rc:Attribute" must be spelled identically in its viewmap, satellite and
 * filter calls for them to refer to the same type. View options follow a fixed triple: a setter
 * for the option key, one or more filters that read that key, and a handler for it. The class
 * keeps no state of its own; it hands each registration to base-class methods, and one call
 * changes a static setting reached through ICommonDiagram.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Tool;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramClass.Diagram.Shapes;
using Elrevia.Together.DiagramClass.Diagram.Tool;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DiagramClass.Diagram
{
	/// <summary>
	/// Has no members besides the constructor, so everything it contributes comes from the
	/// registrations below and from the base DiagramExtensionProvider.
	/// </summary>
	class DiagramExtensionsProvider : DiagramExtensionProvider
	{
		/// <summary>
		/// The group string goes to the base constructor, which C# runs before this body, so the
		/// base is already set up for that group when the add calls execute.
		/// </summary>
		public DiagramExtensionsProvider(string group) : base(group)
		{
			// The diagram type is registered under its display name, while the element types below
			// use "rc:"-prefixed keys.
			addViewmap("Class Diagram", new DiagramViewmap());
			
			addViewmap("rc:Attribute", new AttributeViewmap());
			addViewmap("rc:Class", new SCClassViewmap());
			// Association classes share SCClassViewmap with ordinary classes. Their link part has
			// its own key, rc:AssociationClassLinkAspect, and its own viewmap.
			addViewmap("rc:AssociationClass", new SCClassViewmap());
			addViewmap("rc:AssociationClassLinkAspect", new AssociationClassLinkAspectViewmap());
			addViewmap("rc:association_end", new AssociationEndLinkViewmap());
			addViewmap("rc:sc:DependencyLink", new DependencyLinkViewmap());
			addViewmap("rc:sc:ImplementationLink", new ImplementationLinkViewmap());
			addViewmap("rc:sc:GeneralizationLink", new GeneralizationLinkViewmap());
			addViewmap("rc:sc:AssociationLink", new AssociationLinkViewmap());
			// A UML 1.5 design project's links (the registration performers give them their rc:design: classes)
			// are drawn alike on its class diagrams: a package's default one and one made with New.
			addViewmap("rc:design:DependencyLink", "rc:Design Class Diagram", new DependencyLinkViewmap());
			// Each design link type is registered twice, with a diagram type as the second
			// argument and a fresh viewmap instance per diagram type. The "rc:sc:" links above
			// take no diagram type, so adding another design diagram type needs one more call per
			// design link.
			addViewmap("rc:design:DependencyLink", "rc:Design Package Diagram", new DependencyLinkViewmap());
			addViewmap("rc:design:ImplementationLink", "rc:Design Class Diagram", new ImplementationLinkViewmap());
			addViewmap("rc:design:ImplementationLink", "rc:Design Package Diagram", new ImplementationLinkViewmap());
			addViewmap("rc:design:GeneralizationLink", "rc:Design Class Diagram", new GeneralizationLinkViewmap());
			addViewmap("rc:design:GeneralizationLink", "rc:Design Package Diagram", new GeneralizationLinkViewmap());
			// The association-class connector is drawn with the note-link viewmap rather than a
			// dedicated one.
			addViewmap("rc:sc:AssociationClassConnectorAspect", new NoteLinkViewmap());
			addViewmap("rc:Interface", new SCInterfaceViewmap());
			addViewmap("rc:Struct", new StructViewmap());
			addViewmap("rc:Enum", new EnumerationViewmap());
			addViewmap("rc:EnumValue", new EnumValueViewmap());
			addViewmap("rc:Delegate", new DelegateViewmap());
			addViewmap("rc:Operation", new OperationViewmap());
			addViewmap("rc:Operator", new OperatorViewmap());
			addViewmap("rc:Constructor", new ConstructorViewmap());
			addViewmap("rc:Destructor", new DestructorViewmap());
			addViewmap("rc:Namespace", new PackageViewmap());
			addViewmap("rc:Property", new PropertyViewmap());
			addViewmap("rc:Indexer", new IndexerViewmap());
			addViewmap("rc:Event", new EventViewmap());

			// Satellite viewmaps are keyed by a role string first and the owning element type
			// second; "$name" is passed both as that key and into the satellite's constructor.
			addSatelliteViewmap("$name", "rc:AssociationClassLinkAspect", new AssociationClassNameSatelliteViewmap("$name"));
			addSatelliteViewmap("$name", "rc:Interface", new InterfaceNameSatelliteViewmap("$name"));
			// Plain and dispatch interfaces use the same name satellite class, each through its
			// own instance.
			addSatelliteViewmap("$name", "rc:DispInterface", new InterfaceNameSatelliteViewmap("$name"));
			// For these links, each viewmap class supplies its own satellite set through a static
			// getSatelliteViewmaps, and the helper registers that set on this provider under the
			// link's type key.
			ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:association_end", AssociationEndLinkViewmap.getSatelliteViewmaps()); 
			ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:sc:DependencyLink", DependencyLinkViewmap.getSatelliteViewmaps());
			ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:sc:ImplementationLink", ImplementationLinkViewmap.getSatelliteViewmaps());
			ViewmapRegistrationUtil.addSatelliteViewmaps(this, "rc:sc:AssociationLink", AssociationLinkViewmap.getSatelliteViewmaps());

			// This writes through a static member of ICommonDiagram rather than to this provider,
			// so the setting is shared beyond this group and is applied again each time a provider
			// is constructed.
			ICommonDiagram.elementAcceptanceStatus.setSimpleAllowed("mt:Namespace");

			// One factory instance serves classifiers, attributes and source-code operations,
			// while namespaces get their own package factory. These keys use "mt:" and "mf:"
			// prefixes, not the "rc:" keys of the viewmaps.
			IToolFactory gotoWorkspaceToolFactory = new SCShapeDoubleClickToolFactory();			
			addToolFactory("Double_Click", "mt:Namespace", new PackageShapeDoubleClickToolFactory());
			addToolFactory("Double_Click", "mf:Classifier", gotoWorkspaceToolFactory);
			addToolFactory("Double_Click", "mf:Attribute", gotoWorkspaceToolFactory);
			addToolFactory("Double_Click", "mf:SourceCodeOperation", gotoWorkspaceToolFactory);


			// The ShowAttributes key reaches both attributes and enum values, since both filters
			// read it.
			addConfigOptionSetter("ViewManag.ShowAttributes", ViewOptionSetter.Instance);
			addFilter("rc:Attribute", new TrueFilter("ViewManag.ShowAttributes"));
			addFilter("rc:EnumValue", new TrueFilter("ViewManag.ShowAttributes"));
			addConfigOptionHandler("ViewManag.ShowAttributes", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowClasses", ViewOptionSetter.Instance);
			// Classes and their related types get TopClassifierFilter here and
			// NonPublicTopClassifierFilter under ShowNonPublicClasses. They also get
			// InnerClassifierFilter and NonPublicInnerClassifierFilter under the member keys
			// below, so rc:Class carries four filters: ShowClasses, ShowNonPublicClasses,
			// ShowMembers and ShowNonPublicMembers.
			addFilter("rc:Class", new TopClassifierFilter("ViewManag.ShowClasses"));
			addFilter("rc:ClassHelper", new TopClassifierFilter("ViewManag.ShowClasses"));
			addFilter("rc:ClassOf", new TopClassifierFilter("ViewManag.ShowClasses"));
			addFilter("rc:AssociationClass", new TopClassifierFilter("ViewManag.ShowClasses"));
			addFilter("rc:AssociationClassLinkAspect", new TopClassifierFilter("ViewManag.ShowClasses"));
			addConfigOptionHandler("ViewManag.ShowClasses", VisibilityHandler.Instance);
			addConfigOptionSetter("ViewManag.ShowNonPublicClasses", ViewOptionSetter.Instance);
			addFilter("rc:Class", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses"));
			addFilter("rc:ClassHelper", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses"));
			addFilter("rc:ClassOf", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses"));
			addFilter("rc:AssociationClass", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses"));
			addFilter("rc:AssociationClassLinkAspect", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses"));
			addConfigOptionHandler("ViewManag.ShowNonPublicClasses", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowInterfaces", ViewOptionSetter.Instance);
			addFilter("rc:Interface", new TopClassifierFilter("ViewManag.ShowInterfaces"));
			addFilter("rc:DispInterface", new TopClassifierFilter("ViewManag.ShowInterfaces"));
			addConfigOptionHandler("ViewManag.ShowInterfaces", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowModules", ViewOptionSetter.Instance);
			addFilter("rc:Module", new TopClassifierFilter("ViewManag.ShowModules"));
			addConfigOptionHandler("ViewManag.ShowModules", VisibilityHandler.Instance);

			// operation types, which are member types
			addConfigOptionSetter("ViewManag.ShowOperations", ViewOptionSetter.Instance);
			// Operators, constructors and destructors share the ShowOperations key with plain
			// operations.
			addFilter("rc:Operation", new TrueFilter("ViewManag.ShowOperations"));
			addFilter("rc:Operator", new TrueFilter("ViewManag.ShowOperations"));
			addFilter("rc:Constructor", new TrueFilter("ViewManag.ShowOperations"));
			addFilter("rc:Destructor", new TrueFilter("ViewManag.ShowOperations"));
			addConfigOptionHandler("ViewManag.ShowOperations", VisibilityHandler.Instance);
			
			// pseudo-attributes
			addConfigOptionSetter("ViewManag.ShowProperties", ViewOptionSetter.Instance);
			addFilter("rc:Property", new TrueFilter("ViewManag.ShowProperties"));
			addConfigOptionHandler("ViewManag.ShowProperties", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowPropertyAccessors", ViewOptionSetter.Instance);
			// Attributes and operations get another filter type here under its own key. An
			// rc:Attribute thus carries four filters: TrueFilter on ShowAttributes,
			// PropertyAccessorFilter on ShowPropertyAccessors, TrueFilter on ShowMembers and
			// NonPublicFilter on ShowNonPublicMembers.
			addFilter("rc:Attribute", new PropertyAccessorFilter("ViewManag.ShowPropertyAccessors"));
			addFilter("rc:Operation", new PropertyAccessorFilter("ViewManag.ShowPropertyAccessors"));
			addConfigOptionHandler("ViewManag.ShowPropertyAccessors", VisibilityHandler.Instance);
			
			addConfigOptionSetter("ViewManag.ShowPackages", ViewOptionSetter.Instance);
			addFilter("rc:Namespace", new TrueFilter("ViewManag.ShowPackages"));
			addConfigOptionHandler("ViewManag.ShowPackages", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowStructs", ViewOptionSetter.Instance);
			addFilter("rc:Struct", new TopClassifierFilter("ViewManag.ShowStructs"));
			addConfigOptionHandler("ViewManag.ShowStructs", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowEnums", ViewOptionSetter.Instance);
			addFilter("rc:Enum", new TopClassifierFilter("ViewManag.ShowEnums"));
			addConfigOptionHandler("ViewManag.ShowEnums", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowDelegates", ViewOptionSetter.Instance);
			addFilter("rc:Delegate", new TopClassifierFilter("ViewManag.ShowDelegates"));
			addConfigOptionHandler("ViewManag.ShowDelegates", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowEvents", ViewOptionSetter.Instance);
			addFilter("rc:Event", new TrueFilter("ViewManag.ShowEvents"));
			addConfigOptionHandler("ViewManag.ShowEvents", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowIndexers", ViewOptionSetter.Instance);
			addFilter("rc:Indexer", new TrueFilter("ViewManag.ShowIndexers"));
			addConfigOptionHandler("ViewManag.ShowIndexers", VisibilityHandler.Instance);

			// Typedefs reuse the class option keys. Their setter and handler were already
			// registered in the ShowClasses and ShowNonPublicClasses blocks, so no new ones are
			// added here.
			addFilter("rc:Typedef", new TopClassifierFilter("ViewManag.ShowClasses"));
			addFilter("rc:Typedef", new NonPublicTopClassifierFilter("ViewManag.ShowNonPublicClasses"));

			// top member filters
			addConfigOptionSetter("ViewManag.ShowMembers", ViewOptionSetter.Instance);
			// Member types get plain TrueFilters on ShowMembers, while the classifier types get
			// InnerClassifierFilter under the same key.
			addFilter("rc:Attribute", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:Operation", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:Constructor", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:Destructor", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:Operator", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:Property", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:Indexer", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:EnumValue", new TrueFilter("ViewManag.ShowMembers"));
			addFilter("rc:AssociationClass", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:Class", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:ClassHelper", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:ClassOf", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:Module", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:Interface", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:Struct", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:Enum", new InnerClassifierFilter("ViewManag.ShowMembers"));			
			addFilter("rc:Delegate", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addFilter("rc:Event", new InnerClassifierFilter("ViewManag.ShowMembers"));
			addConfigOptionHandler("ViewManag.ShowMembers", VisibilityHandler.Instance);

			addConfigOptionSetter("ViewManag.ShowNonPublicMembers", ViewOptionSetter.Instance);
			// Attributes, operations, constructors, destructors, operators and properties take
			// NonPublicFilter. From rc:Indexer on, NonPublicInnerClassifierFilter is used instead,
			// and rc:EnumValue gets no non-public filter in this block.
			addFilter("rc:Attribute", new NonPublicFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Operation", new NonPublicFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Constructor", new NonPublicFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Destructor", new NonPublicFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Operator", new NonPublicFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Property", new NonPublicFilter("ViewManag.ShowNonPublicMembers"));
			
			addFilter("rc:Indexer", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Class", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:ClassHelper", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:ClassOf", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:AssociationClass", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Module", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Interface", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Struct", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Enum", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Delegate", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addFilter("rc:Event", new NonPublicInnerClassifierFilter("ViewManag.ShowNonPublicMembers"));
			addConfigOptionHandler("ViewManag.ShowNonPublicMembers", VisibilityHandler.Instance);

			// These options pair OptionSetter with RefreshDiagramHandler and add no filters,
			// unlike the ViewManag options, which pair ViewOptionSetter with VisibilityHandler.
			addConfigOptionSetter("UML.ShowReferencedClassNames", OptionSetter.Instance);
			addConfigOptionHandler("UML.ShowReferencedClassNames", RefreshDiagramHandler.Instance);

			addConfigOptionSetter("UML.ShowMetaAttributes", OptionSetter.Instance);
			addConfigOptionHandler("UML.ShowMetaAttributes", RefreshDiagramHandler.Instance);
			
			// These four link keys get filters only; this constructor registers no setter or
			// handler for them. The key "ShowGeneralisationLinks" is spelled differently from the
			// type key "GeneralizationLink", so copy each string exactly.
			addFilter("rc:sc:GeneralizationLink", new TrueFilter("ViewManag.ShowGeneralisationLinks"));
			addFilter("rc:sc:ImplementationLink", new TrueFilter("ViewManag.ShowImplementationLinks"));
			addFilter("rc:sc:AssociationLink", new TrueFilter("ViewManag.ShowAssociationLinks"));
			addFilter("rc:sc:DependencyLink", new TrueFilter("ViewManag.ShowDependencyLinks"));

			addConfigOptionSetter("ViewManag.ShowPropAssociationLinks", ViewOptionSetter.Instance);
			// Association links thus carry two filters: the TrueFilter on ShowAssociationLinks
			// above and this PropertyAssociationFilter on its own key.
			addFilter("rc:sc:AssociationLink", new PropertyAssociationFilter("ViewManag.ShowPropAssociationLinks"));
			addConfigOptionHandler("ViewManag.ShowPropAssociationLinks", VisibilityHandler.Instance);

			// Position sorting is wired like the UML display options, with a refresh handler and
			// no filter.
			addConfigOptionSetter("Diagram.PositionSort", OptionSetter.Instance);
			addConfigOptionHandler("Diagram.PositionSort", RefreshDiagramHandler.Instance);
		}
	}
}
