namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>The service that holds the current model.</summary>
	public interface IModelAccessor
	{
		Model Instance { get; }
	}
}
