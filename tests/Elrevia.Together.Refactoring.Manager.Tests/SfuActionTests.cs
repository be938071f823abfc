using Elrevia.SCI;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.Refactoring.Manager.Sfu;
using Moq;
using Xunit;

namespace Elrevia.Together.Refactoring.Manager.Tests
{
	/// <summary>
	/// When Search for Usages is offered: on Delphi elements and documents only.
	/// </summary>
	public class SfuActionTests
	{
		private readonly TestServices services = new TestServices();
		private readonly Mock<IIdeService> ide = new Mock<IIdeService>();
		private readonly Mock<SciHelper> sciHelper = new Mock<SciHelper>();

		public SfuActionTests()
		{
			services.Services[typeof(IIdeService)] = ide.Object;
			SciHelperAccess.SciHelper = sciHelper.Object;
		}

		private static Mock<IActionContext> context(ActionUseArea area, Element subject)
		{
			var context = new Mock<IActionContext>();
			context.Setup(c => c.UseArea).Returns(area);
			context.Setup(c => c.Subject).Returns(subject);
			return context;
		}

		/// <summary>
		/// A model element of source code: a Delphi class is searched, a Delphi local variable
		/// and a C# class are not, nor a Delphi class of a library project.
		/// </summary>
		[Fact]
		public void OfferedOnDelphiSourceElementsButVariables()
		{
			var uniqueName = new Mock<UniqueName>();
			uniqueName.Setup(n => n.getMetaclass()).Returns("Project");
			var subject = new Mock<Entity>();
			subject.Setup(e => e.getUniqueName()).Returns(uniqueName.Object);
			var element = new Mock<SciElement>();
			element.Setup(e => e.Language).Returns("delphi");
			element.Setup(e => e.Kind).Returns(SciElementKind.Class);
			sciHelper.Setup(h => h.FindSciElement(subject.Object)).Returns(element.Object);
			var action = new SfuAction();
			var structure = context(ActionUseArea.Structure, subject.Object).Object;

			Assert.True(action.IsApplicable(structure));

			element.Setup(e => e.Kind).Returns(SciElementKind.Vary);
			Assert.False(action.IsApplicable(structure));

			element.Setup(e => e.Kind).Returns(SciElementKind.Class);
			element.Setup(e => e.Language).Returns("csharp");
			Assert.False(action.IsApplicable(structure));

			element.Setup(e => e.Language).Returns("delphi");
			subject.Setup(e => e.hasProperty("$libraryImport")).Returns(true);
			Assert.False(action.IsApplicable(structure));
		}

		/// <summary>
		/// From the main menu: offered while a Delphi document is active, and enabled only while
		/// that document's project is open.
		/// </summary>
		[Fact]
		public void MainMenuNeedsADelphiDocumentOfAnOpenProject()
		{
			var group = new Mock<IIdeProjectGroup>();
			var projects = new Mock<IIdeProjectManager>();
			projects.Setup(p => p.IdeGroup).Returns(group.Object);
			services.Services[typeof(IIdeProjectManager)] = projects.Object;
			ide.Setup(i => i.GetActiveDocumentLanguage()).Returns("delphi");
			ide.Setup(i => i.GetActiveDocumentProjectName()).Returns("Project1");
			var action = new SfuAction();
			var menu = context(ActionUseArea.MainMenu, null).Object;

			Assert.True(action.IsApplicable(menu));
			Assert.False(action.CanApply(menu));

			group.Setup(g => g.GetProject("Project1")).Returns(new Mock<IIdeProject>().Object);
			Assert.True(action.CanApply(menu));

			ide.Setup(i => i.GetActiveDocumentLanguage()).Returns("csharp");
			Assert.False(action.IsApplicable(menu));
		}
	}
}
