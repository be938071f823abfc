using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>An element that holds child entities and reference collections.</summary>
	public interface Container
	{
		EntityEnumeration childEntities();

		ReferenceCollectionEnumeration childReferenceCollections();

		EntityEnumeration children();

		bool canCreateChildEntity(string shapeType, Entity template);

		Entity createChildEntity(string shapeType, Entity template);

		bool canCreateChildReferenceCollection(string shapeType, Entity template);

		ReferenceCollection createChildReferenceCollection(string shapeType, Entity template);
	}
}
