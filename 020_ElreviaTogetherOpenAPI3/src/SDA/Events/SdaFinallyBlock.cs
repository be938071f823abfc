namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	/// <summary>A processing event that stands for the finally block of a try block.</summary>
	public interface SdaFinallyBlock : SdaProcessingEvent, SdaPropertyMap {
	}
}
