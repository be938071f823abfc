using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Moq;
using Xunit;

namespace Elrevia.Together.Diagram.Basics.Tests
{
	public class RenameActionTests
	{
		private readonly TestServices myServices = TestServices.Reset();

		[Fact]
		public void RenameFromTheDiagramContextMenuOpensTheInplaceEditorOnTheElement()
		{
			Mock<IInplaceEditorManager> inplace = new Mock<IInplaceEditorManager>();
			myServices.DrawingManager.Setup(m => m.InplaceEditorManager).Returns(inplace.Object);
			Reference operation = new Mock<Reference>().Object;
			Mock<IActionContext> context = new Mock<IActionContext>();
			context.Setup(c => c.Subject).Returns(operation);
			// the area the diagram's context menu gives its actions
			context.Setup(c => c.UseArea).Returns(ActionUseArea.None | ActionUseArea.PopupMenu);
			RenameAction rename = new RenameAction(new AbstractAction.ActionInitializer("$rename_element", ActionKind.Universal, null));

			rename.PostApply(context.Object);

			inplace.Verify(m => m.ShowInplaceEditor(operation, null), Times.Once());
		}
	}
}
