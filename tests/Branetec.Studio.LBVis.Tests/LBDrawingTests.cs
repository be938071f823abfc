using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Branetec.Studio.LBVis;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Drawing;
using Xunit;

namespace Branetec.Studio.LBVis.Tests
{
    /// <summary>A host's logic-block model: nodes and links by id, properties by name, links it is asked to add.</summary>
    public class TestModel : ILBModel
    {
        public readonly List<int> Nodes = new List<int>();
        public readonly Dictionary<int, int[]> Links = new Dictionary<int, int[]>();
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
        public readonly List<int[]> AddedLinks = new List<int[]>();
        public readonly List<int> Added = new List<int>();

        public void addNodeWithId(int id, string name)
        {
            Nodes.Add(id);
            setProperty(id, LBModelProperties.Kind, LBElementKind.Node);
            setProperty(id, LBModelProperties.Name, name);
            setProperty(id, LBModelProperties.DisplayName, name);
        }

        public void addLinkWithId(int id, int src, int dst)
        {
            Links[id] = new int[] { src, dst };
            setProperty(id, LBModelProperties.Kind, LBElementKind.Link);
        }

        public int getNodeCount() { return Nodes.Count; }
        public int getNode(int index) { return Nodes[index]; }
        public readonly Dictionary<int, List<int>> SubNodes = new Dictionary<int, List<int>>();

        public void addSubNodeWithId(int parent, int id, string name)
        {
            if (!SubNodes.ContainsKey(parent))
                SubNodes[parent] = new List<int>();
            SubNodes[parent].Add(id);
            setProperty(id, LBModelProperties.Kind, LBElementKind.Subnode);
            setProperty(id, LBModelProperties.Meta, LBElementMeta.Subnode);
            setProperty(id, LBModelProperties.Name, name);
        }

        public int getSubNodeCount(int nodeId) { return SubNodes.ContainsKey(nodeId) ? SubNodes[nodeId].Count : 0; }
        public int getSubNode(int nodeId, int index) { return SubNodes[nodeId][index]; }
        public int getSubNodeParent(int subNodeId)
        {
            foreach (KeyValuePair<int, List<int>> sub in SubNodes)
                if (sub.Value.Contains(subNodeId))
                    return sub.Key;
            return -1;
        }
        public int getLinkCount() { return Links.Count; }
        public int getLink(int index) { return new List<int>(Links.Keys)[index]; }
        public int getLinkSource(int linkId) { return Links[linkId][0]; }
        public int getLinkDest(int linkId) { return Links[linkId][1]; }

        public string getProperty(int elemId, string propName)
        {
            string value;
            return Properties.TryGetValue(elemId + "." + propName, out value) ? value : "";
        }

        public void setProperty(int elemId, string propName, string propValue) { Properties[elemId + "." + propName] = propValue; }
        public void addNode(int kind) { }
        public void addLink(int kind, int idSrc, int idDest) { AddedLinks.Add(new int[] { idSrc, idDest }); }
        public void reroutLink(int linkId, int oldEdgeId, int newEdgeId) { }
        public void selectionChanged() { }
        public readonly List<int> Changed = new List<int>();
        public int getChangedCount() { return Changed.Count; }
        public int getChangedElement(int index) { return Changed[index]; }
        public int getAddedCount() { return Added.Count; }
        public int getAddedElement(int index) { return Added[index]; }
        public int getDeletedCount() { return 0; }
        public int getDeletedElement(int index) { return -1; }
        public string buildMenu(string context, int contextDescr) { return ""; }
        public void executeAction(int actionId) { }
        public int canApplyAction(int actionId, int elemId, int srcId, int destId) { return srcId > 0 && destId > 0 && srcId != destId ? 1 : 0; }
        public int getBackground(int elemId, int elemState) { return Color.White.ToArgb(); }
        public int getForeground(int elemId, int elemState) { return Color.Black.ToArgb(); }
        public int getFooterBackground(int elemId, int elemState) { return Color.LightGray.ToArgb(); }
        public void footerClicked(int elemId) { }
        public bool keyPressed(int keyId, bool hasShift, bool hasCtrl, int elemId) { return false; }
    }

    public class LBDrawingTests
    {
        private static Rectangle boundsOf(TestModel model, int id)
        {
            string[] v = model.getProperty(id, LBModelProperties.Coordinates).Split(',');
            return new Rectangle(int.Parse(v[0]), int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]));
        }

        [Fact]
        public void ModelIsDrawnLaidOutAndALinkDrawnBetweenTwoNodesReachesTheModel()
        {
            TestModel model = new TestModel();
            model.addNodeWithId(1, "Start");
            model.addNodeWithId(2, "Check");
            model.addNodeWithId(3, "End");
            model.addLinkWithId(10, 1, 2);
            LBDrawing drawing = new LBDrawing();
            using (Form form = new Form())
            {
                Control control = drawing.GetControl();
                form.Controls.Add(control);
                form.Show();
                drawing.setLBModel(model);

                drawing.Layout();

                // the layout stores each node's new bounds in the model
                Rectangle start = boundsOf(model, 1), check = boundsOf(model, 2), end = boundsOf(model, 3);
                Assert.False(start.IntersectsWith(check));
                Assert.False(check.IntersectsWith(end));
                Assert.False(start.IntersectsWith(end));

                Assert.True(drawing.initiateAddLink(3));
                ITool tool = ((DrawingView)control).Tool;
                // The rubber band follows the mouse through GDI's XOR pen (012's Win32Drawing), which
                // Mono's gdi32 lacks; the failed call keeps the view's Graphics locked, so it is off here.
                BaseCreateLinkTool linkTool = (BaseCreateLinkTool)typeof(BaseEventHandler)
                    .GetField("tool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool);
                linkTool.LineIsBeingDrawn = false;
                Point target = new Point(check.X + check.Width / 2, check.Y + check.Height / 2);
                tool.MouseMove(new MouseEventArgs(MouseButtons.Left, 0, target.X, target.Y, 0));
                tool.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, target.X, target.Y, 0));

                Assert.Single(model.AddedLinks);
                Assert.Equal(new int[] { 3, 2 }, model.AddedLinks[0]);
            }
        }

        private static Point[] pointsOf(TestModel model, int id)
        {
            string[] v = model.getProperty(id, LBModelProperties.Coordinates).Split(',');
            Point[] points = new Point[v.Length / 2];
            for (int i = 0; i < points.Length; i++)
                points[i] = new Point(int.Parse(v[2 * i]), int.Parse(v[2 * i + 1]));
            return points;
        }

        private static bool onBorder(Rectangle r, Point p)
        {
            bool side = (System.Math.Abs(p.X - r.Left) <= 1 || System.Math.Abs(p.X - r.Right) <= 1) && p.Y >= r.Top && p.Y <= r.Bottom;
            bool topOrBottom = (System.Math.Abs(p.Y - r.Top) <= 1 || System.Math.Abs(p.Y - r.Bottom) <= 1) && p.X >= r.Left && p.X <= r.Right;
            return side || topOrBottom;
        }

        private static LBLinkShape linkOf(LBDrawing drawing, int modelId)
        {
            Elrevia.Together.Diagram.Diagram diagram = (Elrevia.Together.Diagram.Diagram)typeof(LBDrawing).GetField("myDiagram", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(drawing);
            foreach (IDElement element in diagram.Elements)
                if (element is LBLinkShape && ((LBLinkShape)element).ModelId == modelId)
                    return (LBLinkShape)element;
            return null;
        }

        [Fact]
        public void LinksOfALaidOutModelEndAtTheirBlocksAndOpenAgainAsStored()
        {
            TestModel model = new TestModel();
            model.addNodeWithId(1, "Start");
            model.addSubNodeWithId(1, 5, "out");
            model.addNodeWithId(2, "Check");
            model.addNodeWithId(3, "End");
            model.addLinkWithId(10, 1, 2);
            model.setProperty(10, LBModelProperties.LinkDir, LBLinkDirection.SourceToDest);
            model.addLinkWithId(11, 5, 3);
            LBDrawing drawing = new LBDrawing();
            Dictionary<int, string> stored = new Dictionary<int, string>();
            using (Form form = new Form())
            {
                form.Controls.Add(drawing.GetControl());
                form.Show();
                drawing.setLBModel(model);

                drawing.Layout();

                foreach (int[] link in new int[][] { new int[] { 10, 1, 2 }, new int[] { 11, 1, 3 } })
                {
                    Point[] points = pointsOf(model, link[0]);
                    Assert.True(onBorder(boundsOf(model, link[1]), points[0]), link[0] + " starts at its block");
                    Assert.True(onBorder(boundsOf(model, link[2]), points[points.Length - 1]), link[0] + " ends at its block");
                }
                // the arrow sits on the link's last segment, next to the block it points at
                Point end = pointsOf(model, 10)[pointsOf(model, 10).Length - 1];
                PointF arrow = linkOf(drawing, 10).LinkStyle.AutomaticEndDecoration.getLinkAttachPoint();
                Assert.True(System.Math.Abs(arrow.X - end.X) + System.Math.Abs(arrow.Y - end.Y) <= 12, "arrow at " + arrow + ", link ends at " + end);
                foreach (int id in new int[] { 1, 2, 3, 10, 11 })
                    stored[id] = model.getProperty(id, LBModelProperties.Coordinates);
            }

            LBDrawing again = new LBDrawing();
            using (Form form = new Form())
            {
                form.Controls.Add(again.GetControl());
                form.Show();
                again.setLBModel(model);
                foreach (int id in stored.Keys)
                    Assert.Equal(stored[id], model.getProperty(id, LBModelProperties.Coordinates));
                Assert.Equal(pointsOf(model, 10), linkOf(again, 10).LinkShape.getPointArray());
            }
        }

        [Fact]
        public void ABlockHiddenAndShownAgainTakesItsLinksAlongWhenDragged()
        {
            TestModel model = new TestModel();
            model.addNodeWithId(1, "Start");
            model.addNodeWithId(2, "End");
            model.addLinkWithId(10, 1, 2);
            LBDrawing drawing = new LBDrawing();
            using (Form form = new Form())
            {
                Control control = drawing.GetControl();
                form.Size = new Size(800, 600);
                form.Controls.Add(control);
                form.Show();
                drawing.setLBModel(model);
                drawing.Layout();

                drawing.HideElement(1);
                drawing.ShowElement(1);
                Rectangle start = boundsOf(model, 1);
                ITool tool = ((DrawingView)control).Tool;
                Point from = new Point(start.X + start.Width / 2, start.Y + start.Height / 2);
                tool.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                tool.MouseDrag(new MouseEventArgs(MouseButtons.Left, 0, from.X + 30, from.Y + 100, 0));
                tool.MouseDrag(new MouseEventArgs(MouseButtons.Left, 0, from.X + 60, from.Y + 200, 0));
                tool.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, from.X + 60, from.Y + 200, 0));

                Rectangle moved = boundsOf(model, 1);
                Assert.NotEqual(start, moved);
                Point[] points = pointsOf(model, 10);
                Assert.True(onBorder(moved, points[0]), "the link starts at its moved block: " + model.getProperty(10, LBModelProperties.Coordinates));
            }
        }

        [Fact]
        public void ModelChangedAddsTheLinkTheModelReportsAdded()
        {
            TestModel model = new TestModel();
            model.addNodeWithId(1, "Start");
            model.addNodeWithId(2, "End");
            LBDrawing drawing = new LBDrawing();
            drawing.setLBModel(model);

            model.addLinkWithId(10, 1, 2);
            model.Added.Add(10);
            drawing.ModelChanged();

            drawing.SelectElement(10);
            Assert.Equal(1, drawing.getSelectedCount());
            Assert.Equal(10, drawing.getSelected(0));
        }

        [Fact]
        public void AModelSetBeforeTheViewIsMadeIsDrawnInIt()
        {
            TestModel model = new TestModel();
            model.addNodeWithId(1, "Start");
            model.addNodeWithId(2, "End");
            LBDrawing drawing = new LBDrawing();
            drawing.setLBModel(model);
            using (Form form = new Form())
            {
                form.Controls.Add(drawing.GetControl());
                form.Show();

                Assert.True(drawing.initiateAddLink(1));
            }
        }

        [Fact]
        public void ModelChangedDrawsOnceAnElementThatIsBothAddedAndAnEndOrAChange()
        {
            TestModel model = new TestModel();
            model.addNodeWithId(1, "Start");
            model.addNodeWithId(2, "Check");
            model.addLinkWithId(10, 1, 2);
            LBDrawing drawing = new LBDrawing();
            drawing.setLBModel(model);

            // a new block 3 that link 10 now ends at, and a new link 11 the model also reports changed
            model.addNodeWithId(3, "End");
            model.Added.Add(3);
            model.Links[10] = new int[] { 1, 3 };
            model.Changed.Add(10);
            model.addLinkWithId(11, 2, 3);
            model.Added.Add(11);
            model.Changed.Add(11);
            drawing.ModelChanged();

            Elrevia.Together.Diagram.Diagram diagram = (Elrevia.Together.Diagram.Diagram)typeof(LBDrawing).GetField("myDiagram", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(drawing);
            foreach (int id in new int[] { 3, 10, 11 })
            {
                int shapes = 0;
                foreach (IDElement element in diagram.Elements)
                    if (element is ILBElement && ((ILBElement)element).ModelId == id)
                        shapes++;
                Assert.True(shapes == 1, id + " is drawn " + shapes + " times");
            }
        }
    }
}