using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard
{
    /// <summary>
    /// Defines an object for helping in copy and move operations.
    /// Check the <code>CopyHelperInfo</code> class methods
    /// for more details about these methods.
    /// @hide until needed
    /// </summary>
    public interface ICopyHelper
    {
        /// <summary>
        /// Gets value indicating whether an element can be moved.
        /// </summary>
        /// <param name="element">element to be moved</param>
        /// <param name="parent">parent where element should be moved to</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>true - if moving the element is possible; false - if not</returns>
        bool CanMoveTo(Element element, Entity parent, Entity template);

        /// <summary>
        /// Gets value indicating whether an array of elements can be moved.
        /// </summary>
        /// <param name="arrElements">array of elements to be moved</param>
        /// <param name="parent">parent where element should be moved to</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>true - if moving the element is possible; false - if not</returns>
        bool CanMoveTo(Element[] arrElements, Entity parent, Entity template);

        /// <summary>
        /// Moves element to parent.
        /// copies the given element (as a tree up to the composition root or embedding terminator defined by compAnchor)
        /// since this method checks its precondition, you should use canPerformCopy() before.
        /// </summary>
        /// <param name="element">element to be moved</param>
        /// <param name="parent">parent where element should be moved to</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>the new root element resulted from the move operation or null if operation fails as well as its precondition</returns>
        Element MoveTo(Element element, Entity parent, Entity template);

        /// <summary>
        /// Moves elements to parent.
        /// Moves the given elements as a copies (of all subtrees which anchors are defined by <code>compAnchors</code>)
        /// and pastes copies to a new parent.
        /// </summary>
        /// <param name="arrElements">elements to be moved</param>
        /// <param name="parent">parent where element should be moved to</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>the new root elements resulted from the move operation or null if operation fails as well as its precondition</returns>
        Element[] MoveTo(Element[] arrElements, Entity parent, Entity template);


        /// <summary>
        /// Gets value indicating whether an element can be copied to a parent.
        /// </summary>
        /// <param name="element">element to be copied</param>
        /// <param name="parent">parent where element should be copied to</param>
        /// <param name="buffer">a buffer used for the copy operation</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>true - if coping the element is possible; false - if not</returns>
        bool CanCopyTo(Element element, Entity parent, IClipboardBuffer buffer, Entity template);

        /// <summary>
        /// Gets value indicating whether an array of elements can be copied to a parent.
        /// </summary>
        /// <param name="arrElements">array of elements to be copied</param>
        /// <param name="parent">parent where element should be copied to</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>true if copying the element is possible; false if not</returns>
        bool CanCopyTo(Element[] arrElements, Entity parent, Entity template);

        /// <summary>
        /// Copies element as a copy to a new parent.
        /// Copies an element (as a tree up to the composition root or embedding terminator
        /// defined by <code>compAnchor</code>) and pastes copy to a new parent.
        /// </summary>
        /// <param name="element">element to be copied</param>
        /// <param name="parent">parent where element should be copied to</param>
        /// <param name="buffer">a buffer, used in a copy operation</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>the new root element resulted from the copy operation or null if not performed</returns>
        Element CopyTo(Element element, Entity parent, IClipboardBuffer buffer, Entity template);

        /// <summary>
        /// Copies elements to parent.
        /// </summary>
        /// <param name="arrElements">elements to be copied</param>
        /// <param name="parent">parent where element should be copied to</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>the new root elements resulted from the copy operation or null if not performed</returns>
        Element[] CopyTo(Element[] arrElements, Entity parent, Entity template);


        /// <summary>
        /// Checks the possibility of pasting shortcut to container.
        /// </summary>
        /// <param name="arrElements">source elements for paste shortcut operation.</param>
        /// <param name="container">container where can be paste shortcut to.</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>true if the precondition is TRUE</returns>
        bool CanPasteShortcut(Element[] arrElements, Entity container, Entity template);

        /// <summary>
        /// Pastes the source elements to container as an references.
        /// </summary>
        /// <param name="arrElements">source elements for paste shortcut operation.</param>
        /// <param name="container">container where can be paste shortcut to.</param>
        /// <param name="template">An object used by the copy helper</param>
        /// <returns>true if paste shortcut complete successful, false otherwise</returns>
        bool PasteShortcut(Element[] arrElements, Entity container, Entity template);
    }
}
