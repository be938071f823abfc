/*
 * Declares elements that can hand out their pentagon node shape.
 */
using Elrevia.Together.DrawingSurface.Shapes.Node;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes 
{
  #region Local Interfaces

  public interface WithPentagonElement
  {
    INodeShape getPentagonNode();
  }

  #endregion Local Interfaces
}
