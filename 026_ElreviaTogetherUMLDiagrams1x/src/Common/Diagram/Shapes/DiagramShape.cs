/*
 * Draws a diagram node as a round-tab or plain tab figure that holds a stereotype label added
 * first and a name label added second. Every compartment is ordered by the name-visibility
 * comparer. The name label shows the element's Alias and falls back to its $name when Alias is
 * null or empty.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Figures;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class DiagramShape : CompartmentContainerTopShape
  {
    public DiagramShape(Reference reference, IDiagramElement parent)
      : base(reference, parent, "$editor.diagram_stereotype")
    {
      DefaultContainer.add(StereotypeShape);
      DefaultContainer.add(NameLabelShape);
    }

    protected override bool AllowRoundCorners
    {
      get
      {
        return true;
      }
    }

    protected override AbstractFigure createRoundCornerFigure(int x, int y)
    {
      return new RoundTabFigure(x, y);
    }

    protected override AbstractFigure createSquareCornerFigure()
    {
      return new TabFigure();
    }

    protected override IComparer getCompartmentComparer(CompartmentShape shape)
    {
      return getNameVisibilityComparer();
    }

    protected override string resolveNameLabelText()
    {
      // Example: Alias "" with $name "Orders" shows "Orders"; if both are missing, null is
      // returned.
      string name = ((PropertyMap) ElementEntity).getPropertyValue("Alias");
      if (name == null || name.Length == 0)
        name = ((PropertyMap) ElementEntity).getPropertyValue("$name");
      return name;
    }
  }
}
