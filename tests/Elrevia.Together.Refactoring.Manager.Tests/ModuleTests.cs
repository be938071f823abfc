using System;
using System.Collections.Generic;
using System.Linq;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;
using com.elrevia.refactoring.api;
using com.elrevia.refactoring.plugins.delete;
using com.elrevia.refactoring.plugins.inline;
using com.elrevia.refactoring.plugins.introduce;
using com.elrevia.refactoring.plugins.rename;
using com.elrevia.refactoring.service.sfu;
using com.elrevia.refactoring.service.ui;

// The tests set the service provider and the refactoring service's static instances.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.Refactoring.Manager.Tests
{
	/// <summary>
	/// The services the module looks up: resources, the extension manager, the IDE.
	/// </summary>
	internal class TestServices : Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider
	{
		public readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

		public TestServices()
		{
			var provider = new Mock<IResProvider>();
			provider.Setup(p => p.GetString(It.IsAny<string>())).Returns((string key) => key);
			var resManager = new Mock<IResManager>();
			resManager.Setup(m => m.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(provider.Object);
			resManager.Setup(m => m.CallerResourceProvider()).Returns(provider.Object);
			resManager.Setup(m => m.CoreResourceProvider()).Returns(provider.Object);
			Services[typeof(IResManager)] = resManager.Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return Services.TryGetValue(serviceType, out service) ? service : null;
		}
	}

	/// <summary>
	/// The refactoring module started as the plug-in manager starts it. One test, as the
	/// start sets the refactoring service's static instances.
	/// </summary>
	public class ModuleTests
	{
		/// <summary>
		/// Preload makes the platform registrator the refactoring manager with Rename,
		/// Introduce Variable and Inline Variable in menu order, gives each refactoring's
		/// parameters its dialog, starts the usages engine and hands the menus (the refactoring
		/// submenu, Search for Usages and one action per refactoring) to the extension manager.
		/// </summary>
		[Fact]
		public void PreloadRegistersTheRefactoringsTheirDialogsAndMenus()
		{
			var services = new TestServices();
			var extensions = new Mock<IExtensionProviderManager>();
			var loaded = new List<IExtensionProvider>();
			extensions.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback((IExtensionProvider p) => loaded.Add(p));
			services.Services[typeof(IExtensionProviderManager)] = extensions.Object;

			var attribute = (TogetherPluginAttribute)typeof(I18nImpl).Assembly
				.GetCustomAttributes(typeof(TogetherPluginAttribute), false).Single();
			var module = (TogetherPlugin)Activator.CreateInstance(attribute.Plugin, true);
			module.OnPreload();

			IRefactoring[] refactorings = RefactoringManager.Instance.getRefactoringList();
			Assert.Equal(new[] { typeof(Rename), typeof(IntroduceVariable), typeof(InlineVariable), typeof(SafeDelete), typeof(IntroduceAttribute), typeof(com.elrevia.refactoring.plugins.movemem.ExtractInterface), typeof(com.elrevia.refactoring.plugins.movemem.ExtractSuperclass), typeof(com.elrevia.refactoring.plugins.movemem.PullUp), typeof(com.elrevia.refactoring.plugins.movemem.PushDown), typeof(com.elrevia.refactoring.plugins.move.Move), typeof(com.elrevia.refactoring.plugins.changesign.ChangeParameters), typeof(com.elrevia.refactoring.plugins.extractMethod.ExtractMethod) },
				refactorings.Select(r => r.GetType()).ToArray());

			var factory = (RefactoringDialogFactory)RefactoringManager.Instance;
			var cls = new Mock<SciClass>();
			cls.Setup(c => c.Name).Returns("TFoo");
			var method = new Mock<SciMethod>();
			method.Setup(m => m.Name).Returns("Run");
			Assert.Equal("RenameDialog", factory.createRefactoringDialog(new RenameParameters(cls.Object)).GetType().Name);
			Assert.Equal("RenameOperationDialog", factory.createRefactoringDialog(new RenameOperationParameters(method.Object)).GetType().Name);
			Assert.Equal("SafeDeleteDialog", factory.createRefactoringDialog(new DeleteParameters(new SciElement[] { method.Object })).GetType().Name);
			var file = new Mock<SciFile>();
			file.Setup(f => f.Language).Returns("delphi");
			cls.Setup(c => c.Members).Returns(new SciMember[0]);
			cls.Setup(c => c.Inheritances).Returns(new SciInheritance[0]);
			Assert.Equal("PullUpDialog", factory.createRefactoringDialog(new com.elrevia.refactoring.plugins.movemem.PullUpParameters(cls.Object, new SciMember[0])).GetType().Name);
			Assert.Equal("MoveMemberDialog", factory.createRefactoringDialog(new com.elrevia.refactoring.plugins.move.MoveMemberParameters(cls.Object, new SciMember[0])).GetType().Name);
			Assert.Equal("IntroduceAttributeDialog", factory.createRefactoringDialog(new IntroduceAttributeParameters(file.Object, 0, 0)).GetType().Name);
			Assert.NotNull(SfuEngine.getInstance());
			Assert.NotNull(UiFactoryAccess.Factory);

			var menus = (ActionExtensionProvider)loaded.Single();
			Assert.Equal(14, menus.Actions.Length);
			Assert.Contains(menus.Actions, a => a is Elrevia.Together.Refactoring.Manager.Sfu.SfuAction);
		}
	}
}
