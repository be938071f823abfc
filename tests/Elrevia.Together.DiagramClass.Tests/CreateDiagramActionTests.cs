using System.Collections.Generic;
using System.Linq;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.Tests;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramClass.Tests
{
	// This part's and 026's modules, loaded as the core loads them (ModuleHost).
	public class CreateDiagramActionTests : ModuleHost
	{
		public CreateDiagramActionTests()
		{
			myServices[typeof(Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher)] = new Mock<Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher>().Object;
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		// New > Other Diagram... of a UML 1.5 design project offers 026's design class diagram; 034's action
		// cache keeps one action per id, so it has an id no action of this part has (issue 147 point 3: it
		// had this part's class diagram's, and whichever module registered first was offered).
		[Fact]
		public void TheDesignClassDiagramIsCreatedByAnActionOfItsOwnId()
		{
			LoadModules(typeof(DiagramModule).Assembly);
			LoadModules(typeof(Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers.DependencyCache).Assembly);

			List<IAction> actions = myLoaded.OfType<IActionExtensionProvider>().SelectMany(p => p.Actions).ToList();
			IAction design = actions.Single(a => a is BaseCreateDiagramAction && ((BaseCreateDiagramAction)a).ElementRegistrationClass == "rc:Design Class Diagram");
			Assert.Single(actions, a => a.Id == design.Id);
		}
	}
}
