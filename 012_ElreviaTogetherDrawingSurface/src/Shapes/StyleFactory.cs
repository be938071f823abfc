/*
 * Hands out style objects through a single lazily created instance. Every create method builds a
 * new style object, so callers never share one, though styles of the same class share that class's
 * static table.
 */
namespace Elrevia.Together.DrawingSurface.Shapes {

public class StyleFactory {
  private static StyleFactory myInstance;

  public ShapeStyle createSimpleStyle() {
    return new DynamicShapeStyle();
  }

  public ShapeStyle createNameStyle() {
    return new NameStyle();
  }

  public ShapeStyle createStereotypeStyle() {
    return new StereotypeStyle();
  }

  public ShapeStyle createCompartmentStyle() {
    return new CompartmentStyle();
  }

  public ShapeStyle createDiagramStyle() {
    return new DefaultDrawingStyle();
  }

  public ShapeStyle createTopElementStyle() {
    return new TopElementStyle();
  }

  /// <summary>
  /// Builds an InnerNodeStyle, exactly as createInnerNodeStyle does.
  /// </summary>
  public ShapeStyle createInnerElementStyle() {
    return new InnerNodeStyle();
  }

  public ShapeStyle createInnerNodeStyle() {
    return new InnerNodeStyle();
  }

  public ShapeStyle createMultiTextStyle() {
    return new MultiTextStyle();
  }

  public ShapeStyle createExplanationStyle() {
    return new ExplanationStyle();
  }

  public ShapeStyle createDashBorderStyle() {
    return new DashBorderStyle();
  }

  public ShapeStyle createCustomBorderStyle() {
    return new CustomBorderStyle();
  }

  public static StyleFactory Instance {
    get {
      // Created on first access; later calls return the same object.
      if (myInstance == null) {
        myInstance = new StyleFactory();
      }
      return myInstance;
    }
  }
}
}
