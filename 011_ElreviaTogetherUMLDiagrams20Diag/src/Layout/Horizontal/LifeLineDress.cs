/*
 * Declares a lifeline decoration that reports extra side space and is then laid out at an x and
 * width.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Horizontal
{
  interface LifeLineDress
  {
    int getLeftAdditionalSpace();
    int getRightAdditionalSpace();
    void layout(int x, int width);
  }
}
