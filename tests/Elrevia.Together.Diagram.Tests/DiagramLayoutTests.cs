using System.Collections;
using System.Drawing;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Shapes;
using Xunit;

namespace Elrevia.Together.Diagram.Tests
{
    /// <summary>The smallest concrete diagram, nodes and links, as a part built on 041 makes them.</summary>
    public class TestDiagram : Elrevia.Together.Diagram.Diagram
    {
        protected override ICollection getFilters(IDElement diagel)
        {
            return new ArrayList();
        }

        public void add(IDElement element)
        {
            ((RootNode)RootDiagramNode).addChildElement(element);
            registerDiagramElement(element, 32768);
        }
    }

    public class TestNode : TopShape
    {
        public TestNode(int id, IDElement parent) : base(id, parent) { }
        public override string Kind { get { return "Node"; } }
    }

    public class TestLink : DiagramLinkShape
    {
        public TestLink(int id, IDElement parent, IDElement source, IDElement dest) : base(id, parent, source, dest) { }
        public override string Kind { get { return "Link"; } }
    }

    public class DiagramLayoutTests
    {
        [Fact]
        public void LayoutSeparatesLinkedNodesAndRoutesTheLinkBetweenThem()
        {
            TestDiagram diagram = new TestDiagram();
            IDElement root = (IDElement)diagram.RootDiagramNode;
            TestNode a = new TestNode(diagram.NextId(1), root);
            TestNode b = new TestNode(diagram.NextId(2), root);
            TestLink link = new TestLink(diagram.NextId(3), root, a, b);
            diagram.execute(delegate(object[] data)
            {
                a.DisplayBox = new Rectangle(0, 0, 80, 40);
                b.DisplayBox = new Rectangle(0, 0, 80, 40);
                diagram.add(a);
                diagram.add(b);
                diagram.add(link);
            });

            diagram.layout(false);

            Assert.False(a.DisplayBox.IntersectsWith(b.DisplayBox));
            Point[] points = link.getPointArray();
            Rectangle aBox = a.DisplayBox, bBox = b.DisplayBox;
            aBox.Inflate(2, 2);
            bBox.Inflate(2, 2);
            Assert.True(aBox.Contains(points[0]), "link starts at its source");
            Assert.True(bBox.Contains(points[points.Length - 1]), "link ends at its destination");
        }

        [Fact]
        public void RoutingLinksSkipsAnIdThatIsNotOnTheDiagram()
        {
            TestDiagram diagram = new TestDiagram();

            Assert.Null(Record.Exception(delegate { diagram.routeLinks(new int[] { 4711 }); }));
        }

        [Fact]
        public void FindElementHitsTheNodeUnderThePointAndTheRootBesideIt()
        {
            TestDiagram diagram = new TestDiagram();
            IDElement root = (IDElement)diagram.RootDiagramNode;
            TestNode a = new TestNode(diagram.NextId(1), root);
            diagram.execute(delegate(object[] data)
            {
                a.DisplayBox = new Rectangle(100, 100, 80, 40);
                diagram.add(a);
            });

            Assert.Same(a, diagram.findElement(140, 120));
            Assert.Same(root, diagram.findElement(20, 20));
        }
    }
}