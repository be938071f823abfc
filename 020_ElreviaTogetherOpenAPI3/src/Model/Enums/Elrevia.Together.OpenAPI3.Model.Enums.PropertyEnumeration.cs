using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// An enumeration over the ID's of a collection of properties.
    /// Returned by retrieval functions such as GetOwnedElements
    /// </summary>
    public interface PropertyEnumeration : Enumeration
    {
		/// <summary>
		/// Returns the next <code>Property</code> in the iteration.
		/// </summary>
		/// <returns>The next property in the iteration.</returns>
		Property next();
	}
}
