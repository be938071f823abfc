using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Inspector
{
	/// <summary>A factory that makes several inspector properties of an element.</summary>
	public interface IMultiPropertyFactory : IPropertyFactory
	{
		IProperty[] CreateProperties(Element element);
	}
}
