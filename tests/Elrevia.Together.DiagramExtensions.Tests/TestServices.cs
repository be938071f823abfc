using System;
using System.Collections.Generic;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Resources;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.DiagramExtensions.Tests
{
	/// <summary>
	/// The services the diagram extensions look up, as mocks. Some access classes cache what they
	/// find once, so one set of mocks serves every test and each test sets it up anew.
	/// </summary>
	internal class TestServices : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider
	{
		public static readonly TestServices Instance = new TestServices();

		public readonly Mock<IDiagramDrawingManager> DrawingManager = new Mock<IDiagramDrawingManager>();
		public readonly Mock<ITogetherConfigManager> Config = new Mock<ITogetherConfigManager>();
		public readonly Mock<IModelAccessor> ModelAccessor = new Mock<IModelAccessor>();
		public readonly Mock<IIdeService> Ide = new Mock<IIdeService>();
		public readonly Mock<ILicenseManager> Licence = new Mock<ILicenseManager>();
		public readonly Mock<IResManager> Resources = new Mock<IResManager>();
		public readonly Mock<IExtensionProviderManager> Extensions = new Mock<IExtensionProviderManager>();
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		private TestServices()
		{
			myServices[typeof(IDiagramDrawingManager)] = DrawingManager.Object;
			myServices[typeof(ITogetherConfigManager)] = Config.Object;
			myServices[typeof(IModelAccessor)] = ModelAccessor.Object;
			myServices[typeof(IIdeService)] = Ide.Object;
			myServices[typeof(IResManager)] = Resources.Object;
			myServices[typeof(IExtensionProviderManager)] = Extensions.Object;
			LicenseManagerAccess.LicenseManager = Licence.Object;
		}

		public static TestServices Reset()
		{
			Instance.DrawingManager.Reset();
			Instance.Config.Reset();
			Instance.ModelAccessor.Reset();
			Instance.Ide.Reset();
			Instance.Licence.Reset();
			Instance.Resources.Reset();
			Instance.Extensions.Reset();
			// The part's own strings, as the core's resource manager reads them.
			System.Resources.ResourceManager strings = new System.Resources.ResourceManager("Elrevia.Together.DiagramExtensions.Strings", typeof(DiagramModule).Assembly);
			Mock<IResProvider> provider = new Mock<IResProvider>();
			provider.Setup(p => p.GetString(It.IsAny<string>())).Returns<string>(key => strings.GetString(key));
			Instance.Resources.Setup(r => r.CallerResourceProvider()).Returns(provider.Object);
			Instance.Resources.Setup(r => r.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(new Mock<IResProvider>().Object);
			return Instance;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}
	}
}
