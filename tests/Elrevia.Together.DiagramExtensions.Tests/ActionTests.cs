using System.Linq;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramExtensions.Tests
{
	/// <summary>
	/// When the plugin's actions may be applied.
	/// </summary>
	public class ActionTests
	{
		private readonly TestServices myServices = TestServices.Reset();
		private readonly IAction[] myActions;

		public ActionTests()
		{
			myActions = PluginTests.LoadPlugin(myServices).OfType<ActionExtensionProvider>().Single().Actions;
		}

		private IAction action(string id)
		{
			return myActions.Single(a => a.Id == id);
		}

		private static IActionContext onDiagram(string readOnly)
		{
			Mock<ReferenceCollection> diagram = new Mock<ReferenceCollection>();
			diagram.Setup(d => d.getPropertyValue("$ReadOnly")).Returns(readOnly);
			Mock<IActionContext> context = new Mock<IActionContext>();
			context.Setup(c => c.Subject).Returns(diagram.Object);
			return context.Object;
		}

		[Fact]
		public void PrintingAndSavingAsImageNeedTheirLicensedFeatures()
		{
			IActionContext context = onDiagram(null);
			myServices.Licence.Setup(l => l.IsFeatureAllowed(It.IsAny<string>())).Returns(false);

			Assert.False(action("$print").CanApply(context));
			Assert.False(action("$save_as_image").CanApply(context));

			myServices.Licence.Setup(l => l.IsFeatureAllowed("license.print.diagram")).Returns(true);
			myServices.Licence.Setup(l => l.IsFeatureAllowed("license.export.asimagediagram")).Returns(true);

			Assert.True(action("$print").CanApply(context));
			Assert.True(action("$save_as_image").CanApply(context));
		}

		[Fact]
		public void PrintAndSaveAsImageApplyInTheAreaTheDiagramDocumentAsksIn()
		{
			// as 006's DiagramDocument asks for File > Save as Image and Print, here with a project as subject
			Mock<Entity> project = new Mock<Entity>();
			project.Setup(p => p.getPropertyValue("$registrationClass")).Returns("Project");
			Mock<IElementEnumerator> subjects = new Mock<IElementEnumerator>();
			subjects.SetupSequence(e => e.MoveNext()).Returns(true).Returns(false);
			subjects.Setup(e => e.CurrentElement).Returns(project.Object);
			Mock<IActionContext> context = new Mock<IActionContext>();
			context.Setup(c => c.UseArea).Returns(ActionUseArea.SELECTION);
			context.Setup(c => c.SubjectCount).Returns(1);
			context.Setup(c => c.GetSubjects()).Returns(subjects.Object);

			Assert.True(action("$save_as_image").IsApplicable(context.Object));
			Assert.True(action("$print").IsApplicable(context.Object));
		}

		[Fact]
		public void AReadOnlyDiagramTakesNoShortcuts()
		{
			Assert.False(action("$shortcuts").CanApply(onDiagram("True")));
			Assert.True(action("$shortcuts").CanApply(onDiagram(null)));
		}
	}
}
