using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// An enumeration over the ID's of a collection of elements.
    /// Returned by retrieval functions such as FindElementsByFQN
    /// </summary>
    public interface UniqueNameDescriptorEnumeration : Enumeration
    {
		/// <summary>
		/// Returns the next <code>UniqueNameDescriptor</code> in the iteration.
		/// </summary>
		/// <returns> the next descriptor in the iteration</returns>
		UniqueNameDescriptor next();
	}
}
