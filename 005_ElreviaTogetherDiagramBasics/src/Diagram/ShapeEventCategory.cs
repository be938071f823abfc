using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram.Basics.Diagram {
   /// <summary>
   /// The change categories a diagram shape reports: DESIGN is a change of look only (no layout),
   /// ATTACH_ADDED and ATTACH_REMOVED are the shown and hidden categories of the diagram elements.
   /// Inside shapes the simple name is taken by Shape's own ShapeEventCategory property, so it is
   /// written qualified there.
   /// </summary>
   public struct ShapeEventCategory {
       public const int DESIGN = EventCategory.STYLE;
       public const int VISIBLE = EventCategory.VISIBLE;
       public const int INVISIBLE = EventCategory.INVISIBLE;
       public const int ATTACH_CHGED = EventCategory.LINK_PARTICIPANT_CHANGED;
       public const int ATTACH_ADDED = ExtendedEventCategory.SHOWN;
       public const int ATTACH_REMOVED = ExtendedEventCategory.HIDDEN;
   }
}
