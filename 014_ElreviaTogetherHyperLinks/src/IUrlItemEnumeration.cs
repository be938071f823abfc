using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.HyperLinks
{
	/// <summary>
	/// An enumeration over the hyperlinks of an element.
	/// </summary>
	public interface IUrlItemEnumeration : Enumeration
	{
		/// <summary>
		/// Returns the next <code>IUrlItem</code> in the iteration.
		/// </summary>
		/// <returns>The next hyperlink in the iteration.</returns>
		IUrlItem next();
	}
}
