using System;
using System.Collections;


namespace Elrevia.Together.OpenAPI3.Model.Enums
{
    /// <summary>
    /// IExtendedCollection is an extended ICollection
    /// interface that add a new method for easy access the 
    /// entries in the collection.
    /// </summary>    
    public interface IExtendedCollection : ICollection
    {
        /// <summary>
        /// Determines whether an element is in the collection.
        /// </summary>
        /// <param name="obj">The value to locate in the collection. The value can be null .</param>
        /// <returns>true if value is found in the collection; otherwise, false.</returns>
        bool Contains(Object obj);
	}
}
