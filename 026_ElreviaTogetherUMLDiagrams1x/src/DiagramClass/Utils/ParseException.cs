/*
 * Exception type the in-place parsers throw, carrying only a message.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils
{
   using System;

   public class ParseException : Exception
   {
          public ParseException(string message) : base(message)
          {}
   }
}
