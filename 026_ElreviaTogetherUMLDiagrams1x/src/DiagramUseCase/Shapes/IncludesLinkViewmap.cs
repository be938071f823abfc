/*
 * Creates include link shapes and lists their satellites, built once into a static list that every
 * caller shares. The first entry is "@label" with a null provider and the number 3; the second is
 * the fixed string "includes" at the CB position with a true flag.
 */
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;


namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
	public class IncludesLinkViewmap : LinkViewmap {

		private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		public IncludesLinkViewmap() {
		}
		
		/// <summary>
		/// Source and dest are the elements at the link's two ends and are passed unchanged to
		/// IncludesLinkShape.
		/// </summary>
		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) {
			return new IncludesLinkShape(reference, parent, source, dest);
		}
	
		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps() {
			if (ourSatelliteViewmaps == null) {
				ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", null, 3));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("includes", Elrevia.Together.DrawingSurface.Shapes.Link.LinkLabelPosition.CB_POSITION, true));
				
			}
			return ourSatelliteViewmaps;
		}
	}
}
