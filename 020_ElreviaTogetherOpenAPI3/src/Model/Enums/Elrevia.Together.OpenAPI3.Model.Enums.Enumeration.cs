using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.OpenAPI3.Model.Enums
{
	/// A <code>Enumeration</code> interface over the Id's of a collection of elements.
	/// Returned from retrieval functions such as <code>getAttributes()</code> and <code>findElements()</code>
	public interface Enumeration
	{
        
		/// <summary>
		/// Returns whether there are more elements.
		/// </summary>
		/// <returns>true if more elements exist, otherwise false.</returns>
		bool hasMoreElements();

		/// <summary>
		/// Returns the next element in the enumeration, if such a one exists.
		/// </summary>
		/// <returns>The next element.</returns> 
		object nextElement();

		/// <summary>
		/// Resets the enumeration to its first element.
		/// </summary>
		void Reset();

		/// <summary>
		/// Returns the count of elements in the enumeration.
		/// </summary>
		/// <returns>The count of the elements.</returns>
		int getCount();

        //new interface to access collection objects directly
        ICollection Collection { get; }
	}
}
