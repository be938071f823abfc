/*
 * Declares an if event with a settable Expression and a read-only link to its else event.
 */
namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	public interface SdaIfEvent : SdaProcessingEvent, SdaPropertyMap {
		SdaElseEvent ElseEvent {
			get;
		}
		string Expression {
			get;
			set;
		}
	}
}
