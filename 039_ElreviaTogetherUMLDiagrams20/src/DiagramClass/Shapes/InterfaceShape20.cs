/*
 * Builds the interface node shape, which is drawn as a circle unless the element has the
 * "view_as_class" property. The rectangular form has a centred guillemet-wrapped interface mark,
 * the stereotype label, a name label styled for interfaces, and a CompartmentsShape. The
 * CompartmentsShape holds the attributes, operations and classifiers compartments, and each
 * element metaclass is then mapped to one of them. Unlike the class shape, the compartments sit
 * inside CompartmentsShape rather than directly in DefaultContainer.
 */
using System.Drawing;

using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class InterfaceShape20 : InterfaceShape
	{
		public InterfaceShape20(Reference reference, IDiagramElement parent) : base(reference, parent, false)
		{
		}

		protected override bool IsCircle
		{
			get
			{
				// Only the presence of the property counts, not its value. If "view_as_class"
				// exists, IsCircle is false and the rectangular form is used.
				return !ElementReference.hasProperty("view_as_class");
			}
		}

		protected override void createRectangularShape()
		{

			NameLabelShape.Style = new IfaceNameLabelStyle();
			IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();
			// interfaceMark is created again each time this method runs, so a rebuild replaces the
			// earlier mark.
			interfaceMark = new TextShape();
			interfaceMark.Alignment = StringAlignment.Center;
			interfaceMark.Style = new SpecificMarkStyle();

			interfaceMark.Text = "<<" + provider.GetString("ClassShape20.InterfaceMark") + ">>";
			// operations and constructors
			CompartmentShape operationsCompartment = new CompartmentShape(this, "Operation");
			((TextShape)operationsCompartment.Header).Text = provider.GetString("ClassShape20.Operations");
			operationsCompartment.setActionHandle("$create_operation_20", CompartmentContainerTopShape.GetAddToCompImage());
			// attributes
			CompartmentShape attributesCompartment = new CompartmentShape(this, "Attribute");
			((TextShape)attributesCompartment.Header).Text = provider.GetString("ClassShape20.Attributes");
			attributesCompartment.setActionHandle("$create_attribute_20", CompartmentContainerTopShape.GetAddToCompImage());
			// enumeration and data type
			CompartmentShape classifiersCompartment = new CompartmentShape(this, "Class");
			((TextShape)classifiersCompartment.Header).Text = provider.GetString("ClassShape20.Classifiers");

			// The compartments are added as attributes, operations, then classifiers. This order
			// differs from the order they were built in above.
			CompartmentsShape.DefaultContainer.add(attributesCompartment);
			CompartmentsShape.DefaultContainer.add(operationsCompartment);
			CompartmentsShape.DefaultContainer.add(classifiersCompartment);

			// The extends box is set up after the compartments are filled and before the header
			// parts go into DefaultContainer.
			initExtendsBox();

			// interface name
			DefaultContainer.add(interfaceMark);
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			DefaultContainer.add(CompartmentsShape);

			// Classifiers here take enumerations, data types and SD20_Interaction elements, but
			// not classes, association classes or interfaces, which the class shape's classifiers
			// compartment does accept.
			registerCompartment(operationsCompartment, "rc:design:Operation20");
			registerCompartment(operationsCompartment, "rc:design:Constructor20");
			registerCompartment(attributesCompartment, "rc:design:Attribute20");
			registerCompartment(classifiersCompartment, "Enumeration");
			registerCompartment(classifiersCompartment, "SD20_Interaction");
			registerCompartment(classifiersCompartment, "DataType");

		}
	}
}
