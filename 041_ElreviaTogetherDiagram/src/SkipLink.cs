using Elrevia.Together.DrawingSurface;

namespace Elrevia.Together.Diagram
{
   /// <summary>
   /// Shape checker that accepts every shape except links.
   /// </summary>
   public class SkipLink
   {
      public SkipLink()
      {
      }

      /// <summary>
      /// The method name is the opposite of what it returns: it is true for every shape that is not
      /// a link.
      /// </summary>
      public static ApplicableShape Checker = new ApplicableShape(IsLink);

      private static bool IsLink(IShape shape)
      {
         return !(shape is IDLink);
      }
   }
}
