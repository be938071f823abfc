using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// An enumeration of the ID's of a collection of elements.
    /// Returned by retrieval functions such as GetOwnedElements.
    /// </summary>
	public interface ElementEnumeration : Enumeration
	{				
		/// <summary>
		/// Returns the next <code>Element</code> in the iteration.
		/// </summary>
		/// <returns>The next element in the iteration.</returns>
		Element next();
	}
}
