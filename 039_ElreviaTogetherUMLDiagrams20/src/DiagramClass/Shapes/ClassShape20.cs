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
	/// <summary>
	/// Class shape for UML 2.0 classes that also carries ports in a container of its own, kept
	/// apart from the compartments.
	/// </summary>
	public class ClassShape20 : ClassShape
	{
		private LayoutableShapeContainer myPortContainer;

		public ClassShape20(Reference reference, IDiagramElement parent)
			: base(reference, parent)
		{
		}

		protected override void constructShape()
		{
			// The port container is created and registered before anything else, so
			// addDiagramElement can route ports into it as soon as they are attached.
			myPortContainer = new SimpleLayoutableShapeContainer(this, null, (LCFlags)31);
			addShapeContainer(myPortContainer);
			registerDiagramElementContainer(this, myPortContainer);
			// for extends box
			initExtendsBox();

			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();

			// attributes
			CompartmentShape s1 = new CompartmentShape(this, "Attribute");
			((TextShape)s1.Header).Text = provider.GetString("ClassShape20.Attributes");
			s1.setActionHandle("$create_attribute_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(s1);

			// operations and constructors
			CompartmentShape s2 = new CompartmentShape(this, "Operation");
			((TextShape)s2.Header).Text = provider.GetString("ClassShape20.Operations");
			s2.setActionHandle("$create_operation_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(s2);

			// inner classes, enumeration and data type
			CompartmentShape s3 = new CompartmentShape(this, "Class");
			((TextShape)s3.Header).Text = provider.GetString("ClassShape20.Classifiers");
			s3.setActionHandle("$create_class_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(s3);

			// inner interfaces
			CompartmentShape s4 = new CompartmentShape(this, "Interface");
			((TextShape)s4.Header).Text = provider.GetString("ClassShape20.Interfaces");
			s4.setActionHandle("$create_interface_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(s4);

			// One compartment can hold several metaclasses: constructors share the operations
			// list, and association classes, enumerations, data types and interactions share the
			// classifiers list.
			registerCompartment(s1, "rc:design:Attribute20");
			registerCompartment(s2, "rc:design:Operation20");
			registerCompartment(s2, "rc:design:Constructor20");
			registerCompartment(s3, "rc:design:Class20");
			registerCompartment(s3, "rc:design:AssociationClass20");
			registerCompartment(s3, "Enumeration");
			registerCompartment(s3, "DataType");
			registerCompartment(s3, "SD20_Interaction");
			registerCompartment(s4, "rc:design:Interface20");
		}

		/// <summary>
		/// Ports are offset by the shape's own Location, not by the base class rule; every other
		/// child keeps the inherited offset.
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

		public override bool addDiagramElement(IDiagramElement diagElem)
		{
			// Ports go only to the port container and never reach the base class compartments.
			if ("Port20".Equals(diagElem.getMetaclass()))
			{
				myPortContainer.add(diagElem);
				return true;
			}
			return base.addDiagramElement(diagElem);
		}

		public override bool removeDiagramElement(IDiagramElement diagElem)
		{
			bool result = false;
			// If the port container does not hold the element, removal falls through to the base
			// class, so a port stored elsewhere can still be removed.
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
