/*
 * Models an if statement as a block event whose body is the then-branch. The else branch is turned
 * lazily into an else event under the same parent, and an empty else is remembered so it is not
 * checked again. The condition text is built once and cached, with each space, tab or newline
 * replaced by a single space.
 */
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   internal class DspIfBlock : DspBlock
   {
      private SciIfStatement mySciIfStatement;
      private DspElseBlock myElseEvent;
      private string myConditionExpression;
      /// <summary>
      /// Set once the else branch proves empty; it stays false when there is no else at all, so
      /// that case is simply rechecked on each call.
      /// </summary>
      private bool myElseEventIsNull = false;

      internal DspIfBlock(DspEvent parentEvent, SciIfStatement sciIfStatement)
         : base(parentEvent)
      {
         mySciIfStatement = sciIfStatement;
      }

      internal override object accept(DspEventVisitor visitor, object o)
      {
         return visitor.visitIfEvent(this, o);
      }

      internal override SciStatement Statement
      {
         get
         {
            return mySciIfStatement.ThenStatement;
         }
      }

      internal override SdaEventType SdaEventType
      {
         get
         {
            return SdaEventType.If;
         }
      }

      /// <summary>
      /// The first non-empty else is created through the factory, which also adds it to
      /// ParentEvent, so the else becomes a sibling of this if; later calls return the cached event
      /// instead of adding a second child.
      /// </summary>
      internal DspElseBlock getElseEvent()
      {
         if (myElseEvent == null && !myElseEventIsNull)
         {
            SciStatement sciElseStatement = mySciIfStatement.ElseStatement;
            if (sciElseStatement != null)
            {
               // An empty statement, or a compound statement whose containing block yields no
               // statements, counts as no else.
               if (SciStatementKind.Empty == sciElseStatement.Kind)
                  sciElseStatement = null;
               else if (sciElseStatement is SciCompoundStatement)
               {
                  SciCodeBlock block = ((SciCompoundStatement)sciElseStatement).ContainingBlock;
                  System.Collections.IEnumerator it = block.Statements.GetEnumerator();
                  if (!it.MoveNext())
                  {
                     sciElseStatement = null;
                  }
               }

               if (sciElseStatement != null)
               {
                  myElseEvent = DspEventFactory.createElseEvent(ParentEvent, sciElseStatement);
               }
               else
               {
                  myElseEventIsNull = true;
               }
            }
         }
         return myElseEvent;
      }

      internal string getExpression()
      {
         if (myConditionExpression == null)
         {
            initConditionExpression();
         }
         return myConditionExpression;
      }

      /// <summary>
      /// Each space, tab or newline becomes one space and runs are not merged, then the ends are
      /// trimmed, so "a &amp;&amp;\n b" gives "a &amp;&amp;  b"; a missing condition gives an empty
      /// string.
      /// </summary>
      protected void initConditionExpression()
      {
         StringBuilder sb = new StringBuilder();
         SciExpression cond = mySciIfStatement.Condition;
         if (cond != null)
         {
            string strCond = cond.GetText();
            string[] copyTokens = strCond.Split(new char[]{' ', '\t', '\n'});
            foreach (string copyToken in copyTokens)
            {
               sb.Append(copyToken);
               sb.Append(' ');
            }
            myConditionExpression = sb.ToString().Trim();
         }
         else
         {
            myConditionExpression = "";
         }
      }

      public override string ToString()
      {
         return "if( " + getExpression() + " )";
      }
   }
}
