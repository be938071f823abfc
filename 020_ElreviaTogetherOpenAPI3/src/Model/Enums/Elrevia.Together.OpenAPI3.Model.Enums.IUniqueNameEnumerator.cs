using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// IUniqueNameEnumerator is a specialized version of IEnumerator in order to be
    /// used with specialized containers such as IUniqueNameDescriptorCollection.
    /// </summary>
	public interface IUniqueNameDescriptorEnumerator : System.Collections.IEnumerator
	{
		/// <summary>
		/// Returns a unique name descriptor represntation of the enumeration.
		/// </summary>
		/// <returns>The current descriptor.</returns>
		UniqueNameDescriptor CurrentDescriptor { get;}

	}
}
