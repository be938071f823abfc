/*
 * A diagram node for a logic block model node, with a name label, a "Caption" and a "Subnode"
 * compartment, and a clickable footer at the bottom right. Its name, colors, footer color and
 * subnode order all come from the ILBModel reached through the owning LBDiagram, keyed by the
 * node's model id rather than its diagram id. Selecting or highlighting the node writes model
 * colors into the node and footer styles under a named state, and passes the change on to the
 * links of its subnodes and to its own connected links. A click on the nested FooterHandle raises
 * an event that this shape forwards to the model's footerClicked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Shapes;
using Elrevia.Together.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;

namespace Branetec.Studio.LBVis
{
    public class LBNodeShape :
        SimpleCompartmentContainerTopShape,
        ILBElement
    {
        /// <summary>
        /// Id of this node in the ILBModel, used for every model query; it is separate from the
        /// diagram id passed to the base constructor.
        /// </summary>
        private int myModelId;
        /// <summary>
        /// Created once in the constructor and appended to the self handles each time they are
        /// rebuilt; its style holds the footer highlight color.
        /// </summary>
        private FooterHandle myFooterHandle;
        public LBNodeShape(int id, int modelId, IDElement parent)
            : base(id, parent)
        {
            myModelId = modelId;
            Resizable = false;
            // The bottom inset of 17 leaves room for the footer; IsFooterArea reads this same
            // inset, so changing it moves the click area used when a link is dropped on the
            // footer.
            DefaultContainer.Insets = new Insets(3, 0, 17, 0);
            ContainerNodeShape cns = new ContainerNodeShape();
            cns.Style = StyleFactory.Instance.createInnerNodeStyle();
            ContainerNodeShape cns1 = new ContainerNodeShape();
            cns1.Style = StyleFactory.Instance.createInnerNodeStyle();
            myFooterHandle = new FooterHandle(this);
            myFooterHandle.FooterClicked += new FooterClickHandler(OnFooterClicked);
            // The name label is added first, then the caption and subnode compartments, which
            // stacks them in that order inside the default container.
            DefaultContainer.add(NameLabelShape);
            DefaultContainer.add(cns);
            DefaultContainer.add(cns1);
            // These names are the ones addChildElement picks from a child's META property and
            // doSpecificUpdate looks up, so they must match the model's META values.
            registerCompartment(cns, "Caption");
            registerCompartment(cns1, "Subnode");
            ContainsMoveOverHandles = false;
        }

        protected override bool AllowRoundCorners
        {
            get
            {
                return true;
            }
        }

        protected override bool AreRoundCorners
        {
            get
            {
                return true;
            }
        }

        protected override bool ContainsResizeHandles
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Read from the model each time the label text is needed, so a renamed node shows its new
        /// name once the label is refreshed.
        /// </summary>
        protected override string getNameLabelText()
        {
            return Model.getProperty(myModelId, "NAME");
        }

        public override string Kind
        {
            get
            {
                return "Node";
            }
        }

        /// <summary>
        /// The child's META property names the compartment it goes into; with no META value it goes
        /// into "Subnode". For example, META "Caption" places the child in the caption compartment.
        /// The child must implement ILBElement or the cast throws.
        /// </summary>
        public void addChildElement(IDElement child)
        {
            string cont = Model.getProperty(((ILBElement)child).ModelId, "META");
            if (cont == null)
            {
                cont = "Subnode";
            }
            addDiagramElement(child, cont);
        }

        /// <summary>
        /// Passes null as the compartment name, unlike addChildElement, which always passes one.
        /// </summary>
        public void removeChildElement(IDElement child)
        {
            removeDiagramElement(child, null);
        }

        public IDElement DiagramElement
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Works only once the node belongs to an LBDiagram; otherwise the cast fails.
        /// </summary>
        private ILBModel Model
        {
            get
            {
                return ((LBDiagram)Diagram).Model;
            }
        }

        public int ModelId
        {
            get
            {
                return myModelId;
            }
        }

        /// <summary>
        /// Sorts the "Subnode" compartment into the order the model lists the subnodes. With 0 or 1
        /// subnodes there is nothing to sort. Example: model order 12, 7, 9 gives orderList [12, 7,
        /// 9], and the shapes with those model ids are sorted into that order.
        /// </summary>
        protected override void doSpecificUpdate()
        {
            // ensure correct order of subnodes
            int count = Model.getSubNodeCount(ModelId);
            if (count > 1)
            {
                List<int> orderList = new List<int>();
                for (int i = 0; i < count; i++)
                {
                    orderList.Add(Model.getSubNode(ModelId, i));
                }
                getCompartment("Subnode").DefaultContainer.sort(new OrderComparer(orderList));
            }
        }

        private void OnFooterClicked()
        {
            Model.footerClicked(ModelId);
        }

        /// <summary>
        /// Adds the footer handle to the base handles so it is painted and receives mouse clicks.
        /// </summary>
        protected override System.Collections.IList createSelfHandles()
        {
            System.Collections.IList list = base.createSelfHandles();
            list.Add(myFooterHandle);
            return list;
        }

        /// <summary>
        /// Replaces the base link handles with a single CreateLBLinkHandle, from which the user
        /// starts new links.
        /// </summary>
        protected override void createLinkHandles(System.Collections.ArrayList selfHandles)
        {
            CreateLBLinkHandle linkHandle = new CreateLBLinkHandle(this, true, default(CreateLinkHandle.PositionAlignment), 5);
            selfHandles.Add(linkHandle);
        }

        /// <summary>
        /// State id 1 means selected and 2 means highlighted, the same values the model expects as
        /// elemState in getBackground and getForeground.
        /// </summary>
        protected override void OnSelected(bool selected)
        {
            OnStateChanged(selected, 1, "LBNodeSelected");
        }

        protected override void OnHighlighted(bool highlighted)
        {
            OnStateChanged(highlighted, 2, "LBNodeHighlighted");
        }

        /// <summary>
        /// When the state turns on, it asks the model for this node's colors for stateId, fixes
        /// them under stateName, and updates the footer color. When it turns off, it cancels
        /// stateName on the node, the footer and each subnode's style. In both cases it then tells
        /// the links of each subnode and this node's own connected links. Subnode styles are only
        /// cancelled here, not set.
        /// </summary>
        private void OnStateChanged(bool state, int stateId, string stateName)
        {
            if (state)
            {
                Style.BackgroundColor = System.Drawing.Color.FromArgb(Model.getBackground(myModelId, stateId));
                Style.ForegroundColor = System.Drawing.Color.FromArgb(Model.getForeground(myModelId, stateId));
                Style.fixState(stateName);

                updateFooterHighlight(stateId, stateName);

                // notify all subnodes, that the grandparent node state was changed
                foreach (LBSubNodeShape diagramElement in getDiagramElements())
                {
                    if (diagramElement != null)
                    {
                        // notify all connected links of subnode
                        diagramElement.conectedLinksOnStateChanged(state, stateId, stateName);
                    }
                }
                // notify all connected links
                foreach (LBLinkShape link in Diagram.getConnectedLinks(this))
                {
                    link.OnStateChanged(state, stateId, stateName);
                }
            }
            else
            {
                Style.cancelState(stateName);
                myFooterHandle.Style.cancelState(stateName);
                // cancel node state for all subnodes
                // notify all subnodes, that the grandparent node state was changed
                foreach (LBSubNodeShape diagramElement in getDiagramElements())
                {
                    if (diagramElement != null)
                    {
                        diagramElement.Style.cancelState(stateName);
                        diagramElement.conectedLinksOnStateChanged(state, stateId, stateName);
                    }
                }
                // notify all connected links
                foreach (LBLinkShape link in Diagram.getConnectedLinks(this))
                {
                    link.OnStateChanged(state, stateId, stateName);
                }
            }
        }

        /// <summary>
        /// State 0 is the normal state; the footer color is refreshed with it so the footer matches
        /// the node's normal background.
        /// </summary>
        protected override void setBackgroundColor()
        {
            Style.BackgroundColor = System.Drawing.Color.FromArgb(Model.getBackground(myModelId, 0));
            Style.fixState(StyleStates.BACKGROUND);
            updateFooterHighlight(0, StyleStates.BACKGROUND);
        }

        protected override void setForegroundColor()
        {
            Style.ForegroundColor = System.Drawing.Color.FromArgb(Model.getForeground(myModelId, 0));
            Style.fixState(StyleStates.FOREGROUND);
        }

        // switch off C# default highlight
        protected override void putHighlight(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
        }

        /// <summary>
        /// A value of -1 from getFooterBackground means no footer color for this state, and the
        /// state is removed from the footer. An exception from the model counts as -1.
        /// </summary>
        private void updateFooterHighlight(int stateId, string stateName)
        {
            int c = -1;
            try
            {
                c = Model.getFooterBackground(myModelId, stateId);
            }
            catch // swallow exceptions
            {
            }
            if (c == -1)
            {
                // remove color
                myFooterHandle.Style.cancelState(stateName);
                return;
            }
            myFooterHandle.Style.BackgroundColor = System.Drawing.Color.FromArgb(c);
            myFooterHandle.Style.fixState(stateName);
        }

        /// <summary>
        /// The footer area is a strip as wide as the node and as tall as the bottom inset. Example:
        /// a display box at (10, 20) sized 100 x 60 gives the strip (10, 63, 100, 17).
        /// </summary>
        internal bool IsFooterArea(System.Drawing.Point p)
        {
            Rectangle r = DisplayBox;
            return GeomFigure.Contains(p.X, p.Y, new Rectangle(r.X, r.Bottom - DefaultContainer.Insets.bottom, r.Width, DefaultContainer.Insets.bottom));
        }

        /// <summary>
        /// Sorts shapes by the position of their model id in the list. An id not in the list gets
        /// -1 and sorts before every listed id.
        /// </summary>
        private class OrderComparer : System.Collections.IComparer
        {
            private IList<int> myOrderList;

            public OrderComparer(IList<int> orderList)
            {
                myOrderList = orderList;
            }

            public int Compare(object x, object y)
            {
                ILBElement ix = (ILBElement)x;
                ILBElement iy = (ILBElement)y;
                int nx = myOrderList.IndexOf(ix.ModelId);
                int ny = myOrderList.IndexOf(iy.ModelId);
                return nx.CompareTo(ny);
            }
        }

        /// <summary>
        /// A 28 x 16 handle in the bottom-right corner of the owner that draws three dots and
        /// raises FooterClicked when clicked.
        /// </summary>
        private class FooterHandle : AbstractHandle
        {
            private const int RADIUS_IN = 2;
            private const int DIAM_IN = RADIUS_IN * 2;
            private const int RADIUS_OUT = 3;
            private const int DIAM_OUT = RADIUS_OUT * 2;
            private const int HL_PEN = 2;
            private const int RIGHT_GAP = 6;
            private const int LEFT_GAP = 10;
            private const int BOTTOM_GAP = 5;
            private const int MID_GAP = 6;
            public const int WIDTH = 28;
            public const int HEIGHT = 16;
            private HandleStyle myStyle = new HandleStyle();

            public FooterHandle(IDElement owner)
                : base(owner)
            {
                Cursor = Cursors.Hand;
                Enabled = true;
                Visible = true;
            }

            /// <summary>
            /// Worked out from the owner's current box each time. Example: owner at (10, 20) sized
            /// 100 x 60 gives (82, 64, 28, 16).
            /// </summary>
            public override Rectangle DisplayBox
            {
                get
                {
                    Rectangle r = Owner.DisplayBox;
                    return new Rectangle(r.Right - WIDTH, r.Bottom - HEIGHT, WIDTH, HEIGHT);
                }
            }

            /// <summary>
            /// If a footer color is set, it draws three 6 px circles in that color behind three 4
            /// px dots in the owner's foreground color, sharing centers. Example with box (82, 64,
            /// 28, 16): outer circles start at x 101, 95, 89 with y 72, and the dots at x 102, 96,
            /// 90 with y 73, each 6 px apart.
            /// </summary>
            public override void paint(IDrawingGraphics g)
            {
                Rectangle r = DisplayBox;
                if (!myStyle.BackgroundColor.Equals(System.Drawing.Color.Empty))
                {
                    int x, y;
                    Brush hlb = new SolidBrush(myStyle.BackgroundColor);
                    // draw extra circles
                    x = r.Right - RADIUS_OUT - MID_GAP; y = r.Top + r.Height - RADIUS_OUT - BOTTOM_GAP;
                    g.FillEllipse(hlb, x, y, DIAM_OUT, DIAM_OUT);
                    x -= DIAM_OUT; g.FillEllipse(hlb, x, y, DIAM_OUT, DIAM_OUT);
                    x -= DIAM_OUT; g.FillEllipse(hlb, x, y, DIAM_OUT, DIAM_OUT);
                    hlb.Dispose();
                }
                Brush brush = new SolidBrush(Owner.Style.ForegroundColor);
                int cx, cy;
                // draw circles
                cx = r.Right - RADIUS_IN - MID_GAP; cy = r.Top + r.Height - RADIUS_IN - BOTTOM_GAP;
                g.FillEllipse(brush, cx, cy, DIAM_IN, DIAM_IN);
                cx -= DIAM_OUT; g.FillEllipse(brush, cx, cy, DIAM_IN, DIAM_IN);
                cx -= DIAM_OUT; g.FillEllipse(brush, cx, cy, DIAM_IN, DIAM_IN);
                brush.Dispose();
            }

            /// <summary>
            /// Runs the base MouseDown handling and then raises FooterClicked, which the owning
            /// LBNodeShape passes to the model.
            /// </summary>
            public override void MouseClick(MouseEventArgs e)
            {
                base.MouseDown(e);
                FooterClicked();
            }

            internal HandleStyle Style
            {
                get { return myStyle; }
                set { myStyle = value; }
            }

            /// <summary>
            /// All handles share one static initial state table. Its Color.Empty background is what
            /// paint checks, so a footer has no colored circles until a footer color is fixed.
            /// </summary>
            internal class HandleStyle : DynamicShapeStyle
            {
                static System.Collections.Hashtable table;
                static HandleStyle()
                {
                    // per default no background for footer
                    table = new System.Collections.Hashtable(1, 1);
                    table[ShapeStyleProperties.BackColor] = System.Drawing.Color.Empty;
                    table[ShapeStyleProperties.BackOpacity] = 1.0f;
                }

                protected override System.Collections.Hashtable getInitialState()
                {
                    return table;
                }
            }

            // fire event when footer of the node is clicked
            public event FooterClickHandler FooterClicked;
        }

        // user defined type, which encapsulates the footer click event
        public delegate void FooterClickHandler();
    }
}
