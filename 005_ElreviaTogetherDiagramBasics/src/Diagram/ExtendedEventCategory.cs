/*
 * Defines event category flags, each a single bit from 2^13 to 2^18, so they can be combined with
 * OR and tested with AND.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram {
   public struct ExtendedEventCategory {
       public const int ADDED = 8192;
       public const int REMOVED = 16384;
       public const int ADDED_LAYOUT_REQUIRED = 32768;
       public const int SHOWN = 65536;
       public const int HIDDEN = 131072;
       public const int MOVABLE_LINK_LABEL = 262144;
   }
}
