using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// A Dsp event to represent a block statement.
   /// </summary>
   internal class DspFinallyBlock : DspBlock
   {
      /// <summary>
      /// The compound statement mapped to this event.
      /// </summary>
      private SciTryStatement myTryStatement;

      /// <summary>
      /// Holds the whole try statement; the finally block is read from it on each access.
      /// </summary>
      internal DspFinallyBlock(DspEvent parentEvent, SciTryStatement sciStatement)
         : base(parentEvent)
      {
         myTryStatement = sciStatement;
      }

      /// <summary>
      /// The declaration of the underlying routine associated to this event.
      /// </summary>
      internal override SciStatement Statement
      {
         get
         {
            // Null when the try statement has no finally clause.
            return myTryStatement.FinallyBlock;
         }
      }

      /// <summary>
      /// @see Elrevia.Together.Sdr.Gsd.Dsp.DspEvent#getSdaEventType()
      /// </summary>
      internal override SdaEventType SdaEventType
      {
         get
         {
            // Reports the FinallyBlock type, which differs from the type of the try block on the
            // same statement.
            return SdaEventType.FinallyBlock;
         }
      }

      /// <summary>
      /// @see Elrevia.Together.Sdr.Gsd.Dsp.DspEvent#accept(Elrevia.Together.Sdr.Gsd.Dsp.DspEventVisitor, Object)
      /// </summary>
      internal override object accept(DspEventVisitor visitor, object o)
      {
         return visitor.visitFinallyBlock(this, o);
      }

      public override string ToString()
      {
         return "finally";
      }
   }
}
