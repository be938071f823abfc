using System;
using System.Collections;
using System.Drawing;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.Diagram.Layout;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface.Shapes;

namespace Elrevia.Together.Diagram.Shapes
{
   /// <summary>
   /// Base shape for the diagram elements that are top-level shapes, i.e. directly contained in <see cref="DrawingSurface.IDrawingSurface"/> and corresponding IDrawing.
   /// </summary>
   public abstract class TopShape : ContainerNodeShape, IDNode, IDElementContainerSet, ILayoutFigureHolder
   {
      private ElementChanged onViewChanged;
      private ElementChanged onSelectionChanged;

      public abstract string Kind
      {
        get;
      }

      /// <summary>
      /// Identifiers of the kinds of bounds of a shape.
      /// </summary>
      public struct BoundsMode
      {
         /// <summary>
         /// <see cref="DrawingSurface.Shapes.Shape.PaintBox"/>
         /// </summary>
         public const int PAINT = 0;
         /// <summary>
         /// <see cref="DrawingSurface.Shapes.Shape.DisplayBox"/>
         /// </summary>
         public const int DISPLAY = 1;
         /// <summary>
         /// <see cref="DrawingSurface.Shapes.Shape.ShadowBox"/>
         /// </summary>
         public const int DISPLAY_SHADOW = 2;
         /// <summary>
         /// <see cref="DrawingSurface.Shapes.Shape.HandlesDisplayBox"/>
         /// </summary>
         public const int DISPLAY_HANDLES = 3;
         /// <summary>
         /// Returns the union between the display box and the bounds of the shape's icons.
         /// </summary>
         public const int DISPLAY_ICONS = 4;
      }

      /// <summary>
      /// The default round rectangle radius.
      /// </summary>
      public static int ROUND_RECTANGLE_RADIUS = 5;

      /// <summary>
      /// The default gap between second class elements when laying out.
      /// </summary>
      protected static int LAYOUT_GAP = 0;

      /// <summary>
      /// The list of <see cref="ILayoutableDiagramElementContainer"/> owned by this shape.
      /// </summary>
      private ArrayList diagramElementContainers;

      /// <summary>
      /// The <see cref="Layout.stub.ILayoutItem"/> that adapts this diagram element to the layout's algorithm.
      /// </summary>
      private LayoutItemAdapter layoutItem;

      /// <summary>
      /// The diagram element's identifier.
      /// </summary>
      private int currentId;

      /// <summary>
      /// The shape's parent.
      /// </summary>
      private IDElement currentParent;

      /// <summary>
      /// The area covered by the background.
      /// </summary>
      private string backgroundPropertyArea = "WholeShape";


      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="id">The diagram element's identifier in the element's domain context.</param>
      /// <param name="parent">The shape's parent.</param>
      public TopShape(int id, IDElement parent)
         : base(false)
      {
         // The parent is stored before any virtual call below, since Diagram and the style owner
         // are both reached through it.
         currentId = id;
         currentParent = parent;
         ((IShape)currentParent).ShapeChanged += OnParentChanged;
         ILayoutableShapeContainer containerShape = createDefaultContainer();
         if (containerShape != null)
         {
            DefaultContainer = containerShape;
            // Every shape later added to the default container gets this shape's style pushed down
            // to it, so children never keep the style they were created with.
            DefaultContainer.ContainerChanged += delegate(ContainerEventType eventT, IShapeContainer inShapeCont, IShape shape)
            {
               switch (eventT)
               {
                  case ContainerEventType.ADD:
                     shape.traverse(StyleSetter.Instance, this, true);
                     break;
               }
            };
            // Three units of inset on the left and right, none on top and bottom.
            DefaultContainer.Insets = new DrawingSurface.Insets(3, 0, 3, 0);
         }
         // createStyle and createFigure are virtual and run here before the subclass constructor
         // body, so overrides must not depend on subclass fields.
         Style = createStyle();
         // The diagram's style becomes the owner style, so values not set on this shape fall back
         // to the diagram's values.
         Style.setOwnerStyle(parent.Diagram.Style, true);
         GeomFigure = createFigure();
         Movable = true;
         Resizable = true;
         LayoutRoot = true;
         Connectable = true;
         MinimumSize = new Size(40, 20);
      }

      /// <summary>
      /// InplaceEdit-related methods.
      /// </summary>
      public virtual IShapeInplace BaseShapeInplace
      {
         get { return null; }
      }

      public virtual IShapeInplace getShapeInplace(Point p)
      {
         return null;
      }

      /// <summary>
      /// Modifiers Interface.
      /// </summary>
      public virtual Modifiers PossibleModifiers
      {
         get { return Modifiers.None; }
      }


      public virtual void modify(Modifiers modifiers)
      {
      }


      /// <summary>
      /// The parent is read through Parent before it is cleared, so the order of the last two
      /// statements matters.
      /// </summary>
      public override void Dispose()
      {
         base.Dispose();
         ((IShape)Parent).ShapeChanged -= OnParentChanged;
         currentParent = null;
      }


      private bool containsMoveOverHandles = true;

      public virtual bool ContainsMoveOverHandles
      {
         get { return containsMoveOverHandles; }
         set { containsMoveOverHandles = value; }
      }

      /// <override/>
      public virtual IDElement getPaintPredecessor()
      {
         return null;
      }

      /// <summary>
      /// Returns this shape's paint layer.
      /// </summary>
      public virtual int getPaintLayer()
      {
         // The layer is derived from the parent's layer, so a shape without a parent cannot answer
         // this.
         return getPaintLayer(Parent.getPaintLayer());
      }



      #region DiagramElement
      public string ShapeView
      {
         get
         {
            return "Top";
         }
      }

      public virtual string ShapePosition
      {
         get
         {
            // Shapes nested in another element are positioned relative to that container; only
            // direct children of the root node use absolute coordinates.
            if (Parent != Diagram.RootDiagramNode)
            {
               return "RelativeToContainer";
            }
            else
            {
               return "Absolute";
            }
         }
      }
      #endregion

      #region Style

      /// <summary>
      /// Creates the style of this shape. Note that it is called from within the constructor of this class,
      /// possibly before the constructor of the inheriting class has been called.
      /// </summary>
      protected virtual ShapeStyle createStyle()
      {
         return StyleFactory.Instance.createTopElementStyle();
      }
      #endregion

      #region Figure
      /// <summary>
      /// Have a look at the <see cref="createFigure"/> and <see cref="updateFigureCorners"/> (sync/async) methods.
      /// </summary>
      protected virtual bool AllowRoundCorners
      {
         get { return false; }
      }

      /// <summary>
      /// Hhave a look at the <see cref="createFigure"/> and <see cref="updateFigureCorners"/> (sync/async) methods.
      /// </summary>
      protected virtual bool AreRoundCorners
      {
         get { return false; }
      }

      protected virtual AbstractFigure createFigure()
      {
         // Rounded corners need both the permission and the current wish; either one false gives
         // square corners.
         bool roundFigure = AllowRoundCorners && AreRoundCorners;
         if (roundFigure)
         {
            return createRoundCornerFigure(ROUND_RECTANGLE_RADIUS, ROUND_RECTANGLE_RADIUS);
         }
         else
         {
            return createSquareCornerFigure();
         }
      }
      /// <summary>
      /// Called from <see cref="updateView"/> for each shape.
      /// </summary>
      protected virtual void updateFigure()
      {
         if (AllowRoundCorners)
            updateFigureCorners();
      }

      /// <summary>
      /// Updatess Figure if corners need to be changed.
      /// </summary>
      protected virtual void updateFigureCorners()
      {
         // The figure is replaced only when its corner kind differs from the wanted one, so
         // repeated updates keep the same figure instance and its layout item.
         bool roundFigure = AreRoundCorners;
         AbstractFigure figure = GeomFigure;
         if (figure != null)
         {
            if (roundFigure && figure.hasRoundCorners() ||
               !roundFigure && !figure.hasRoundCorners())
            {
               return;
            }
         }
         // Assigning through GeomFigure also discards the cached layout item.
         GeomFigure = createFigure();
      }

      /// <summary>
      /// Returns a new round rectangle-like geometric figure.
      /// </summary>
      /// <param name="x">The x-axis radius.</param>
      /// <param name="y">The y-axis radius.</param>
      /// <returns>The new round rectangle-like geometric figure.</returns>
      protected virtual AbstractFigure createRoundCornerFigure(int x, int y)
      {
         return new RoundRectFigure(x, y);
      }

      /// <summary>
      /// Creates a new square corner rectangle.
      /// </summary>
      /// <returns>The new square corner rectangle.</returns>
      protected virtual AbstractFigure createSquareCornerFigure()
      {
         return new RectangleFigure();
      }

      /// <summary>
      /// Creates the default layout container for this shape.
      /// </summary>
      protected virtual ILayoutableShapeContainer createDefaultContainer()
      {
         return new SimpleLayoutableShapeContainer(this, new StackLayout(LAYOUT_GAP), LCFlags.NONE);
      }

      /// <summary>
      /// With traverseStyle false, shapes added to this container keep their own style instead of
      /// inheriting this shape's style.
      /// </summary>
      protected void addShapeContainer(ILayoutableShapeContainer container, bool traverseStyle)
      {
         if (traverseStyle)
         {
            container.ContainerChanged += delegate(ContainerEventType eventT, IShapeContainer inShapeCont, IShape shape)
            {
               switch (eventT)
               {
                  case ContainerEventType.ADD:
                     shape.traverse(StyleSetter.Instance, this, true);
                     break;
               }
            };
         }
         base.addShapeContainer(container);
      }

      #endregion

      #region LinkableDiagramElement

      public INodeShape NodeShape
      {
         get { return this; }
      }

      public virtual INodeShape NameShape
      {
         get { return NodeShape; }
      }

      /// <summary>
      /// The default implementation of the <see cref="IDElementContainerSet"/> interface that this shape implements.
      /// This methods should be overridden by those subclass containing logical sets.
      /// </summary>
      public virtual IDElementContainerSet ElementContainer
      {
         get { return this; }
      }

      #region ElementContainer
      /// <override/>
      public virtual ICollection getDiagramElements()
      {
         ArrayList result = new ArrayList();
         // The result is a new flat list in container order; with no containers registered it is
         // empty, not null.
         foreach (ILayoutableDiagramElementContainer ldec in getDiagramElementContainers())
         {
            result.AddRange(ldec.getDiagramElements());
         }
         return result;
      }
      /// <override/>
      public virtual ICollection getDiagramElementContainers()
      {
         return DiagramElementContainers;
      }

      /// <override/>
      public virtual ILayoutableDiagramElementContainer getDiagramElementContainer(IDElement diagel)
      {
         // The first container holding the element wins; null means no registered container holds
         // it.
         ILayoutableDiagramElementContainer correct = null;
         foreach (ILayoutableDiagramElementContainer ldc in getDiagramElementContainers())
         {
            if (ldc.contains(diagel))
            {
               correct = ldc;
               break;
            }
         }
         return correct;
      }

      public virtual void setContainerOrdered(IDElement oneOfContainedElements, bool value)
      {
         //do nothing by default
      }

      protected void registerDiagramElementContainer(ILayoutableDiagramElementContainer ldec)
      {
         DiagramElementContainers.Add(ldec);
      }
      protected ILayoutableDiagramElementContainer registerDiagramElementContainer(IContainerShape owner)
      {
         return registerDiagramElementContainer(owner, owner.DefaultContainer);
      }
      protected ILayoutableDiagramElementContainer registerDiagramElementContainer(IContainerShape owner, ILayoutableShapeContainer lsc)
      {
         ILayoutableDiagramElementContainer ldec = new LayoutableDiagramElementContainer(owner, lsc);
         DiagramElementContainers.Add(ldec);
         return ldec;
      }

      /// <summary>
      /// Here the containers return this shape's location, but this can be overridden
      /// for shapes that contain compartments. In fact this is the location of relative offset of
      /// the given element's container shape.
      /// </summary>
      /// <param name="de">The diagram element that determines the container.</param>
      /// <returns>The offset of the container containing <paramref name="de"/>.</returns>
      public virtual Point getChildOffset(IDElement de)
      {
         return Location;
      }
      #endregion

      #endregion

      #region IDElement
      /// <override/>
      public int Id
      {
         get { return currentId; }
      }

      /// <override/>
      public IDElement Parent
      {
         get { return currentParent; }
      }

      /// <override/>
      public IDDrawing Diagram
      {
         get { return currentParent.Diagram; }
      }


      #region INodeShape

      /// <override/>
      public bool IsLabelNode
      {
         get { return false; }
      }

      /// <override/>
      public bool HasCircleFigure
      {
         get { return false; }
      }
      #endregion
      #endregion



      /// <override/>
      public System.Collections.Generic.IList<IDNode> getNodeLabels()
      {
         return new System.Collections.Generic.List<IDNode>();
      }

      /// <override/>
      public IDElement Anchor
      {
         get { return Parent; }
      }

      /// <summary>
      /// Observer pattern used to keep shapes synchronized with 
      /// diagram element's (the shape is serving as view for) data contents change.
      /// </summary>
      public event ElementChanged ViewChanged
      {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            onViewChanged += value;
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            onViewChanged -= value;
         }
      }

      /// <summary>
      /// Observer pattern - event processing.
      /// </summary>
      protected void fireViewChanged()
      {
         if (onViewChanged != null)
         {
            onViewChanged(this);
         }
      }

      public event ElementChanged SelectionChanged
      {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            onSelectionChanged += value;
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            onSelectionChanged -= value;
         }
      }

      /// <summary>
      /// The shape-diagram element communication is observer-based.
      /// Updates the visual shape root <see cref="Shape"/> when the associated diagram element is modified.
      /// </summary>
      public virtual void updateView()
      {
         updateFigure();
         setBackgroundColor();
         setForegroundColor();
         // A failure in a subclass update is swallowed so that listeners of ViewChanged are still
         // notified.
         try
         {
            doSpecificUpdate();
         }
         catch (System.Exception)
         {
         }
         fireViewChanged();
      }
      public virtual StringCollection getLabelCollection()
      {
         return new StringCollection();
      }
      /// <summary>
      /// Does the actual update.
      /// </summary>
      protected virtual void doSpecificUpdate()
      {
      }

      protected virtual void setBackgroundColor()
      {
      }

      protected virtual void setForegroundColor()
      {
      }

      protected string BackgroundAreaValue
      {
         get { return backgroundPropertyArea; }
         set
         {
            // willChange and changed bracket the update so the old and new bounds can both be
            // repainted.
            willChange();
            backgroundPropertyArea = value;
            changed(EventCategory.STYLE);
         }
      }


      /// <summary>
      /// Switches the style of this shape into or out of the CUT state.<br>
      /// A CUT shape is drawn with reduced opacity.
      /// </summary>
      protected virtual void setCutView(bool isCut)
      {
         if (isCut)
         {
            // Both opacities are set before the CUT state is fixed; clearing the state leaves the
            // opacity values as they are.
            Style.BackOpacity = 0.4f;
            Style.ForeOpacity = 0.4f;
            Style.fixState(StyleStates.CUT);
         }
         else
         {
            Style.cancelState(StyleStates.CUT);
         }
      }

      protected virtual void setGradientStyle()
      {
         setGradientStyle(Style);
      }
      protected void setGradientStyle(ShapeStyle gStyle)
      {
      }
      #region Paint
      /// <override/>
      public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
      {
         base.putPaint(ls, g, parentLayer);
         // Handles are painted only when bit 1 of the graphics mode is clear.
         if ((g.Mode & PaintMode.NO_SELECTION) == 0)
         {
            ArrayList selfHandles = new ArrayList();
            addSelfHandles(selfHandles);
            putHandles(selfHandles, ls, g, getPaintLayer(parentLayer));
         }
      }

      /// <summary>
      /// Return the handle selection color.
      /// </summary>
      protected static Color SelectionColor
      {
         get { return Elrevia.Together.DrawingSurface.Handles.ResizeHandle.RESIZE_HANDLE_COLOR; }
      }

      #endregion

      protected override void onChildShapeWillChange(IShape shape, int category)
      {
         base.onChildShapeWillChange(shape, category);
         // Without a user-set size this shape may resize to fit its children, so a child change
         // announces a change of this shape too.
         if (!UserSize)
         {
            willChange();
         }
      }


      #region Self handles
      private IList selfHandles = null;

      /// <summary>
      /// We have created a bunch of handles which is constant and are returned when asked explicitly.
      /// </summary>
      protected sealed override void addSelfHandles(ArrayList handles)
      {
         // The handle list is built once and shared by painting, hit testing and selection until
         // cleanSelfHandles drops it.
         if (selfHandles == null)
         {
            selfHandles = createSelfHandles();
         }
         handles.AddRange(selfHandles);
      }

      /// <summary>
      /// Deactivates the created handles and forces their recreation the next time they are requested.
      /// </summary>
      protected void cleanSelfHandles()
      {
         if (selfHandles == null)
         {
            return; // already clean
         }
         foreach (AbstractHandle next in selfHandles)
         {
            next.deactivate();
         }
         selfHandles = null; //force next time recreation and the corresponding repaint
      }

      /// <summary>
      /// Return true if we have to create resize handles
      /// </summary>
      protected virtual bool ContainsResizeHandles
      {
         get { return true; }
      }


      /// <summary>
      /// The handles must be created for selection changes
      /// </summary>
      protected virtual IList createSelfHandles()
      {
         ArrayList handles = new ArrayList();
         if (ContainsResizeHandles)
         {
            handles.AddRange(ResizeHandleKit.getHandles(this));
            foreach (AbstractHandle nextHandle in handles)
            {
               // All resize handles are tagged with the same type so commands can tell them apart
               // from link handles added below.
               nextHandle.Type = "Resize_Element";
            }
         }
         if (ContainsMoveOverHandles)
         {
            createLinkHandles(handles);
         }
         return handles;
      }

      /// <summary>
      /// Concret top elements could override this method in order to add specific user interaction handles.
      /// </summary>
      protected virtual void createLinkHandles(ArrayList selfHandles)
      {
      }

      /// <override/>
      public override bool IsHandleContainer
      {
         get { return true; }
      }

      /// <override/>
      protected override ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
      {
         ArrayList ret = new ArrayList();
         ret.AddRange(base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside));
         //handles
         ArrayList selfHandles2;
         switch (visibleRequest)
         {
            // Handles take part only in collision requests, and only while visible.
            case VisibleRequest.COLLIDE_GLOBAL:
            case VisibleRequest.COLLIDE_SHAPEMATIC:
               //Shape handles
               selfHandles2 = new ArrayList();
               addSelfHandles(selfHandles2);
               foreach (IHandle nextHandle in selfHandles2)
               {
                  if (nextHandle.Visible)
                  {
                     ret.Add(new HandleVisibleObject(nextHandle));
                  }
               }
               break;
         }
         return ret;
      }
      #endregion
      #region IDElement

      /// <summary>
      /// This method is called when the element associated with this shape is clicked.
      /// </summary>
      public virtual void pointTouched(Point p, bool ctrl)
      {
      }
      #endregion

      #region Selection
      private bool isSelected = false;
      /// <summary>
      /// Gets or sets the Selected property for this TopShape.<br>
      /// Setting the property also fires a Selection changed event.
      /// </summary>
      public bool Selected
      {
         get { return isSelected; }
         set
         {
            // Setting the same value again is a no-op and fires no event.
            if (isSelected != value)
            {
               // The flag is updated before OnSelected so handle activation sees the new state;
               // SelectionChanged fires last, after the repaint bracket.
               isSelected = value;
               willChange();
               OnSelected(isSelected);
               changed(EventCategory.STYLE);
               if (onSelectionChanged != null)
               {
                  onSelectionChanged(this);
               }
            }
         }
      }

      /// <summary>
      /// Custom processing when the selection status changes. Event <see cref="SelectionChanged"/> is fired after this method is completed.
      /// </summary>
      /// <param name="selected">Specifies the selection status. <see langword="true"/> if selected.</param>
      protected virtual void OnSelected(bool selected)
      {
         HandleOwnerEvents eventType = (selected) ? HandleOwnerEvents.ACTIVATE : (HandleOwnerEvents.DEACTIVATE);
         ArrayList selfHandles = new ArrayList();
         addSelfHandles(selfHandles);
         foreach (AbstractHandle handle in selfHandles)
         {
            handle.processOwnerEvent(eventType);
         }
      }

      #endregion

      #region Selectable
      /// <summary>
      /// Returns <see langword="true"/> if this is selectbale.
      /// </summary>
      public virtual bool Selectable
      {
         get { return true; }
      }
      #endregion

      #region Visible
      private bool isHidden = false;
      public override bool Visible
      {
         get
         {
            // Any failure while walking up the parents, such as a detached shape, counts as not
            // visible.
            try
            {
               return base.Visible && Parent != null && ((IShape)Parent).Visible && !Hidden;
            }
            catch (System.Exception)
            {
               return false;
            }
         }
      }

      public virtual bool Hidden
      {
         // Hidden is inherited: a shape is hidden if it or any ancestor is hidden, though only the
         // own flag can be set.
         get { return isHidden || Parent.Hidden; }
         set
         {
            if (value != isHidden)
            {
               isHidden = value;
               // Only a change of the own flag propagates, so hiding an already hidden-by-parent
               // shape still notifies its children.
               ShapeUtil.OnHiddenChanged(this, isHidden);
            }
         }
      }
      #endregion

      #region Backward

      bool isBackward = false;

      public virtual bool Backward
      {
         get
         {
            return isBackward;
         }
         set
         {
            if (isBackward != value)
            {
               isBackward = value;
               // Only the change to true moves the node to the back; setting it to false just
               // clears the flag.
               if (value)
               {
                  Diagram.moveNodeToBack(this);
                  updateEventCategory(EventCategory.ADD_REMOVE);
               }
            }
         }
      }

      #endregion

      #region Shape changes management
      /// <summary>
      /// Manage shape's visibility if parent shape is modified.
      /// </summary>
      protected virtual void OnParentChanged(ShapeEventType type, IShape shape, int category)
      {
         if (type == ShapeEventType.Changed)
         {
            // Parent change categories are translated into this shape's own categories before it
            // reports its own change.
            checkVisibilityCategories(category);
            changed();
         }
      }

      protected void checkVisibilityCategories(int category)
      {
         //visibility issues
         if (checkCategory(category, EventCategory.INVISIBLE))
         {
            updateEventCategory(EventCategory.INVISIBLE);
         }
         else
         {
            if (checkCategory(category, EventCategory.VISIBLE))
            {
               if (Visible)
               {
                  updateEventCategory(EventCategory.VISIBLE);
               }
            }
         }

         if (checkCategory(category, ExtendedEventCategory.HIDDEN))
         {
            updateEventCategory(ExtendedEventCategory.HIDDEN);
         }
         else
         {
            if (checkCategory(category, ExtendedEventCategory.SHOWN))
            {
               if (Visible)
               {
                  updateEventCategory(ExtendedEventCategory.SHOWN);
               }
            }
         }
      }

      /// <override/>
      protected override bool checkForLayoutDemand(int category)
      {
         // Either SHOWN or HIDDEN also requires a layout.
         return base.checkForLayoutDemand(category) || checkCategory(category, ExtendedEventCategory.SHOWN | ExtendedEventCategory.HIDDEN);
      }
      #endregion

      #region Shape Kind Checker
      /// <summary>
      /// Returns <see langword="true"/> regardles of this shape is an end node or not
      /// </summary>
      public virtual bool IsBoundsPersistent
      {
         get { return true; }
      }

      /// <summary>
      /// Returns <see langword="true"/> if this topshape can connect to lateral side in connection
      /// </summary>
      public virtual bool LatteralSideConnected
      {
         get { return false; }
      }

      /// <summary>
      /// Returns <see langword="true"/> if this shape is attached orthogonal to a connection
      /// </summary>
      public virtual bool LinkOrthogonalAttached
      {
         get { return false; }
      }
      #endregion

      /// <summary>
      /// Gets the list of <see cref="ILayoutableDiagramElementContainer"/>s owned by this shape.
      /// </summary>
      protected ArrayList DiagramElementContainers
      {
         get
         {
            if (diagramElementContainers == null)
            {
               // Created lazily with room for three containers; shapes that register none never
               // allocate it.
               diagramElementContainers = new ArrayList(3);
            }
            return diagramElementContainers;
         }
      }

      /// <summary>
      /// Provides access to this diagram element's instance of layout item.
      /// </summary>
      public ILayoutItem LayoutItem
      {
         get
         {
            if (layoutItem == null)
            {
               // Created lazily and discarded whenever the figure changes, so it always wraps the
               // current figure.
               layoutItem = new LayoutItemAdapter(this);
            }
            return layoutItem;
         }
      }

      /// <override/>
      public override AbstractFigure GeomFigure
      {
         get { return base.GeomFigure; }
         set
         {
            if (base.GeomFigure != value)
            {
               base.GeomFigure = value;

               //force layout item recreation
               layoutItem = null;
            }
         }
      }


      #region ILayoutableShape
      public void setBounds(Rectangle bounds)
      {
         DisplayBox = bounds;
      }

      public Rectangle getBounds()
      {
         return DisplayBox;
      }

      AbstractFigure ILayoutFigureHolder.LayoutFigure
      {
         get { return LayoutFigure; }
      }
      #endregion

      #region VisibleObject
      private class HandleVisibleObject : DummyVisibleObject
      {
         private IHandle handle;


         public HandleVisibleObject(IHandle handle)
         {
            this.handle = handle;
         }

         public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
         {
            return handle.DisplayBox;
         }
      }

      #endregion
   }
}
