namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// An enumeration on an ID of a collection of reference collections.
    /// </summary>
    public interface ReferenceCollectionEnumeration : Enumeration
	{
		/// <summary>
		/// Returns the next ReferenceCollection ID.
		/// </summary>
		/// <returns>The next reference collection ID in the enumeration.</returns>
		Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection next();
	}
}
