using System.Collections;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;

namespace Elrevia.Together.Diagram.Shapes
{
   /// <summary>
   /// Provides common operations for top shapes.
   /// </summary>
   public class ShapeUtil
   {
      /// <summary>
      /// Propagates a change of the Hidden property of parameter shape deeply through
      /// the diagram elements it contains, so that all of them are re-designed
      /// after they became visible.
      /// </summary>
      /// <param name="shape">The shape.</param>
      /// <param name="hidden">The value of Hidden property.</param>
      public static void OnHiddenChanged(Shape shape, bool hidden)
      {
         shape.willChange();
         if (hidden)
         {
            shape.updateEventCategory(EventCategory.INVISIBLE | ExtendedEventCategory.HIDDEN);
         }
         else
         {
            shape.updateEventCategory(EventCategory.VISIBLE | ExtendedEventCategory.SHOWN);
         }
         if (shape is IDElementContainerSet)
         {
            IDElementContainerSet contShape = (IDElementContainerSet)shape;
            ICollection v = contShape.getDiagramElements();
            if (v != null)
            {
               // Events are locked during the recursion so each child does not notify its parent
               // separately; the previous lock state is restored after the loop.
               bool oldEventsLocked = shape.EventsLocked;
               shape.EventsLocked = true;
               foreach (Shape subshape in v)
               {
                  OnHiddenChanged(subshape, hidden);
               }
               shape.EventsLocked = oldEventsLocked;
               // The categories gathered from children are reset so the parent's final change
               // reports only its own category.
               shape.resetSubshapeEventCategory();
            }
         }
         shape.changed();
      }
   }
}
