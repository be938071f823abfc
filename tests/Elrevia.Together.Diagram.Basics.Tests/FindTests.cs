using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Find;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Moq;
using Xunit;

namespace Elrevia.Together.Diagram.Basics.Tests
{
	/// <summary>
	/// Find on a diagram: the find state walks the top nodes of the diagram top to bottom and shows
	/// the first one whose label matches.
	/// </summary>
	public class FindTests
	{
		private readonly TestServices myServices = TestServices.Reset();
		private readonly Mock<IDiagramDrawing> myDiagram = new Mock<IDiagramDrawing>();
		private readonly Mock<IDiagramNode> myRoot = new Mock<IDiagramNode>();
		private readonly ArrayList myTopNodes = new ArrayList();
		private readonly FindState myState = new FindState();

		public FindTests()
		{
			Mock<IDiagramElementContainerSet> container = new Mock<IDiagramElementContainerSet>();
			container.Setup(c => c.getDiagramElements()).Returns(myTopNodes);
			myRoot.Setup(r => r.ElementContainer).Returns(container.Object);
			myDiagram.Setup(d => d.RootDiagramNode).Returns(myRoot.Object);
			myState.setDiagram(myDiagram.Object);
		}

		private Reference AddTopNode(int id, int y, string label)
		{
			Mock<UniqueName> name = new Mock<UniqueName>();
			name.Setup(n => n.getID()).Returns(id);
			Mock<Reference> reference = new Mock<Reference>();
			reference.Setup(r => r.getUniqueName()).Returns(name.Object);
			Mock<IDiagramNode> node = new Mock<IDiagramNode>();
			node.Setup(n => n.ElementReference).Returns(reference.Object);
			node.Setup(n => n.Visible).Returns(true);
			node.Setup(n => n.Location).Returns(new Point(10, y));
			node.Setup(n => n.Parent).Returns(myRoot.Object);
			node.Setup(n => n.ShapeView).Returns("Normal");
			node.Setup(n => n.getLabelCollection()).Returns(new StringCollection { label });
			myDiagram.Setup(d => d.getDiagramElement(id)).Returns(node.Object);
			myTopNodes.Add(node.Object);
			return reference.Object;
		}

		private static int Options(params VSFindOptions[] options)
		{
			int result = 0;
			foreach (VSFindOptions option in options)
				result |= (int)option;
			return result;
		}

		[Fact]
		public void FindShowsTheFirstMatchingTopNodeFromTheTop()
		{
			AddTopNode(1, 200, "OrderLine");
			Reference upper = AddTopNode(2, 50, "Order");
			AddTopNode(3, 120, "Customer");

			// No syntax bit set: the search is plain.
			myState.find("order", Options(VSFindOptions.FR_TopNodes));

			Assert.Equal((int)VSFindResult.FR_Found, myState.getLastFindResult());
			myServices.DrawingManager.Verify(m => m.showElementOnDiagram(upper, true), Times.Once());
		}

		[Fact]
		public void FindAgainMovesOnToTheNextMatch()
		{
			AddTopNode(1, 50, "Order");
			Reference lower = AddTopNode(2, 200, "OrderLine");
			int options = Options(VSFindOptions.FR_TopNodes);

			myState.find("order", options);
			myState.find("order", options);

			myServices.DrawingManager.Verify(m => m.showElementOnDiagram(lower, true), Times.Once());
		}

		[Fact]
		public void MatchCaseAndWholeWordNarrowTheSearch()
		{
			AddTopNode(1, 50, "OrderLine");
			AddTopNode(2, 120, "order");
			Reference exact = AddTopNode(3, 200, "Order");

			myState.find("Order", Options(VSFindOptions.FR_TopNodes, VSFindOptions.FR_MatchCase, VSFindOptions.FR_WholeWord));

			myServices.DrawingManager.Verify(m => m.showElementOnDiagram(exact, true), Times.Once());
			myServices.DrawingManager.Verify(m => m.showElementOnDiagram(It.IsAny<Element>(), It.IsAny<bool>()), Times.Once());
		}

		[Fact]
		public void WildcardsMatchAnyCharacters()
		{
			Reference match = AddTopNode(1, 50, "CustomerOrder");

			myState.find("cust*der", Options(VSFindOptions.FR_TopNodes, VSFindOptions.FR_Wildcard));

			myServices.DrawingManager.Verify(m => m.showElementOnDiagram(match, true), Times.Once());
		}

		[Fact]
		public void AMissIsReportedAsTheNotFoundPromptTheFindManagerWaitsFor()
		{
			AddTopNode(1, 50, "Customer");

			myState.find("order", Options(VSFindOptions.FR_TopNodes));

			// FindManager shows its message and searches the other open diagrams on this value.
			Assert.Equal((int)Elrevia.Studio.ToolsAPI.VSFindPrompt.vsFindPromptRetryNotFound, myState.getLastFindResult());
			myServices.DrawingManager.Verify(m => m.showElementOnDiagram(It.IsAny<Element>(), It.IsAny<bool>()), Times.Never());
		}

		[Fact]
		public void TopNodesAreNotSearchedWithoutTheirScope()
		{
			AddTopNode(1, 50, "Order");

			myState.find("order", Options(VSFindOptions.FR_Members, VSFindOptions.FR_Links));

			Assert.Equal((int)VSFindResult.FR_UsersEndReached, myState.getLastFindResult());
		}
	}
}
