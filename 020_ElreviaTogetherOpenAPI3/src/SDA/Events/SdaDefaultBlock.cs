namespace Elrevia.Together.OpenAPI3.SDA.Events
{
	/// <summary>A processing event that stands for the default block of a switch block.</summary>
	public interface SdaDefaultBlock : SdaProcessingEvent, SdaPropertyMap {
	}
}
