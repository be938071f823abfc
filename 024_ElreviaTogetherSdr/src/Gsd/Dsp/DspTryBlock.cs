/*
 * Models the try part of a try statement as a block event whose Statement is the try block. It
 * also holds a list of ClassContext values that callers add and remove, created on the first add.
 * Readers get either a count or a fresh copy, so changes to the returned list do not reach this
 * block.
 */
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// A Dsp event to represent a block statement.
   /// </summary>
   internal class DspTryBlock : DspBlock
   {

      /// <summary>
      /// A try statement mapped to this event.
      /// </summary>
      private SciTryStatement myTryStatement;

      /// <summary>
      /// Null until the first addThrownVariable, and each member treats null as an empty list.
      /// Duplicates are kept, and a removal drops only the first match.
      /// </summary>
      private IList<ClassContext> myThrownVariables;

      internal DspTryBlock(DspEvent parentEvent, SciTryStatement sciStatement)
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
            return myTryStatement.TryBlock;
         }
      }

      internal override SdaEventType SdaEventType
      {
         get
         {
            return SdaEventType.TryBlock;
         }
      }

      internal override  object accept(DspEventVisitor visitor, object o)
      {
         return visitor.visitTryBlock(this, o);
      }

      public override string ToString()
      {
         return "try";
      }

      internal void addThrownVariable(ClassContext variable)
      {
         if (myThrownVariables == null)
         {
            myThrownVariables = new List<ClassContext>();
         }
         myThrownVariables.Add(variable);
      }

      internal void removeThrownVariable(ClassContext variable)
      {
         if (myThrownVariables != null)
            myThrownVariables.Remove(variable);
      }

      internal void removeAllThrownVariable()
      {
         if (myThrownVariables != null)
            myThrownVariables.Clear();
      }

      /// <summary>
      /// Builds a new list on every read, empty when nothing was added, so callers can add or
      /// remove variables while iterating the result.
      /// </summary>
      internal IEnumerable<ClassContext> ThrownVariables
      {
         get
         {
            if (myThrownVariables == null)
               return new List<ClassContext>();
            return new List<ClassContext>(myThrownVariables);
         }
      }

      internal int ThrownVariableCount
      {
         get
         {
            if (myThrownVariables != null)
            {
               return myThrownVariables.Count;
            }
            return 0;
         }
      }
   }
}
