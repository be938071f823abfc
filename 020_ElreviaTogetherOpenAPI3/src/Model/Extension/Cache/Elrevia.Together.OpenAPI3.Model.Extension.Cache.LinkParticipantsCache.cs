using System;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Extension.Cache
{
    /// <summary>
    /// Object implements this <code>OpenAPI3.Model.Extension.Cache.LinkParticipantsCache</code>
    /// interface has possibility to clear ParticipantsCache. It is used for Design time cache only,
    /// to solve problems when a link participant has been changed or deleted during the other
    /// link participant operation.
    /// </summary>
    public interface LinkParticipantsCache
    {
        /// <summary>
        /// Clears Participant cache.
        /// </summary>
        void ClearParticipantsCache();

        /// <summary>
        /// Clears Participant cache with specified value of sendNotification parameter.
        /// </summary>
        /// <param name="notify">notification flag</param>
        void ClearParticipantsCache(bool notify);
    }
}
