/*
 * Draws one model element as an inner member row: a name label, an optional stereotype label
 * placed before it in a stacked container, an optional icon drawn in the background, and extra
 * width for decorators. The constructor builds the labels and their in-place editors, gives the
 * shape a style owned by the parent's style, creates the stack container and only then fills it,
 * so the container-changed handler restyles each label as it is added. updateView copies the name,
 * stereotype, hyperlink, requirement and cut state of the referenced entity into the labels and
 * style, then raises ViewChanged. Selection and hiding switch style states and event categories,
 * and visibility and hiding also follow the parent element.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.Text;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Diagram.Shapes
{
    public class ExtendedInnerMemberShape : ContainerNodeShape, IDiagramNode, ILayoutFigureHolder
    {
        /// <summary>
        /// Backing delegates for the ViewChanged and SelectionChanged events; both are null until a
        /// handler subscribes, so each raise checks for null first.
        /// </summary>
        private ElementChanged viewChanged;
        private ElementChanged selectionChanged;

        private Reference myReference;
        private IDiagramElement myParent;
        private bool mySelected;
        private LayoutItemAdapter myLayoutItemAdapter;
        private IShapeInplace myNameInplace;
        private IShapeInplace myStereotypeInplace;
        private bool myShowStereotype = true;
        private Bitmap myImage;
        private IPropertyValueConverter myConverter;
        private TextShape myNameLabel;
        private TextShape myStereotypeShape;
        private bool myHidden;

        public ExtendedInnerMemberShape(Reference reference,
            IDiagramElement parent,
            bool addDefaultInplace) : this(reference, parent, null, addDefaultInplace, false)
        {
        }

        /// <summary>
        /// The three-argument constructor passes showStereotype as false and a null converter, so
        /// shapes built through it never create a stereotype label or stereotype in-place editor.
        /// </summary>
        public ExtendedInnerMemberShape(Reference reference,
            IDiagramElement parent,
            IPropertyValueConverter converter,
            bool addDefaultInplace, bool showStereotype)
        {
            myShowStereotype = showStereotype;
            myConverter = converter;

            // create shapes representing labels on the node
            myNameLabel = new TextShape();
            myNameLabel.Alignment = StringAlignment.Near;
            NameLabelShape.Style = StyleFactory.Instance.createInnerElementStyle();

            if (addDefaultInplace)
            {
                // Without the default in-place editor NameInplace stays null, so BaseShapeInplace
                // and a click on the name label in getShapeInplace both yield null.
                NameInplace = new NameShapeInplace(this, NameLabelShape);
            }

            if (ShowStereotype)
            {
                // The stereotype label and its editor exist only when ShowStereotype is set; every
                // later use of StereotypeShape is guarded by ShowStereotype or a null check.
                StereotypeShape = new TextShape();
                StereotypeShape.Style = StyleFactory.Instance.createStereotypeStyle();
                StereotypeShape.Alignment = StringAlignment.Near;
                StereotypeInplace = new MultiPropertyShapeInplace(this, StereotypeShape, "TextField", "@stereotype");
            }

            // save the information assigning the shape to a diagram element
            myReference = reference;
            myParent = parent;

            Style = createStyle();
            // The parent's Style is read here, so parent must be non-null when the shape is built.
            Style.setOwnerStyle(parent.Style, true);

            DefaultContainer = createDefaultShapeContainer();
            // The handler is attached before arrangeShapes runs, so both labels added there
            // already pass through OnDefaultContainerChanged and get styled.
            DefaultContainer.ContainerChanged += OnDefaultContainerChanged;

            //this container cannot contain link shapes.
            Connectable = false;

            UserSize = false;

            // Filling the container last relies on the labels, the style and the container all
            // existing.
            arrangeShapes();
        }

        public virtual IShapeInplace BaseShapeInplace
        {
            get { return NameInplace; }
        }

        /// <summary>
        /// The name label is tested first, so if both labels contained the point the name editor
        /// would win; a point outside both labels gives null.
        /// </summary>
        public virtual IShapeInplace getShapeInplace(Point p)
        {
            if (NameLabelShape.containsPoint(p.X, p.Y, VisibleRequest.MOUSE))
            {
                return NameInplace;
            }

            if (StereotypeShape != null && StereotypeShape.containsPoint(p.X, p.Y, VisibleRequest.MOUSE))
            {
                return StereotypeInplace;
            }

            return null;
        }

        public virtual Modifiers PossibleModifiers
        {
            get
            {
                return Modifiers.None;
            }
        }

        public virtual void modify(Modifiers modifiers)
        {}

        public virtual bool ContainsMoveOverHandles
        {
            get { return false; }
        }

        protected virtual ShapeStyle createStyle()
        {
            return StyleFactory.Instance.createInnerElementStyle();
        }

        /// <summary>
        /// After Dispose the parent and reference are null, so members that read them, such as Id,
        /// Diagram or updateView, must not be called on a disposed shape.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            myParent = null;
            myReference = null;
        }

        protected virtual void arrangeShapes()
        {
            // The stereotype label is added before the name label, so it comes first in the stack
            // order.
            if (ShowStereotype)
            {
                DefaultContainer.add(StereotypeShape);
            }
            DefaultContainer.add(NameLabelShape);
        }


        /**
         * Set the icon to be displayed on the left side of the shape
         *
         * NOTE: not all shapes support displaying of the icon
         */
        public Bitmap DisplayIcon
        {
            get
            {
                return myImage;
            }
            set
            {
                myImage = value;
                // Setting the icon changes the container insets by the icon width plus one pixel,
                // for example a 16-pixel-wide icon reserves 17 pixels; clearing it resets every
                // inset to zero.
                if (null != myImage)
                {
                    DefaultContainer.Insets = new Insets(0, myImage.Width + 1, 0, 0);
                }
                else
                {
                    DefaultContainer.Insets = new Insets(0, 0, 0, 0);
                }
            }
        }

        public override Size getMinimumSize(Size size)
        {     
            Size retSize = base.getMinimumSize(size);

            // Only the height is raised to fit the icon; a 30-pixel-high base size with a 40-pixel
            // icon becomes 40 high.
            if (null != DisplayIcon)
            {
                if (DisplayIcon.Height > retSize.Height)
                {
                    retSize.Height = DisplayIcon.Height;
                }
            }

            return retSize;
        }

        protected override void paintBackground(IDrawingGraphics g) 
        {
            base.paintBackground(g);

            // The icon is drawn at the left edge and centred vertically; with a box height of 30
            // and an icon height of 16 the integer expression gives Top + 7. A transparent shape
            // draws no icon.
            if (!Transparent && null != DisplayIcon)
            {   //draw icon
                g.DrawImage(DisplayIcon, 
                    DisplayBox.Left, (float)(DisplayBox.Top + (DisplayBox.Height - DisplayIcon.Height) / 2));
            }
        }

        public virtual IDiagramElement getPaintPredecessor()
        {
            return null;
        }

        public virtual int getPaintLayer()
        {
            // The paint layer is derived from the parent's layer, so Parent must be set.
            return getPaintLayer(Parent.getPaintLayer());
        }

        public string ShapeView
        {
            get
            {
                return "Inner";
            }
        }

        public virtual string ShapePosition
        {
            get
            {
                return ("RelativeToContainer");
            }
        }

        protected virtual ILayoutableShapeContainer createDefaultShapeContainer()
        {
            ILayoutableShapeContainer container = new SimpleLayoutableShapeContainer(
                this, new StackLayout(), LCFlags.None);

            return container;
        }

        /// <summary>
        /// Only Added events are handled, so a shape removed from the container keeps whatever
        /// style the StyleSetter traversal gave it.
        /// </summary>
        protected void OnDefaultContainerChanged(ContainerEventType type,
            IShapeContainer container,
            IShape shape)
        {
            switch (type)
            {
                case ContainerEventType.Added:
                    shape.traverse(StyleSetter.Instance, this, true);
                    break;
            }
        }

        protected override Size getOptimizedPreferredSize(Size size)
        {
            Size newSize = base.getOptimizedPreferredSize(size);

            //let inner member reserve extra space for every decorator whose
            //value is set to TRUE.

            int maxDecoratorWidth = 0;

            // Decorator values are cast to bool, so the dictionary must hold booleans; only
            // decorators whose value is true count.
            if (null != Decorators)
            {
                System.Collections.IDictionaryEnumerator en = Decorators.GetEnumerator();

                while (en.MoveNext())
                {
                    if ((bool)en.Value)
                    {
                        // The widest active decorator is reserved, not the sum: active decorators
                        // 8 and 12 pixels wide add 12 to the preferred width.
                        maxDecoratorWidth = System.Math.Max(maxDecoratorWidth, 
                            ((IShapeDecorator)en.Key).getBounds(this).Width);
                    }
                }
            }

            newSize.Width += maxDecoratorWidth;

            return newSize;
        }
        
        public INodeShape NodeShape
        {
            get
            {
                return this;
            }
        }

        public Reference ElementReference
        {
            get
            {
                return myReference;
            }
        }

        public Entity ElementEntity
        {
            get
            {
                return myReference.getEntity();
            }
        }

		public string getMetaclass()
		{
			return myReference.getEntity().getUniqueName().getMetaclass();
		}

        /// <summary>
        /// Returns null when the reference has no entity or the entity has no registration class
        /// value.
        /// </summary>
        public string getRegistrationClass()
        {
            string res = null;

            Entity entity = myReference.getEntity();

            if (entity != null)
            {
                res = entity.getPropertyValue("$registrationClass");
            }

            return res;
        }

        public int Id
        {
            get
            {
                return myReference.getUniqueName().getID();
            }
        }

        public IDiagramElement Parent
        {
            get
            {
                return myParent;
            }
        }

        public virtual IDiagramElement ParentReferenceElement
        {
            get
            {
                // The parent element is found by looking up the parent reference's ID in the
                // diagram; no parent reference gives null.
                Reference parentReference =
                    ElementReference.getParentReference();

                if (parentReference != null)
                {
                    return this.Diagram.getDiagramElement(
                        parentReference.getUniqueName().getID());
                }
                else
                {
                    return null;
                }
            }
        }

        public IDiagramDrawing Diagram
        {
            get
            {
                return Parent.Diagram;
            }
        }

        public virtual IDiagramElementContainerSet ElementContainer
        {
            get
            {
                return null;
            }
        }

        public virtual void setContainerOrdered(IDiagramElement oneOfContainedElements, bool value)
        {}

        public override bool IsHandleContainer
        {
            get
            {
                return true;
            }
        }

        public virtual Point getChildOffset(Reference child)
        {
            return Point.Empty;
        }

        public override bool IsTraversable
        {
            get
            {
                return false;
            }
        }

        public event ElementChanged ViewChanged
        {
            add
            {
                viewChanged += value;
            }
            remove
            {
                viewChanged -= value;
            }
        }

        public event ElementChanged SelectionChanged
        {
            add
            {
                selectionChanged += value;
            }
            remove
            {
                selectionChanged -= value;
            }
        }

        public virtual StringCollection getLabelCollection()
        {
            // The list always holds the name text first, followed by the stereotype text only when
            // stereotypes are shown.
            StringCollection coll = new StringCollection();
            coll.Add(NameLabelShape.Text);
            if (ShowStereotype)
            {
                coll.Add(StereotypeShape.Text);
            }
            return coll;
        }

        public virtual void updateView()
        {
            // The order matters: the hyperlink step sets the foreground to blue and the
            // requirement step afterwards may set it to green, so an element with both a URL and a
            // requirement ends up green; the cut step then applies its opacity.
            setBackgroundColor();
            setForegroundColor();
            setNameLabelText();
            if (ShowStereotype)
            {
                setStereotypeLabelText();
            }
            setHyperlinkStyle();
            setRequirementStyle();

            setCutView();
            doSpecificUpdate(); // do specific updates e.g. stereotype
            // The event is raised last so listeners see the labels and style already updated.
            fireViewChanged();
        }

        protected virtual void doSpecificUpdate()
        {
        }

        protected void fireViewChanged()
        {
            if (viewChanged != null)
            {
                viewChanged(this);
            }
        }

        protected virtual void setBackgroundColor()
        {}

        protected virtual void setForegroundColor()
        {}

        protected virtual string getNameLabelText()
        {
            return ElementEntity.getPropertyValue("$name");
        }

        protected virtual string setStereotypeLabelText()
        {
            // get stereotype from reference, append >> and << around it
            StringBuilder sb = new StringBuilder(InplaceUtils.getMultiPropertyValue(this.ElementEntity,
                "@stereotype", myConverter));
            // A non-empty stereotype is wrapped, so "entity" becomes "<<entity>>"; an empty value
            // stays empty and the label is cleared.
            if (sb.Length > 0)
            {
                sb.Append(">>");
                sb.Insert(0, "<<");
            }
            StereotypeShape.Text = sb.ToString();

            // The returned text equals the label text just set; updateView ignores it.
            return sb.ToString();
        }

        protected virtual void setNameLabelText()
        {
            NameLabelShape.Text = getNameLabelText();
        }

        protected virtual void setHyperlinkStyle()
        {
            // Any non-null value of this diagram option skips hyperlink styling entirely, leaving
            // an existing hyperlink state in place rather than cancelling it.
            string link = this.Diagram.getOption("NoHyperlinksToShow")?.ToString();

            if (link != null)
            {
                return;
            }

            link = ElementEntity.getPropertyValue("@url");

            // A URL made only of whitespace is treated as no URL and cancels the hyperlink state.
            if (link != null && link.Trim().Length > 0)
            {
              this.Style.ForegroundColor = Color.Blue;
              this.Style.fixState(StyleStates.HYPERLINK, StyleStates.INNERMEMBER_SELECTION);
            }
            else
            {
              this.Style.cancelState(StyleStates.HYPERLINK);
            }
        }

        protected virtual void setRequirementStyle()
        {
            string requ = ElementEntity.getPropertyValue("@__req");

            // As with the URL, a whitespace-only requirement value counts as none.
            if (requ != null && requ.Trim().Length > 0)
            {
              this.Style.ForegroundColor = Color.Green;
              this.Style.fixState(StyleStates.REQUIREMENT, StyleStates.INNERMEMBER_SELECTION);
            }
            else
            {
              this.Style.cancelState(StyleStates.REQUIREMENT);
            }
        }

        protected virtual void setCutView()
        {
            // A cut element gets 0.4 back and fore opacity; when it is no longer cut only the CUT
            // state is cancelled, and the opacity values are not reset here.
            bool isCut = ElementReference.IsCut();
            if (isCut)
            {
                Style.BackOpacity = 0.4f;
                Style.ForeOpacity = 0.4f;
                Style.fixState(StyleStates.CUT);
            }
            else
            {
                Style.cancelState(StyleStates.CUT);
            }
        }

        public virtual bool Shortcut
        {
            get
            {
                return false;
            }
            set
            {}
        }

        public virtual bool Locked
        {
            get
            {
                return false;
            }
            set
            {}
        }

        public virtual void pointTouched(Point p, bool ctrl)
        {}

        public virtual bool Selected
        {
            get
            {
                return mySelected;
            }
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (mySelected != value)
                {
                    mySelected = value;
                    if (mySelected)
                    {
                        // Selecting forces a blue background with white text; deselecting only
                        // cancels the selection state and does not restore colours itself.
                        Style.BackgroundColor = Color.CornflowerBlue;
                        Style.BackOpacity = 1f;
                        Style.ForegroundColor = Color.White;
                        Style.fixState(StyleStates.INNERMEMBER_SELECTION);
                    }
                    else
                    {
                        Style.cancelState(StyleStates.INNERMEMBER_SELECTION);
                    }
                    if (selectionChanged != null)
                    {
                        selectionChanged(this);
                    }
                }
            }
        }

        public virtual bool Selectable
        {
            get
            {
                return true;
            }
        }

        public override bool Visible
        {
            get
            {
                // The shape is visible only when the base shape is visible, a parent exists and is
                // visible, and neither this shape nor its parent is hidden.
                return base.Visible && this.Parent != null && this.Parent.Visible
                && !Hidden;
            }
        }

        public virtual bool Hidden
        {
            get
            {
                // The getter combines the own flag with the parent's, while the setter changes
                // only the own flag, so setting false leaves the shape hidden while the parent is
                // hidden.
                return (myHidden || Parent.Hidden);
            }
            set
            {
                // Event categories are updated and changed() is called only when the own flag
                // really changes.
                if (value != myHidden)
                {
                    myHidden = value;
                    if (myHidden)
                    {
                        this.updateEventCategory(EventCategory.INVISIBLE | ExtendedEventCategory.HIDDEN);
                    }
                    else
                    {
                        this.updateEventCategory(EventCategory.VISIBLE | ExtendedEventCategory.SHOWN);
                    }
                    this.changed();
                }
            }
        }

        /**
         * Notify method called when the hidden attribute of the parent
         * shape changes.
         * @param hidden new value of the parent 'Hidden' attribute
         */
        public virtual void parentHiddenChanged(bool hidden)
        {
            // A parent change is ignored while this shape is hidden on its own.
            if (myHidden)
            {
                return;
            }

            // Unlike the own Hidden setter, a parent change sets only HIDDEN or SHOWN, not the
            // INVISIBLE or VISIBLE category.
            if (hidden)
            {
                this.updateEventCategory(ExtendedEventCategory.HIDDEN);
            }
            else
            {
                this.updateEventCategory(ExtendedEventCategory.SHOWN);
            }

            this.changed();
        }
        public virtual bool IsBoundsPersistent
        {
            get
            {
                return false;
            }
        }

        public virtual bool Backward
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public ILayoutItem LayoutItem
        {
            get
            {
                // The adapter is created on first access and the same instance is returned
                // afterwards.
                if (null == myLayoutItemAdapter)
                {
                    myLayoutItemAdapter = new LayoutItemAdapter(this);
                }

                return myLayoutItemAdapter;
            }
        }

        /// <summary>
        /// Layout bounds are the shape's DisplayBox, so setting them moves and resizes the shape
        /// directly.
        /// </summary>
        public void setBounds(Rectangle bounds)
        {
            DisplayBox = bounds;
        }

        public Rectangle getBounds()
        {
            return DisplayBox;
        }


        protected TextShape NameLabelShape
        {
            get
            {
                return myNameLabel;
            }
            set
            {
                myNameLabel = value;
            }
        }

        protected TextShape StereotypeShape
        {
            get
            {
                return myStereotypeShape;
            }
            set
            {
                myStereotypeShape = value;
            }
        }

        protected bool ShowStereotype
        {
            get
            {
                return myShowStereotype;
            }
        }

        protected IShapeInplace NameInplace
        {
            get
            {
                return myNameInplace;
            }
            set
            {
                myNameInplace = value;
            }
        }


        protected IShapeInplace StereotypeInplace
        {
            get
            {
                return myStereotypeInplace;
            }
            set
            {
                myStereotypeInplace = value;
            }
        }

        /// <summary>
        /// Exposes the inherited LayoutFigure through the ILayoutFigureHolder interface.
        /// </summary>
        AbstractFigure ILayoutFigureHolder.LayoutFigure
        {
            get
            {
                return LayoutFigure;
            }
        }
    }
}
