using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// IElementEnumerator is a specialized version of IEnumerator in order to be
    /// used with specialized containers such as IElementCollection, IIdCollection,
    /// IUniqueNameDescriptorCollection.
    /// </summary>
	public interface IElementEnumerator : System.Collections.IEnumerator
	{
		/// <summary>
		/// Returns the current element of the enumeration.
		/// </summary>
		/// <returns>The current element.</returns>
		Element CurrentElement { get;}

	}
}
