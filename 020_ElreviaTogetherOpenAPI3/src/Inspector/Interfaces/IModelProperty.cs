using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>A property of a model element.</summary>
	public interface IModelProperty
	{
		Element ModelElement { get; }
	}
}
