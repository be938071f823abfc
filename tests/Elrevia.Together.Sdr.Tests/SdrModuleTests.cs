using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.Sdr.Tests
{
	// The core's part: a service provider with an extension manager that keeps what is loaded and
	// a resource manager; the sequence diagram module is created from its [assembly: TogetherPlugin] line.
	public class SdrModuleTests : ServiceProvider
	{
		readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public SdrModuleTests()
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

		[Fact]
		public void ModuleRegistersTheGenerateActionOnceAcrossRepeatedLoads()
		{
			object[] attributes = typeof(SdrModule).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false);
			TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(((TogetherPluginAttribute)Assert.Single(attributes)).Plugin, true);
			module.OnPreload();
			module.OnLoad();
			module.OnLoad();

			ActionExtensionProvider actions = (ActionExtensionProvider)Assert.Single(myLoaded);
			Assert.Equal("$generate_sd", Assert.Single(actions.Actions).Id);
			Assert.Equal("$generate_sd_action_group", Assert.Single(actions.ActionGroups).Name);
		}
	}
}
