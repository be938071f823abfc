/*
 * Draws a message on a collaboration diagram as a small shape holding a direction arrow and a text
 * label, placed side by side in a grid-bag container. When it is built with source and destination
 * shapes, it looks up the matching collaboration link and registers itself there, so the link can
 * drive the arrow direction through setDirection. Each update regenerates the label and the
 * arrow's synchronization from the model, and the hyperlink style colors the label blue for a URL
 * or red for an operation not yet defined. Visibility follows both end shapes, and the project
 * language is read once and cached for the default-constructor check.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes.Link;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.DiagramInteraction.Shapes
{
    public class CMessageLinkShape : SimpleLayoutableContainerTopShape, IDiagramLink
    {
        /// <summary>
        /// Cached project language; filled on first use by the Language property.
        /// </summary>
        private string myLanguage;
        private IDiagramElement mySrcShape;
        private IDiagramElement myDestShape;
        private LinkShapeStyle myStyle;
        private TextShape myLabel;
        private MessageSTShape myArrow;
        private IShapeInplace myLabelInplace;

        //-----------------------------------------------------------

        public CMessageLinkShape(
            Reference reference,
            IDiagramElement parent,
            IDiagramElement srcShape,
            IDiagramElement destShape)
            : this(reference, parent)
        {
            // The ends must be stored before assignToCollaboration runs, because it reads their
            // element references.
            mySrcShape = srcShape;
            myDestShape = destShape;
            assignToCollaboration();
            // Switches off move-over handles for message shapes.
            ContainsMoveOverHandles = false;
        }

        private CMessageLinkShape(
            Reference reference,
            IDiagramElement parent)
            : base(reference, parent)
        {
            // Sets the layout flags and creates the label and arrow; the ends and the
            // collaboration link are not set here.
            LinkStyle = LinkShapeStyle.DefaultLinkStyle;
            DefaultContainer.Insets = Insets.Empty;
            Movable = true;
            LayoutRoot = true;
            Resizable = true;
            myLabel = new TextShape();
            myLabel.Alignment = StringAlignment.Center;
           
            // The arrow starts as a "call" arrow; doSpecificUpdate later sets its synchronization
            // from the model.
            myArrow = new MessageSTShape("call");

            // The arrow and the label get identical constraints except for the first value, 0
            // versus 1, which places them in separate grid cells.
            DefaultContainer.add(myArrow, new GridBagConstraints(0, 0, 1, 1, 1, 1, 10, 1, new Elrevia.Together.DrawingSurface.Insets(0, 0, 0, 0), 0, 0));
            DefaultContainer.add(myLabel, new GridBagConstraints(1, 0, 1, 1, 1, 1, 10, 1, new Elrevia.Together.DrawingSurface.Insets(0, 0, 0, 0), 0, 0));

            // The label is the only in-place editor, returned whatever point is queried.
            myLabelInplace = new MessageLinkInplace(this, myLabel);
        }

        public override IShapeInplace BaseShapeInplace { get { return myLabelInplace; } }

        public override IShapeInplace getShapeInplace(Point p)
        {
            return myLabelInplace;
        }

        protected override ShapeStyle createStyle()
        {
            return StyleFactory.Instance.createInnerNodeStyle();
        }

        private void assignToCollaboration()
        {
            // Passed by reference, so FindCollaboration can report whether this message runs
            // against the link's own direction.
            bool forward = true;
            // find match
            Reference link = InteractionModelUtil.FindCollaboration(
                mySrcShape.ElementReference,
                myDestShape.ElementReference,
                ref forward);
            if (link != null)
            {
                // A found link is used only if it is on this diagram as a CollaborationLinkShape;
                // otherwise the message stays unassigned and its arrow direction is never driven
                // by a link.
                CollaborationLinkShape cls = Diagram.getDiagramElement(link.getUniqueName().getID()) as CollaborationLinkShape;
                if (cls != null)
                {
                    cls.assignMessage(this, forward);
                }
            }
        }

        #region  ISequenceLink Members

        public override int Level
        {
            // Sits one level above what the base class reports.
            get { return base.Level + 1; }
        }

        #endregion

        protected override IList createSelfHandles()
        {
            // No selection handles, so the message cannot be resized or reconnected by dragging.
            return EMPTY_COLLECTION;
        }

        protected override ILayoutableShapeContainer createDefaultContainer()
        {
            GridBagLayout manager = new GridBagLayout();
            return new SimpleLayoutableShapeContainer(this, manager, 0);
        }

        #region IDiagramLink Members

        /// <summary>
        /// Not backed by a real link shape; callers get null here.
        /// </summary>
        public ILinkShape LinkShape { get { return null; } }
        public IDiagramElement Source { get { return mySrcShape; } }
        public IDiagramElement Destination { get { return myDestShape; } }
        public virtual LinkShapeStyle LinkStyle { get { return myStyle; } set { myStyle = value; } }

        #endregion

        #region IShapeDecoratable Members
        public override void enableDecorator(IShapeDecorator decorator, bool enable)
        {
        }

        #endregion

        protected override void doSpecificUpdate()
        {
            myLabel.Text = MessageLinkViewmap.generateMessageLabel(this);
            // The arrow picks up @Synchronization on every update, so model changes reach the
            // arrow here.
            myArrow.Syncronization = ElementEntity.getPropertyValue("@Synchronization");
        }

        protected override void setHyperlinkStyle()
        {
            // Any value for this diagram option turns hyperlink styling off entirely, including
            // the red marking.
            if (Diagram.getOption("NoHyperlinksToShow") != null)
                return;

            string url = ElementEntity.getPropertyValue("@url");
            // Blank or whitespace-only URLs do not count as hyperlinks.
            bool isHlink = url != null && url.Trim().Length > 0;

            string operation = ElementEntity.getPropertyValue( "@Operation" );
            // An operation starting with a single quote counts as undefined unless it equals the
            // language's default-constructor caption.
            bool undefinedOperation = operation != null && operation.StartsWith( "'" )
                && !operationIsDefConstructor( operation );

            // A URL takes precedence; a message with both a URL and an undefined operation is
            // shown blue, not red.
            if (isHlink)
            {
                myLabel.Style.ForegroundColor = System.Drawing.Color.Blue; // Hyperlink color
                myLabel.Style.fixState(StyleStates.HYPERLINK);
            }
            else if ( undefinedOperation )
            {
                myLabel.Style.ForegroundColor = System.Drawing.Color.Red;
                // The red marking also fixes the HYPERLINK state, the same state used for real
                // hyperlinks.
                myLabel.Style.fixState(StyleStates.HYPERLINK);
            }
            else
                myLabel.Style.cancelState(StyleStates.HYPERLINK);
        }

        internal bool operationIsDefConstructor(string operation)
        {
            return SdaConstants.GetDefaultConstructorCaption( Language ).Equals( operation );
        }

        public override System.Collections.Specialized.StringCollection getLabelCollection()
        {
            StringCollection c = base.getLabelCollection();
            // Adds the label text to the base class's label list.
            c.Add(myLabel.Text);
            return c;
        }

        public override bool Visible
        {
            get
            {
                // Hidden when either end is missing or hidden, even if the message itself is
                // visible.
                return base.Visible && Source != null && Source.Visible
                    && Destination != null && Destination.Visible;
            }
        }

        public override void willChange()
        {
            fireShapeWillChange(this, ShapeEventCategory);
        }

        #region specific methods

        public virtual ICollection SubSelectedPointIndices { get { return EMPTY_COLLECTION; } }
        #endregion

        protected override void putBackground(ILayerSet ls, IDrawingGraphics g, int parentLayer) { }
        protected override void putShadow(ILayerSet ls, IDrawingGraphics g, int parentLayer) { }

        protected override void paintBorder(IDrawingGraphics g)
        {
            // Draws the selection outline only when bit 0 of the graphics mode is clear.
            if (Selected && ((g.Mode & 1) == 0))
            {
                Color color = this.Style.ForegroundColor;
                // Keeps the foreground RGB but forces alpha to 100 for a faint outline.
                color = System.Drawing.Color.FromArgb(100, color.R, color.G, color.B);
                System.Drawing.Pen pen = new System.Drawing.Pen(color);

                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                System.Drawing.Rectangle dB = this.DisplayBox;
                // Width and height are reduced by one so the right and bottom edges stay inside
                // the display box.
                g.DrawRectangle(pen, dB.X, dB.Y, dB.Width - 1, dB.Height - 1);
            }
        }
        #region  setDirection

        public void setDirection(double direction, bool fireChanged)
        {
            // Returns early for an unchanged direction, so no willChange or changed event fires.
            if (myArrow.Direction == direction)
                return;

            if (fireChanged)
                willChange();

            // changed(3) is raised only when fireChanged is set and the arrow reports that its
            // direction really changed.
            bool directionChanged = myArrow.setDirection(direction);

            if (fireChanged)
            {
                if (directionChanged)
                    changed(3);
            }
        }
        #endregion

        #region ILayoutableDiagramShape Members

        public virtual Size SourceBoxSize { get { return Size.Empty; } }
        public virtual Point SourceBoxLocation { set { } }
        public virtual Size DestinationBoxSize { get { return Size.Empty; } }
        public virtual Point DestinationBoxLocation { set { } }

        #endregion

        private string Language
        {
            get
            {
                if ( myLanguage == null )
                {
                    // Walks up to the enclosing Project entity and caches its $language; the
                    // result is used without a null check.
                    Entity project = ModelSearchHelper.FindParentByMetaclass( ElementEntity, new string[] { "Project" } );
                    myLanguage = project.getPropertyValue( "$language" );
                }
                return myLanguage;
            }
        }
    }
}
