using System;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// An enumeration over a collection of strings.
    /// </summary>
    public interface StringEnumeration : Enumeration
    {
		/// <summary>
		/// Returns the next string in the enumeration.
		/// </summary>
		/// <returns>The next string in the enumeration.</returns>
		String next();
	}
}
