namespace Elrevia.Together.DrawingSurface
{
  // Shape operator interface
  public interface IShapeOperator {
    // Execute common code
    void execute(IShape shape, IShape parent);
  }
}
