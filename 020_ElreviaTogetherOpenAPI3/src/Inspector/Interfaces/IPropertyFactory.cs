using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>Makes the inspector property of an element.</summary>
	public interface IPropertyFactory
	{
		string Id { get; }

		IProperty CreateProperty(Element element);
	}
}
