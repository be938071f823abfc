using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// IUniqueNameDescriptorCollection is a specialized collection the contains only UniqueNameDescriptor items.
    /// IUniqueNameDescriptorEnumerator allow for better usage compared to an IEnumerator
    /// since it returns directly the UniqueNameDescriptor and not an object.
    /// </summary>
	public interface IUniqueNameDescriptorCollection : IExtendedCollection
    {
		/// <summary>
		/// Returns an uniqueNameDescriptor enumerator for working with uniqueNameDescriptors
		/// </summary>
		/// <returns>The uniqueNameDescriptor enumerator.</returns>
		IUniqueNameDescriptorEnumerator DescriptorEnumerator { get;}

    }
}
