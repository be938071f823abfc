/*
 * Sets a font size diff of −3, the largest reduction among these styles, and turns drop shadow and
 * border off. One static table serves every instance.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;

  public class ExplanationStyle : DynamicShapeStyle {
    private static Hashtable table;

    static ExplanationStyle() {
      table = new Hashtable(5, 1.0f); //recalc each time if greater

      table[ShapeStyleProperties.FontSizeDiff] = (float)-3;
      table[ShapeStyleProperties.CanDropShadow] = false;
      table[ShapeStyleProperties.DrawBorder] = false;
    }

    protected override Hashtable getInitialState() {
      return table;
    }
  }
}
