/*
 * Builds a package node. Stereotype and name come first, then compartments for diagrams,
 * namespaces, classes, interfaces, enums, delegates and modules, each with a localized header.
 * Most compartments get a create action handle. The registerCompartment calls then map "rc:"
 * element kinds to those compartments, so several kinds can share one compartment.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	public class PackageShape : Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes.PackageShape
	{
		public PackageShape(Reference reference, IDiagramElement parent)
			: base(reference, parent)
		{
		}

		protected override void constructShape()
		{
			this.DefaultContainer.add(this.StereotypeShape);
			this.DefaultContainer.add(this.NameLabelShape);
			IResProvider ress = ResourcesAccess.ResManager.CallerResourceProvider();

			// myDiagramBox is an inherited field. This diagrams compartment gets no create action
			// handle.
			myDiagramBox = new CompartmentShape(this, "diagram_id");
			(myDiagramBox.Header as ExpandableHeader).Text = ress.GetString("PackageShape.Diagrams");
			this.DefaultContainer.add(myDiagramBox);

			CompartmentShape namespaceCompartment = new CompartmentShape(this, "Package");
			(namespaceCompartment.Header as ExpandableHeader).Text = ress.GetString("PackageShape.Namespaces");
			namespaceCompartment.setActionHandle("$create_package", CompartmentContainerTopShape.GetAddToCompImage());
			this.DefaultContainer.add(namespaceCompartment);

			CompartmentShape classCompartment = new CompartmentShape(this, "Class");
			(classCompartment.Header as ExpandableHeader).Text = ress.GetString("PackageShape.Classes");
			classCompartment.setActionHandle("$create_class", CompartmentContainerTopShape.GetAddToCompImage());
			this.DefaultContainer.add(classCompartment);

			CompartmentShape ifaceCompartment = new CompartmentShape(this, "Interface");
			(ifaceCompartment.Header as ExpandableHeader).Text = ress.GetString("PackageShape.Interfaces");
			ifaceCompartment.setActionHandle("$create_interface", CompartmentContainerTopShape.GetAddToCompImage());
			// For a package whose $language is "cpp", the interfaces compartment is left out of
			// the container. It is still registered below. The string != compares values, so a
			// null language still adds it.
			if (ElementEntity.getPropertyValue("$language") != "cpp")
			{
				this.DefaultContainer.add(ifaceCompartment);
			}

			CompartmentShape enumCompartment = new CompartmentShape(this, "Enum");
			(enumCompartment.Header as ExpandableHeader).Text = ress.GetString("PackageShape.Enums");
			// Enums, delegates and modules start hidden with AutoVisible set, unlike the diagrams,
			// namespaces, classes and interfaces compartments.
			enumCompartment.Visible = false;
			enumCompartment.AutoVisible = true;
			enumCompartment.setActionHandle("$create_enum", CompartmentContainerTopShape.GetAddToCompImage());
			this.DefaultContainer.add(enumCompartment);

			CompartmentShape delegateCompartment = new CompartmentShape(this, "Delagate");
			(delegateCompartment.Header as ExpandableHeader).Text = ress.GetString("PackageShape.Delegates");
			delegateCompartment.Visible = false;
			delegateCompartment.AutoVisible = true;
			delegateCompartment.setActionHandle("$create_delegate", CompartmentContainerTopShape.GetAddToCompImage());
			this.DefaultContainer.add(delegateCompartment);

			// The modules compartment has no create action handle.
			CompartmentShape moduleCompartment = new CompartmentShape(this, "Module");
			(moduleCompartment.Header as ExpandableHeader).Text = ress.GetString("PackageShape.Modules");
			moduleCompartment.Visible = false;
			moduleCompartment.AutoVisible = true;
			this.DefaultContainer.add(moduleCompartment);

			registerCompartment(myDiagramBox, "diagram_id");
			// Classes, association classes, class helpers, class-of elements, structs and unions
			// all go to the one classes compartment.
			registerCompartment(classCompartment, "rc:Class");
			registerCompartment(classCompartment, "rc:AssociationClass");
			registerCompartment(classCompartment, "rc:ClassHelper");
			registerCompartment(classCompartment, "rc:ClassOf");
			registerCompartment(classCompartment, "rc:Struct");
			registerCompartment(classCompartment, "rc:Union");
			registerCompartment(ifaceCompartment, "rc:Interface");
			registerCompartment(ifaceCompartment, "rc:DispInterface");
			// Namespace elements go to the compartment built with the "Package" key.
			registerCompartment(namespaceCompartment, "rc:Namespace");
			registerCompartment(enumCompartment, "rc:Enum");
			registerCompartment(delegateCompartment, "rc:Delegate");
			registerCompartment(moduleCompartment, "rc:Module");
		}
	}
}
