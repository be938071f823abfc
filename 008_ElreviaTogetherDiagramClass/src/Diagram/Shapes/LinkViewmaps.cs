using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes
{
	/// <summary>
	/// Viewmap for dependency links with label, stereotype and role satellites.
	/// </summary>
	public class DependencyLinkViewmap : LinkViewmap
	{
		private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return new DiagramLinkShape(reference, parent, source, dest);
		}

		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
		{
			if (ourSatelliteViewmaps == null)
			{
				ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", 3));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", 1));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", 5));
			}
			return ourSatelliteViewmaps;
		}
	}

	/// <summary>
	/// Viewmap for association links with label, stereotype and role satellites.
	/// </summary>
	public class AssociationLinkViewmap : LinkViewmap
	{
		private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{
			return new DiagramLinkShape(reference, parent, source, dest);
		}

		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
		{
			if (ourSatelliteViewmaps == null)
			{
				ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", 3));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@clientRole", 1));
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@supplierRole", 5));
			}
			return ourSatelliteViewmaps;
		}
	}
}
