using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
   /// <summary>
   /// Shape checker that accepts visible, selectable diagram elements.
   /// </summary>
   public class SelectableElement
   {
      public SelectableElement()
      {
      }

      public static ApplicableShape Checker = new ApplicableShape(IsSelectable);

      private static bool IsSelectable(IShape shape)
      {
         IDElement element = shape as IDElement;
         // Non-element shapes are always rejected; elements must be both selectable and visible.
         return element != null && element.Selectable && element.Visible;
      }
   }
}
