using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Find;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Resources;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.Diagram.Basics.Tests
{
	/// <summary>
	/// The services the diagram actions look up, as mocks. The access classes cache what they find
	/// once, so one set of mocks serves every test and each test sets it up anew.
	/// </summary>
	internal class TestServices : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider
	{
		public static readonly TestServices Instance = new TestServices();

		public readonly Mock<IDiagramDrawingManager> DrawingManager = new Mock<IDiagramDrawingManager>();
		public readonly Mock<IModelAccessor> ModelAccessor = new Mock<IModelAccessor>();
		public readonly Mock<IActionContextCreator> ContextCreator = new Mock<IActionContextCreator>();
		public readonly Mock<ILicenseManager> Licence = new Mock<ILicenseManager>();
		public readonly Mock<IResManager> Resources = new Mock<IResManager>();
		public readonly Mock<IExtensionProviderManager> Extensions = new Mock<IExtensionProviderManager>();
		public readonly Mock<IActionRegistry> Registry = new Mock<IActionRegistry>();
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		private TestServices()
		{
			myServices[typeof(IDiagramDrawingManager)] = DrawingManager.Object;
			myServices[typeof(IModelAccessor)] = ModelAccessor.Object;
			myServices[typeof(IActionContextCreator)] = ContextCreator.Object;
			myServices[typeof(IResManager)] = Resources.Object;
			myServices[typeof(IExtensionProviderManager)] = Extensions.Object;
			myServices[typeof(IActionRegistry)] = Registry.Object;
			LicenseManagerAccess.LicenseManager = Licence.Object;
		}

		public static TestServices Reset()
		{
			Instance.DrawingManager.Reset();
			Instance.ModelAccessor.Reset();
			Instance.ContextCreator.Reset();
			Instance.Licence.Reset();
			Instance.Resources.Reset();
			Instance.Extensions.Reset();
			Instance.Registry.Reset();
			return Instance;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}
	}
}
