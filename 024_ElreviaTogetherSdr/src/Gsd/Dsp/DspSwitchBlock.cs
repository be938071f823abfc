/*
 * Models a switch statement as a block event, reported with the Case event type and visited
 * through visitSwitchBlock. getParameter gives the trimmed text of the switch expression, or an
 * empty string when there is no expression or no text, and ToString wraps it as switch(x).
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   internal class DspSwitchBlock : DspBlock
   {
      private SciSwitchStatement mySciSwitchStatement;

      internal DspSwitchBlock(DspEvent parentEvent, SciSwitchStatement sciStatement)
         : base(parentEvent)
      {
         mySciSwitchStatement = sciStatement;
      }

      /// <summary>
      /// Returns the switch statement itself rather than a nested body, unlike the if block's
      /// then-branch.
      /// </summary>
      internal override SciStatement Statement
      {
         get
         {
            return mySciSwitchStatement;
         }
      }

      internal string getParameter()
      {
         SciExpression sciExpression = mySciSwitchStatement.Expression;

         if (sciExpression != null)
         {
            string designation = sciExpression.GetText();
            if (designation != null)
            {
               return designation.Trim();
            }
         }

         return "";
      }

      internal override SdaEventType SdaEventType
      {
         get
         {
            return SdaEventType.Case;
         }
      }

      internal override object accept(DspEventVisitor visitor, object o)
      {
         return visitor.visitSwitchBlock(this, o);
      }

      public override string ToString()
      {
         return "switch(" + getParameter() + ")";
      }
   }
}
