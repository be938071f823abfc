using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DiagramExtensions.Layout;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Link;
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
	
		[Fact]
		public void ALinkDrawnBetweenTwoEllipsesEndsAtItsTarget()
		{
			// two use cases (ellipse outlines) and a link drawn from the first one's middle to the other's, announced as added
			IDiagramLayout layout = new DiagramLayoutFactory().createDiagramLayout(myDiagram.Drawing.Object);
			IDiagramNode source = myDiagram.AddNode(new LayoutItemAdapterClone(new EllipseFigure(), new Rectangle(100, 100, 86, 30)));
			IDiagramNode target = myDiagram.AddNode(new LayoutItemAdapterClone(new EllipseFigure(), new Rectangle(493, 393, 86, 30)));
			Mock<ILinkShape> shape = new Mock<ILinkShape> { DefaultValue = DefaultValue.Mock };
			Point[] drawn = { new Point(143, 115), new Point(536, 408) };
			shape.Setup(l => l.PointCount).Returns(() => drawn.Length);
			shape.Setup(l => l.getPointAt(It.IsAny<int>())).Returns<int>(i => drawn[i]);
			shape.Setup(l => l.setPoints(It.IsAny<ICollection>())).Callback<ICollection>(p => drawn = new ArrayList(p).ToArray(typeof(Point)) as Point[]).Returns(true);
			Mock<IDiagramLink> link = new Mock<IDiagramLink> { DefaultValue = DefaultValue.Mock };
			link.Setup(l => l.Source).Returns(source);
			link.Setup(l => l.Destination).Returns(target);
			link.Setup(l => l.LinkShape).Returns(shape.Object);
			link.Setup(l => l.Parent).Returns(source.Parent);
			ArrayList items = new ArrayList();
			foreach (IDiagramElement element in new IDiagramElement[] { source, target, link.Object })
			{
				Mock<IDiagramEventItem> item = new Mock<IDiagramEventItem>();
				item.Setup(e => e.DiagramElement).Returns(element);
				item.Setup(e => e.Category).Returns(EXT_ADDED);
				items.Add(item.Object);
			}
			Mock<IDiagramEvent> added = new Mock<IDiagramEvent>();
			added.Setup(e => e.getEventItemsCollection()).Returns(items);

			layout.elementsChanged(added.Object);

			// the link ends on the target's outline, not past it
			Point end = drawn[drawn.Length - 1];
			Assert.True(new Rectangle(490, 390, 92, 36).Contains(end), "the link ends at " + end);
		}
	}
}
