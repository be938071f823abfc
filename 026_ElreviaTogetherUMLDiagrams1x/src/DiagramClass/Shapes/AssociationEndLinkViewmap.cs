using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes.Link;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes {
	/// <summary>
	/// Builds association end links and their multiplicity and role satellites, both at the
	/// end the link points to.
	/// </summary>
	public class AssociationEndLinkViewmap : LinkViewmap {
		private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) {
			return new DiagramLinkShape(reference, parent, source, dest);
		}

		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps() {
			if (ourSatelliteViewmaps == null) {
				ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@role", LinkLabelPosition.ET_POSITION));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@multiplicity", LinkLabelPosition.EB_POSITION));
			}
			return ourSatelliteViewmaps;
		}
	}
}
