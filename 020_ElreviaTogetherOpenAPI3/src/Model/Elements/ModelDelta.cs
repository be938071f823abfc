using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>The elements one model transaction added, changed, deleted and moved.</summary>
	public interface ModelDelta : ElementDelta
	{
		ElementDelta getReferenceCollectionDelta(int id);

		IIdEnumerator getModifiedReferenceCollections();

		IIdEnumerator getDeletedReferenceCollections();

		bool isTotalUpdateRequired();

		IElementEnumerator GetAddedElements();

		IElementEnumerator GetChangedElements();

		IElementEnumerator GetDeletedElements();

		IElementEnumerator GetMovedElements();
	}
}
