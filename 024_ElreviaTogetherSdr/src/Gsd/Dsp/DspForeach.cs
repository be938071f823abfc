using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// An iterative statement <code>sciStatement</code>.
   /// </summary>
   internal class DspForeach : DspBlock
   {
      /// <summary>
      /// The loop statement mapped to this event.
      /// </summary>
      private SciForeachStatement mySciForEachStatement;

      /// <summary>
      /// The iteration expression describing this event.
      /// </summary>
      private string myIterationExpression;

      /// <summary>
      /// Creates a new <code>DspForeach</code> instance for the given <code>SciForeachStatement</code>.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> instance.</param>
      /// <param name="sciForEachStatement">the foreach statement of the loop.</param>
      internal DspForeach(DspEvent parentEvent, SciForeachStatement sciForEachStatement)
         : base(parentEvent)
      {
         mySciForEachStatement = sciForEachStatement;
      }

      internal override object accept(DspEventVisitor visitor, object o)
      {
         return visitor.visitForeach(this, o);
      }

      internal override SciStatement Statement
      {
         get
         {
            // The event's statement is the loop body, not the foreach statement; use
            // getForEachStatement for the header.
            return mySciForEachStatement.BodyStatement;
         }
      }

      internal SciForeachStatement getForEachStatement()
      {
         return mySciForEachStatement;
      }
      /// <summary>
      /// Provides the condition of the loop as a String.
      /// </summary>
      /// <returns>the condition of the loop</returns>
      internal string getExpression()
      {
         // Computed once on first use and cached; the empty string for a missing expression is
         // cached as well.
         if (myIterationExpression == null)
         {
            initIterationExpression();
         }
         return myIterationExpression;
      }

      protected void initIterationExpression()
      {
         if (mySciForEachStatement.Expression == null)
         {
            myIterationExpression = "";
            return;
         }
         // Builds "Type name in expr", or "expr in expr" when the loop variable is an expression,
         // or just the source when neither exists.
         StringBuilder sb = new StringBuilder();
         if (mySciForEachStatement.Parameter != null)
         {
            var decl = mySciForEachStatement.Parameter;
            var type = decl.Type;
            if (type != null)
            {
               sb.Append(type.GetText() + ' ');
            }
            sb.Append(decl.Name + ' ');
            sb.Append("in ");
         }
         else if (mySciForEachStatement.ParameterExpression != null)
         {
            sb.Append(mySciForEachStatement.ParameterExpression.GetText());
            sb.Append(" in ");
         }
         string expr = sb.ToString() + mySciForEachStatement.Expression.GetText();
         StringBuilder firstSB = new StringBuilder();
         // Splitting on space, tab and newline then rejoining flattens a multi-line header to one
         // line; runs of blanks remain as repeated spaces, and carriage returns are kept.
         if (expr.Length > 1)
         {
            string[] copyTokens = expr.ToString().Split(new char[]{' ', '\t', '\n'});
            foreach (string copyToken in copyTokens)
            {
               firstSB.Append(copyToken);
               firstSB.Append(' ');
            }
         }
         // An expression of one character or less skips the split and becomes empty here.
         myIterationExpression = firstSB.ToString().Trim();
      }

      /// <summary>
      /// Provides the event kind in String format.
      /// </summary>
      /// <returns>the kind of the event</returns>
      internal string getKindAsString()
      {
         return "foreach";
      }

      internal override SdaEventType SdaEventType
      {
         get
         {
            return SdaEventType.Foreach;
         }
      }

      public override string ToString()
      {
         return getKindAsString() + "( " + getExpression() + " )";
      }
   }
}
