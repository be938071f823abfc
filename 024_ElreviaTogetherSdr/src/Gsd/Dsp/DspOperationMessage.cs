using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// A Dsp event to represent a method invocation.
   /// </summary>
   internal class DspOperationMessage : DspMessage
   {
      /// <summary>
      /// The operation mapped to this event.
      /// </summary>
      private SciFunction mySciMethod;

      /// <summary>
      /// Creates a new <code>DspOperationMessage</code>.
      /// </summary>
      /// <param name="parentEvent">parent event for this method invocation.</param>
      /// <param name="sciMethod">the model element to retrieve data from.</param>
      internal DspOperationMessage(DspEvent parentEvent, SciFunction sciMethod, DspEventContext operationContext)
         : base(parentEvent, operationContext)
      {
         mySciMethod = sciMethod;
      }

      internal override SciRoutine Routine
      {
         get
         {
            return mySciMethod;
         }
      }

      internal override string getRoutineName()
      {
         StringBuilder fullName = new StringBuilder();
         // A constructor call is named by the language's default constructor caption instead of
         // the method name.
         if (IsCreation)
         {
            fullName.Append(SdaConstants.GetDefaultConstructorCaption(Language));
         }
         else
         {
            // A function nested inside another function is shown as "Outer().Inner()".
            SciFunction imprefix = GetFunctionAsScope(mySciMethod);
            if (imprefix != null)
            {
               fullName.Append(imprefix.Name).Append("().");
            }
            if (mySciMethod != null)
            {
               fullName.Append(mySciMethod.Name).Append("()");
            }
         }
         return fullName.ToString();
      }

      internal override string GenericArgs
      {
         get
         {
            // mySciMethod is dereferenced without a null check here, unlike in getRoutineName.
            return mySciMethod.getSpecializedTemplateParametersText();
         }
      }

      /// <summary>
      /// Returns the function as a containing scope of obj or null if none found
      /// </summary>
      /// <param name="obj"></param>
      /// <returns></returns>
      private SciFunction GetFunctionAsScope(SciObject obj)
      {
         // Walks outward through scopes and stops at a class or the top, so only a function
         // enclosing the method counts.
         if (obj == null)
            return null;
         SciObject scope = obj.ContainingScope;
         if (scope == null || scope is SciClass)
            return null;
         if (scope is SciCodeBlock)
         {
            // A code block's owner is the routine holding it; a non-function owner continues the
            // walk from the owner.
            scope = ((SciCodeBlock)scope).Owner;
            if (scope is SciFunction)
               return (SciFunction)scope;
         }
         return GetFunctionAsScope(scope);
      }
   }
}
