/*
 * Wraps a real SdaFactory so that creating diagram parts also advances a shared progress bar. Each
 * create call is forwarded to the wrapped factory and makes one advance call. Object creation sets
 * the first flag, message creation sets the second, and every branch, loop and block creation sets
 * the third. Batch-mode calls are forwarded without any progress. The wrapper returns whatever the
 * wrapped factory returns and adds no checks of its own.
 */
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.Sdr.Gsd {
    /// <summary>
    /// Holds the real SDAFactory, but intercepts all calls of the pattern "createSomething"
    /// in order to have a progress bar ticking.
    /// </summary>
    public class ProxySDAFactory : SdaFactory {
        /// <summary>
        /// This is the factory that does the real work; every call is delegated to it.
        /// </summary>
        private SdaFactory myActualFactory;
        /// <summary>
        /// The progress object is shared with the caller and advanced on each create call.
        /// </summary>
        private SdrProgress myProgress;

        public ProxySDAFactory(SdaFactory factory, SdrProgress prog) {
            this.myActualFactory = factory;
            this.myProgress = prog;
        }

        public SdaObject createObject() {
            SdaObject result = this.myActualFactory.createObject();
            // Progress advances only after the wrapped call returns, so a throwing factory adds no
            // tick here.
            this.myProgress.advance(true, false, false);
            return result;
        }

        public SdaMessage createInitialMessage(SdaObject sourceObject, SdaObject destinationObject) {
            SdaMessage result = this.myActualFactory.createInitialMessage(sourceObject, destinationObject);
            // The initial message counts as a message, the same as createMessage.
            this.myProgress.advance(false, true, false);
            return result;
        }

        public SdaMessage createMessage(SdaProcessingEvent predecessorEvent, SdaObject destinationObject) {
            SdaMessage result = this.myActualFactory.createMessage(predecessorEvent, destinationObject);
            this.myProgress.advance(false, true, false);
            return result;
        }

        public SdaIfEvent createIf(SdaProcessingEvent predecessorEvent) {
            SdaIfEvent result = this.myActualFactory.createIf(predecessorEvent);
            // Conditional, else and iteration events all use the third flag.
            this.myProgress.advance(false, false, true);
            return result;
        }

        public SdaElseEvent createElse(SdaIfEvent branchingEvent) {
            SdaElseEvent result = this.myActualFactory.createElse(branchingEvent);
            this.myProgress.advance(false, false, true);
            return result;
        }

        public SdaElseEvent createElse(SdaProcessingEvent predecessorEvent) {
            SdaElseEvent result = this.myActualFactory.createElse(predecessorEvent);
            this.myProgress.advance(false, false, true);
            return result;
        }

        public SdaIteration createIteration(SdaProcessingEvent predecessorEvent, SdaEventType type) {
            SdaIteration result = this.myActualFactory.createIteration(predecessorEvent, type);
            this.myProgress.advance(false, false, true);
            return result;
        }

        public SdaTryBlock createTryBlock(SdaProcessingEvent predecessorEvent) {
            // From here to createDefault the advance comes before delegation, so these calls tick
            // even if the wrapped factory throws.
            this.myProgress.advance(false, false, true);
            return this.myActualFactory.createTryBlock(predecessorEvent);
        }

        public SdaCatchBlock createCatchBlock(SdaProcessingEvent predecessorEvent) {
            this.myProgress.advance(false, false, true);
            return this.myActualFactory.createCatchBlock(predecessorEvent);
        }

        public SdaFinallyBlock createFinallyBlock(SdaProcessingEvent predecessorEvent) {
            this.myProgress.advance(false, false, true);
            return this.myActualFactory.createFinallyBlock(predecessorEvent);
        }

        public SdaSwitchBlock createSwitchBlock(SdaProcessingEvent predecessorEvent) {
            this.myProgress.advance(false, false, true);
            return this.myActualFactory.createSwitchBlock(predecessorEvent);
        }

        public SdaCaseBlock createCaseBlock(SdaProcessingEvent predecessorEvent) {
            this.myProgress.advance(false, false, true);
            return this.myActualFactory.createCaseBlock(predecessorEvent);
        }

        public SdaDefaultBlock createDefault(SdaProcessingEvent predecessorEvent) {
            this.myProgress.advance(false, false, true);
            return this.myActualFactory.createDefault(predecessorEvent);
        }

        /// <summary>
        /// Batch-mode calls are passed straight through and do not touch progress.
        /// </summary>
        public void startBatchMode() {
            this.myActualFactory.startBatchMode();
        }

        public void endBatchMode() {
            this.myActualFactory.endBatchMode();
        }
    }
}
