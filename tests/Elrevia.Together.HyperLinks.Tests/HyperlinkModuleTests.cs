using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Tests;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.HyperLinks.Tests
{
	// The hyperlink module, created and loaded as the core does it (ModuleHost).
	public class HyperlinkModuleTests : ModuleHost
	{
		void LoadModule()
		{
			Assert.Single(LoadModules(typeof(HyperlinkModule).Assembly));
		}

		[Fact]
		public void ModuleRegistersHyperlinkPerformersActionsAndManager()
		{
			LoadModule();

			Assert.Equal(2, myLoaded.Count);
			Assert.NotEmpty(((ModelExtensionProvider)myLoaded[0]).Performers);
			ActionExtensionProvider actions = (ActionExtensionProvider)myLoaded[1];
			Assert.Equal(new[] { "$hyperlinks", "$hyperlinks.dynamic", "$hyperlink_to_new_diagram" },
				Array.ConvertAll(actions.Actions, a => a.Id));
			Assert.Equal(6, actions.ActionGroups.Length);
			Assert.NotNull(HyperlinkManagerAccess.HyperlinkManager);
		}

		[Fact]
		public void AShapesLinksAreOfferedOnItsContextMenu()
		{
			LoadModule();
			IDynamicAction goTo = (IDynamicAction)Array.Find(((ActionExtensionProvider)myLoaded[1]).Actions, a => a.Id == "$hyperlinks.dynamic");
			Mock<Property> url = new Mock<Property>();
			url.Setup(p => p.getValue()).Returns("http://www.example.com");
			Mock<PropertyEnumeration> urls = new Mock<PropertyEnumeration>();
			urls.SetupSequence(e => e.hasMoreElements()).Returns(true).Returns(false);
			urls.Setup(e => e.next()).Returns(url.Object);
			Mock<Entity> shape = new Mock<Entity>();
			shape.Setup(e => e.properties("@url")).Returns(urls.Object);
			// the context 006's DiagramContextMenu makes for a shape's menu
			Mock<IActionContext> menu = new Mock<IActionContext>();
			menu.Setup(c => c.UseArea).Returns(ActionUseArea.None | ActionUseArea.PopupMenu);
			menu.Setup(c => c.Subject).Returns(shape.Object);

			IAction[] entries = goTo.Actions(menu.Object);

			Assert.NotEmpty(entries);
			foreach (IAction entry in entries)
				Assert.NotEqual(0, entry.UseAreas & (int)menu.Object.UseArea);
		}

		[Fact]
		public void UrlPartIsCompletedByItsTypeAndAFullUrlKeepsItsOwnScheme()
		{
			LoadModule();
			IHyperlinkManager hyperlinks = HyperlinkManagerAccess.HyperlinkManager;

			IUrlItem web = hyperlinks.CreateUrlItem("www.example.com", UrlType.HTTP);
			Assert.Equal(UrlType.HTTP, web.Type);
			Assert.Equal("http://www.example.com", web.Url);
			IUrlItem file = hyperlinks.CreateUrlItem("file:///tmp/readme.txt", UrlType.HTTP);
			Assert.Equal(UrlType.FILE, file.Type);
			Assert.Equal("file:///tmp/readme.txt", file.Url);
		}

		[Fact]
		public void AFileLinksCaptionKeepsThePathsRoot()
		{
			LoadModule();

			IUrlItem file = HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem("file:///tmp/readme.txt", UrlType.FILE);

			Assert.Equal("\\tmp\\readme.txt", file.Text);
		}
	}
}
