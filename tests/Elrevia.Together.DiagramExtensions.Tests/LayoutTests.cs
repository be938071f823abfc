using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramExtensions.Layout;
using Elrevia.Together.OpenAPI3.Config;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramExtensions.Tests
{
	/// <summary>
	/// A diagram laid out through the layout factory the plugin registers: the nodes the diagram
	/// reports as added are handed to the engine, and a layout writes the engine's positions back.
	/// </summary>
	public class LayoutTests
	{
		private const int EXT_ADDED = 8192;

		private readonly TestServices myServices = TestServices.Reset();
		private readonly TestDiagram myDiagram;

		public LayoutTests()
		{
			myDiagram = new TestDiagram(myServices, new Size(800, 600));
		}

		private void useAlgorithm(LayoutAlgorithmType algorithm)
		{
			Mock<IDesignerConfigItem> item = new Mock<IDesignerConfigItem>();
			item.Setup(i => i.Value).Returns(algorithm);
			Mock<IDesignerConfigItemCollection> items = new Mock<IDesignerConfigItemCollection>();
			items.Setup(i => i["Layout.CurrentAlgorithm"]).Returns(item.Object);
			Mock<IDesignerConfig> config = new Mock<IDesignerConfig>();
			config.Setup(c => c.Items).Returns(items.Object);
			myServices.Config.Setup(m => m.GetConfigForDiagram("diagram-1")).Returns(config.Object);
		}

		/// <summary>
		/// Three nodes piled on one spot, announced to the layout as added.
		/// </summary>
		private IDiagramLayout layoutWithPiledNodes()
		{
			IDiagramLayout layout = new DiagramLayoutFactory().createDiagramLayout(myDiagram.Drawing.Object);
			ArrayList items = new ArrayList();
			for (int i = 0; i < 3; i++)
			{
				Mock<IDiagramEventItem> item = new Mock<IDiagramEventItem>();
				item.Setup(e => e.DiagramElement).Returns(myDiagram.AddNode(new Rectangle(10, 10, 80, 40)));
				item.Setup(e => e.Category).Returns(EXT_ADDED);
				items.Add(item.Object);
			}
			Mock<IDiagramEvent> added = new Mock<IDiagramEvent>();
			added.Setup(e => e.getEventItemsCollection()).Returns(items);
			layout.elementsChanged(added.Object);
			return layout;
		}

		private ArrayList bounds()
		{
			ArrayList result = new ArrayList();
			foreach (IDiagramNode node in myDiagram.Nodes)
				result.Add(node.LayoutItem.getBounds());
			return result;
		}

		[Fact]
		public void TheLayoutMovesPiledNodesApart()
		{
			useAlgorithm(LayoutAlgorithmType.Hierarchical);
			IDiagramLayout layout = layoutWithPiledNodes();

			layout.doLayout(false);

			ArrayList boxes = bounds();
			Assert.Contains(boxes.ToArray(), b => ((Rectangle) b).Location != new Point(10, 10));
			for (int i = 0; i < boxes.Count; i++)
			{
				Assert.Equal(new Size(80, 40), ((Rectangle) boxes[i]).Size);
				for (int j = i + 1; j < boxes.Count; j++)
					Assert.False(((Rectangle) boxes[i]).IntersectsWith((Rectangle) boxes[j]), boxes[i] + " overlaps " + boxes[j]);
			}
		}

		[Fact]
		public void WithoutTheDiagramConfigurationTheLayoutFailsQuietlyAndLeavesTheNodes()
		{
			IDiagramLayout layout = layoutWithPiledNodes();
			ArrayList before = bounds();

			layout.doLayout(false);

			Assert.Equal(before, bounds());
		}
	}
}
