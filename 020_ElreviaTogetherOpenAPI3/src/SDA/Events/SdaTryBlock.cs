namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	/// <summary>A processing event that stands for a try block.</summary>
	public interface SdaTryBlock : SdaProcessingEvent, SdaPropertyMap {
	}
}
