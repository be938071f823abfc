/*
 * Declares an iteration event whose loop Expression can be read and set.
 */
namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	public interface SdaIteration : SdaProcessingEvent, SdaPropertyMap {
		string Expression {
			get;
			set;
		}
	}
}
