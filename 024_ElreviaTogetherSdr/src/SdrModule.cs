/*
 * Registers the plug-in's action extensions, all under one group name, with the extension manager.
 * OnLoad uses the inherited Loaded flag so it registers once, while OnInstall registers on each
 * call. SdRtAccess keeps one shared SdrManager.
 */
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Resources;

using Elrevia.Together.Sdr.Actions;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr {
    public class SdrModule: TogetherPlugin {

        private const string GROUP ="Module.SdRoundTrip";

        public override void OnLoad() {
            if (Loaded)
                return;

            Loaded = true;
            ExtensionManagerAccess.Manager.Load(new SdrActionsExtensionProvider(GROUP));
        }

        public override void OnInstall() {
            ExtensionManagerAccess.Manager.Load(new SdrActionsExtensionProvider(GROUP));
        }
    }

    /// <summary>
    /// The instance of SdrManager.
    /// </summary>
    internal class SdRtAccess {
        static private SdrManager m_objInstance;
        
        static public SdrManager Manager {
            get {
                return m_objInstance;
            }
            set {
                // Write-once: only the first non-null value sticks, later sets are ignored, and
                // setting null while empty leaves it empty.
                if (m_objInstance == null)
                    m_objInstance = value;
            }
        }
    }

}
