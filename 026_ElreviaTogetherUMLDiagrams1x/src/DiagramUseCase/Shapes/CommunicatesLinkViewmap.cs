/*
 * Creates communicates link shapes and describes five text satellites drawn along such links.
 * getSatelliteViewmaps builds the list once into a static field. It places the label at the CB
 * position, client and supplier cardinality at ST and SB, and client and supplier role at ET and
 * EB, each with a null property provider.
 */
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	public class CommunicatesLinkViewmap : LinkViewmap {

		/// <summary>
		/// Built on the first call to getSatelliteViewmaps and then kept. Every caller receives
		/// this same list instance, so a change to it affects all communicates links.
		/// </summary>
		private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;
			
		public CommunicatesLinkViewmap() {
		}
		
		/// <summary>
		/// Source and dest are the diagram elements at the link's two ends and are passed unchanged
		/// to the shape.
		/// </summary>
		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) {
			return new CommunicatesLinkShape(reference, parent, source, dest);
		}
		
		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps() {
			if (ourSatelliteViewmaps == null) {
				ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", null, Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.CB_POSITION));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientCardinality", null, Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.ST_POSITION));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierCardinality", null, Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.SB_POSITION));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", null, Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.ET_POSITION));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", null, Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.EB_POSITION));
			}
			return ourSatelliteViewmaps;
		}
	}
}
