/*
 * Creates extend link shapes and lists three satellites for them, built once into a static list
 * shared by every caller. The "@label" satellite takes the number 3, and the "$condition"
 * satellite gets its text from ExtendsLinkShape's condition provider. The third entry passes the
 * fixed string "extend" with a true flag, sharing the CB position with the condition.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	public class ExtendsLinkViewmap : LinkViewmap {

		static private System.Collections.Generic.List<PropertySatelliteViewmap> ourSatelliteViewmaps;
		
		public ExtendsLinkViewmap() {
		}
		
		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) {
			return new ExtendsLinkShape(reference, parent, source, dest);
		}
		
		static public System.Collections.Generic.IList<PropertySatelliteViewmap> getSatelliteViewmaps() {
			if (ourSatelliteViewmaps == null) {
				ourSatelliteViewmaps = new System.Collections.Generic.List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", 3));
				// The provider singleton is fetched here, so the condition text comes from its
				// GetValue rather than directly from the property value.
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("$condition", ExtendsLinkShape.ConditionSatellitePropertyProvider.Instance, Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.CB_POSITION));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("extend", Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.CB_POSITION, true));
			}
			return ourSatelliteViewmaps;
		}
	}
}
