namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	/// <summary>A processing event that stands for the else branch of a conditional branching.</summary>
	public interface SdaElseEvent : SdaProcessingEvent, SdaPropertyMap {
	}
}
