/*
 * Abstract base for containers that hold a node's child shapes, keeping an owner, a layout
 * strategy, insets and a set of flags. The add and remove methods wrap the subclass's doAdd and
 * doRemove and raise ContainerChanged around them, which is how ExpandableShape tracks its
 * content. Sizing and layout are handed to the Layout object, and sizes are empty when no layout
 * is set. getBounds derives the container's area from the owner's display box minus the insets.
 */
using System;
using System.Drawing;
using System.Collections;
using Elrevia.Together.DrawingSurface.ShapeLayout;

namespace Elrevia.Together.DrawingSurface.Shapes.Node {
  public abstract class LayoutableShapeContainer : ILayoutableShapeContainer {
    private Insets myInsets = Insets.Empty;
    private ContainerNodeShape myOwner;
    private IShapeLayout myLayout;
    private uint myFlags;

    protected LayoutableShapeContainer(ContainerNodeShape owner,
      IShapeLayout layout, LCFlags flags) {
      myOwner = owner;
      myLayout = layout;
      setFlags(flags);
    }

    protected IContainerShape Owner {
      get { return myOwner; }
    }

    #region IShapeContainer Members

    public abstract bool IsMultiLevel { get; }

    #region Flags
    /// <summary>
    /// Returns true if any bit of the given flags is set, not only when all of them are.
    /// </summary>
    public bool this[LCFlags flags] {
      get { return (((uint) flags & myFlags) != 0); }
    }
    /// <summary>
    /// Replaces all flags, whereas updateFlags only adds bits and never clears them.
    /// </summary>
    public void setFlags(LCFlags flags) {
      myFlags = (uint) flags;
    }

    public void updateFlags(LCFlags flags) {
      myFlags |= (uint) flags;
    }
    #endregion Flags

    #region Layout
    public IShapeLayout Layout {
      get { return myLayout; }
      set { myLayout = value; }
    }
    #endregion
    #endregion

    #region ShapeContainer Members

    public event ContainerEventHandler ContainerChanged;

    public abstract ICollection Shapes { get; }

    /// <summary>
    /// Unlocks the shape's events before inserting it, then raises SHAPE_ADDED after doAdd has
    /// placed it, so handlers already see the shape in the container.
    /// </summary>
    public void add(IShape shape,
      object constraints) {
      shape.EventsLocked = false;
      doAdd(shape, constraints);
      if (ContainerChanged != null)
        ContainerChanged(ContainerEventType.SHAPE_ADDED, this, shape);
    }

    public void add(IShape shape) {
      add(shape, null);
    }

    /// <summary>
    /// BEFORE_SHAPE_REMOVED fires even if doRemove then fails. SHAPE_REMOVED and the shape's
    /// REMOVED change follow only on success, after the shape is gone, which lets handlers such as
    /// ExpandableShape test IsEmpty.
    /// </summary>
    public bool remove(IShape shape) {
      bool result = false;
      if (ContainerChanged != null)
        ContainerChanged(ContainerEventType.BEFORE_SHAPE_REMOVED, this, shape);
      if (result = doRemove(shape)) {
        if (ContainerChanged != null)
          ContainerChanged(ContainerEventType.SHAPE_REMOVED, this, shape);
        shape.changed(EventCategory.REMOVED);
      }
      return result;
    }

    public virtual void layout() {
      if (Layout != null)
        Layout.layout(this);
    }

    public virtual Size getPreferredLayoutSize(Size size) {
      if (Layout != null)
        return Layout.getPreferredLayoutSize(this, size);
      return System.Drawing.Size.Empty;
    }

    public virtual Size getMinimumLayoutSize(Size size) {
      if (Layout != null)
        return Layout.getMinimumLayoutSize(this, size);
      return System.Drawing.Size.Empty;
    }

    public virtual Size getMaximumLayoutSize(Size size) {
      if (Layout != null)
        return Layout.getMaximumLayoutSize(this, size);
      return System.Drawing.Size.Empty;
    }

    public virtual Rectangle getBounds() {
      // The insets first pass through the owner's correctInsets, and their width and height hold
      // the summed sides. For example, left 2, top 1, width 4 and height 2 turn a 100x50 box at
      // (0,0) into (2,1,96,48).
      Insets insets = Owner.correctInsets(this.Insets);
      Rectangle displayBox = Owner.DisplayBox;
      return new Rectangle(
        displayBox.X + insets.left,
        displayBox.Y + insets.top,
        displayBox.Width - insets.width,
        displayBox.Height - insets.height);
    }

    public Insets Insets {
      get { return myInsets; }
      set { myInsets = value; }
    }
    #endregion ShapeContainer Members

    #region IShapeCollection Members

    public abstract bool containsShape(IShape shape);

    public abstract int getIndexOf(IShape shape);

    public abstract IShape getShapeAt(int index);

    public abstract bool IsEmpty { get; }

    public abstract int ShapeCount { get; }

    public abstract void sort(IComparer comparer);

    #endregion
    #region Z-Order
    public abstract void moveToBack(IShape shape);
    public abstract void moveToFront(IShape shape);
    #endregion Z-Order
    #region Modifying operations
    protected abstract void doAdd(IShape shape,
      object constraints);
    protected abstract bool doRemove(IShape shape);
    #endregion

  }
}
