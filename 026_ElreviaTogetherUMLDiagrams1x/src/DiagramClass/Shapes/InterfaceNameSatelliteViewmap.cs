/*
 * Viewmap for a satellite label tied to an interface property. Its top shape is an italic label
 * whose text comes from the shared InterfaceSatellitePropertyProvider.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/* This class defines the viewmap of an interface name satellite element. */
	public class InterfaceNameSatelliteViewmap : PropertySatelliteViewmap {

		/// <summary>
		/// The provider passed here ignores the property name in GetValue, so propName does not
		/// change the text it returns.
		/// </summary>
		public InterfaceNameSatelliteViewmap(string propName) : base(propName,
				InterfaceSatellitePropertyProvider.Instance, false) {
		}
		
		protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent) {
			return new InterfacePropertySatelliteShape(reference, parent, PropertyName, myPropertyProvider);
		}

		public class InterfacePropertySatelliteShape : PropertySatelliteShape {
			public InterfacePropertySatelliteShape(Reference reference, IDiagramElement parent, string propName, ISatellitePropertyProvider valueConverter)
				: base(reference, parent, propName, valueConverter, false) {
				// Italics are set first, and then the "interface" state is fixed on the same label
				// style.
				LabelShape.Style.FontStyleItalic = true;
				LabelShape.Style.fixState("interface");
			}
		}
	}
}
