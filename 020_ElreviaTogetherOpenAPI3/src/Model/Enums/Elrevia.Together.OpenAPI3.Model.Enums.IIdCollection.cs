using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// IIdCollection is a specialized collection the contains only int items.
    /// IIdEnumerator allow for better usage compared to an IEnumerator
    /// since it returns directly the int and not an object.
    /// </summary>
	public interface IIdCollection : IExtendedCollection
    {
		/// <summary>
		/// Returns an uniqueName enumerator for working with elements
		/// </summary>
		/// <returns>The uniqueName enumerator.</returns>
		IIdEnumerator IdEnumerator { get; }
	}
}
