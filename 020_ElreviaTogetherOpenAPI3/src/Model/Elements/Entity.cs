namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>A model entity: a node or a link that can hold children.</summary>
	public interface Entity : Element, Link, Container
	{
	}
}
