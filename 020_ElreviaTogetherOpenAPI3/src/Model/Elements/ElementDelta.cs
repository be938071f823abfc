using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>Ids of the elements added, changed, deleted and moved in one change.</summary>
	public interface ElementDelta
	{
		IIdEnumerator getNewElements();

		IIdEnumerator getChangedElements();

		IIdEnumerator getDeletedElements();

		IIdEnumerator getMovedElements();
	}
}
