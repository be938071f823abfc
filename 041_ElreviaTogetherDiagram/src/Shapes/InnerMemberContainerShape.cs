/*
 * An abstract node shape that sits inside a parent diagram element and also holds its own child
 * shapes in a default container laid out by a StackLayout. The constructor builds a name label and
 * gives this shape the inner-element style, linked to the parent's style. It also subscribes a
 * listener that styles each shape later added to the default container. updateView runs the
 * colour, label and subclass steps in a fixed order and then raises ViewChanged. Setting Selected
 * restyles the shape and raises SelectionChanged. Self handles are built once, cached, and reused
 * both for painting and for visible-object queries.
 */
namespace Elrevia.Together.Diagram.Shapes{
using System.Runtime.CompilerServices;using System.Drawing;

using System;
using System.Collections;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Layout;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Tools;

public abstract class InnerMemberContainerShape : ContainerNodeShape, IDNode, IDElementContainerSet, ILayoutFigureHolder
{
  /// <summary>
  /// Wraps a handle so that visibility queries report the handle's display box as the visible
  /// rectangle, whatever the request or child-scanning flag.
  /// </summary>
  private class HandleVisibleObject: DummyVisibleObject
  {
    IHandle m_handle;
    public HandleVisibleObject(IHandle handle)
    {
      m_handle = handle;
    }
    public override Rectangle getVisibleRect(VisibleRequest visibleRequest, bool scanChildShapes)
    {
      return m_handle.DisplayBox;
    }
  }
  //ViewChanged,SelectionChanged
  private event ElementChanged m_viewChanged;
  private event ElementChanged m_selectionChanged;
  int m_id;
  IDElement m_parent;
  TextShape m_nameLabelShape;
  IShapeInplace m_nameInplace;
  /// <summary>
  /// Null means no icon; the DisplayIcon setter also adjusts the default container's insets to
  /// match.
  /// </summary>
  Bitmap m_displayIcon = null;
  bool m_selected = false;
  /// <summary>
  /// Holds only this shape's own flag; the Hidden getter also ORs in the parent's hidden state.
  /// </summary>
  bool m_hiddenStatus = false;
  /// <summary>
  /// Cache of self handles: null until the first addSelfHandles call builds it, and set back to
  /// null by cleanSelfHandles.
  /// </summary>
  private System.Collections.IList _SelfHandles;
  public abstract string Kind { get; }

  protected abstract string getNameLabelText();

  public abstract System.Collections.ICollection getDiagramElements();

  public abstract System.Collections.ICollection getDiagramElementContainers();

  public abstract ILayoutableDiagramElementContainer getDiagramElementContainer(IDElement diagel);

  public InnerMemberContainerShape(int id, IDElement parent) : this(id, parent, true)
  {
  }
  /// <summary>
  /// Requires a non-null parent, because its Style is read here. Style must be assigned before
  /// setOwnerStyle is called on it.
  /// </summary>
  public InnerMemberContainerShape(int id, IDElement parent, bool createFigure) : base(createFigure)
  {
    m_id = id;
    m_parent = parent;
    m_nameLabelShape = new TextShape();
    m_nameLabelShape.Alignment = StringAlignment.Near;
    m_nameLabelShape.UsePreferredHeightAsMinimum = true;
    m_nameLabelShape.Style = StyleFactory.Instance.createInnerElementStyle();
    Style = createStyle();
    Style.setOwnerStyle(parent.Style, true);
    DefaultContainer = createDefaultShapeContainer();
    // Subscribing here means every shape added to the default container from now on is styled
    // through OnDefaultContainerChanged.
    DefaultContainer.ContainerChanged += new ContainerEventHandler(OnDefaultContainerChanged);
    Connectable = false;
    UserSize = false;
  }

  public virtual IShapeInplace BaseShapeInplace
  {
    get
    {
      return NameInplace;
    }
  }

  /// <summary>
  /// Hit-tests the name label with a Select request; points outside the label yield null instead of
  /// the name inplace.
  /// </summary>
  public virtual IShapeInplace getShapeInplace(Point p)
  {
    if (NameLabelShape.containsPoint(p.X, p.Y, VisibleRequest.Select))
    {
      return NameInplace;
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
  {
  }

  protected virtual ShapeStyle createStyle()
  {
    return StyleFactory.Instance.createInnerElementStyle();
  }

  public override void Dispose()
  {
    base.Dispose();
    m_parent = null;
  }

  public Bitmap DisplayIcon
  {
    get
    {
      return m_displayIcon;
    }
    // A non-null icon sets the second inset to its width plus one, so a 16-pixel-wide icon gives
    // 17. A null icon zeroes all four insets.
    set
    {
      m_displayIcon = value;
      if (m_displayIcon != null)
      {
        DefaultContainer.Insets = new Insets(0, m_displayIcon.Width + 1, 0, 0);
      }
      else
      {
        DefaultContainer.Insets = new Insets(0, 0, 0, 0);
      }
    }
  }

  /// <summary>
  /// Raises only the height, to at least the icon's height: a base minimum of 12 with a 16-pixel
  /// icon becomes 16. A shorter icon leaves the height unchanged.
  /// </summary>
  public override Size getMinimumSize(Size size)
  {
    Size minimumSize = base.getMinimumSize(size);
    if (DisplayIcon != null && DisplayIcon.Height > minimumSize.Height)
    {
      minimumSize.Height = DisplayIcon.Height;
    }
    return minimumSize;
  }

  protected override void paintBackground(IDrawingGraphics g)
  {
    base.paintBackground(g);
    if (!Transparent)
    {
      // The icon is drawn only for non-transparent shapes, at the box's left edge. A box 20 high
      // with a 16-pixel icon gives a top offset of 2; with a height of 21, integer division still
      // gives 2.
      if (DisplayIcon != null)
      {
        //center the icon vertically
        g.DrawImage(DisplayIcon, DisplayBox.Left, DisplayBox.Top + (DisplayBox.Height - DisplayIcon.Height) / 2);
        }
    }
  }

  public virtual IDElement getPaintPredecessor()
  {
    return null;
  }

  /// <summary>
  /// Derives this shape's layer from the parent's layer through the getPaintLayer(int) overload, so
  /// Parent must be non-null.
  /// </summary>
  public virtual int getPaintLayer()
  {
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
      return "RelativeToContainer";
    }
  }

  protected virtual ILayoutableShapeContainer createDefaultShapeContainer()
  {
    return new SimpleLayoutableShapeContainer(this, new StackLayout(), new LCFlags());
  }

  /// <summary>
  /// Only Added events are handled; removals are ignored. The traverse call with true hands the
  /// added shape to StyleSetter, with this shape as context.
  /// </summary>
  protected void OnDefaultContainerChanged(ContainerEventType type, IShapeContainer container, IShape shape)
  {
    switch (type)
    {
    case ContainerEventType.Added:
      shape.traverse(StyleSetter.Instance, this, true);
      break;
    }
  }

  /// <summary>
  /// Widens the base preferred size by the widest enabled decorator. Decorators maps each decorator
  /// to a bool flag: with enabled widths 8 and 12 the result gains 12, disabled entries count for
  /// nothing, and no decorators add 0.
  /// </summary>
  protected override Size getOptimizedPreferredSize(Size size)
  {
    Size minimumSize = base.getOptimizedPreferredSize(size);
    int decoratorsWidth = 0;
    if (Decorators != null)
    {
      IDictionaryEnumerator enum_ = Decorators.GetEnumerator();
      while(enum_.MoveNext())
      {
        if((bool)enum_.Value)
        {
          decoratorsWidth = Math.Max(decoratorsWidth, (enum_.Key as IShapeDecorator).getBounds(this).Width);
        }
      }
    }
    minimumSize.Width += decoratorsWidth;
    return minimumSize;
  }

  public INodeShape NodeShape
  {
    get
    {
      return this;
    }
  }

  public INodeShape NameShape
  {
    get
    {
      return m_nameLabelShape;
    }
  }

  public int Id
  {
    get
    {
      return m_id;
    }
  }

  public IDElement Parent
  {
    get
    {
      return m_parent;
    }
  }

  public IDDrawing Diagram
  {
    get
    {
      return m_parent.Diagram;
    }
  }

  public bool IsLabelNode
  {
    get
    {
      return false;
    }
  }

  public bool HasCircleFigure
  {
    get
    {
      return false;
    }
  }

  public System.Collections.Generic.IList<IDNode> getNodeLabels()
  {
    return new System.Collections.Generic.List<IDNode>();
  }

  public IDElement Anchor
  {
    get
    {
      return Parent;
    }
  }

  public virtual IDElementContainerSet ElementContainer
  {
    get
    {
      return null;
    }
  }

  public virtual void setContainerOrdered(IDElement oneOfContainedElements, Boolean value)
  {
  }

  public virtual Point getChildOffset(IDElement de)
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
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      m_viewChanged += value;
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      m_viewChanged -= value;
    }
  }

  public event ElementChanged SelectionChanged
  {
    [MethodImpl(MethodImplOptions.Synchronized)]
    add
    {
      m_selectionChanged += value;
    }
    [MethodImpl(MethodImplOptions.Synchronized)]
    remove
    {
      m_selectionChanged -= value;
    }
  }

  /// <summary>
  /// The collection always holds exactly one entry, the name label's current text.
  /// </summary>
  public virtual System.Collections.Specialized.StringCollection getLabelCollection()
  {
    System.Collections.Specialized.StringCollection col = new System.Collections.Specialized.StringCollection();
    col.Add(NameLabelShape.Text);
    return col;
  }

  /// <summary>
  /// Colours and label text are set first, then the subclass hook runs, and the event fires last,
  /// so listeners see the fully updated state.
  /// </summary>
  public virtual void updateView()
  {
    setBackgroundColor();
    setForegroundColor();
    setNameLabelText();
    doSpecificUpdate();
    fireViewChanged();
  }

  protected virtual void doSpecificUpdate()
  {
  }

  protected void fireViewChanged()
  {
    if (m_viewChanged != null)
    {
      m_viewChanged(this);
    }
  }

  protected virtual void setBackgroundColor()
  {
  }

  protected virtual void setForegroundColor()
  {
  }

  protected virtual void setNameLabelText()
  {
    NameLabelShape.Text = getNameLabelText();
  }

  protected virtual void setCutView()
  {
  }

  public virtual void pointTouched(Point p, bool ctrl)
  {
  }

  /// <summary>
  /// The setter acts only on a real change, so setting the same value twice fires nothing.
  /// OnSelected restyles before SelectionChanged is raised.
  /// </summary>
  public virtual bool Selected
  {
    get
    {
      return m_selected;
    }
    set
    {
      if (m_selected != value)
      {
        m_selected = value;
        OnSelected(m_selected);
        if (m_selectionChanged != null)
        {
          m_selectionChanged(this);
        }
      }
    }
  }

  /// <summary>
  /// Selecting overwrites three colour properties and fixes the selection state. Deselecting only
  /// cancels that state and does not reset the colours here.
  /// </summary>
  protected virtual void OnSelected(bool selected)
  {
    if (selected)
    {
      Style.BackgroundColor = Color.CornflowerBlue;
      Style.BackOpacity = 1;
      Style.ForegroundColor = Color.White;
      Style.fixState(StyleStates.INNERMEMBER_SELECTION);
    }
    else
    {
      Style.cancelState(StyleStates.INNERMEMBER_SELECTION);
    }
  }

  public virtual bool Selectable
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// True only when the base shape is visible, a parent exists and is visible, and neither this
  /// shape nor its parent is hidden.
  /// </summary>
  public override bool Visible
  {
    get
    {
      return base.Visible && Parent != null && Parent.Visible && !Hidden;
    }
  }

  /// <summary>
  /// The getter dereferences Parent, so it requires one. The setter stores only the own flag and
  /// notifies ShapeUtil only when that flag actually changes.
  /// </summary>
  public virtual bool Hidden
  {
    get
    {
      return m_hiddenStatus || Parent.Hidden;
    }
    set
    {
      if (value != m_hiddenStatus)
      {
        m_hiddenStatus = value;
        ShapeUtil.OnHiddenChanged(this, m_hiddenStatus);
      }
    }
  }

  public virtual bool IsBoundsPersistent
  {
    get
    {
      return false;
    }
  }

  public virtual bool LatteralSideConnected
  {
    get
    {
      return false;
    }
  }

  public virtual bool LinkOrthogonalAttached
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

  /// <summary>
  /// Handles are put only when the graphics mode lacks the NO_SELECTION bit, and on the layer
  /// derived from parentLayer.
  /// </summary>
  public override void putPaint(ILayerSet ls, IDrawingGraphics g, int parentLayer)
  {
    base.putPaint(ls, g, parentLayer);
    if ((g.Mode & PaintMode.NO_SELECTION) == 0)
    {
      ArrayList handles = new ArrayList();
      addSelfHandles(handles);
      putHandles(handles, ls, g, getPaintLayer(parentLayer));
    }
  }

  public virtual bool ContainsMoveOverHandles
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Sealed, so subclasses supply handles through createSelfHandles. The list is built once and the
  /// same instances are appended on every call.
  /// </summary>
  protected sealed override void addSelfHandles(ArrayList handles)
  {
    if (_SelfHandles == null)
      _SelfHandles = createSelfHandles();
    handles.AddRange(_SelfHandles);
  }

  /// <summary>
  /// Each cached entry is cast to BaseTool through AbstractHandle and deactivated. The cache is
  /// then dropped, so the next addSelfHandles call rebuilds it.
  /// </summary>
  protected void cleanSelfHandles()
  {
    if (_SelfHandles == null)
    {
      return;
    }
    for (System.Collections.IEnumerator e = _SelfHandles.GetEnumerator(); e.MoveNext();)
    {
      BaseTool tool = (BaseTool) ((AbstractHandle) e.Current);
      tool.deactivate();
    }
    _SelfHandles = null;
  }

  /// <summary>
  /// Link handles are added only when ContainsMoveOverHandles is true. With the default false the
  /// cached list stays empty.
  /// </summary>
  protected virtual System.Collections.IList createSelfHandles()
  {
    ArrayList handles = new ArrayList();
    if (ContainsMoveOverHandles)
    {
      createLinkHandles(handles);
    }
    return handles;
  }

  protected virtual void createLinkHandles(ArrayList selfHandles)
  {
  }

  /// <summary>
  /// For Paint and Select requests, a wrapper for each visible self handle is appended after the
  /// base's objects. Other requests return only the base's objects.
  /// </summary>
  protected override System.Collections.ICollection getChildVisibleObjects(VisibleRequest visibleRequest, bool scanChildShapes, bool onlyOutside)
  {
    ArrayList result = new ArrayList();
    result.AddRange(base.getChildVisibleObjects(visibleRequest, scanChildShapes, onlyOutside));
    switch (visibleRequest)
    {
    case VisibleRequest.Paint:
    case VisibleRequest.Select:
        ArrayList handles = new ArrayList();
        addSelfHandles(handles);
        foreach(IHandle handle in handles)
        {
          if (handle.Visible)
          {
            result.Add(new HandleVisibleObject(handle));
          }
        }
      break;
    }
    return result;
  }

  protected TextShape NameLabelShape
  {
    get
    {
      return m_nameLabelShape;
    }
    set
    {
      m_nameLabelShape = value;
    }
  }

  protected IShapeInplace NameInplace
  {
    get
    {
      return m_nameInplace;
    }
    set
    {
      m_nameInplace = value;
    }
  }

  private ILayoutItem m_layoutItem = null;

  /// <summary>
  /// The adapter over this shape is created on first access and reused afterwards.
  /// </summary>
  public ILayoutItem LayoutItem
  {
    get
    {
      if(m_layoutItem == null)
        m_layoutItem = new LayoutItemAdapter(this);
      return m_layoutItem;
    }
  }

  public void setBounds(System.Drawing.Rectangle bounds)
  {
    DisplayBox = bounds;
  }

  public System.Drawing.Rectangle getBounds()
  {
    return DisplayBox;
  }

  /// <summary>
  /// The explicit interface implementation exposes the base class's LayoutFigure to
  /// ILayoutFigureHolder callers.
  /// </summary>
  AbstractFigure ILayoutFigureHolder.LayoutFigure
  {
    get
    {
      return base.LayoutFigure;
    }
  }
}
}
