/*
 * Exposes a static checker that accepts a shape only when it is a diagram element and visible,
 * without the selectability test that SelectableElement adds.
 */
using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
   /// <summary>
   /// Shape checker that accepts visible diagram elements.
   /// </summary>
   public class VisibleElement
   {
      public VisibleElement()
      {
      }

      public static ApplicableShape Checker = new ApplicableShape(IsSelectable);

      private static bool IsSelectable(IShape shape)
      {
         IDElement element = shape as IDElement;
         return element != null && element.Visible;
      }
   }
}
