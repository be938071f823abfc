using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elrevia.Together.Actions;
using Elrevia.Together.Actions.Toolbox;
using Elrevia.Together.DesignPatterns.Actions;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.UI;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.DesignPatterns.Tests
{
	// The pattern organizer as Tools > Pattern Organizer runs it, and the pattern tools of the diagram's palette.
	public class OrganizerTests
	{
		private readonly TestServices myServices = TestServices.Instance;

		// The forms a modal dialog's message loop finds open, read and closed by a timer.
		private static void WhileModal(Action<Form> read)
		{
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
				if (dialog == null)
					return;
				timer.Stop();
				try
				{
					read(dialog);
				}
				finally
				{
					dialog.Close();
				}
			};
			timer.Start();
		}

		[Fact]
		public void TheOrganizerActionOpensTheOrganizerOnThePatternsTree()
		{
			OrganizerAction action = new OrganizerAction();
			string[] patterns = null;
			string[] buttons = null;
			WhileModal(dialog =>
			{
				TreeView tree = dialog.Controls.OfType<TreeView>().Single();
				patterns = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Patterns").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
				buttons = dialog.Controls.OfType<Button>().Select(b => b.Text).ToArray();
			});

			// as 032's Tools menu item applies it
			Assert.True(action.Apply(new Mock<IActionContext> { DefaultValue = DefaultValue.Mock }.Object));

			Assert.Equal(new[] { "Class with Subclass", "Inheritance", "Stub Implementation", "Create stub", "Create proxy" }, patterns);
			Assert.Equal(new[] { "Registry...", "Shared Roots...", "Export...", "OK", "Cancel" }, buttons);
		}

		[Fact]
		public void ThePatternRegistryActionOpensTheRegistryDialog()
		{
			PatternRegistryAction action = new PatternRegistryAction();
			string[] patterns = null;
			WhileModal(dialog => patterns = ((ListView)dialog.Controls.Find("m_PatternListView", true).Single()).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());

			// 032's Tools menu finds it by this id
			Assert.Equal("$pattern_registry", action.Id);
			Assert.True(action.Apply(new Mock<IActionContext> { DefaultValue = DefaultValue.Mock }.Object));

			Assert.Contains("Inheritance", patterns);
		}

		private class Palette : ToolboxManager
		{
			protected override void updateToolbox(IToolboxPane newPane)
			{
			}
		}

		private class Registered : ServiceProvider
		{
			private readonly IActionRegistry myRegistry;

			public Registered(IActionRegistry registry)
			{
				myRegistry = registry;
			}

			public override object GetService(Type serviceType)
			{
				return serviceType == typeof(IActionRegistry) ? myRegistry : TestServices.Instance.GetService(serviceType);
			}
		}

		[Fact]
		public void ThePaletteNamesThePatternTools()
		{
			ActionRegistry registry = new ActionRegistry();
			new Registered(registry);
			try
			{
				registry.AddActionGroup(new ActionGroup("$create", 10));
				registry.AddAction(new CreateByPatternFromToolboxAction());
				registry.AddAction(new LinkByPatternAction());
				Mock<PropertyMap> diagram = new Mock<PropertyMap>();
				diagram.Setup(d => d.getPropertyValue("$registrationClass")).Returns("Class Diagram");
				diagram.Setup(d => d.getPropertyValue("$language")).Returns("delphi");
				Mock<IActionContext> context = new Mock<IActionContext> { DefaultValue = DefaultValue.Mock };
				context.Setup(c => c.Diagram).Returns(diagram.As<ReferenceCollection>().Object);
				context.Setup(c => c.DiagramRegistrationClass).Returns("Class Diagram");
				context.Setup(c => c.SubjectRegistrationClass).Returns("Class Diagram");
				context.Setup(c => c.UseArea).Returns(ActionUseArea.TOOLBOX);

				IToolboxItem[] tools = new Palette().GetToolboxPanes(context.Object).SelectMany(p => p.ToolboxItems).ToArray();

				Assert.Equal("Create by pattern", tools.Single(t => t.Action.Id == "$create_by_pattern_toolbox").Text);
				Assert.Equal("Link by pattern", tools.Single(t => t.Action.Id == "$link_by_pattern").Text);
			}
			finally
			{
				myServices.Install();
			}
		}

		private Reference OnDiagram(Entity entity)
		{
			Mock<Reference> reference = new Mock<Reference> { DefaultValue = DefaultValue.Mock };
			reference.Setup(r => r.getEntity()).Returns(entity);
			return reference.Object;
		}

		[Fact]
		public void LinkByPatternDrawnFromThePaletteOffersTheLinkPatternsOfItsEnds()
		{
			Entity project = myServices.AddEntity("Project", "App");
			Entity package = myServices.AddEntity("rc:Namespace", "Shapes", "delphi", project);
			Entity square = myServices.AddEntity("rc:Class", "TSquare", "delphi", package);
			Entity shape = myServices.AddEntity("rc:Class", "TShape", "delphi", package);
			// a class's metadata: a generalization link goes to a class
			Mock<OpenAPI3.Model.Elements.MetaInfo> classInfo = new Mock<OpenAPI3.Model.Elements.MetaInfo>();
			classInfo.Setup(m => m.OutgoingLinks).Returns(new[] { "rc:sc:GeneralizationLink" });
			classInfo.Setup(m => m.getLinkDestinations("rc:sc:GeneralizationLink")).Returns(new[] { "rc:Class" });
			Mock<OpenAPI3.Model.Elements.Model> model = Mock.Get(ModelAccess.getInstance());
			model.Setup(m => m.getMetaInfo("rc:Class", It.IsAny<string>())).Returns(classInfo.Object);
			model.Setup(m => m.getMetaInfo(It.Is<Entity>(e => e == square || e == shape))).Returns(classInfo.Object);
			Mock<ReferenceCollection> diagram = new Mock<ReferenceCollection> { DefaultValue = DefaultValue.Mock };
			diagram.Setup(d => d.getPropertyValue("$registrationClass")).Returns("Package Diagram");
			LinkByPatternAction action = new LinkByPatternAction();
			// the toolbox context of the diagram's link tool (005 BaseEventHandler, BaseCreateLinkTool) once both ends are drawn
			Reference source = OnDiagram(square);
			Mock<IActionContext> context = new Mock<IActionContext> { DefaultValue = DefaultValue.Mock };
			context.Setup(c => c.UseArea).Returns(ActionUseArea.New);
			context.Setup(c => c.Diagram).Returns(diagram.Object);
			context.Setup(c => c.DiagramRegistrationClass).Returns("Package Diagram");
			context.Setup(c => c.Subject).Returns(source);
			context.Setup(c => c.SubjectRegistrationClass).Returns("rc:Class");
			context.Setup(c => c.GetParameter("Source")).Returns(source);
			context.Setup(c => c.GetParameter("Destination")).Returns(OnDiagram(shape));

			// the diagram draws a link for link-kind tools only
			Assert.Equal(ActionKind.CreateLink, action.Kind);
			Assert.True(action.CanAcceptSource(context.Object, square));
			Assert.True(action.CanAcceptDestination(context.Object, shape));
			using (PatternWizard wizard = new PatternWizard(context.Object, PatternCategory.Link))
			{
				TreeView tree = (TreeView)wizard.Controls.Find("trvPatterns", true).Single();
				Assert.Equal(new[] { "Inheritance" }, tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).Select(n => n.Text));
			}
		}
	}
}
