using System.Text;
using Elrevia.SCI;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// An iterative statement <code>sciStatement</code> will be mapped
   /// to an instance of this class in the Design Sequence Diagram hierarchy.
   /// </summary>
   internal abstract class DspLoopBody : DspBlock
   {
      /// <summary>
      /// The body statement mapped to this event.
      /// </summary>
      private SciStatement myBodyStatement;

      /// <summary>
      /// The loop statement mapped to this event.
      /// </summary>
      private SciLoopStatement myLoopStatement;

      /// <summary>
      /// The loop's condition expression.
      /// </summary>
      private string myIterationExpression;

      /// <summary>
      /// Creates a new <code>DspLoopBody</code> instance for the given body and condition <code>SciStatement</code>s.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> instance.</param>
      /// <param name="bodyStatement">body of the loop.</param>
      /// <param name="loopStatement">condition of the loop.</param>
      protected DspLoopBody(DspEvent parentEvent, SciStatement bodyStatement, SciLoopStatement loopStatement)
         : base(parentEvent)
      {
         // Holds the body and the loop separately; subclasses turn the loop into display text
         // through getIterationExpression.
         myBodyStatement = bodyStatement;
         myLoopStatement = loopStatement;
      }

      internal override object accept(DspEventVisitor visitor, object o)
      {
         return visitor.visitIteration(this, o);
      }

      internal override SciStatement Statement
      {
         get
         {
            return myBodyStatement;
         }
      }

      /// <summary>
      /// Provides the condition of the loop as a String.
      /// </summary>
      /// <returns>the condition of the loop</returns>
      internal string getExpression()
      {
         if (myIterationExpression == null)
         {
            // getIterationExpression must not return null, since its Length is read at once.
            myIterationExpression = getIterationExpression(myLoopStatement);
            // Expressions of length one or less are kept as they are; longer ones are flattened to
            // a single line.
            if (myIterationExpression.Length > 1)
            {
               string[] copyTokens = myIterationExpression.Split(new char[]{' ', '\t', '\n'});
               StringBuilder sb = new StringBuilder();
               foreach (string copyToken in copyTokens)
               {
                  sb.Append(copyToken);
                  sb.Append(' ');
               }
               myIterationExpression = sb.ToString().Trim();
            }
         }
         return myIterationExpression;
      }

      /// <summary>
      /// Provides the condition of the loop created from the given <code>SciLoopStatement</code>.
      /// </summary>
      /// <param name="loopStatement">the corresponding loop statement used to retrieve the condition.</param>
      /// <returns>the condition of the loop</returns>
      protected abstract string getIterationExpression(SciLoopStatement loopStatement);

      /// <summary>
      /// Provides the event kind in String format.
      /// </summary>
      /// <returns>the kind of the event</returns>
      internal abstract string KindAsString { get; }

      public override string ToString()
      {
         return KindAsString + "( " + getExpression() + " )";
      }
   }
}
