using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard
{
    /// <summary>
    /// Defines an object that can perform copy / paste operations on an (Element and 
    /// ElementCollection objects). The copy/cut/paste functionality is intented for makeing
    /// easier many Copy helper methods.
    /// </summary>
    public interface IModelClipboard
    {
        /// <summary>
        /// Inidicates that the Last operation was Copy and NOT Cut
        /// </summary>
        /// <returns>true if the last operation was a copy, false otherwise</returns>
        bool IsCopied
        {
            // IsCopied tells a paste after copy from one after cut. It says nothing when IsEmpty
            // is true.
            get;
        }

        /// <summary>
        /// Inidicates that the clipboard is empty.
        /// </summary>
        /// <returns>true if the clipboard is empty, false otherwise</returns>
        bool IsEmpty
        {
            // CanPaste is documented as false while IsEmpty is true.
            get;
        }

        /// <summary>
        /// Checks whether copy is possible to clipboard from container.
        /// </summary>
        /// <param name="element">source element for copy operation.</param>
        /// <returns>true if CopyToClipboard can be called</returns>
        bool CanCopy(Element element);

        /// <summary>
        /// Checks whether copy is possible to clipboard from container.
        /// </summary>
        /// <param name="arrElements">source elements for copy operation.</param>
        /// <returns>true if CopyToClipboard can be called</returns>
        bool CanCopy(Element[] arrElements);

        /// <summary>
        /// Copies model element to clipboard.
        /// </summary>
        /// <param name="element">source element for copy operation.</param>
        /// <returns>true if copy successful, false otherwise</returns>
        bool Copy(Element element);

        /// <summary>
        /// Copies model elements to clipboard.
        /// </summary>
        /// <param name="arrElements">source elements for copy operation.</param>
        /// <returns>true if copy successful, false otherwise</returns>
        bool Copy(Element[] arrElements);

        /// <summary>
        /// Checks whether cut is possible to clipboard from container.
        /// </summary>
        /// <param name="element">source element for cut operation.</param>
        /// <returns>true if CutToClipboard can be called</returns>
        bool CanCut(Element element);

        /// <summary>
        /// Checks whether cut is possible to clipboard from container.
        /// </summary>
        /// <param name="arrElements">source elements for cut operation.</param>
        /// <returns>true if CutToClipboard can be called</returns>
        bool CanCut(Element[] arrElements);

        /// <summary>
        /// Moves element to clipboard.
        /// </summary>
        /// <param name="element">source element for cut operation.</param>
        /// <returns>true if cut successful, false otherwise</returns>
        bool Cut(Element element);

        /// <summary>
        /// Moves elements to clipboard.
        /// </summary>
        /// <param name="arrElements">source elements for cut operation.</param>
        /// <returns>true if cut successful, false otherwise</returns>
        bool Cut(Element[] arrElements);

        /// <summary>
        /// Clears the clipboard. Invalidates the clipboard
        /// </summary>
        void Clear();

        /// <summary>
        /// Checks the possibility of pasting from clipboard to container.
        /// <br></br> paste will NOT will work if the clipboard is empty
        /// </summary>
        /// <param name="container">container where can be paste to.</param>
        /// <param name="template">template for copy operation.</param>
        /// <returns>true if the precondition is TRUE</returns>
        bool CanPaste(Entity container, Entity template);

        /// <summary>
        /// Paste elements from the clipboard.
        /// </summary>
        /// <param name="container">container where can be paste to.</param>
        /// <param name="template">template for copy operation.</param>
        /// <returns>root elements of the created tree</returns>
        Element[] Paste(Entity container, Entity template);

        /// <summary>
        /// Checks the possibility of pasting shortcut to container.
        /// </summary>
        /// <param name="container">container where can be paste shortcut to.</param>
        /// <param name="template">template for paste shortcut operation.</param>
        /// <returns>true if the precondition is TRUE</returns>
        bool CanPasteShortcut(Entity container, Entity template);

        /// <summary>
        /// Pastes the source elements to container as an references.
        /// </summary>
        /// <param name="container">container where can be paste shortcut to.</param>
        /// <param name="template">template for paste shortcut operation.</param>
        /// <returns>true if paste shortcut complete successful, false otherwise</returns>
        bool PasteShortcut(Entity container, Entity template);

        /// <summary>
        /// Gets a collection of elements representing the last content
        /// of the clipboard.
        /// </summary>
        /// <returns>array of elements.</returns>
        Element[] GetContent();
    }
}
