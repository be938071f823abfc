/*
 * Sets a font size diff of −2 and turns off drop shadow and border, matching MultiTextStyle's
 * entries. The table is static, so all instances share it.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {
using System.Collections;

  public class StereotypeStyle : DynamicShapeStyle {
    private static Hashtable table;

    static StereotypeStyle() {
      table = new Hashtable(5, 1.0f); //recalc each time if greater

      table[ShapeStyleProperties.FontSizeDiff] = (float)-2;
      table[ShapeStyleProperties.CanDropShadow] = false;
      table[ShapeStyleProperties.DrawBorder] = false;
    }

    protected override Hashtable getInitialState() {
      return table;
    }
  }
}
