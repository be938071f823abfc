using System.Globalization;
using System.IO;
using System.Linq;
using Elrevia.Together.Core;
using Elrevia.Together.Core.Actions;
using Elrevia.Together.Core.Plugin;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Config;
using Moq;
using Xunit;

namespace Elrevia.Together.Actions.Tests
{
    /// <summary>
    /// Starts the core once as the IDE registration does, from the shipped Config/Plugins.config
    /// in this test's output folder: its services, the action manager, the plugin manager's start
    /// and launch.
    /// </summary>
    public class Start
    {
        public Start()
        {
            string bin = Path.GetDirectoryName(typeof(Start).Assembly.Location);
            IServiceProviderManager manager = (IServiceProviderManager)TogetherCore.GetServiceProvider();
            manager.AddService(typeof(IPluginConfig), Mock.Of<IPluginConfig>(c => c.GetInstallationDirectory() == bin));
            var ide = new Mock<IIdeService> { DefaultValue = DefaultValue.Mock };
            ide.Setup(i => i.CurrentCulture).Returns(CultureInfo.InvariantCulture);
            manager.AddService(typeof(IIdeService), ide.Object);
            // The licence stand-in refuses: modelling is off, so only EnableForAppmethod entries load.
            LicenseManagerAccess.LicenseManager = Mock.Of<ILicenseManager>();
            manager.Startup();
            new ActionManager();
            TogetherCore.Start();
            PluginManager.Launch();
        }
    }

    [CollectionDefinition("Actions")]
    public class ActionsCollection : ICollectionFixture<Start> { }

    [Collection("Actions")]
    public class ActionTests
    {
        [Fact]
        public void TheCoreModulesActionIsRegisteredWhenThePluginsAreLoaded()
        {
            IAction action = ActionsAccess.ActionRegistry.GetAction(CoreActionConsts.SYNC_MODEL_VIEW);

            Assert.NotNull(action);
            Assert.NotNull(ActionsAccess.ActionRegistry.GetGroup(CoreActionGroups.IDE_GLOBAL));
        }

        [Fact]
        public void AGroupWhoseParentsLeadBackToItIsRejected()
        {
            IActionRegistry registry = ActionsAccess.ActionRegistry;

            Assert.True(registry.AddActionGroup(new ActionGroup("$test_b", 1, "$test_a")));
            Assert.False(registry.AddActionGroup(new ActionGroup("$test_a", 1, "$test_b")));
            Assert.Null(registry.GetGroup("$test_a"));
        }

        private class ToolAction : AbstractAction
        {
            public ToolAction(string id, string diagram)
                : base(Tool(id, diagram))
            {
            }

            public ToolAction(ActionInitializer initializer)
                : base(initializer)
            {
            }

            public ToolAction(string id, ActionUseArea area)
                : base(new ActionInitializer(id, new ActionUIDescriptor("$test_tools", 1)) { UseAreas = { area } })
            {
            }

            private static ActionInitializer Tool(string id, string diagram)
            {
                ActionInitializer initializer = new ActionInitializer(id, new ActionUIDescriptor("$test_tools", 1));
                initializer.UseAreas.Add(ActionUseArea.PALETTE);
                initializer.Diagrams.Add(diagram);
                return initializer;
            }

            public override bool Apply(IActionContext context)
            {
                return true;
            }
        }

        [Fact]
        public void TheToolboxOfADiagramListsOnlyTheToolsRegisteredForItsKind()
        {
            IActionRegistry registry = ActionsAccess.ActionRegistry;
            registry.AddActionGroup(new ActionGroup("$test_tools", 1));
            Assert.True(registry.AddAction(new ToolAction("$test_class_tool", "Test Class Diagram")));
            Assert.True(registry.AddAction(new ToolAction("$test_state_tool", "Test State Diagram")));
            IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.ToolBox, false);
            ActionsAccess.ContextCreator.AddContextParameter(context, "$diagramRegistrationClass", "Test Class Diagram");

            string[] tools = registry.GetActions(context).Select(a => a.Id).Where(id => id.StartsWith("$test_")).ToArray();

            Assert.Equal(new[] { "$test_class_tool" }, tools);
        }

        [Fact]
        public void AHyperlinkActionIsOfferedToTheShapeAndModelViewDoubleClickAndInNoContextMenu()
        {
            IActionRegistry registry = ActionsAccess.ActionRegistry;
            registry.AddActionGroup(new ActionGroup("$test_tools", 1));
            ToolAction action = new ToolAction("$test_hyperlink", ActionUseArea.Hyperlink);
            Assert.True(registry.AddAction(action));
            // as 006's DiagramContextMenu and 019's model tree make their menus' contexts; 008's
            // SCShapeDoubleClickTool and 019's double click take the action by id
            IActionContext menu = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.None | ActionUseArea.PopupMenu, false);

            Assert.DoesNotContain(registry.GetActions(menu), a => a.Id == "$test_hyperlink");
            Assert.DoesNotContain(registry.GetActions(ActionsAccess.ContextCreator.CreateContext(ActionUseArea.Treeview, false)), a => a.Id == "$test_hyperlink");
            Assert.NotEqual(0, action.UseAreas & (int)ActionUseArea.DIAGRAM_ELEMENT);
            Assert.NotEqual(0, action.UseAreas & (int)(ActionUseArea.Menu | ActionUseArea.Treeview));
        }

        [Fact]
        public void ADiagramShortcutKeyFindsTheActionItsContextMenuOffers()
        {
            IActionRegistry registry = ActionsAccess.ActionRegistry;
            registry.AddActionGroup(new ActionGroup("$test_edit", 1));
            // as 005 registers Delete (Del, 46) for the diagram's editor
            ToolAction delete = new ToolAction(new AbstractAction.ActionInitializer("$test_delete", new ActionUIDescriptor("$test_edit", 40, 46)) { UseAreas = { ActionUseArea.EDITOR } });
            Assert.True(registry.AddAction(delete));

            // as 005's BaseEventHandler looks a pressed key up
            Assert.Contains(registry.GetActions(46, ActionUseArea.NewDiagram), a => a.Id == "$test_delete");
        }

        [Fact]
        public void HyperlinksAreOfferedOnADiagramShapesContextMenuAndTheModelViews()
        {
            IActionRegistry registry = ActionsAccess.ActionRegistry;
            registry.AddActionGroup(new ActionGroup("$test_tools", 1));
            // as 014 registers its hyperlink actions
            Assert.True(registry.AddAction(new ToolAction(new AbstractAction.ActionInitializer("$test_hyperlinks", new ActionUIDescriptor("$test_tools", 1)) { UseAreas = { ActionUseArea.MainMenu, ActionUseArea.TreeShortcut } })));

            // as 006's DiagramContextMenu and 019's model tree make their contexts
            Assert.Contains(registry.GetActions(ActionsAccess.ContextCreator.CreateContext(ActionUseArea.None | ActionUseArea.PopupMenu, false)), a => a.Id == "$test_hyperlinks");
            Assert.Contains(registry.GetActions(ActionsAccess.ContextCreator.CreateContext(ActionUseArea.Treeview, false)), a => a.Id == "$test_hyperlinks");
        }

        [Fact]
        public void AMenuCreateActionCarryingAToolbarAreaIsNotATool()
        {
            IActionRegistry registry = ActionsAccess.ActionRegistry;
            registry.AddActionGroup(new ActionGroup("$test_tools", 1));
            // as 026's and 039's state chart menu actions register beside their context menu
            ActionUseArea[] toolbars = { ActionUseArea.PALETTE_TOOLBAR, ActionUseArea.SubdiagramToolbar, ActionUseArea.MAIN_TOOLBAR };
            for (int i = 0; i < toolbars.Length; i++)
                Assert.True(registry.AddAction(new ToolAction(new AbstractAction.ActionInitializer("$test_menu_create_" + i, new ActionUIDescriptor("$test_tools", 1)) { UseAreas = { ActionUseArea.CONTEXT_MENU_ITEM, toolbars[i] }, Diagrams = { "Test Chart Diagram" } })));
            IActionContext toolbox = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.ToolBox, false);
            ActionsAccess.ContextCreator.AddContextParameter(toolbox, "$diagramRegistrationClass", "Test Chart Diagram");

            Assert.DoesNotContain(registry.GetActions(toolbox), a => a.Id.StartsWith("$test_menu_create_"));
        }
    }
}
