/*
 * Creates SDA events and objects for one model. Each create method builds the implementation
 * object, whose constructor makes the matching diagram element. It then registers the element and
 * wrapper as a pair with the model, so later lookups by element find this wrapper. Initial
 * messages are also recorded in the model's list of initial messages. Arguments arrive as
 * interfaces and are cast to their Impl types with as.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.SDA.Events;
using Elrevia.Together.DiagramInteraction.SDA.Events;

namespace Elrevia.Together.DiagramInteraction.SDA
{
    public class SdaFactoryImpl : SdaFactory
    {
        /// <summary>
        /// Requires the model to be an SdaModelImpl: the as cast yields null for any other model,
        /// and every create method dereferences this field to register its result.
        /// </summary>
        private SdaModelImpl mySdaModel;

        public SdaFactoryImpl(SdaModel sdaModel)
        {
            mySdaModel = sdaModel as SdaModelImpl;
        }

        /// <summary>
        /// Uses the object-to-object message constructor, so the message gets a chain number in the
        /// interaction; addInitialMessage runs after the pair is registered.
        /// </summary>
        public SdaMessage createInitialMessage(SdaObject sourceObject, SdaObject destinationObject)
        {
            SdaMessageImpl initialMessage =
                new SdaMessageImpl(sourceObject as SdaObjectImpl,
                    destinationObject as SdaObjectImpl);
            mySdaModel.addCorrespondingPair(initialMessage.CorrespondingElement, initialMessage);
            mySdaModel.addInitialMessage(initialMessage);
            return initialMessage;
        }

        public SdaDefaultBlock createDefault(SdaProcessingEvent predecessorEvent)
        {
            SdaDefaultBlockImpl sdaDefault = new SdaDefaultBlockImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(sdaDefault.CorrespondingElement, sdaDefault);
            return sdaDefault;
        }

        /// <summary>
        /// The event type passes unchanged to SdaIterationImpl, together with the predecessor.
        /// </summary>
        public SdaIteration createIteration(SdaProcessingEvent predecessorEvent, SdaEventType type)
        {
            SdaIterationImpl iteration =
                new SdaIterationImpl(predecessorEvent as SdaProcessingEventImpl, type);
            mySdaModel.addCorrespondingPair(iteration.CorrespondingElement, iteration);
            return iteration;
        }

        public SdaCaseBlock createCaseBlock(SdaProcessingEvent predecessorEvent)
        {
            SdaCaseBlockImpl caseBlock = new SdaCaseBlockImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(caseBlock.CorrespondingElement, caseBlock);
            return caseBlock;
        }

        public SdaIfEvent createIf(SdaProcessingEvent predecessorEvent)
        {
            SdaConditionalBranchingImpl ifEvent = new SdaConditionalBranchingImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(ifEvent.CorrespondingElement, ifEvent);
            return ifEvent;
        }

        public SdaElseEvent createElse(SdaProcessingEvent predecessorEvent)
        {
            SdaElseEventImpl elseEvent =
                new SdaElseEventImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(elseEvent.CorrespondingElement, elseEvent);
            return elseEvent;
        }

        /// <summary>
        /// Overload for an explicit if event: it is cast to SdaConditionalBranchingImpl and then to
        /// SdaProcessingEventImpl, so it acts as the predecessor just as in the other createElse.
        /// </summary>
        public SdaElseEvent createElse(SdaIfEvent branchingEvent)
        {
            SdaElseEventImpl elseEvent =
                new SdaElseEventImpl((SdaProcessingEventImpl)(branchingEvent as SdaConditionalBranchingImpl));
            mySdaModel.addCorrespondingPair(elseEvent.CorrespondingElement, elseEvent);
            return elseEvent;
        }

        /// <summary>
        /// An object has no predecessor; it is built on the model's CorrespondingDiagram.
        /// </summary>
        public SdaObject createObject()
        {
            SdaObjectImpl result = new SdaObjectImpl(mySdaModel.CorrespondingDiagram);
            mySdaModel.addCorrespondingPair(result.CorrespondingElement, result);
            return result;
        }

        public SdaCatchBlock createCatchBlock(SdaProcessingEvent predecessorEvent)
        {
            SdaCatchBlockImpl sdaCatch = new SdaCatchBlockImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(sdaCatch.CorrespondingElement, sdaCatch);
            return sdaCatch;
        }

        /// <summary>
        /// Uses the event-to-object constructor. The sender is the predecessor's object, or its
        /// destination when the predecessor is a message, and the message is numbered by order
        /// within the activation.
        /// </summary>
        public SdaMessage createMessage(SdaProcessingEvent predecessorEvent, SdaObject destinationObject)
        {
            SdaMessageImpl result = new SdaMessageImpl(predecessorEvent as SdaProcessingEventImpl, destinationObject as
                SdaObjectImpl);
            mySdaModel.addCorrespondingPair(result.CorrespondingElement, result);
            return result;
        }

        public SdaTryBlock createTryBlock(SdaProcessingEvent predecessorEvent)
        {
            SdaTryBlockImpl tryBlock = new SdaTryBlockImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(tryBlock.CorrespondingElement, tryBlock);
            return tryBlock;
        }

        public SdaFinallyBlock createFinallyBlock(SdaProcessingEvent predecessorEvent)
        {
            SdaFinallyBlockImpl finallyBlock = new SdaFinallyBlockImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(finallyBlock.CorrespondingElement, finallyBlock);
            return finallyBlock;
        }

        public SdaSwitchBlock createSwitchBlock(SdaProcessingEvent predecessorEvent)
        {
            SdaSwitchBlockImpl switchBlock = new SdaSwitchBlockImpl(predecessorEvent as SdaProcessingEventImpl);
            mySdaModel.addCorrespondingPair(switchBlock.CorrespondingElement, switchBlock);
            return switchBlock;
        }

        /// <summary>
        /// Both batch mode calls are empty, so every create method builds and registers its result
        /// at once whether or not batch mode was started.
        /// </summary>
        public void endBatchMode()
        {
        }

        public void startBatchMode()
        {
        }
    }
}
