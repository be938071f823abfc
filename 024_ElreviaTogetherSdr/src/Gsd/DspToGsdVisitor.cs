/*
 * Converts the parsed call structure into diagram events. Each visit method creates the matching
 * SdaFactory element under the parent passed in as the argument, copies its expression or
 * parameter, and then visits the children with the new element as their parent. Messages are
 * filtered by call depth, self-calls, property access and the class filter. When repeated messages
 * are excluded, a message whose path was already seen is still drawn, but its children are not
 * visited. Seen paths persist in the instance, so a second traversal with the same visitor treats
 * earlier paths as already seen.
 */
using System;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;
using Elrevia.Together.Sdr.Gsd.Dsp;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd
{
    /// <summary>This visitor traverse the {@link DspEvent} structure and convert it to the SDA one.
    /// </summary>
	internal class DspToGsdVisitor : DspEventVisitor
    {
		private SdaFactory mySdaFactory;
		private SdrOptions myOptions;
		private ClassFilter myClassFilter;
		private readonly DspMessage.PathMode myMessagePathMode;

        /// <summary>
        /// Maps each message path already drawn to its first message; it is filled only when
        /// ExcludeRepeated is on.
        /// </summary>
        private Dictionary<String, DspMessage> myPathToMessage = new Dictionary<String, DspMessage>();

		public DspToGsdVisitor(SdaFactory sdaFactory, SdrOptions options, ClassFilter filter)
        {
			myOptions = options;
			mySdaFactory = sdaFactory;
            myClassFilter = filter;
            // The path mode is 1 when the exclude-repeated mode is SD_CHILD_BASED and 0 otherwise;
            // it is passed to GetPathWithChildren.
            myMessagePathMode = (DspMessage.PathMode)(myOptions.ExcludeRepeatedMode == OpenAPI3.Config.ERMsMode.SD_CHILD_BASED ? 1 : 0);
        }

		/// <summary>
		/// Returns null. Containers that return visitEvent's result therefore also return null, and
		/// only visitMessage returns the element it made.
		/// </summary>
		internal override Object visitEvent(DspEvent processingEvent, Object o)
        {
			visitEventChildren(processingEvent, o);
			return null;
        }

        internal override Object visitMessage(DspMessage message, Object o)
        {
            // A filtered message produces no diagram element, and none of its nested calls are
            // visited.
            if (!canShowProcessingEvent(message))
            {
                return null;
            }

            bool bVisitMessage = true;
            // The first message with a given path is recorded. A later message with the same path
            // still gets its own diagram message, but its nested events are skipped. Example: two
            // messages with equal paths give two arrows, and only the first shows its inner calls.
            if (myOptions.ExcludeRepeated)
            {
                String path = message.GetPathWithChildren(myMessagePathMode);
                if (myPathToMessage.ContainsKey(path))
                {
                    bVisitMessage = false;
                }
                else
                {
                    myPathToMessage[path] = message;
                }
            }

			// The argument is the parent diagram event. The as cast means that an argument of
			// another type gives a null parent.
			SdaProcessingEvent parent = o as SdaProcessingEvent;
			SdaObject destObject = DspToSdaUtil.GetDestinationObject(message, mySdaFactory);
			SdaMessage sdaMessage = mySdaFactory.createMessage(parent, destObject);
			DspToSdaUtil.SetProperties(sdaMessage, message);

            if (bVisitMessage)
            {
				visitEvent(message, sdaMessage);
            }

			return sdaMessage;
        }

        internal bool canShowProcessingEvent(DspMessage dspMessage)
        {
			// Depth is compared with >=. With CallDepth 3, messages at depths 0, 1 and 2 are shown
			// and depth 3 is not.
			if (dspMessage.CallStackDepth >= myOptions.CallDepth)
            {
                return false;
            }

			if (myOptions.ExcludeSelfMessages && dspMessage.ToSelfWithChildren())
            {
                return false;
            }

			if (myOptions.ExcludePropertyAccessors && dspMessage.ToProperty)
            {
                return false;
            }

            // The filter checks both the receiving class and the class of the parent event's
            // target, which is the implementation that sends the message.
            if (myClassFilter != null)
            {
                if (!myClassFilter.showClass(dspMessage.TargetContext.Clazz))
                {
					return false;
                }

                if (!myClassFilter.showClassImplementation(dspMessage.ParentEvent.TargetContext.Clazz))
                {
					return false;
                }
            }

            return true;
        }

        internal override Object visitIteration(DspLoopBody iteration, Object o)
        {
            SdaIteration loopBody = mySdaFactory.createIteration((SdaProcessingEvent)o, iteration.SdaEventType);
			loopBody.Expression = iteration.getExpression();
			return visitEvent(iteration, loopBody);
        }

        internal override Object visitForeach(DspForeach iteration, Object o)
        {
            SdaIteration sdaForeach = mySdaFactory.createIteration(o as SdaProcessingEvent, iteration.SdaEventType);
            sdaForeach.Expression = iteration.getExpression();
            return visitEvent(iteration, sdaForeach);
        }

        internal override Object visitIfEvent(DspIfBlock ifEvent, Object o)
        {
            SdaIfEvent sdaIf = mySdaFactory.createIf((SdaProcessingEvent)o);
			sdaIf.Expression = ifEvent.getExpression();
			visitEvent(ifEvent, sdaIf);

            // The else element is created from the if element rather than from the original
            // parent. visitIfEvent returns null whether or not an else exists.
            DspElseBlock elseEvent = ifEvent.getElseEvent();
            if (elseEvent != null)
            {
                SdaElseEvent sdaElse = mySdaFactory.createElse(sdaIf);
                visitEvent(elseEvent, sdaElse);
            }
            
			return null;
        }

        internal override Object visitTryBlock(DspTryBlock tryBlock, Object o)
        {
            SdaTryBlock sdaTry = mySdaFactory.createTryBlock((SdaProcessingEvent)o);
			return visitEvent(tryBlock, sdaTry);
        }

        internal override Object visitCatchBlock(DspCatchBlock catchBlock, Object o)
        {
            SdaCatchBlock sdaCatch = mySdaFactory.createCatchBlock((SdaProcessingEvent)o);
            if (sdaCatch != null && catchBlock != null)
			{
				sdaCatch.Parameter = catchBlock.getParameter();
            }
            
			return visitEvent(catchBlock, sdaCatch);
        }

        internal override Object visitFinallyBlock(DspFinallyBlock finallyBlock, Object o)
        {
            SdaFinallyBlock sdaFinally = mySdaFactory.createFinallyBlock((SdaProcessingEvent)o);
			return visitEvent(finallyBlock, sdaFinally);
        }

        internal override Object visitSwitchBlock(DspSwitchBlock switchBlock, Object o)
        {
            SdaSwitchBlock sdaSwitchBlock = mySdaFactory.createSwitchBlock((SdaProcessingEvent)o);
			sdaSwitchBlock.Expression =  switchBlock.getParameter();
			return visitEvent(switchBlock, sdaSwitchBlock);
        }

        internal override Object visitCaseBlock(DspCaseBlock caseBlock, Object o)
        {
            SdaCaseBlock sdaCaseBlock = mySdaFactory.createCaseBlock((SdaProcessingEvent)o);
			sdaCaseBlock.Expression = caseBlock.getExpressionText();
			return visitEvent(caseBlock, sdaCaseBlock);
        }

        internal override Object visitDefault(DspDefault defaultBlock, Object o)
        {
            SdaDefaultBlock sdaDefaultBlock = mySdaFactory.createDefault((SdaProcessingEvent)o);
            return visitEvent(defaultBlock, sdaDefaultBlock);
        }

        internal void visitEventChildren(DspEvent processingEvent, Object o)
        {
			// Null children are skipped. Every other child's accept receives this visitor and the
			// same parent argument.
			foreach (DspEvent cur in processingEvent.ChildEvents)
			{
				if (cur != null)
				{
					cur.accept(this, o);
				}
			}
        }
    }
}
