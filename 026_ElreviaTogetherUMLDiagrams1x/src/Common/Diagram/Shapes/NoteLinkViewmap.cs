/*
 * Viewmap that renders each note link element as a NoteLinkShape running between the given source
 * and destination elements.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class NoteLinkViewmap : LinkViewmap
  {
    protected override IDiagramElement createShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
    {
      return new NoteLinkShape(reference, parent, source, dest);
    }
  }
}
