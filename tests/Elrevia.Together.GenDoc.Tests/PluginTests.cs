using System.Collections.Generic;
using System.Linq;
using Moq;
using Xunit;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;

namespace Elrevia.Together.GenDoc.Tests
{
    /// <summary>
    /// The plugin as the core starts it: named by the assembly's plugin attribute, it hands the
    /// generate-documentation action to the extension manager once, however often it is loaded.
    /// </summary>
    [Collection("ServiceProvider")]
    public class PluginTests
    {
        [Fact]
        public void ThePluginHandsTheDocumentationActionToTheExtensionManagerOnce()
        {
            var model = new TestModel();
            model.Resources.Setup(r => r.AssemblyResourceProvider(It.IsAny<System.Reflection.Assembly>())).Returns(new Mock<IResProvider>().Object);
            var loaded = new List<IExtensionProvider>();
            var extensions = new Mock<IExtensionProviderManager>();
            extensions.Setup(m => m.Load(It.IsAny<IExtensionProvider>())).Callback<IExtensionProvider>(p => loaded.Add(p));
            model.myServices[typeof(IExtensionProviderManager)] = extensions.Object;

            var attribute = (TogetherPluginAttribute)typeof(GenDocModule).Assembly.GetCustomAttributes(typeof(TogetherPluginAttribute), false).Single();
            var plugin = (TogetherPlugin)System.Activator.CreateInstance(attribute.Plugin);
            plugin.OnLoad();
            plugin.OnLoad();

            IAction action = loaded.OfType<ActionExtensionProvider>().Single().Actions.Single();
            Assert.Equal("$generate_documentation", action.Id);
            // The IDE's Tools menu (032 lists the action there) asks with the main menu's area.
            Assert.NotEqual(0, action.UseAreas & (int)ActionUseArea.MenuAccess);
        }
    }
}
