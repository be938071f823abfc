using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// An enumeration interface over the Id's of a collection of references.
    /// Returned by retrieval functions such as getAttributes() and findElements().
    /// </summary>
    public interface ReferenceEnumeration : Enumeration
    {
		/// <summary>
		/// Returns the next Reference ID.
		/// </summary>
		/// <returns>The Reference ID.</returns>
		Reference next();
	}
}
