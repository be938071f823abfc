/*
 * Creates MessageShape20 shapes for message links and supplies the satellite viewmaps for their
 * labels.
 */
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.DrawingSurface.Shapes.Node;

using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes.LinkDecor;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
	public class MessageViewmap : LinkViewmap
	{
		public MessageViewmap()
		{
		}


    protected override IDiagramElement createShape(
      Reference reference, 
      IDiagramElement parent, 
      IDiagramElement source, 
      IDiagramElement dest)
    {
      return  new MessageShape20(reference,parent,source,dest);
    }

  
    /// <summary>
    /// Built on the first call and shared afterwards: every caller gets the same list instance.
    /// </summary>
    private static IList<PropertySatelliteViewmap> ourSatelliteViewmaps;
    public static IList<PropertySatelliteViewmap> getSatelliteViewmaps()
    {
      if (ourSatelliteViewmaps == null)
      {
        ourSatelliteViewmaps = new List<PropertySatelliteViewmap>();
        // Three entries, each with 0 as the last argument: "@label" text from
        // LabelSatellitePropertyProvider, "call_cachedSequenceNumber" with a null provider, and
        // "call_stereotype" from StereotypeSatellitePropertyProvider. They mirror the labels that
        // MessageShape20 attaches.
        ourSatelliteViewmaps.Add(
          new LinkPropertySatelliteViewmap("@label",
            MessageShape20.LabelSatellitePropertyProvider.Instance, 0));

        ourSatelliteViewmaps.Add(
          new LinkPropertySatelliteViewmap("call_cachedSequenceNumber",
            null, 0));

        ourSatelliteViewmaps.Add(
          new LinkPropertySatelliteViewmap("call_stereotype", 
            MessageShape20.StereotypeSatellitePropertyProvider.Instance, 0));
      }

      return ourSatelliteViewmaps;
    }
  }

}
