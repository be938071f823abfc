/*
 * Builds the node shape for a class on a design class diagram. constructShape sets up a separate
 * port container, the extends box, the stereotype and name labels, and four compartments:
 * attributes, operations, nested classifiers and nested interfaces. It then maps each child
 * metaclass to the compartment that lists it. Children with metaclass "Port20" skip the
 * compartments: addDiagramElement puts them in the port container, getChildOffset places them at
 * the shape's own location, and removeDiagramElement falls back to the base when the port
 * container does not remove them.
 */
using System;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class ClassShape20 : ClassShape
	{
		/// <summary>
		/// Holds only children whose metaclass is "Port20". It is assigned in constructShape, so
		/// the port branches of addDiagramElement and removeDiagramElement need that method to have
		/// run first.
		/// </summary>
		private LayoutableShapeContainer myPortContainer;

		public ClassShape20(Reference reference, IDiagramElement parent)
			: base(reference, parent)
		{
		}

		protected override void constructShape()
		{
			myPortContainer = new SimpleLayoutableShapeContainer(this, null, (LCFlags)31);
			// The container is added both as a shape container and as a diagram element container,
			// so ports are kept apart from the compartment children in DefaultContainer.
			addShapeContainer(myPortContainer);
			registerDiagramElementContainer(this, myPortContainer);
			// for extends box
			initExtendsBox();

			// DefaultContainer gets the stereotype and name labels first, then the four
			// compartments in the order they are added below.
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			// One resource provider is fetched and used for every compartment header text.
			IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();

			// attributes
			CompartmentShape attributesCompartment = new CompartmentShape(this, "Attribute");
			((TextShape)attributesCompartment.Header).Text = provider.GetString("ClassShape20.Attributes");
			// Each compartment's action handle pairs a creation command id with the shared
			// add-to-compartment image.
			attributesCompartment.setActionHandle("$create_attribute_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(attributesCompartment);

			// operations and constructors
			CompartmentShape operationsCompartment = new CompartmentShape(this, "Operation");
			((TextShape)operationsCompartment.Header).Text = provider.GetString("ClassShape20.Operations");
			operationsCompartment.setActionHandle("$create_operation_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(operationsCompartment);

			// inner classes, enumeration and data type
			CompartmentShape classifiersCompartment = new CompartmentShape(this, "Class");
			((TextShape)classifiersCompartment.Header).Text = provider.GetString("ClassShape20.Classifiers");
			classifiersCompartment.setActionHandle("$create_class_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(classifiersCompartment);

			// inner interfaces
			CompartmentShape interfacesCompartment = new CompartmentShape(this, "Interface");
			((TextShape)interfacesCompartment.Header).Text = provider.GetString("ClassShape20.Interfaces");
			interfacesCompartment.setActionHandle("$create_interface_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(interfacesCompartment);

			// Several metaclasses can share one compartment: operations and constructors share one
			// list, and the classifiers list also takes association classes, enumerations, data
			// types and SD20_Interaction elements.
			registerCompartment(attributesCompartment, "rc:design:Attribute20");
			registerCompartment(operationsCompartment, "rc:design:Operation20");
			registerCompartment(operationsCompartment, "rc:design:Constructor20");
			registerCompartment(classifiersCompartment, "rc:design:Class20");
			registerCompartment(classifiersCompartment, "rc:design:AssociationClass20");
			registerCompartment(classifiersCompartment, "Enumeration");
			registerCompartment(classifiersCompartment, "DataType");
			registerCompartment(classifiersCompartment, "SD20_Interaction");
			registerCompartment(interfacesCompartment, "rc:design:Interface20");
		}

		/// <summary>
		/// Ports are offset by this shape's Location. For example, if Location is (100, 40), a
		/// Port20 child gets (100, 40), and every other child gets the base offset.
		/// </summary>
		public override System.Drawing.Point getChildOffset(Reference child)
		{
			string type = child.getUniqueName().getMetaclass();
			if ("Port20".Equals(type))
			{
				return Location;
			}
			return base.getChildOffset(child);
		}

		/// <summary>
		/// A port goes only into the port container and reports true without calling the base, so
		/// it never appears in a compartment.
		/// </summary>
		public override bool addDiagramElement(IDiagramElement diagElem)
		{
			if ("Port20".Equals(diagElem.getMetaclass()))
			{
				myPortContainer.add(diagElem);
				return true;
			}
			return base.addDiagramElement(diagElem);
		}

		/// <summary>
		/// The port container is tried first for Port20 elements. If it returns false, or the
		/// element is not a port, the base removal runs, so a port held elsewhere can still be
		/// removed.
		/// </summary>
		public override bool removeDiagramElement(IDiagramElement diagElem)
		{
			bool result = false;
			if ("Port20".Equals(diagElem.getMetaclass()))
			{
				result = myPortContainer.remove(diagElem);
			}
			if (!result)
			{
				result = base.removeDiagramElement(diagElem);
			}
			return result;
		}
	}
}
