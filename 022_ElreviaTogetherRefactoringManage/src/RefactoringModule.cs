/*
 * Plugin entry point that wires the refactoring engine into the IDE. OnPreload installs the
 * logger, a tracer that discards output, i18n, the SCI gate, the SFU engine, the dialog factory,
 * the UI factory and the platform gate. It then loads the refactoring actions provider under the
 * "Module.Refactoring" group and calls the base preload.
 */
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.Refactoring.Manager.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.Refactoring.Manager.Diagnostic;

using com.elrevia.refactoring.diagnostic;
using com.elrevia.refactoring.gate;
using com.elrevia.refactoring.service.ui;

namespace Elrevia.Together.Refactoring.Manager {
    internal class RefactoringModule : TogetherPlugin {

        private const string GROUP = "Module.Refactoring";

        public override void OnPreload() {
            //     Plugin initialization.
            LoggerImpl.init();
            global::com.elrevia.refactoring.diagnostic.Diagnostic.setTracer(new TracerImpl());
            I18nImpl.init();
            SciGateImpl.Init();
            com.elrevia.refactoring.plugins.sfu.SfuEngineImpl.init();
            
            RefactoringDialogFactoryImpl.init();

            UiFactoryAccess.Factory = new UiFactoryImpl();

            PlatformGateAccess.Gate = new PlatformGateImpl();

            ExtensionManagerAccess.Manager.Load(new RefactoringActionsProvider(GROUP));
            base.OnPreload();
        }

        public override void OnLoad() {
            // The Loaded flag makes repeat calls return at once.
            if (Loaded) {
                return;
            }
            Loaded = true;
        }

        public override void OnInstall() {
            // Registers the same actions provider and group that OnPreload loads.
            ExtensionManagerAccess.Manager.Load(new RefactoringActionsProvider(GROUP));
        }

        /// <summary>
        /// Tracer whose trace method discards all text.
        /// </summary>
        private class TracerImpl : global::com.elrevia.refactoring.diagnostic.Diagnostic.Tracer {
            public void trace( string text ) {
            }
        }
    }
}
