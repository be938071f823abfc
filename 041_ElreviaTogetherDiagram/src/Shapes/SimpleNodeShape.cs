/*
 * A partial, abstract node shape placed inside a parent element that answers most IDNode queries
 * with fixed values: no modifiers, no inplace editing, no node labels and an empty label
 * collection. Its identity and parent are fixed at construction, and its style is the inner-node
 * style. Selected restyles the shape and raises SelectionChanged, while visibility and hidden
 * state come only from the parent.
 */
namespace Elrevia.Together.Diagram.Shapes{
using System.Runtime.CompilerServices;using System.Drawing;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Layout;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
public abstract partial class SimpleNodeShape : Elrevia.Together.DrawingSurface.Shapes.Node.NodeShape, IDNode, ILayoutFigureHolder
{
  //ViewChanged,SelectionChanged
  private event ElementChanged m_viewChanged;
  private event ElementChanged m_selectionChanged;
  int m_id;
  IDElement m_parent;
  bool m_selected = false;

  public abstract string Kind { get; }

  /// <summary>
  /// The parent is not dereferenced here, but Diagram and getPaintLayer both need a non-null parent
  /// later.
  /// </summary>
  public SimpleNodeShape(int id, IDElement parent)
  {
    m_id = id;
    m_parent = parent;
    Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createInnerNodeStyle();
  }

  public INodeShape NodeShape
  {
    get
    {
      return this;
    }
  }

  public Modifiers PossibleModifiers
  {
    get
    {
      return Modifiers.None;
    }
  }

  public void modify(Modifiers modifiers)
  {
  }

  public bool Backward
  {
    get
    {
      return true;
    }
    set
    {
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

  public int Id
  {
    get
    {
      return m_id;
    }
  }

  /// <summary>
  /// Children get no offset; this shape returns the origin for any element.
  /// </summary>
  public Point getChildOffset(IDElement de)
  {
    return System.Drawing.Point.Empty;
  }

  public IDElementContainerSet ElementContainer
  {
    get
    {
      return null;
    }
  }

  public IDElement Parent
  {
    get
    {
      return m_parent;
    }
  }

  public void addChildElement(IDElement child)
  {
  }

  public void removeChildElement(IDElement child)
  {
  }

  /// <summary>
  /// Returns a new empty collection on every call.
  /// </summary>
  public System.Collections.Specialized.StringCollection getLabelCollection()
  {
    return new System.Collections.Specialized.StringCollection();
  }

  public void setContainerOrdered(IDElement oneOfContainedElements, bool value)
  {
  }

  public IDDrawing Diagram
  {
    get
    {
      return Parent.Diagram;
    }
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
      return ShapePositions.RelativeToContainer;
    }
  }

  /// <summary>
  /// Does nothing in the shown code, so no view refresh or ViewChanged event comes from here.
  /// </summary>
  public void updateView()
  {
  }

  public override bool Visible
  {
    get
    {
      // Visible only when the base shape is visible, a parent exists and is visible, and the shape
      // is not hidden.
      return base.Visible && Parent != null && Parent.Visible && !Hidden;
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

  public virtual bool Selected
  {
    get
    {
      return m_selected;
    }
    // Only a real change acts. Selecting sets the colours and fixes the selection state, while
    // deselecting only cancels that state. SelectionChanged is raised afterwards.
    set
    {
      if (m_selected != value)
      {
        m_selected = value;
        if (m_selected)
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
        if (m_selectionChanged != null)
        {
          m_selectionChanged(this);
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

  /// <summary>
  /// There is no own hidden flag: the shape counts as hidden when it has no parent or the parent is
  /// hidden. The setter ignores its value.
  /// </summary>
  public bool Hidden
  {
    get
    {
      return Parent == null || Parent.Hidden;
    }
    set
    {
    }
  }

  public bool IsBoundsPersistent
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Derives the layer from the parent's layer, so a non-null Parent is required.
  /// </summary>
  public int getPaintLayer()
  {
    return getPaintLayer(Parent.getPaintLayer());
  }

  public IDElement getPaintPredecessor()
  {
    return null;
  }

  public IShapeInplace BaseShapeInplace
  {
    get
    {
      return null;
    }
  }

  public IShapeInplace getShapeInplace(Point p)
  {
    return null;
  }

  public void pointTouched(Point p, bool ctrl)
  {
  }

  public bool ContainsMoveOverHandles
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

  /// <summary>
  /// Returns null, unlike the inner member shapes, which supply a name shape.
  /// </summary>
  public INodeShape NameShape
  {
    get
    {
      return null;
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

  /// <summary>
  /// Virtual, so subclasses can change how layout bounds map onto DisplayBox; getBounds reads
  /// DisplayBox back.
  /// </summary>
  public virtual void setBounds(System.Drawing.Rectangle bounds)
  {
    DisplayBox = bounds;
  }

  public virtual System.Drawing.Rectangle getBounds()
  {
    return DisplayBox;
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
