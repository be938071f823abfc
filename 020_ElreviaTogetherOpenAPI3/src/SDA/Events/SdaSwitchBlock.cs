/*
 * Declares a switch block with a settable Expression.
 */
namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	public interface SdaSwitchBlock : SdaProcessingEvent, SdaPropertyMap {
		string Expression {
			get;
			set;
		}
	}
}
