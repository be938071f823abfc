using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Ocl.Model.Shapes;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.Ocl.Model.Tests
{
	// The core's part: a service provider with an extension manager that keeps what is loaded and
	// the core resources (the constraint icons); the OCL module is created from its [assembly: TogetherPlugin]
	// line and preloaded and loaded.
	public class OclModuleTests : ServiceProvider
	{
		readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public OclModuleTests()
		{
			Mock<IExtensionProviderManager> manager = new Mock<IExtensionProviderManager>();
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => myLoaded.Add(p));
			manager.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(ps => myLoaded.AddRange(ps));
			myServices[typeof(IExtensionProviderManager)] = manager.Object;
			Mock<IResProvider> resources = new Mock<IResProvider>();
			resources.Setup(r => r.GetBitmap(It.IsAny<string>())).Returns(() => new Bitmap(8, 8));
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CoreResourceProvider()).Returns(resources.Object);
			myServices[typeof(IResManager)] = resManager.Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}

		static object Find(IRegistryItemDescriptor[] items, params object[] descriptors)
		{
			foreach (IRegistryItemDescriptor item in items)
				if (Array.TrueForAll(descriptors, d => Array.IndexOf(item.getDescriptors(0), d) >= 0))
					return item.RegistryItem;
			return null;
		}

		[Fact]
		public void ModuleRegistersConstraintMetadataPerformersAndViewmaps()
		{
			object[] attributes = typeof(Shapes.ConstraintViewmap).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false);
			TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(((TogetherPluginAttribute)Assert.Single(attributes)).Plugin, true);
			module.OnPreload();
			module.OnLoad();

			Assert.Equal(3, myLoaded.Count);
			MetaData constraint = Array.Find(((ModelExtensionProvider)myLoaded[0]).MetaDatas, d => d.TheMetaclass == "Constraint");
			Assert.True(((IList)constraint.OutgoingLinks["SemanticLink"]).Contains("rc:design:Class"));
			ModelExtensionProvider model = (ModelExtensionProvider)myLoaded[1];
			Assert.Equal("ConstraintLanguagePropertyPerformer",
				Find(model.Performers, "CProperty", "@language", "Constraint").GetType().Name);
			DiagramExtensionProvider diagram = (DiagramExtensionProvider)myLoaded[2];
			Assert.IsType<ConstraintViewmap>(Find(diagram.Viewmaps, "Constraint"));
		}

		[Fact]
		public void DecoratorIsNotApplicableWhereTheConstraintReferencesCannotBeRead()
		{
			ConstraintDecorator decorator = new ConstraintDecorator(false, -14, -6, 6);
			Assert.Equal(DecoratorApplicability.No, decorator.isApplicable(new Mock<IDiagramElement>().Object));
		}
	}
}
