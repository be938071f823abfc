/*
 * Names two integer mode constants, PASS_THROUGH as 0 and ACCOMULATE as 1.
 */
namespace Elrevia.Together.Diagram.Core {
   internal struct DiagramEventMode
   {
      public static int PASS_THROUGH = 0;          
      public static int ACCOMULATE = 1;        
   }
}
