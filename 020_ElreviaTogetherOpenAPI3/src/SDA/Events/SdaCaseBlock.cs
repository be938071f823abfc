/*
 * Declares a case block with a settable Expression, on top of its event and property-map members.
 */
namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	public interface SdaCaseBlock : SdaProcessingEvent, SdaPropertyMap {
		string Expression {
			get;
			set;
		}
	}
}
