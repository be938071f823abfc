using System;

namespace Elrevia.Together.OpenAPI3.Model.Extension.Performers
{
    /// <summary>
    /// The interface defines the actions an object can perform. The action is specified by the action identifier of the
    /// action. The data that is needed by the operation is packed and passed in the data array. 
    /// </summary>
    /// <since> 5.0 </since>
    /// <see cref="Elrevia.Together.Model.Extension"></see>
	public interface IPerformer
	{

        /// <summary>
        /// Performs an action.
        /// </summary>
        /// <param name="action">action identifier.</param>
        /// <param name="data">data needed by the action.</param>
        /// <returns>returns a generic object - can be only primitive types, arrays, Strings or Elements</returns>
        Object Perform(PerformerAction action, params Object [] data);
	}
}
