using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;

namespace Elrevia.Together.Tests
{
	// The core's part for a module test: a service provider with an extension manager that keeps what is loaded and
	// a resource manager; a part's modules are created from its [assembly: TogetherPlugin] lines, preloaded and loaded.
	public abstract class ModuleHost : ServiceProvider
	{
		protected readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		protected readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		protected ModuleHost()
		{
			Mock<IExtensionProviderManager> manager = new Mock<IExtensionProviderManager>();
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => myLoaded.Add(p));
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(ps => myLoaded.AddRange(ps));
			myServices[typeof(IExtensionProviderManager)] = manager.Object;
			Mock<IResProvider> resources = new Mock<IResProvider>();
			resources.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(s => s);
			resources.Setup(r => r.GetBitmap(It.IsAny<string>())).Returns(() => new Bitmap(8, 8));
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CoreResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.CallerResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.AssemblyResourceProvider(It.IsAny<Assembly>())).Returns(resources.Object);
			myServices[typeof(IResManager)] = resManager.Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}

		protected static List<TogetherPlugin> LoadModules(Assembly part)
		{
			List<TogetherPlugin> modules = new List<TogetherPlugin>();
			foreach (TogetherPluginAttribute attribute in part.GetCustomAttributes(typeof(TogetherPluginAttribute), false))
			{
				TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(attribute.Plugin, true);
				module.OnPreload();
				module.OnLoad();
				modules.Add(module);
			}
			return modules;
		}
	}
}
