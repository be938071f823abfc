using System;
using System.Collections.Generic;
using System.Drawing;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.DiagramClass.Tests
{
	// The core's part: a service provider with an extension manager that keeps what is loaded; the
	// class diagram module is created from its [assembly: TogetherPlugin] line and preloaded and loaded.
	public class DiagramClassModuleTests : ServiceProvider
	{
		readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public DiagramClassModuleTests()
		{
			Mock<IExtensionProviderManager> manager = new Mock<IExtensionProviderManager>();
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => myLoaded.Add(p));
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(ps => myLoaded.AddRange(ps));
			myServices[typeof(IExtensionProviderManager)] = manager.Object;
			Mock<IResProvider> resources = new Mock<IResProvider>();
			resources.Setup(r => r.GetBitmap(It.IsAny<string>())).Returns(() => new Bitmap(8, 8));
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CoreResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.CallerResourceProvider()).Returns(resources.Object);
			resManager.Setup(m => m.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(resources.Object);
			myServices[typeof(IResManager)] = resManager.Object;
			myServices[typeof(Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher)] = new Mock<Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher>().Object;
			// The core sets the licence manager; this one allows no diagram.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}

		[Fact]
		public void ModuleRegistersTheClassViewmapOnceAndSetsTheSciHelper()
		{
			object[] attributes = typeof(DiagramModule).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false);
			TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(((TogetherPluginAttribute)Assert.Single(attributes)).Plugin, true);
			module.OnPreload();
			module.OnLoad();
			module.OnLoad();

			Assert.Equal(6, myLoaded.Count);
			object classViewmap = null;
			foreach (IRegistryItemDescriptor item in ((DiagramExtensionProvider)Assert.Single(myLoaded.FindAll(p => p is DiagramExtensionProvider))).Viewmaps)
				if (Array.IndexOf(item.getDescriptors(0), "rc:Class") >= 0)
					classViewmap = item.RegistryItem;
			Assert.Equal("SCClassViewmap", classViewmap.GetType().Name);
			Assert.NotNull(Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper);
		}
	}
}
