/*
 * An abstract text shape for a single member inside a parent diagram element; its own Text serves
 * as the name label. Its style is the inner-element style, linked to the parent's style.
 * updateView refreshes colours and text, runs a subclass hook and then raises ViewChanged.
 * Selected restyles the shape and raises SelectionChanged, while Visible and Hidden combine its
 * own state with the parent's. A layout adapter is cached and dropped whenever GeomFigure is
 * replaced.
 */
namespace Elrevia.Together.Diagram.Shapes{
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Collections;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.Diagram.Layout;
using System;

using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
public abstract class InnerMemberShape : TextShape, IDNode, ILayoutFigureHolder
{
  //ViewChanged,SelectionChanged
  private event ElementChanged m_viewChanged;
  private event ElementChanged m_selectionChanged;
  private IShapeInplace m_nameInplace;
  int m_id;
  IDElement m_parent;
  bool m_selected = false;
  bool m_hiddenStatus = false;

  public abstract string Kind { get; }

  protected abstract string getNameLabelText();

  /// <summary>
  /// Requires a non-null parent, because its Style is read once this shape's own style has been
  /// assigned.
  /// </summary>
  public InnerMemberShape(int id, IDElement parent)
  {
    m_id = id;
    m_parent = parent;
    Style = createStyle();
    Style.setOwnerStyle(parent.Style, true);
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
  /// Returns the name inplace for any point, since the whole shape is its name text; it may be null
  /// if NameInplace was never set.
  /// </summary>
  public virtual IShapeInplace getShapeInplace(Point p)
  {
    return NameInplace;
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

  public virtual bool ContainsMoveOverHandles
  {
    get
    {
      return false;
    }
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

  public virtual IDElement getPaintPredecessor()
  {
    return null;
  }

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

  /// <summary>
  /// Widens the base preferred size by the widest enabled decorator. For example, enabled widths 6
  /// and 10 add 10, and no decorators add 0.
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

  /// <summary>
  /// The shape is its own name label, so NameShape returns the same object as NodeShape.
  /// </summary>
  public INodeShape NameShape
  {
    get
    {
      return NodeShape;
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

  public override bool IsHandleContainer
  {
    get
    {
      return true;
    }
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
  /// Holds exactly one entry, this shape's current Text.
  /// </summary>
  public virtual System.Collections.Specialized.StringCollection getLabelCollection()
  {
    System.Collections.Specialized.StringCollection col = new System.Collections.Specialized.StringCollection();
    col.Add(Text);
    return col;
  }

  /// <summary>
  /// Order matters: colours and text are updated first and the event fires last, so ViewChanged
  /// listeners see the new text.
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

  /// <summary>
  /// Not virtual: it always writes the subclass's getNameLabelText result into this shape's Text.
  /// </summary>
  protected void setNameLabelText()
  {
    Text = getNameLabelText();
  }

  public virtual void pointTouched(Point p, bool ctrl)
  {
  }

  public virtual bool Selected
  {
    get
    {
      return m_selected;
    }
    // Only a real change acts. Selecting overwrites the colours and fixes the selection state,
    // while deselecting only cancels the state. SelectionChanged is raised after the style update.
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

  public override bool Visible
  {
    get
    {
      // Requires the base shape to be visible, a parent to exist and be visible, and the shape not
      // to be hidden.
      return base.Visible && Parent != null && Parent.Visible && !Hidden;
    }
  }

  public virtual bool Hidden
  {
    get
    {
      // The getter needs a non-null Parent. The setter stores only the own flag and calls
      // ShapeUtil only on an actual change.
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
  /// The adapter is built lazily on first access and rebuilt after GeomFigure is replaced.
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
  /// Clearing the cached adapter after the base figure changes makes the next LayoutItem access
  /// create a fresh adapter.
  /// </summary>
  public override AbstractFigure GeomFigure
  {
    set
    {
      base.GeomFigure = value;
      m_layoutItem = null;
    }
    get
    {
      return base.GeomFigure;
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

  AbstractFigure ILayoutFigureHolder.LayoutFigure
  {
    get
    {
      return base.LayoutFigure;
    }
  }

}
}
