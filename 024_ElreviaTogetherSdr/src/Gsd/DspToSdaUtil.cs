/*
 * Helpers that DspToGsdVisitor uses to turn a parsed message into a diagram message.
 * GetDestinationObject finds or creates the lifeline object for the message target. SetProperties
 * copies the call details onto the diagram message.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;
using Elrevia.Together.Sdr.Utils;
using Elrevia.Together.Sdr.Gsd.Dsp;

namespace Elrevia.Together.Sdr.Gsd
{
    /// <summary>Some utility methods.
    /// </summary>
    internal class DspToSdaUtil
    {
        internal static SdaObject GetDestinationObject(DspMessage dspMessage, SdaFactory sdaFactory)
        {
            // The object is created once per target context and stored on that context, so every
            // later message to the same context reuses it. Its name is the context's presentable
            // name, its class is the instantiated form of the context's class, and its generic
            // arguments text is stored alongside.
            ClassContext destContext = dspMessage.TargetContext;

			SdaObject destObject = destContext.SdaObject;
            if (destObject == null)
            {
                SciClass sciDestClass = destContext.Clazz;
                destObject = sdaFactory.createObject();
                destObject.Name = destContext.PresentableName;

                destObject.ObjectClass = SciUtil.getInstantiated(destContext.Clazz) as SciClass;
                destObject.GenericArgs = destContext.getGenericArgs();
                
                destContext.SdaObject = destObject;
            }

            return destObject;
        }

        internal static void SetProperties(SdaMessage sdaMessage, DspMessage message)
        {
            if (sdaMessage == null || message == null)
            {
                return;
            }

			sdaMessage.Parameters = message.Parameters;

            // Return text is set only when a return variable exists.
            if (message.ReturnVariable != null)
            {
				sdaMessage.Return = message.ReturnVariable.PresentableName;
            }
            
            sdaMessage.Creation = message.IsCreation;
            sdaMessage.SendTime = message.SendTime;

            SciRoutine sciRoutine = message.Routine;
            if (sciRoutine != null)
            {
                sdaMessage.Routine = sciRoutine;
            }

            // If the diagram message still has no routine, the parsed routine name is stored as
            // plain operation text instead.
            if (sdaMessage.Routine == null)
            {
                sdaMessage.OperationName = message.getRoutineName();
            }
        }
    }
}
