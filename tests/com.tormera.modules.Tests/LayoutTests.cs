using System;
using System.Collections;
using System.Drawing;
using com.tormera.modules.impl.nlayout.graph;
using com.tormera.modules.nlayout;
using com.tormera.modules.nlayout.adjustment;
using com.tormera.modules.nlayout.events;
using com.tormera.modules.nlayout.geometry;
using com.tormera.modules.nlayout.graph;
using com.tormera.modules.nlayout.graph.edge;
using com.tormera.modules.nlayout.identification;
using Elrevia.Together.Diagram.Layout.stub;
using Xunit;

namespace com.tormera.modules.Tests
{
    /// <summary>
    /// The integrator's side, as the diagram parts set it up: which class implements each engine
    /// interface, and the layout algorithms on offer with their handlers.
    /// </summary>
    public class TestServiceManager : LServiceManager
    {
        private readonly Hashtable myImplementations = new Hashtable();
        private readonly ArrayList myAlgorithms = new ArrayList();

        public TestServiceManager()
        {
            myImplementations[typeof(LayoutFactoryManager)] = typeof(com.tormera.modules.impl.nlayout.LayoutFactoryManagerImpl);
            myImplementations[typeof(UtilManager)] = typeof(com.tormera.modules.impl.nlayout.UtilManagerImpl);
            myImplementations[typeof(ShapeCreator)] = typeof(RectangleShapeCreator);
            myImplementations[typeof(AffineTransformCreator)] = typeof(AffineTransformImpl.Creator);
            myImplementations[typeof(com.tormera.modules.impl.nlayout.LoggerCreator)] = typeof(LoggerImpl.Creator);
            myImplementations[typeof(com.tormera.modules.impl.nlayout.TestCreator)] = typeof(TestImpl.Creator);
            myAlgorithms.Add(new AlgorithmService(typeof(com.tormera.modules.impl.nlayout.alg.old.SugiyamaAlgorithm), "sugiyama", "80 50"));
            myAlgorithms.Add(new AlgorithmService(typeof(com.tormera.modules.impl.nlayout.alg.old.SpringEmbedder), "spring_embedder", "80 30"));
            myAlgorithms.Add(new AlgorithmService(typeof(com.tormera.modules.impl.nlayout.alg.tree.TreeAlgorithm), "tree", "70 30"));
            myAlgorithms.Add(new AlgorithmService(typeof(com.tormera.modules.impl.nlayout.alg.orthogonal.OrthogonalAlgorithm), "orthogonal", "96 49"));
            myAlgorithms.Add(new AlgorithmService(typeof(com.tormera.modules.impl.nlayout.alg.legacy.LegacyAlgorithm), "legacy", "99 70"));
        }

        public override IEnumerator services(Type serviceClass)
        {
            return serviceClass == typeof(com.tormera.modules.nlayout.algorithm.Algorithm) ? myAlgorithms.GetEnumerator() : new ArrayList().GetEnumerator();
        }

        public override object getImplementation(Type classToImplement)
        {
            Type implementation = (Type) myImplementations[classToImplement];
            return implementation == null ? null : Activator.CreateInstance(implementation);
        }

        private class AlgorithmService : LService
        {
            private readonly Type myClass;
            private readonly Hashtable myProperties = new Hashtable();

            public AlgorithmService(Type algorithmClass, string handler, string qualities)
            {
                myClass = algorithmClass;
                myProperties["handler"] = handler;
                myProperties["algname"] = handler;
                myProperties["layouttype"] = "CLASS ANY";
                myProperties["layoutquality"] = qualities;
            }

            public Type ServiceClass { get { return myClass; } }
            public string getPropertyValue(string name) { return (string) myProperties[name]; }
            public string getLocalisedPropertyValue(string name) { return (string) myProperties[name]; }
        }
    }

    /// <summary>
    /// The integrator's shapes: a closed polygon (a box has four corners, a line two points) that
    /// reports where its outline crosses another shape's outline.
    /// </summary>
    public class RectangleShapeCreator : ShapeCreator
    {
        public Shape createShape(object areaObject)
        {
            if (areaObject is Polygon)
            {
                Polygon polygon = (Polygon) areaObject;
                Point[] points = new Point[polygon.npoints];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = new Point(polygon.xpoints[i], polygon.ypoints[i]);
                }
                return new PolygonShape(points);
            }
            Rectangle r = (Rectangle) areaObject;
            return new PolygonShape(new[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) });
        }
    }

    public class PolygonShape : Shape
    {
        private Point[] myPoints;

        public PolygonShape(Point[] points) { myPoints = points; }

        public Rectangle getBounds()
        {
            int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
            foreach (Point p in myPoints)
            {
                left = Math.Min(left, p.X); top = Math.Min(top, p.Y); right = Math.Max(right, p.X); bottom = Math.Max(bottom, p.Y);
            }
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        public bool contains(int x, int y) { return getBounds().Contains(x, y); }
        public bool contains(int x, int y, int w, int h) { return getBounds().Contains(new Rectangle(x, y, w, h)); }
        public bool intersects(int x, int y, int w, int h) { return getBounds().IntersectsWith(new Rectangle(x, y, w, h)); }
        public PathIterator getPathIterator(AffineTransform at) { return new Iterator(myPoints); }

        public void transform(AffineTransform at)
        {
            double[] m = new double[6];
            at.getMatrix(m);
            for (int i = 0; i < myPoints.Length; i++)
            {
                Point p = myPoints[i];
                myPoints[i] = new Point((int) (m[0] * p.X + m[2] * p.Y + m[4]), (int) (m[1] * p.X + m[3] * p.Y + m[5]));
            }
        }

        public object Clone() { return new PolygonShape((Point[]) myPoints.Clone()); }
        public void paint(object drawingContext) { }

        /// <summary>
        /// Every point where an edge of this outline crosses a segment of the other's path.
        /// </summary>
        public ICollection getIntersectionPoints(Shape s)
        {
            ArrayList other = new ArrayList();
            double[] coords = new double[6];
            for (PathIterator it = s.getPathIterator(null); !it.Done; it.next())
            {
                if (it.currentSegment(coords) != PathIteratorConstants.SEG_CLOSE)
                {
                    other.Add(new PointF((float) coords[0], (float) coords[1]));
                }
            }
            ArrayList result = new ArrayList();
            for (int i = 0; i < myPoints.Length; i++)
            {
                PointF a = myPoints[i], b = myPoints[(i + 1) % myPoints.Length];
                for (int j = 0; j + 1 < other.Count; j++)
                {
                    PointF c = (PointF) other[j], d = (PointF) other[j + 1];
                    double den = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
                    if (den == 0) continue;
                    double t = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / den;
                    double u = ((c.X - a.X) * (b.Y - a.Y) - (c.Y - a.Y) * (b.X - a.X)) / den;
                    if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
                    {
                        result.Add(new Point((int) Math.Round(a.X + t * (b.X - a.X)), (int) Math.Round(a.Y + t * (b.Y - a.Y))));
                    }
                }
            }
            return result;
        }

        private class Iterator : PathIterator
        {
            private Point[] myPoints;
            private int myIndex;
            public Iterator(Point[] points) { myPoints = points; }
            public int WindingRule { get { return PathIteratorConstants.WIND_NON_ZERO; } }
            public bool Done { get { return myIndex > myPoints.Length; } }
            public void next() { myIndex++; }
            public int currentSegment(double[] coords)
            {
                if (myIndex == myPoints.Length)
                {
                    return PathIteratorConstants.SEG_CLOSE;
                }
                coords[0] = myPoints[myIndex].X;
                coords[1] = myPoints[myIndex].Y;
                return myIndex == 0 ? PathIteratorConstants.SEG_MOVETO : PathIteratorConstants.SEG_LINETO;
            }
        }
    }

    public class MapPropertyManager : PropertyManager
    {
        private readonly Hashtable myValues = new Hashtable();
        public string getValue(string propertyName, string defaultValue)
        {
            object value = myValues[propertyName];
            return value == null ? defaultValue : (string) value;
        }
        public void setValue(string propertyName, string propertyValue) { myValues[propertyName] = propertyValue; }
    }

    public class LayoutTests
    {
        static LayoutTests()
        {
            LayoutAccess.ServiceManager = new TestServiceManager();
        }

        private LayoutManager myManager;
        private IdGenerator myIds;

        private LayoutManager createManager()
        {
            LayoutFactory factory = LayoutAccess.LayoutFactoryManager.LayoutFactory;
            LayoutManager manager = factory.createLayoutManager(factory.getDiagramType("ANY"), new MapPropertyManager());
            manager.IdGenerator = LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
            myIds = manager.IdGenerator;
            return manager;
        }

        /// <summary>
        /// A root with three children and one grandchild, all piled on one spot the way a new diagram
        /// hands its nodes in. Each edge is hierarchical and runs from child to parent, as a
        /// generalization does. Returns the vertex ids, root first.
        /// </summary>
        private GraphElementId[] createTree(LayoutManager manager)
        {
            GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            GraphElementId[] ids = new GraphElementId[5];
            for (int i = 0; i < ids.Length; i++)
            {
                VertexInfo vertex = factory.createVertexInfo(myIds.WhiteId, new Point(10, 10), new Size(80, 40));
                manager.vertexCreated(vertex, false);
                ids[i] = vertex.Id;
            }
            int[,] links = { { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 1 } };
            for (int i = 0; i < links.GetLength(0); i++)
            {
                EdgeInfo edge = factory.createEdgeInfo(myIds.WhiteId, ids[links[i, 0]], ids[links[i, 1]]);
                edge.Constraints.setConstraint(EdgeConstraints.HIERARCHICAL, true);
                manager.edgeCreated(edge);
            }
            return ids;
        }

        private static Hashtable boxes(InfoStore result)
        {
            Hashtable boxes = new Hashtable();
            foreach (VertexInfo info in result.vertexInfos())
            {
                boxes[info.Id] = new Rectangle(info.X, info.Y, info.Width, info.Height);
            }
            return boxes;
        }

        private static void assertNoOverlap(Hashtable boxes)
        {
            ArrayList all = new ArrayList(boxes.Values);
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Assert.False(((Rectangle) all[i]).IntersectsWith((Rectangle) all[j]), all[i] + " overlaps " + all[j]);
                }
            }
        }

        private Hashtable layout(string handler)
        {
            LayoutManager manager = createManager();
            GraphElementId[] ids = createTree(manager);
            LayoutRequest request = LayoutAccess.LayoutFactoryManager.EventFactory.createLayoutRequest(handler);
            InfoStore result = manager.doLayout(request);
            Assert.NotNull(result);
            Hashtable boxes = LayoutTests.boxes(result);
            Assert.Equal(ids.Length, boxes.Count);
            assertNoOverlap(boxes);
            Assert.Equal(4, result.edgeInfos().Count);
            foreach (EdgeInfo edge in result.edgeInfos())
            {
                Assert.NotEmpty(edge.Body);
            }
            Hashtable ordered = new Hashtable();
            for (int i = 0; i < ids.Length; i++)
            {
                ordered[i] = boxes[ids[i]];
            }
            return ordered;
        }

        [Fact]
        public void HierarchicalLayoutPutsEachChildBelowItsParent()
        {
            Hashtable b = layout("sugiyama");
            foreach (int child in new[] { 1, 2, 3 })
            {
                Assert.True(((Rectangle) b[child]).Top >= ((Rectangle) b[0]).Bottom);
            }
            Assert.True(((Rectangle) b[4]).Top >= ((Rectangle) b[1]).Bottom);
        }

        [Fact]
        public void TreeLayoutPutsEachChildBelowItsParent()
        {
            Hashtable b = layout("tree");
            foreach (int child in new[] { 1, 2, 3 })
            {
                Assert.True(((Rectangle) b[child]).Top >= ((Rectangle) b[0]).Bottom);
            }
            Assert.True(((Rectangle) b[4]).Top >= ((Rectangle) b[1]).Bottom);
        }

        /// <summary>
        /// "legacy" is rated highest for the ANY diagram type (70 against 50 and less), so an unknown
        /// handler lays the tree out exactly as "legacy" does.
        /// </summary>
        [Fact]
        public void UnknownAlgorithmFallsBackToTheBestRatedOne()
        {
            Hashtable fallback = layout("no_such_algorithm");
            Hashtable legacy = layout("legacy");
            for (int i = 0; i < legacy.Count; i++)
            {
                Assert.Equal(legacy[i], fallback[i]);
            }
        }

        [Fact]
        public void NothingToLayOutGivesNoResult()
        {
            LayoutManager manager = createManager();
            Assert.Null(manager.doLayout(null));
            Assert.Null(manager.doLayout(LayoutAccess.LayoutFactoryManager.EventFactory.createLayoutRequest("tree")));
        }

        [Fact]
        public void PartialLayoutNeedsTwoVertices()
        {
            LayoutManager manager = createManager();
            GraphElementId[] ids = createTree(manager);
            Assert.Null(manager.doPartialLayout(new ArrayList { ids[0] }));
        }

        /// <summary>
        /// A link drawn as right, down, right; its middle segment is dragged 30 to the right, so
        /// the segments before and after it stretch to meet it.
        /// </summary>
        [Fact]
        public void ShiftingALinkSegmentKeepsThePathConnected()
        {
            LayoutManager manager = createManager();
            GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            VertexInfo start = factory.createVertexInfo(myIds.WhiteId, new Point(0, 0), new Size(80, 40));
            VertexInfo end = factory.createVertexInfo(myIds.WhiteId, new Point(300, 200), new Size(80, 40));
            manager.vertexCreated(start, false);
            manager.vertexCreated(end, false);
            EdgeInfo edge = factory.createEdgeInfo(myIds.WhiteId, start.Id, end.Id);
            Point[] points = { new Point(80, 20), new Point(190, 20), new Point(190, 220), new Point(300, 220) };
            edge.Body = new ArrayList();
            for (int i = 0; i + 1 < points.Length; i++)
            {
                EdgeSegmentLine line = factory.createEdgeSegmentLine();
                line.OutPoint = points[i];
                line.InPoint = points[i + 1];
                edge.Body.Add(line);
            }
            manager.edgeCreated(edge);
            BodyPredictionRequest request = LayoutAccess.LayoutFactoryManager.EventFactory.createBodyPredictionRequest(edge.Id);
            request.setSegmentParallelTranslationChange(new Point(30, 0), 1);
            ArrayList body = manager.bodyPredictionUtil(request).Body;
            Assert.Equal(3, body.Count);
            Assert.Equal(new Point(220, 20), ((EdgeSegmentLine) body[0]).InPoint);
            Assert.Equal(new Point(220, 20), ((EdgeSegmentLine) body[1]).OutPoint);
            Assert.Equal(new Point(220, 220), ((EdgeSegmentLine) body[1]).InPoint);
            Assert.Equal(new Point(220, 220), ((EdgeSegmentLine) body[2]).OutPoint);
        }

        /// <summary>
        /// A container with three nested boxes (a package holding classes): deleting it takes all
        /// three out of the graph.
        /// </summary>
        [Fact]
        public void DeletingAContainerRemovesAllItsChildren()
        {
            GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            IdGenerator ids = LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
            Graph graph = factory.createGraph(ids.WhiteId);
            Vertex container = factory.createVertex(ids.WhiteId, new Point(0, 0), new Size(400, 200));
            graph.addVertex(container);
            Vertex[] children = new Vertex[3];
            for (int i = 0; i < children.Length; i++)
            {
                children[i] = factory.createVertex(ids.WhiteId, new Point(10 + 120 * i, 50), new Size(100, 60));
                children[i].setParent(container);
                graph.addVertex(children[i]);
            }
            graph.deleteStar(container.Id, null);
            Assert.Null(graph.getVertex(container.Id));
            foreach (Vertex child in children)
            {
                Assert.Null(graph.getVertex(child.Id));
            }
        }

        /// <summary>
        /// Two linked boxes far from the origin, laid out to start at (100, 50): the laid-out
        /// boxes and links together begin exactly there.
        /// </summary>
        [Fact]
        public void LayoutGraphPutsTheResultAtTheGivenCorner()
        {
            GraphElementFactory factory = LayoutAccess.LayoutFactoryManager.GraphElementFactory;
            IdGenerator ids = LayoutAccess.LayoutFactoryManager.IdentificationFactory.createIdGenerator();
            Graph graph = factory.createGraph(ids.WhiteId);
            Vertex first = factory.createVertex(ids.WhiteId, new Point(500, 300), new Size(80, 40));
            Vertex second = factory.createVertex(ids.WhiteId, new Point(700, 300), new Size(80, 40));
            graph.addVertex(first);
            graph.addVertex(second);
            graph.addEdge(factory.createEdge(ids.WhiteId, first, second));
            InfoStore result = LayoutAccess.UtilManager.LayoutUtil.layoutGraph(graph, 100, 50);
            ArrayList infos = new ArrayList(result.vertexInfos());
            infos.AddRange(result.edgeInfos());
            Rectangle bounds = LayoutAccess.UtilManager.GraphUtil.calculateCumulativeBoundsFromInfos(infos.GetEnumerator(), Rectangle.Empty);
            Assert.Equal(new Point(100, 50), bounds.Location);
        }

        [Fact]
        public void DistanceFromTheOriginIsMeasured()
        {
            Assert.Equal(3.0, GraphicalUtil.distance(new Point(0, 0), new Point(3, 0)));
            Assert.Equal(5.0, GraphicalUtil.distance(new Point(3, 4), new Point(0, 0)));
        }

        /// <summary>
        /// A link segment coming from the right that ends on a box's right side meets the box,
        /// although its line crosses the left side first, outside the segment.
        /// </summary>
        [Fact]
        public void ASegmentEndingOnABoxsRightSideMeetsTheBox()
        {
            Assert.True(PlaneSegment.intersecrsWithRect(new Rectangle(10, 10, 100, 100), new Point(200, 50), new Point(110, 50)));
        }
    }
}
