using System;
using System.Collections.Generic;
using System.Drawing;
using Elrevia.Together.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tests
{
	// The core's part: a service provider with an extension manager that keeps what is loaded; each
	// module is created from its [assembly: TogetherPlugin] line and preloaded and loaded.
	public class InteractionDiagramModuleTests : ServiceProvider
	{
		readonly List<IExtensionProvider> myLoaded = new List<IExtensionProvider>();
		readonly Dictionary<Type, object> myServices = new Dictionary<Type, object>();

		public InteractionDiagramModuleTests()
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
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		public override object GetService(Type serviceType)
		{
			object service;
			return myServices.TryGetValue(serviceType, out service) ? service : null;
		}

		[Fact]
		public void TheNewDiagramDialogOffersTheSequenceAndTheCommunicationDiagram()
		{
			foreach (Type part in new Type[] {typeof(Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.GeometryConstants), typeof(Elrevia.Together.Diagram.Basics.DiagramBasicsModule)})
				foreach (TogetherPluginAttribute attribute in part.Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false))
				{
					TogetherPlugin module = (TogetherPlugin)Activator.CreateInstance(attribute.Plugin, true);
					module.OnPreload();
					module.OnLoad();
				}
			ActionRegistry registry = new ActionRegistry();
			myServices[typeof(IActionRegistry)] = registry;
			foreach (IExtensionProvider provider in myLoaded)
				if (provider is IActionExtensionProvider)
					foreach (IAction action in ((IActionExtensionProvider)provider).Actions)
						registry.AddAction(action);

			ActionContext context = new ActionContext();
			context.SetParameter("$usearea", ActionUseArea.InNewDiagramDialog);
			List<string> offered = registry.GetActions(context, false).ConvertAll(a => a.Id);
			Assert.Contains("$create_sequence_diagram_20", offered);
			Assert.Contains("$create_communication_diagram_20", offered);
		}
	}
}
