using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Elrevia.Together.DesignPatterns;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;

namespace Elrevia.Together.DesignPatterns.Tests
{
	/// <summary>
	/// The services the pattern code asks for: its strings, the pattern folders (the shipped
	/// patterns beside the tests, a temporary user folder), the pattern manager as the plug-in
	/// serves it, and a model that finds the elements the tests register.
	/// </summary>
	internal class TestServices : ServiceProvider
	{
		public static readonly TestServices Instance = new TestServices();

		public readonly string UserFolder = Path.Combine(Path.GetTempPath(), "DesignPatternsTests" + Guid.NewGuid().ToString("N"));
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();
		private readonly Dictionary<int, Element> myElements = new Dictionary<int, Element>();
		private int myNextId = 1000;

		private TestServices()
		{
			Directory.CreateDirectory(UserFolder);
			AppDomain.CurrentDomain.ProcessExit += delegate { Directory.Delete(UserFolder, true); };
			ResourceManager strings = new ResourceManager("Elrevia.Together.DesignPatterns.Strings", typeof(PatternManager).Assembly);
			Mock<IResProvider> provider = new Mock<IResProvider>();
			provider.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => strings.GetString(key));
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CallerResourceProvider()).Returns(provider.Object);
			resManager.Setup(m => m.CoreResourceProvider()).Returns(provider.Object);
			resManager.Setup(m => m.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(provider.Object);
			myServices[typeof(IResManager)] = resManager.Object;
			Mock<IPluginConfig> config = new Mock<IPluginConfig>();
			config.Setup(c => c.getDirectory(PluginConfigDirectory.PLUGIN_INTERNAL_DIR)).Returns(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "Patterns"));
			config.Setup(c => c.getDirectory(PluginConfigDirectory.PLUGIN_USER_DIR)).Returns(UserFolder);
			myServices[typeof(IPluginConfig)] = config.Object;
			myServices[typeof(IPatternManager)] = new PatternManager();
			Mock<OpenAPI3.Model.Elements.Model> model = new Mock<OpenAPI3.Model.Elements.Model>();
			model.Setup(m => m.findElement(It.IsAny<int>())).Returns((int id) => myElements.ContainsKey(id) ? myElements[id] : null);
			// Every element can start a link, as a class's metadata says.
			Mock<OpenAPI3.Model.Elements.MetaInfo> linking = new Mock<OpenAPI3.Model.Elements.MetaInfo>();
			linking.Setup(m => m.OutgoingLinks).Returns(new[] { "rc:sc:GeneralizationLink" });
			model.Setup(m => m.getMetaInfo(It.IsAny<Entity>())).Returns(linking.Object);
			Mock<IModelAccessor> accessor = new Mock<IModelAccessor>();
			accessor.Setup(a => a.Instance).Returns(model.Object);
			myServices[typeof(IModelAccessor)] = accessor.Object;
			// The hyperlink manager the templets' hyperlink statements use, as 014's module sets it.
			new Elrevia.Together.HyperLinks.HyperlinkModule().OnLoad();
			// A licence manager that allows no feature, as the licence stand-in.
			LicenseManagerAccess.LicenseManager = new Mock<ILicenseManager>().Object;
		}

		/// <summary>
		/// An entity of the model with the registration class and name given.
		/// </summary>
		public Entity AddEntity(string registrationClass, string name, string language = "delphi")
		{
			return AddEntity(registrationClass, name, language, null);
		}

		/// <summary>
		/// An entity under the parent given, as the model hands out a class of a package.
		/// </summary>
		public Entity AddEntity(string registrationClass, string name, string language, Entity parent)
		{
			int id = ++myNextId;
			Mock<UniqueName> uniqueName = new Mock<UniqueName>();
			uniqueName.Setup(n => n.getID()).Returns(id);
			uniqueName.Setup(n => n.getMetaclass()).Returns(registrationClass);
			Mock<Entity> entity = new Mock<Entity> { DefaultValue = DefaultValue.Mock };
			entity.Setup(e => e.getParent()).Returns(parent);
			entity.Setup(e => e.childEntities()).Returns(() => EnumerationConverter.CreateEntityEnumeration(new ArrayList()));
			entity.Setup(e => e.getUniqueName()).Returns(uniqueName.Object);
			entity.Setup(e => e.getPropertyValue("$registrationClass")).Returns(registrationClass);
			entity.Setup(e => e.getPropertyValue("$name")).Returns(name);
			entity.Setup(e => e.getPropertyValue("$language")).Returns(language);
			myElements[id] = entity.Object;
			return entity.Object;
		}

		/// <summary>
		/// Makes these services the program's again, after a test with a real model.
		/// </summary>
		public void Install()
		{
			new Forward(this);
		}

		private class Forward : ServiceProvider
		{
			private readonly TestServices myServices;

			public Forward(TestServices services)
			{
				myServices = services;
			}

			public override object GetService(Type serviceType)
			{
				return myServices.GetService(serviceType);
			}
		}

		public override object GetService(Type serviceType)
		{
			object service;
			if (myServices.TryGetValue(serviceType, out service))
			{
				return service;
			}
			if (!serviceType.IsInterface)
			{
				return null;
			}
			Mock mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(serviceType));
			mock.DefaultValue = DefaultValue.Mock;
			myServices[serviceType] = mock.Object;
			return mock.Object;
		}
	}
}
