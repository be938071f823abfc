using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>A reference to an entity inside a reference collection (a diagram).</summary>
	public interface Reference : Element, Link
	{
		bool IsInitialized { get; }

		bool IsPropertyReference { get; }

		Entity getEntity();

		Reference getParentReference();

		ReferenceCollection getReferenceCollection();

		ReferenceEnumeration references();

		ReferenceEnumeration propertyReferences();

		bool canAddReference(Entity entity, Reference template);

		Reference addReference(Entity entity, Reference template);
	}
}
