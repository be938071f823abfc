/*
 * Plugin module that registers the QA action extensions with the extension manager under the
 * Module.QAui group.
 */
using Elrevia.Together.OpenAPI3.Extensibility;

using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.QAui.Actions;
using Elrevia.Together.QAui.QADialog;

namespace Elrevia.Together.QAui
{
    /// <summary>
    /// Summary description for QAuiModule.
    /// </summary>
    public class QAuiModule: TogetherPlugin
    {
        private const string GROUP = "Module.QAui";

        #region Implements TogetherModule
        public override void OnPreload() {
            // OnInstall loads an identical provider, so the actions are registered both at install
            // time and at each preload.
            ExtensionManagerAccess.Manager.Load(new QaActionExtensionProvider(GROUP));
            
            base.OnPreload();
        }

        //not really needed for events but...
        public override void OnLoad() {
            // After the first call sets Loaded, any later OnLoad calls do nothing.
            if (Loaded)
                return;

            Loaded = true;
        }
        #endregion

        public override void OnInstall() {
            ExtensionManagerAccess.Manager.Load(new QaActionExtensionProvider(GROUP));
        }
    }
}
