/*
 * Declares one visit method for each event interface. Each takes the same object o and string lang
 * arguments as SdaProcessingEvent.accept and returns object, so a visitor can build a result of
 * any type.
 */
namespace Elrevia.Together.OpenAPI3.SDA
{
	public interface SdaProcessingEventVisitor {

		/// <summary>
		/// Takes the base interface, so it can receive any event type.
		/// </summary>
		object visitProcessingEvent( SdaProcessingEvent processingEvent, object o, string lang );
		object visitMessage( Events.SdaMessage message, object o, string lang );
		object visitIteration( Events.SdaIteration iteration, object o, string lang );
		object visitConditionalBranching( Events.SdaIfEvent conditionalBranching, object o, string lang );
		object visitElseEvent( Events.SdaElseEvent elseEvent, object o, string lang );
		object visitTryBlock( Events.SdaTryBlock tryBlock, object o, string lang );
		object visitCatchBlock( Events.SdaCatchBlock catchBlock, object o, string lang );
		object visitFinallyBlock( Events.SdaFinallyBlock finallyBlock, object o, string lang );
		object visitSwitchBlock( Events.SdaSwitchBlock finallyBlock, object o, string lang );
		object visitCaseBlock( Events.SdaCaseBlock caseBlock, object o, string lang );
		object visitDefault( Events.SdaDefaultBlock defaultBlock, object o, string lang );
	}
}
