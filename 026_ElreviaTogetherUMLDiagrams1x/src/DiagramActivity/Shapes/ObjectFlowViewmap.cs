/*
 * Defines the view of an object-flow link. The viewmap creates an ObjectFlowLinkShape for each
 * link and exposes the satellite viewmaps placed along it, one for the label and one for the
 * stereotype. The shape draws a pointer arrow at its destination end and takes a custom border
 * style from the shared StyleFactory.
 */
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Link;

using Elrevia.Together.Diagram.Basics;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram;



namespace Elrevia.Together.UMLDiagrams1x.DiagramActivity.Shapes
{
	public class ObjectFlowLinkViewmap : LinkViewmap
	{
		/// <summary>
		/// Built lazily and static, so every ObjectFlowLinkViewmap shares one list.
		/// </summary>
		private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;

		public ObjectFlowLinkViewmap()
		{
		}
		
		protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
		{			
			return new ObjectFlowLinkShape(reference, parent, source, dest);
		}

		public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
		{
			// The list is built on the first call only. Later calls return that same list object,
			// so any change to it affects all callers.
			if (ourSatelliteViewmaps == null)
			{
				ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
				// name
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@label", null, 3));
				// stereotype
				ourSatelliteViewmaps.Add(new LinkPropertySatelliteViewmap("@stereotype", DiagramLinkShape.StereotypeSatellitePropertyProvider.Instance, 2));
			}

			return ourSatelliteViewmaps;
		}		
	}

	public class ObjectFlowLinkShape : DiagramLinkShape
	{
		public ObjectFlowLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) :
			base(reference, parent, source, dest)
		{
			// The decoration is looked up by name and applies to the destination end.
			setEndDecoration("pointer_arrow");
		}

		protected override ShapeStyle createStyle()
		{	
			return StyleFactory.Instance.createCustomBorderStyle();
		}
	}
}
