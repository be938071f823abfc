using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>An entity that holds references to other entities, such as a diagram.</summary>
	public interface ReferenceCollection : Entity, Reference
	{
	}
}
