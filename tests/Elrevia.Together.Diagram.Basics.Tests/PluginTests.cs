using System.Collections.Generic;
using System.Linq;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.Extensibility;
using Moq;
using Xunit;

namespace Elrevia.Together.Diagram.Basics.Tests
{
	/// <summary>
	/// The plugin as the core starts it: named by the assembly's plugin attribute, it hands its
	/// diagram, action and property providers to the extension manager when loaded.
	/// </summary>
	public class PluginTests
	{
		[Fact]
		public void ThePluginHandsItsDiagramActionAndPropertyProvidersToTheExtensionManager()
		{
			TestServices services = TestServices.Reset();
			services.Resources.Setup(r => r.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(new Mock<IResProvider>().Object);
			services.Resources.Setup(r => r.CoreResourceProvider()).Returns(new Mock<IResProvider>().Object);
			List<IExtensionProvider> loaded = new List<IExtensionProvider>();
			services.Extensions.Setup(m => m.Load(It.IsAny<IExtensionProvider[]>())).Callback<IExtensionProvider[]>(p => loaded.AddRange(p));

			TogetherPluginAttribute attribute = (TogetherPluginAttribute)typeof(DiagramBasicsModule).Assembly
				.GetCustomAttributes(typeof(TogetherPluginAttribute), false).Single();
			TogetherPlugin plugin = (TogetherPlugin)System.Activator.CreateInstance(attribute.Plugin);
			plugin.OnLoad();

			Assert.Equal(3, loaded.Count);
			IAction[] actions = loaded.OfType<ActionExtensionProvider>().Single().Actions;
			Assert.Contains(actions, a => a.Id == "$find");
			Assert.Contains(actions, a => a.Id == "$align_left");
			Assert.Contains(loaded, p => p is DiagramExtensionProvider && ((DiagramExtensionProvider)p).ToolFactories.Length > 0);
		}
	}
}
