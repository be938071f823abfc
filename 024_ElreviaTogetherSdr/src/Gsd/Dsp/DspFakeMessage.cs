/*
 * Stands for a message with no routine behind it, known only by a variable name and an optional
 * class. Its return variable is looked up by that name among the context's locals; if it is
 * missing and a class is known, it is created from the class and stored there, so later lookups
 * reuse it.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// A DSP message that is artificial, not backed by a SCI function call.
   /// </summary>
   class DspFakeMessage : DspMessage
   {
      private string myVarName;
      private SciClass myClass;

      internal DspFakeMessage(DspEvent parentEvent, DspEventContext context, string varName, SciClass clazz)
         : base(parentEvent, context)
      {
         myVarName = varName;
         myClass = clazz;
      }

      protected override ClassContext getReturnVariable()
      {
         ClassContext result = null;
         if (VariableName != null)
         {
            result = Context.getLocalVariable(VariableName);
            if (result == null && myClass != null)
            {
               result = ClassContextFactory.Instance.CreateVariableContext(myClass, false);
               Context.putLocalVariable(VariableName, result);
            }
         }
         return result;
      }

      internal override string VariableName => myVarName;

      /// <summary>
      /// Routine and routine name are both null, since no call backs this message.
      /// </summary>
      internal override SciRoutine Routine => null;


      internal override string getRoutineName()
      {
         return null;
      }
   }
}
