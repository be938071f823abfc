using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.HyperLinks.Tests
{
	// The core's part: a service provider with an extension manager that keeps what is loaded and
	// a resource manager; the hyperlink module is created from its [assembly: TogetherPlugin] line and loaded.
	public class HyperlinkModuleTests : ServiceProvider
	{
		readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public HyperlinkModuleTests()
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

		void LoadModule()
		{
			object[] attributes = typeof(HyperlinkModule).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false);
			TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(((TogetherPluginAttribute)Assert.Single(attributes)).Plugin, true);
			module.OnPreload();
			module.OnLoad();
		}

		[Fact]
		public void ModuleRegistersHyperlinkPerformersActionsAndManager()
		{
			LoadModule();

			Assert.Equal(2, myLoaded.Count);
			Assert.NotEmpty(((ModelExtensionProvider)myLoaded[0]).Performers);
			ActionExtensionProvider actions = (ActionExtensionProvider)myLoaded[1];
			Assert.Equal(new[] { "$hyperlinks", "$hyperlinks.dynamic", "$hyperlink_to_new_diagram" },
				Array.ConvertAll(actions.Actions, a => a.Id));
			Assert.Equal(6, actions.ActionGroups.Length);
			Assert.NotNull(HyperlinkManagerAccess.HyperlinkManager);
		}

		[Fact]
		public void UrlPartIsCompletedByItsTypeAndAFullUrlKeepsItsOwnScheme()
		{
			LoadModule();
			IHyperlinkManager hyperlinks = HyperlinkManagerAccess.HyperlinkManager;

			IUrlItem web = hyperlinks.CreateUrlItem("www.example.com", UrlType.HTTP);
			Assert.Equal(UrlType.HTTP, web.Type);
			Assert.Equal("http://www.example.com", web.Url);
			IUrlItem file = hyperlinks.CreateUrlItem("file:///tmp/readme.txt", UrlType.HTTP);
			Assert.Equal(UrlType.FILE, file.Type);
			Assert.Equal("file:///tmp/readme.txt", file.Url);
		}

		[Fact]
		public void AFileLinksCaptionKeepsThePathsRoot()
		{
			LoadModule();

			IUrlItem file = HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem("file:///tmp/readme.txt", UrlType.FILE);

			Assert.Equal("\\tmp\\readme.txt", file.Text);
		}
	}
}
