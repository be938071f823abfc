using System.Runtime.InteropServices;
using Elrevia.Studio.Interop;
using Elrevia.Studio.ToolsAPI;
using System;

namespace Branetec.Studio.Modeling.Interop
{
  /// <summary>
  /// COM-visible settings interface
  /// </summary>
  [ComVisible(true)]
  [Guid("F81F1582-757B-4fd1-B6E7-6C9BFC0EE212")]
  public interface ITogetherHost2
  {
    #region Extensions added for CSharp Win32
    /// <summary>
    /// Open a diagram
    /// </summary>
    /// <param name="fileName">The full file name with path</param>
    /// <param name="show">Open the diagram even if hidden</param>
    void OpenDiagram(String fileName, bool show);

    /// <summary>
    /// Activate the model view
    /// </summary>
    void Activate();

    /// <summary>
    /// Force the model view to be shown
    /// </summary>
    void ForceShowModelView();

    /// <summary>
    /// Notify that a diagram document has modified.
    /// </summary>
    /// <param name="fileName">The full path name of the diagram document</param>
    void DiagramDocumentModified(string fileName);

    /// <summary>
    /// Display the control as dockable in QUAVABEX.  Host needs to supply the
    /// InteropWindow.
    /// (used in Win32 to show Class Browser as a dockable control)
    /// </summary>
    /// <returns>
    /// Nothing
    /// </returns>
    void ShowDockable(IInteropWindow control, String caption, String id);

    /// <summary>
    /// Activate the dockable control having the specificied name
    /// </summary>
    /// <returns>
    /// Nothing
    /// </returns>
    void ActivateDockable(String id);

    /// <summary>
    /// Close the dockable control.
    /// </summary>
    /// <returns>
    /// Nothing
    /// </returns>
    void CloseDockable(String id);

    /// <summary>
    /// Show a URL in a browser
    /// </summary>
    /// <param name="url">The URL</param>
    void ShowURL(String url);

    /// <summary>
    /// Report if the model view window is visible
    /// </summary>
    /// <returns>True if visible, false otherwise</returns>
    bool IsModelViewActive();

    /// <summary>
    /// Report if the Class browser is visible
    /// </summary>
    /// <returns>True if visible, false otherwise</returns>
    bool IsClassBrowserVisible();

    /// <summary>
    /// Force the class browser to refresh
    /// </summary>
    void ForceUpdateClassBrowser();
    #endregion
  }
}
