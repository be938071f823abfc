using System;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Extension.Cache
{
    /// <summary>
    /// Object implements the <code>PropertyCache</code>
    ///	interface has possibility to ClearAll Property Cache.
    /// </summary>
    public interface PropertyCache
    {
        /// <summary>
        /// Clears properties cache for passed property name.
        /// </summary>
        void ClearPropertyCache(String propertyName);

        /// <summary>
        /// Clears properties cache for passed property name.<br></br>
        /// The sendNotification param specifies if notification is to be send.
        /// </summary>
        /// <param name="propertyName">name of property which cache is to be cleared</param>
        /// <param name="sendNotification">notification flag</param>
        void ClearPropertyCache(String propertyName, bool sendNotification);
    }
}
