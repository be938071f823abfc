/*
 * Shape for a subnode: an element inside a node that cannot be moved, draws only two opposite
 * edges of its rectangle, shows the model's NAME property, and holds an inner container for
 * connector shapes. Colours come from the model by model id, with state 0 for normal, 1 for
 * selected and 2 for highlighted. Selection and highlight changes are passed on to the LBLinkShape
 * links connected to the connector elements. Every child element operation goes to that single
 * connector container, and the shape offers one outgoing LB link handle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.Diagram.Shapes;
using Elrevia.Together.Diagram;

namespace Branetec.Studio.LBVis
{
    public class LBSubNodeShape : InnerMemberContainerShape, ILBElement
    {
        /// <summary>
        /// The border draws only the edge from path point 0 to 1 and the edge from point 3 to 2,
        /// each inset one pixel at both ends, so the other two sides stay open.
        /// </summary>
        private class SubnodeFigure : RectangleFigure
        {
            public override void paintBorder(IDrawingGraphics g, Pen pen)
            {
                g.DrawLine(pen, this.GPath.PathPoints[0].X + 1, this.GPath.PathPoints[0].Y,
                    this.GPath.PathPoints[1].X - 1, this.GPath.PathPoints[1].Y);
                g.DrawLine(pen, this.GPath.PathPoints[3].X + 1, this.GPath.PathPoints[3].Y,
                    this.GPath.PathPoints[2].X - 1, this.GPath.PathPoints[2].Y);
            }
        }
        private int myModelId;
        /// <summary>
        /// Holds the connector child elements; every add, remove and container lookup goes to it.
        /// </summary>
        ILayoutableDiagramElementContainer connectorCont;

        /// <summary>
        /// modelId ties the shape to the model's element and is used for every colour and name
        /// lookup; the id passed to the base is the diagram id.
        /// </summary>
        public LBSubNodeShape (int id, int modelId, IDElement parent) : base(id, parent, false)
        {
            this.myModelId = modelId;
            GeomFigure = new SubnodeFigure();
            Movable = false;
            NameLabelShape.LeftTextMargin = 2;
            NameLabelShape.HeightFactor = 1.53;
            // The connector node is added to the deck container before the name label, so the
            // label comes after it in that container.
            ContainerNodeShape connectorNode = new ContainerNodeShape();
            connectorNode.Style = StyleFactory.Instance.createInnerNodeStyle();
            connectorCont = new LayoutableDiagramElementContainer(connectorNode, connectorNode.DefaultContainer);
            DefaultContainer.add(connectorNode);            
            DefaultContainer.add(NameLabelShape);            
        }

        protected override ILayoutableShapeContainer createDefaultShapeContainer()
        {
            SimpleLayoutableShapeContainer container = new SimpleLayoutableShapeContainer(this,
                                                                                          new DeckLayout(),
                                                                                          LCFlags.None);
            container.IsMoveToBack = false;
            container.IsMoveToFront = false;
            return container;
        }
        protected override string getNameLabelText()
        {
            // The label text is the model's NAME property for this model id, read on each call.
            return Model.getProperty(myModelId, "NAME");
        }
        public override string Kind
        {
            get
            {
                // The event handler matches this string to deny moving and plain link creation and
                // to start links by dragging instead.
                return "Subnode";
            }
        }
        private ILBModel Model
        {
            get
            {
                // Valid only while the shape belongs to an LBDiagram; otherwise the cast throws.
                return ((LBDiagram)base.Diagram).Model;
            }
        }

        public int ModelId
        {
            get
            {
                return myModelId;
            }
        }

        protected override ShapeStyle createStyle()
        {
            return new SubNodeStyle();
        }

        /// <summary>
        /// Every instance gets the same static table of initial values: border drawn, solid line,
        /// full opacity.
        /// </summary>
        private class SubNodeStyle : DynamicShapeStyle
        {
            private static System.Collections.Hashtable table;
            static SubNodeStyle()
            {
                // Capacity 3 with load factor 1 fits the three entries below.
                table = new System.Collections.Hashtable(3, 1f);
                table[ShapeStyleProperties.DrawBorder] = true;
                table[ShapeStyleProperties.LineStyle] = DashStyle.Solid;
                table[ShapeStyleProperties.BackOpacity] = 1.0F;
            }
            protected override System.Collections.Hashtable getInitialState()
            {
                return table;
            }
        }
        
        public override bool IsHandleContainer
        {
            get
            {
                return false;
            }
        }

        public override bool ContainsMoveOverHandles
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Selection uses model colour state 1 and highlight uses state 2; both go through
        /// OnStateChanged.
        /// </summary>
        protected override void OnSelected(bool selected)
        {
            OnStateChanged(selected, 1, "LBSubnodeSelected");
        }

        protected override void OnHighlighted(bool highlighted)
        {
            OnStateChanged(highlighted, 2, "LBSubnodeHighlighted");
        }

        /// <summary>
        /// Turning a state on loads that state's colours from the model and fixes the named style
        /// state; turning it off cancels the style state. In both cases the connected links receive
        /// the same arguments.
        /// </summary>
        private void OnStateChanged(bool state, int stateId, string stateName)
        {
            if (state)
            {
                Style.BackgroundColor = Color.FromArgb(Model.getBackground(myModelId, stateId));
                Style.ForegroundColor = Color.FromArgb(Model.getForeground(myModelId, stateId));
                Style.fixState(stateName);
                conectedLinksOnStateChanged(state, stateId, stateName);
            }
            else
            {
                Style.cancelState(stateName);
                conectedLinksOnStateChanged(state, stateId, stateName);
            }
        }
        /// <summary>
        /// Visits every connector element and informs each link attached to it. The foreach casts
        /// each link to LBLinkShape, so a link of any other type throws InvalidCastException.
        /// </summary>
        internal void conectedLinksOnStateChanged(bool state, int stateId, string stateName)
        {
            foreach (IDElement cont in getDiagramElements())
            {
                foreach (LBLinkShape lnk in Diagram.getConnectedLinks(cont))
                {
                    lnk.OnStateChanged(state, stateId, stateName);
                }
            }
        }
        
        /// <summary>
        /// Normal colours use model state 0 and are fixed under the library's BACKGROUND and
        /// FOREGROUND style states.
        /// </summary>
        protected override void setBackgroundColor()
        {
            Style.BackgroundColor = Color.FromArgb(Model.getBackground(myModelId, 0));
            Style.fixState(Elrevia.Together.Diagram.StyleStates.BACKGROUND);
        }

        protected override void setForegroundColor()
        {
            Style.ForegroundColor = Color.FromArgb(Model.getForeground(myModelId, 0));
            Style.fixState(Elrevia.Together.Diagram.StyleStates.FOREGROUND);
        }

        /// <summary>
        /// Nothing is painted here, so highlighting shows only through the colours set in
        /// OnStateChanged.
        /// </summary>
        protected override void putHighlight(ILayerSet ls, IDrawingGraphics g, int parentLayer)
        {
            // empty
        }
        
        /// <summary>
        /// One outgoing handle with no position alignment and 10 as its posiblePositions argument;
        /// dragging it runs CreateLBLinkTool.
        /// </summary>
        protected override void createLinkHandles(System.Collections.ArrayList selfHandles)
        {
            CreateLBLinkHandle cLink = new CreateLBLinkHandle(this, true, 
                Elrevia.Together.Diagram.Tools.CreateLinkHandle.PositionAlignment.None, 10);
            selfHandles.Add(cLink);
        }

        public override IDElementContainerSet ElementContainer
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Add and remove both go to the connector container whatever the child is, because
        /// getDiagramElementContainer ignores its argument.
        /// </summary>
        public void addChildElement(IDElement child)
        {
            getDiagramElementContainer(child).ShapeContainer.add(child);
        }

        public void removeChildElement(IDElement child)
        {
            getDiagramElementContainer(child).ShapeContainer.remove(child);
        }

        /// <summary>
        /// Returns a new list of the connector elements, so changing the list does not change the
        /// container.
        /// </summary>
        public override System.Collections.ICollection getDiagramElements()
        {
            System.Collections.ArrayList children = new System.Collections.ArrayList();
            children.AddRange(connectorCont.getDiagramElements());
            return children;
        }

        public override System.Collections.ICollection getDiagramElementContainers()
        {
            System.Collections.ArrayList sck = new System.Collections.ArrayList();
            sck.Add(connectorCont);
            return sck;
        }
        
        public override ILayoutableDiagramElementContainer getDiagramElementContainer(IDElement diagel)
        {
            return connectorCont;
        }
        
        /// <summary>
        /// Connector shape inside a subnode: at least 1 pixel wide and 18 tall, not selectable, and
        /// reporting true for LatteralSideConnected and LinkOrthogonalAttached.
        /// </summary>
        public class ConnectorShape : SimpleNodeShape
        {
            public ConnectorShape(int id, IDElement parent) : base(id, parent)
            {
                this.Style = StyleFactory.Instance.createInnerNodeStyle();
                MinimumSize = new Size(1, 18);
            }
            public static string ConnectorKind = "SubNodeConnector";
            public override string Kind
            {
                get
                {
                    return ConnectorKind;
                }
            }
            /// <summary>
            /// Bounds set from outside are ignored, so nothing can resize the connector through
            /// this method.
            /// </summary>
            public override void setBounds(Rectangle bounds)
            {
            }
            /// <summary>
            /// The reported bounds trim 5 pixels from the top and 5 from the bottom of the display
            /// box: a box at y 100 with height 40 gives y 105 and height 30. A box under 10 pixels
            /// tall gives a negative height.
            /// </summary>
            public override Rectangle getBounds()
            {
                Rectangle box = DisplayBox;
                return new Rectangle(box.X, box.Y + 5, box.Width, box.Height - 10);
            }
            public override bool LatteralSideConnected
            {
                get
                {
                    return true;
                }
            }
            public override bool LinkOrthogonalAttached
            {
                get
                {
                    return true;
                }
            }
            public override bool Selectable
            {
                get
                {
                    return false;
                }
            }
            protected override void putHighlight(ILayerSet ls, IDrawingGraphics g, int parentLayer)
            {
            }
        }
    }
}
