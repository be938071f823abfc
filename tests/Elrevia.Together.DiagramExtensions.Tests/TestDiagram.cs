using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Moq;

namespace Elrevia.Together.DiagramExtensions.Tests
{
	/// <summary>
	/// A class diagram as the diagram core hands it on: its reference, found by the model under its
	/// uin, and top-level nodes whose layout items keep the bounds they are given.
	/// </summary>
	internal class TestDiagram
	{
		public readonly Mock<IDiagramDrawing> Drawing = new Mock<IDiagramDrawing>();
		public readonly Mock<ReferenceCollection> Reference = new Mock<ReferenceCollection>();
		public readonly ArrayList Nodes = new ArrayList();
		private readonly Mock<IDiagramNode> myRoot = new Mock<IDiagramNode>();

		public TestDiagram(TestServices services, Size size)
		{
			Mock<UniqueName> name = new Mock<UniqueName>();
			name.Setup(n => n.getUin()).Returns("diagram-1");
			Reference.Setup(r => r.getUniqueName()).Returns(name.Object);
			Drawing.Setup(d => d.DiagramReference).Returns(Reference.Object);
			Drawing.Setup(d => d.DiagramMetaclass).Returns("Class Diagram");
			Drawing.Setup(d => d.RootDiagramNode).Returns(myRoot.Object);
			Drawing.Setup(d => d.Elements).Returns(Nodes);
			Drawing.Setup(d => d.getSize()).Returns(size);
			Mock<Model> model = new Mock<Model>();
			model.Setup(m => m.findElement("diagram-1")).Returns(Reference.Object);
			services.ModelAccessor.Setup(a => a.Instance).Returns(model.Object);
			services.DrawingManager.Setup(m => m.getDiagram(Reference.Object)).Returns(Drawing.Object);
		}

		public IDiagramNode AddNode(Rectangle bounds)
		{
			return AddNode(new LayoutBox(bounds));
		}

		public IDiagramNode AddNode(ILayoutItem layoutItem)
		{
			Mock<Reference> reference = new Mock<Reference>();
			Mock<IDiagramNode> node = new Mock<IDiagramNode>();
			node.Setup(n => n.ElementReference).Returns(reference.Object);
			node.Setup(n => n.Parent).Returns(myRoot.Object);
			node.Setup(n => n.Diagram).Returns(Drawing.Object);
			node.Setup(n => n.getMetaclass()).Returns("Class");
			node.Setup(n => n.getRegistrationClass()).Returns("rc:sc:Class");
			node.Setup(n => n.LayoutItem).Returns(layoutItem);
			Nodes.Add(node.Object);
			return node.Object;
		}
	}

	/// <summary>
	/// A rectangular layout item: it keeps the bounds the layout sets.
	/// </summary>
	internal class LayoutBox : ILayoutItem
	{
		private Rectangle myBounds;

		public LayoutBox(Rectangle bounds) { myBounds = bounds; }
		public bool isRectangular() { return true; }
		public Rectangle getBounds() { return myBounds; }
		public void setBounds(Rectangle bounds) { myBounds = bounds; }
		public bool contains(int x, int y) { return myBounds.Contains(x, y); }
		public bool contains(int x, int y, int w, int h) { return myBounds.Contains(new Rectangle(x, y, w, h)); }
		public bool intersects(int x, int y, int w, int h) { return myBounds.IntersectsWith(new Rectangle(x, y, w, h)); }
		public IPathIterator getPathIterator() { return null; }
		public void transform(LIAffineTransform at) { }
		public ILayoutItem clone() { return new LayoutBox(myBounds); }
		public ICollection getIntersectionPoints(IPathIterator i) { return new ArrayList(); }
		public void Dispose() { }
	}
}
