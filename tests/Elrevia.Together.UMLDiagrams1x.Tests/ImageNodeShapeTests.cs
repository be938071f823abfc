using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Moq;
using Xunit;

namespace Elrevia.Together.UMLDiagrams1x.Tests
{
	public class ImageNodeShapeTests
	{
		[Fact]
		public void AnImageNodeKeepsSignallingChangesAfterASizeThatMovesNothing()
		{
			Mock<IDiagramElement> diagram = new Mock<IDiagramElement> { DefaultValue = DefaultValue.Mock };
			diagram.Setup(d => d.Diagram.Style).Returns(StyleFactory.Instance.createInnerNodeStyle());
			ImageNodeShape node = new ImageNodeShape(new Mock<Reference> { DefaultValue = DefaultValue.Mock }.Object, diagram.Object);
			int changes = 0;
			node.ShapeChanged += delegate(ShapeEventType type, IShape source, int category) { if (type == ShapeEventType.CHANGED) changes++; };

			// as a new node gets its first size, then the same size again
			node.Size = new System.Drawing.Size(50, 30);
			node.Size = new System.Drawing.Size(50, 30);

			Assert.False(node.EventsLocked);
			node.changed(1);
			Assert.True(changes > 0);
		}
	}
}
