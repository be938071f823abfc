namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>An element that can join a source and a destination.</summary>
	public interface Link
	{
		Element Source { get; }

		Element Destination { get; }

		bool canSetParticipants(Entity source, Entity dest);

		bool setParticipants(Entity source, Entity dest);
	}
}
