/*
 * Event handlers that open IDE help when a WinForms control raises HelpRequested, one by keyword
 * and one by numeric context id. Each asks the IDE for its help service and does nothing if the
 * service comes back null. Any exception is shown in a message box instead of propagating to the
 * event source. ShowHelp is static, so the context-id path can be used without a listener
 * instance.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Studio.Together
{
    internal class HelperListener
    {
        private string keyword;

        public HelperListener(string keyword)
        {
            this.keyword = keyword;
        }

        public void HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                IHelpService hs = Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(IHelpService)) as IHelpService;
                if (hs != null)
                    hs.ShowHelpFromKeyword(this.keyword);
            }
            catch (System.Exception e)
            {
                string title = ResManager.CallerResourceProvider().GetString("menu_text_model_support_dialog");

                string text;

                string errMsg = e.Message;
                // A null or very short message, for example "x", is replaced by the resource text
                // for missing help; longer messages are shown as they are.
                if (errMsg == null || errMsg.Length < 5)
                    text = ResManager.CallerResourceProvider().GetString("no_help_found_dialog");
                else
                    text = errMsg;

                System.Windows.Forms.MessageBox.Show(text, title);
            }
        }
    }

    public class HelperListenerByContextID
    {
        private int contextId;
        public HelperListenerByContextID(int id)
        {
            this.contextId = id;
        }
        public void HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp(this.contextId);
        }

        public static void ShowHelp(int id)
        {
            try
            {
                // Casting a null result gives null, so a missing service is skipped by the check
                // below rather than throwing.
                IOTAHelpServices hs = (IOTAHelpServices)Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(IOTAHelpServices));
                if (hs != null)
                    hs.ShowContextHelp(id);
            }
            catch (System.Exception e)
            {
                string title = ResManager.CallerResourceProvider().GetString("menu_text_model_support_dialog");
                
                string text;

                string errMsg = e.Message;
                // Same fallback as HelperListener: messages under five characters are replaced by
                // the missing-help resource text.
                if (errMsg == null || errMsg.Length < 5)
                    text = ResManager.CallerResourceProvider().GetString("no_help_found_dialog");
                else
                    text = errMsg;

                System.Windows.Forms.MessageBox.Show(text, title);
            }
        }
    }
}
