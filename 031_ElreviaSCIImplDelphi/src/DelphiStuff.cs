/*
 * Holds the Delphi keyword for a null reference, "nil".
 */
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi
{
    internal class DelphiStuff
    {
         internal const string KW_NULL = "nil";

        public DelphiStuff()
        {
  
        }
    }
}
