using System.Collections.Generic;
using System.Linq;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramExtensions.Layout;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramExtensions.Tests
{
	/// <summary>
	/// The plugin as the core starts it: named by the assembly's plugin attribute, it hands the
	/// diagram layout factory and the print, save as image and shortcuts actions to the extension
	/// manager when loaded.
	/// </summary>
	public class PluginTests
	{
		internal static IExtensionProvider[] LoadPlugin(TestServices services)
		{
			List<IExtensionProvider> loaded = new List<IExtensionProvider>();
			services.Extensions.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(p => loaded.AddRange(p));
			TogetherPluginAttribute attribute = (TogetherPluginAttribute) typeof(DiagramModule).Assembly
				.GetCustomAttributes(typeof(TogetherPluginAttribute), false).Single();
			TogetherPlugin plugin = (TogetherPlugin) System.Activator.CreateInstance(attribute.Plugin);
			plugin.OnLoad();
			return loaded.ToArray();
		}

		[Fact]
		public void ThePluginHandsItsLayoutFactoryAndActionsToTheExtensionManager()
		{
			IExtensionProvider[] loaded = LoadPlugin(TestServices.Reset());

			Assert.Equal(2, loaded.Length);
			IAction[] actions = loaded.OfType<ActionExtensionProvider>().Single().Actions;
			Assert.Equal(new[] { "$print", "$save_as_image", "$shortcuts" }, actions.Select(a => a.Id).ToArray());
			DiagramExtensionProvider diagrams = loaded.OfType<DiagramExtensionProvider>().Single();
			Assert.IsType<DiagramLayoutFactory>(diagrams.LayoutFactories.Single().RegistryItem);
		}
	}
}
