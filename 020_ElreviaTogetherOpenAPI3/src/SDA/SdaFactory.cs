/*
 * Declares creation of sequence objects and events. Apart from the initial message, which takes a
 * source and a destination object, each event is created from a predecessor event. startBatchMode
 * and endBatchMode are declared as a pair.
 */
using Elrevia.Together.OpenAPI3.SDA.Events;

namespace Elrevia.Together.OpenAPI3.SDA
{
	public interface SdaFactory {

		SdaObject createObject();

		Events.SdaMessage createInitialMessage( SdaObject sourceObject, SdaObject destinationObject );

		Events.SdaMessage createMessage( SdaProcessingEvent predecessorEvent, SdaObject destinationObject );

		SdaIfEvent createIf( SdaProcessingEvent predecessorEvent );

		/// <summary>
		/// SdaIfEvent extends SdaProcessingEvent. A call whose argument has the static type
		/// SdaIfEvent therefore binds to this overload; cast the argument to SdaProcessingEvent to
		/// reach the next one.
		/// </summary>
		SdaElseEvent createElse( SdaIfEvent branchingEvent );

		SdaElseEvent createElse( SdaProcessingEvent predecessorEvent );

		/// <summary>
		/// The only creator that takes an SdaEventType as well as the predecessor event.
		/// </summary>
		SdaIteration createIteration( SdaProcessingEvent predecessorEvent, SdaEventType type );

		SdaTryBlock createTryBlock( SdaProcessingEvent predecessorEvent );

		SdaCatchBlock createCatchBlock( SdaProcessingEvent predecessorEvent );

		SdaFinallyBlock createFinallyBlock( SdaProcessingEvent predecessorEvent );

		SdaSwitchBlock createSwitchBlock( SdaProcessingEvent predecessorEvent );

		SdaCaseBlock createCaseBlock( SdaProcessingEvent predecessorEvent );

		SdaDefaultBlock createDefault( SdaProcessingEvent predecessorEvent );

		void startBatchMode();

		void endBatchMode();
	}
}
