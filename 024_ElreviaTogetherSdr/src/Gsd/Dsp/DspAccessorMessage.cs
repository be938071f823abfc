/*
 * Represents a call through an accessor as a message event: it finds the routine the call reaches
 * and builds the name shown for it. Routine follows a reference to its target routine and
 * otherwise uses the accessor itself. getRoutineName prefixes that name with the implicit prefix,
 * or else with the declaring class's qualified name when that class is neither the context class
 * nor one of its base types.
 */
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// A Dsp event to represent a method invocation.
   /// </summary>
   internal class DspAccessorMessage : DspMessage
   {
      /// <summary>
      /// The operation mapped to this event.
      /// </summary>
      private SciAccessor mySciAccessor;

      /// <summary>
      /// Creates a new <code>DspAccessorMessage</code>.
      /// </summary>
      /// <param name="parentEvent">parent event for this method invocation.</param>
      /// <param name="sciAccessor">the model element to retrieve data from.</param>
      internal DspAccessorMessage(DspEvent parentEvent, SciAccessor sciAccessor, DspEventContext operationContext)
         : base(parentEvent, operationContext)
      {
         mySciAccessor = sciAccessor;
      }

      /// <summary>
      /// A reference whose target is a routine yields that target; any other case, including a
      /// reference to a non-routine, falls back to the accessor itself.
      /// </summary>
      internal override SciRoutine Routine
      {
         get
         {
            SciRoutine result = null;
            if (mySciAccessor is SciReference)
            {
               result = ((SciReference)mySciAccessor).ReferencedElement as SciRoutine;
            }
            if (result == null)
            {
               result = mySciAccessor;
            }
            return result;
         }
      }


      /// <summary>
      /// Joins up to three parts: a prefix, the containing member name plus a dot for accessors,
      /// then the routine name; for example, Imprefix "ns." and a referenced non-accessor routine
      /// Foo give "ns.Foo".
      /// </summary>
      internal override string getRoutineName()
      {
         StringBuilder fullName = new StringBuilder();
         if (Imprefix != null)
         {
            fullName.Append(Imprefix);
         }
         else if (!ClassContextFactory.Instance.GetStaticContext(Context.Clazz)
                         .IsThisOrBaseType(mySciAccessor.ContainingMember.ContainingClass))
         {
            fullName.Append(mySciAccessor.ContainingMember.ContainingClass.QualifiedName).Append(".");
         }
         SciElement sciElement = Routine;
         if (sciElement != null)
         {
            // For an accessor, the owning member's name comes first, so the result reads
            // Member.AccessorName.
            if (sciElement is SciAccessor)
            {
               fullName.Append(((SciAccessor)sciElement).ContainingMember.Name).Append(".");
            }
            fullName.Append(sciElement.Name);
         }
         else
         {
            fullName.Append(mySciAccessor.ContainingMember.Name);
         }
         return fullName.ToString();
      }

      internal override bool ToProperty => true;
   }
}
