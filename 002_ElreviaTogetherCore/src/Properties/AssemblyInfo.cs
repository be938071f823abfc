using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Undo;

// The module PluginManager creates from this assembly, and the services ServiceProviderBase registers
// from it; the listeners are started with the services so they receive events from the start.
[assembly: TogetherPlugin(typeof(Elrevia.Together.Core.CoreModule))]
[assembly: TogetherService(typeof(INotificationDispatcher), typeof(Elrevia.Together.Core.Notify.NotificationDispatcher), true, false)]
[assembly: TogetherService(typeof(IExtensionProviderManager), typeof(Elrevia.Together.Core.ExtensionProviderManager.ExtensionProviderManagerImpl), true, false)]
[assembly: TogetherService(typeof(Elrevia.Together.Core.Project.ProjectManager), true, true, typeof(IIdeProjectManager), typeof(IIdeClientService))]
[assembly: TogetherService(typeof(Elrevia.Together.Core.Properties.PropertyManager), true, true, typeof(IPropertyManager), typeof(IPropertyCollector))]
[assembly: TogetherService(typeof(IResManager), typeof(Elrevia.Together.Core.Resources.ResourceManager), true, true)]
[assembly: TogetherService(typeof(ISelectionManager), typeof(Elrevia.Together.Core.Selection.SelectionManager), true, true)]
[assembly: TogetherService(typeof(IUndoService), typeof(Elrevia.Together.Core.Undo.UndoService), true, true)]
[assembly: TogetherService(typeof(ICommandProcessor), typeof(Elrevia.Together.Core.Commands.CommandProcessor), true, false)]
[assembly: TogetherService(typeof(IDesignerConfigManager), typeof(Elrevia.Together.Core.Config.DesignerConfigManager), true, false)]
