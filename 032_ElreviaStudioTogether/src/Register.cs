/*
 * Registration and Initialization Code
 */

using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Studio.Together.Impl;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Studio.Together.Impl.Toolbox;
using Elrevia.Studio.Together.Impl.Undo;
using Elrevia.Studio.Together.Menu;
using Elrevia.Together.OpenAPI3.IDECore.Output;
using Elrevia.Studio.Together.Impl.Output;
using Elrevia.Together.OpenAPI3.IDECore.Progress;
using Elrevia.Studio.Together.Impl.Progress;
using Elrevia.Studio.Together.Impl.MessagePane;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Studio.Together.Impl.Config;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.IDECore.SourceCodeEditor;
using Elrevia.Studio.Together.Impl.Project;
using Elrevia.Together.Core;
using Elrevia.Together.Actions;
using Elrevia.Together.Core.Plugin;
using Elrevia.Studio.Together.Property;
using Elrevia.Studio.Together.Property.Adapter;

using TStudio = Branetec.Studio.Modeling.Interop.TogetherInterop2;
using Elrevia.Together.InternalAPI.License;

namespace Elrevia.Studio.Together {
    /// <summary>
    /// Installed only to be registered; it lets every message through unchanged.
    /// </summary>
    class MessageFilter : IMessageFilter {
        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message m) {
            return false;
        }

        #endregion
    }


    public class Register {

        public const string TEST_EXECUTABLE_SUFFIX = "tests.exe";

        /// <summary>
        /// The order matters: services must be added before manager.Startup, and the event listener
        /// must be ready before contributed first-use code looks up services.
        /// </summary>
        public static void IDERegister() {
            // configure the GlobalLog
            int logLevel = 10;
            // Level 10 is passed as given; GlobalLog decides what it means.
            GlobalLog.Setup(logLevel);

            // start the model tracer
            ModelTracer.Startup();

            // init interaction services ...
            IServiceProviderManager manager = (IServiceProviderManager)TogetherCore.GetServiceProvider();

            manager.AddService(typeof(IIdeService), new QUAVABEXIdeServiceImpl());

            manager.AddService(typeof(IToolboxManager), new QUAVABEXToolboxManager());

            manager.AddService(typeof(IIdeProgressIndicator), new QUAVABEXIdeProgressIndicatorImpl());

            manager.AddService(typeof(IIdeOutput), new QUAVABEXIdeOutputImpl());

            manager.AddService(typeof(ITogetherConfigManager), new QUAVABEXTogetherConfigManager());

            manager.AddService(typeof(IPluginConfig), new QUAVABEXPluginConfig());

            manager.AddService(typeof(IIdeSourceCodeEditor), new QUAVABEXIdeSourceCodeEditor());

            // Must be set before the licence check further down, which reads it.
            Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new QUAVABEXLicenseManagerImpl();

            // some services are registered on first use as provider to model FS is not defined yet

            // start the controler
            manager.Startup();

            // initialize undo
            new SciUndoProvider();

            // initialize smart tags
            new ActionManager();

            // start together core
            TogetherCore.Start();

            // QUAVABEX: contributed first-use code will attempt to use the Services manager when resolving Plugin tags, etc.
            // So create and initialize it before loading the plugins, below.
            QUAVABEXEventListener.Instance.Init();

            SciGate.Init();

            Application.AddMessageFilter(new MessageFilter());

            // initialize selection listener
            new Selection.SelectionListener();

            // The project manager context menu is created only when modeling is licensed; the
            // formatting menu is always created.
            if (LicenseManagerAccess.LicenseManager.IsModelingEnabled()) {
                new ProjectManagerContextMenu();
            }            

            new FormatProjectContextMenu();

            new MessagePaneManagerImpl(new QUAVABEXMessagePaneProvider());


            // instantiate the menu helper singleton - due to "first-chance exception" in the delayed intialization, instantiate it here
            MenuHelper.Instance.ImmediateInitialize();

            // this one adds menu "Check model" / Refactoring
            TVSRefactoringItem.initialize();
        }

        /// <summary>
        /// Runs later than IDERegister, once plugins can be loaded and the menu API is available.
        /// </summary>
        internal  static void DoDefferedRegistration() {
            // load and initialize plugins
            PluginManager.Launch();

            // Initialize menu helper - API is available only after DisplaySingletonRuntime
            MenuHelper.Instance.DelayedInitialize();

            TStudio.CSharpLoaded();
        }

        private static IIdeClientService ClientService {
            get { return IdeClientService.Instance; }
        }
    }
}
