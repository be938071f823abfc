/*
 * Declares a catch block with a settable Parameter, on top of its event and property-map members.
 */
namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	public interface SdaCatchBlock : SdaProcessingEvent, SdaPropertyMap {
		string Parameter {
			get;
			set;
		}
	}
}
