using System.Runtime.InteropServices;
using Elrevia.Studio.Interop;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Together.Document
{
  /// <summary>
  /// COM Callable Whidbey COM for a diagram document
  /// </summary>
  [ComVisible(true)]
  [Guid("B71C8094-50ED-44fe-9A5B-81E9DDA22C1F")]
  public interface IBDSDiagramDocument
  {
    //
    // Clipboard and other editing operations
    //

    /// <summary>
    /// Can copy.
    /// </summary>
    /// <returns>
    /// True if copy is supported in the current state
    /// </returns>
    bool CanCopy();

    /// <summary>
    /// Can cut.
    /// </summary>
    /// <returns>
    /// True if cut is supported in the current state
    /// </returns>
    bool CanCut();

    /// <summary>
    /// Can paste.
    /// </summary>
    /// <returns>
    /// True if paste is supported in the current state
    /// </returns>
    bool CanPaste();

    /// <summary>
    /// Determine whether a select-all op is valid in the current state.
    /// </summary>
    /// <returns>
    /// True if select-all is supported in the current state
    /// </returns>
    bool CanSelectAll();

    /// <summary>
    /// Can delete.
    /// </summary>
    /// <returns>
    /// True if delete is supported in the current state
    /// </returns>
    bool CanDelete();

    /// <summary>
    /// Can undo.
    /// </summary>
    /// <returns>
    /// True if undo is supported in the current state
    /// </returns>
    bool CanUndo();

    /// <summary>
    /// Can redo.
    /// </summary>
    /// <returns>
    /// True if redo is supported in the current state
    /// </returns>
    bool CanRedo();

    /// <summary>
    /// Can print.
    /// </summary>
    /// <returns>
    /// True if printing is supported in the current state
    /// </returns>
    bool CanPrint();

    //
    // clipboard and editor operations
    //
    /// <summary>
    /// Copies the current content of the diagram to the clipboard in
    /// native format and also as a metafile.
    /// </summary>
    void Copy();

    /// <summary>
    /// Cut
    /// </summary>
    void Cut();

    /// <summary>
    /// Pastes the current content of the onto diagram.
    /// </summary>
    void Paste();

    /// <summary>
    /// Delete
    /// </summary>
    void Delete();

    /// <summary>
    /// Select all
    /// </summary>
    void SelectAll();

    /// <summary>
    /// Perform an undo operation if the edit history allows it.
    /// </summary>
    void Undo();

    /// <summary>
    /// Perform a redo operation if the edit history allows it.
    /// </summary>
    void Redo();

    /// <summary>
    /// Print the document if principled to do so
    /// </summary>
    void Print();

    /// <summary>
    /// Runs a find dialog on the document.
    /// </summary>
    void Find();

    /// <summary>
    /// Find again
    /// </summary>
    void FindAgain();

    /// <summary>
    /// Return the interop window for the form
    /// </summary>
    /// <returns>
    /// The interop window
    /// </returns>
    IInteropWindow GetInteropWindow();

    //
    // General document management
    //

    /// <summary>
    /// Save the document
    /// </summary>
    void Save();
    
    /// <summary>
    /// Is the diagram modified?
    /// </summary>
    /// <returns>
    /// True if it has been modified since last save
    /// </returns>
    bool IsModified();

    /// <summary>
    /// Return the title of the document
    /// </summary>
    /// <returns>
    /// The title
    /// </returns>
    string GetName();

    /// <summary>
    /// Return the filename of the document
    /// </summary>
    /// <returns>
    /// The file name
    /// </returns>
    string GetFileName();
  }
}
