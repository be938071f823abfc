using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// It is a specialized collection the contains only Element items.
    /// ElementEnumerator allow for better usage compared to an IEnumerator
    /// since it returns directly the Element and not an object.
    /// </summary>
	public interface IElementCollection : IExtendedCollection
    {
		/// <summary>
		/// Returns an element enumerator for working with elements
		/// </summary>
		/// <returns>The element enumerator.</returns>
		IElementEnumerator ElementEnumerator { get;}

    }
}
