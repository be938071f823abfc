/*
 * Builds the node shape for a data type. It is laid out like a class shape but has a centred
 * guillemet-wrapped mark above the stereotype and name labels, and only two compartments:
 * attributes, and operations that also list constructors. There is no port container and there are
 * no nested-classifier or interface compartments. The constructor sets the mark text after base
 * construction. This assumes constructShape has already created datatypeMark, and would throw a
 * null reference otherwise.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramClass.Shapes
{
	public class DataType20 : ClassShape
	{
		private TextShape datatypeMark;

		public DataType20(Reference reference, IDiagramElement parent)
			: base(reference, parent)
		{
			// The mark text is the localized "DataTypeMark" string wrapped in "<<" and ">>". It
			// needs datatypeMark to exist already, which holds only if constructShape ran during
			// base construction.
			datatypeMark.Text = "<<" + ResourcesAccess.ResManager.CallerResourceProvider().GetString("ClassShape20.DataTypeMark") + ">>";
		}

		protected override void constructShape()
		{
			// for extends box
			initExtendsBox();
			// The mark is added to DefaultContainer before the stereotype and name labels, so it
			// comes first among the header parts. Its preferred height is used as its minimum.
			datatypeMark = new TextShape();
			datatypeMark.UsePreferredHeightAsMinimum = true;
			datatypeMark.Style = new SpecificMarkStyle();
			datatypeMark.Alignment = System.Drawing.StringAlignment.Center;
			DefaultContainer.add(datatypeMark);
			DefaultContainer.add(StereotypeShape);
			DefaultContainer.add(NameLabelShape);
			IResProvider provider = ResourcesAccess.ResManager.CallerResourceProvider();

			// attributes
			CompartmentShape attributesCompartment = new CompartmentShape(this, "Attribute");
			((TextShape)attributesCompartment.Header).Text = provider.GetString("ClassShape20.Attributes");
			attributesCompartment.setActionHandle("$create_attribute_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(attributesCompartment);

			// operations and constructors
			CompartmentShape operationsCompartment = new CompartmentShape(this, "Operation");
			((TextShape)operationsCompartment.Header).Text = provider.GetString("ClassShape20.Operations");
			operationsCompartment.setActionHandle("$create_operation_20", CompartmentContainerTopShape.GetAddToCompImage());
			DefaultContainer.add(operationsCompartment);

			// Only attributes, operations and constructors are registered here. Nested classes,
			// enumerations and interfaces have no compartment on this shape.
			registerCompartment(attributesCompartment, "rc:design:Attribute20");
			registerCompartment(operationsCompartment, "rc:design:Operation20");
			registerCompartment(operationsCompartment, "rc:design:Constructor20");
		}
	}
}
