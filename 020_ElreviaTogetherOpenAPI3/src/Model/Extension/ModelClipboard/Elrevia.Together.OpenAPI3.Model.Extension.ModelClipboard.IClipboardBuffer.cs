namespace Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard
{
    /// <summary>
    /// IClipboardBuffer is a buffer to serve for cutting / coping / paste operations
    /// </summary>
    public interface IClipboardBuffer
    {
        /// <summary>
        /// Adds an outgoing link to the buffer
        /// </summary>
        /// <param name="id">id of the link to be added</param>
        void addOutgoingLink(int id);

        /// <summary>
        /// Number of outgoing links
        /// </summary>
        /// <returns>Number of outgoing links in the buffer</returns>
        int OutgoingLinkCount
        {
            // The count is meant to bound the index passed to getOutgoingLinkAt. Valid indexes run
            // from zero to this count minus one.
            get;
        }

        /// <summary>
        /// Returns the id of an outgoing link at a certain index
        /// </summary>
        /// <param name="index">the index of the link to be returned</param>
        /// <returns>id of an outgoing link at a certain index</returns>
        int getOutgoingLinkAt(int index);

        /// <summary>
        /// Sets id for a the newly created element
        /// </summary>
        /// <param name="oldId">the id of the element being copied</param>
        /// <param name="newId">the id of the newly created element</param>
        void setCreatedId(int oldId, int newId);

        /// <summary>
        /// Returns the id of the newly created element
        /// </summary>
        /// <param name="oldId">the id of the element with which the newly created element is created</param>
        /// <returns>id of the created element</returns>
        int getCreatedId(int oldId);

        /// <summary>
        /// Returns the id of the origin element
        /// </summary>
        /// <param name="newId">the id of the newly created element</param>
        /// <returns>id of the origin element</returns>
        int getOriginId(int newId);

        /// <summary>
        /// Adds a shortcut in the buffer
        /// </summary>
        /// <param name="id">id of the shortcut to be added</param>
        void addShortcut(int id);

        /// <summary>
        /// Gets the number of shortcut in the buffer
        /// </summary>
        /// <returns>number of shortcuts in the buffer</returns>
        int ShortcutCount
        {
            // The count is meant to bound the index passed to getShortcutAt. Valid indexes run
            // from zero to this count minus one.
            get;
        }

        /// <summary>
        /// Returns the id of a shortcut at a certain index
        /// </summary>
        /// <param name="index">index of the shortcut to be returned</param>
        /// <returns>id of a shortcut at a certain </returns>
        int getShortcutAt(int index);
    }
}
