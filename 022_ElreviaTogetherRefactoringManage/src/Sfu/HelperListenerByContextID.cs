/*
 * Opens context help in the IDE for a fixed numeric context id. The constructor stores the id, and
 * HelpRequested can be attached to a control's HelpRequested event so that pressing help shows
 * that topic. ShowHelp is also static, so it can be called without an instance.
 */
using Elrevia.Studio.ToolsAPI;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Manager.Sfu
{
  /// <summary>
  /// Summary description for HelperListenerByContextID.
  /// </summary>
  public class HelperListenerByContextID
  {
    #region Fields

    //---------------------------------------------------------

    private int contextId;

    #endregion

    #region Constructors

    //---------------------------------------------------------

    public HelperListenerByContextID(int id)
    {
      contextId = id;
    }

    //---------------------------------------------------------

    #endregion

    #region Methods

    //---------------------------------------------------------

    public void HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ShowHelp(contextId);
    }

    //---------------------------------------------------------

    public static void ShowHelp(int id)
    {
      // The help service is looked up from the IDE on every call rather than cached. If no such
      // service is registered the request is silently dropped.
      Elrevia.Studio.ToolsAPI.IOTAHelpServices helpservices =
        (Elrevia.Studio.ToolsAPI.IOTAHelpServices)
        Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(Elrevia.Studio.ToolsAPI.IOTAHelpServices));
      if (null != helpservices)
        helpservices.ShowContextHelp(id);
    }

    //---------------------------------------------------------

    #endregion
  }
}
