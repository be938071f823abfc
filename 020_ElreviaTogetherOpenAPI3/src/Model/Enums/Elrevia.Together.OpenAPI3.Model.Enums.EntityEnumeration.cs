using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// An enumeration interface over the ID's of a collection of elements.
    /// Returned by retrieval functions such as GetOwnedElements
    /// @hide until needed.
    /// </summary>
    public interface EntityEnumeration : Enumeration
    {

		/// <summary>
		/// Returns the next <code>Entity</code> in the iteration.
		/// </summary>
		/// <returns> The next entity in the iteration.</returns>
		Entity next();
	}
}
