using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using VFS;

namespace Elrevia.Together.QAui.Tests
{
	/// <summary>
	/// The program's services for the QA part: its own strings, the QA home holding the engine's
	/// manifests (copied beside the tests as Templates\QA\audit and Templates\QA\metric), and mocks for the rest.
	/// </summary>
	internal class TestServices : ServiceProvider
	{
		private readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public TestServices()
		{
			// The QA home is the test folder's Templates\QA, given as the absolute path the IDE gives.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			ResourceManager strings = new ResourceManager("Elrevia.Together.QAui.Strings", typeof(QAManager).Assembly);
			Mock<IResProvider> provider = new Mock<IResProvider>();
			provider.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => strings.GetString(key));
			Mock<IResManager> resManager = new Mock<IResManager>();
			resManager.Setup(m => m.CallerResourceProvider()).Returns(provider.Object);
			resManager.Setup(m => m.CoreResourceProvider()).Returns(provider.Object);
			myServices[typeof(IResManager)] = resManager.Object;
			Mock<IPluginConfig> config = new Mock<IPluginConfig>();
			config.Setup(c => c.getDirectory(PluginConfigDirectory.QA_ROOT)).Returns(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "QA"));
			config.Setup(c => c.getDirectory(PluginConfigDirectory.QA_USER_HOME)).Returns("user");
			myServices[typeof(IPluginConfig)] = config.Object;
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

	/// <summary>
	/// A Delphi project read from one unit's text through the source model (031 on the parser stand-in).
	/// </summary>
	internal static class DelphiSource
	{
		internal const string Unit1 =
			"unit Unit1;\r\n" +
			"\r\n" +
			"interface\r\n" +
			"\r\n" +
			"type\r\n" +
			"  shape = class(TObject)\r\n" +
			"  public\r\n" +
			"    procedure Draw;\r\n" +
			"  end;\r\n" +
			"\r\n" +
			"implementation\r\n" +
			"\r\n" +
			"procedure shape.Draw;\r\n" +
			"begin\r\n" +
			"  Draw;\r\n" +
			"end;\r\n" +
			"\r\n" +
			"end.\r\n";

		internal static SciProject Open(string text)
		{
			SciModelImpl.Init();
			// as the program does at start: the Delphi language plugin registered with the model
			Elrevia.SCI.Impl.Delphi.Delphi.Init();
			Mock<PlatformFile> file = new Mock<PlatformFile>();
			file.SetupProperty(f => f.Text, text);
			file.Setup(f => f.FullName).Returns("Unit1.pas");
			file.Setup(f => f.Name).Returns("Unit1.pas");
			file.Setup(f => f.IsSource).Returns(true);
			Mock<PlatformProject> pp = new Mock<PlatformProject>();
			pp.Setup(p => p.Files).Returns(new[] { file.Object });
			pp.Setup(p => p.AllFileNames).Returns(new[] { "Unit1.pas" });
			pp.Setup(p => p.Defines).Returns(new string[0]);
			pp.Setup(p => p.DefaultNamespace).Returns("");
			pp.Setup(p => p.Language).Returns("delphi");
			pp.Setup(p => p.Name).Returns("Project1");
			pp.Setup(p => p.References).Returns(new List<PlatformReference>());
			pp.Setup(p => p.GetService(typeof(IProjectParseManager))).Returns(new ProjectParseManager());
			file.Setup(f => f.Project).Returns(pp.Object);
			DelphiProject project = new DelphiProject(pp.Object);
			project.EnsureProjectLoaded();
			return project;
		}
	}
}
