// Stand-in for the host IDE's static entry point ElreviaIDE (namespace Elrevia.Studio.ToolsAPI):
// the IDE's service registry, its module services, the OTA service, the virtual file service and
// the UI service. The stand-in registers its own working services on first use; the host program
// adds the services of the other stand-in assemblies with AddService.
using System;
using System.Collections;
using System.Windows.Forms.Design;
using Elrevia.Studio.ToolsAPI.StandIn;

namespace Elrevia.Studio.ToolsAPI
{
    public static class ElreviaIDE
    {
        private static readonly Hashtable services = new Hashtable();

        /// <summary>
        /// Serves the project services the stand-in does not hold itself (the Delphi parser's
        /// IProjectParseManager): called once per project and service type, null when unset.
        /// </summary>
        public static Func<IOTAProject, Type, object> ProjectServiceProvider;

        static ElreviaIDE()
        {
            ModuleServices moduleServices = new ModuleServices();
            services[typeof(IOTAModuleServices)] = moduleServices;
            services[typeof(IOTAProjectManager)] = moduleServices;
            services[typeof(IOTAService)] = new OTAService();
            services[typeof(IOTAVirtualFileService)] = new VirtualFileService();
            services[typeof(IUIService)] = new UIService();
            services[typeof(IOTAEditorService)] = new EditorService();
            services[typeof(IOTAPersonalityService)] = new PersonalityService();
            services[typeof(IOTAHelpServices)] = new HelpServices();
            services[typeof(IOTAMainMenuService)] = new MainMenuService();
            services[typeof(IOTAProjectManagerMenuServices)] = new ProjectManagerMenuServices();
            services[typeof(IOTAProjectFileStorage)] = new ProjectFileStorage();
            services[typeof(IOTAMessageService)] = new MessageService();
            services[typeof(IOTAPaletteServices)] = new PaletteServices();
            services[typeof(IOTAFileHistoryManager)] = new FileHistoryManager();
            services[typeof(IOTADotNetObjectInspectorService)] = new ObjectInspectorService();
        }

        public static object GetService(Type serviceType)
        {
            lock (services)
                return services[serviceType];
        }

        public static void AddService(Type serviceType, object service)
        {
            lock (services)
                services[serviceType] = service;
        }

        public static IOTAModuleServices ModuleServices
        {
            get { return (IOTAModuleServices)GetService(typeof(IOTAModuleServices)); }
        }

        public static IOTAService OTAService
        {
            get { return (IOTAService)GetService(typeof(IOTAService)); }
        }

        public static IOTAVirtualFileService VirtualFileService
        {
            get { return (IOTAVirtualFileService)GetService(typeof(IOTAVirtualFileService)); }
        }

        public static IUIService UIService
        {
            get { return (IUIService)GetService(typeof(IUIService)); }
        }
    }
}
