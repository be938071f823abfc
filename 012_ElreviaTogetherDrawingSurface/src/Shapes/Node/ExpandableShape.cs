/*
 * A container node that pairs a header row with a content container and shows or hides that
 * content. The constructor wraps the header in a super header and wraps the content, either a
 * scrollable shape or a plain container, in a second container. It then adds both to the default
 * container, header first. Adding a shape to the content expands the node when AutoExpand is on,
 * removing the last shape collapses it, and expand, collapse and turn wrap each state change in
 * willChange and changed. While collapsed or empty, size queries report only the header, so the
 * content takes no room.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elrevia.Together.DrawingSurface.Shapes.Node {
  public class ExpandableShape : ContainerNodeShape {
    private ILayoutableShapeContainer myContentContainer;
    private ExpandableHeader myHeader;
    private ContainerNodeShape mySuperHeader;
    private bool useScroll;
    private ScrollableShape myScroll;
    private ContainerNodeShape superContainer;
    private bool myAutoExpand = true;
    private bool mySelected;
    private bool myExpanded;
    private bool mayBeAsLine = true;
    private bool isAutoVisible;
    private bool asEmptyLine;

    /// <summary>
    /// The defaults are scrolling on, allowed to draw as a line, and not drawn as an empty line.
    /// </summary>
    public ExpandableShape()
      : this(true, true, false) {
    }

    public ExpandableShape(bool mbAsLine)
      : this(true, mbAsLine, false) {
    }

    public ExpandableShape(bool mbAsLine, bool emptyLine)
      : this(true, mbAsLine, emptyLine) {
    }

    public ExpandableShape(bool pUseScroll, bool mbAsLine, bool emptyLine) {
      Style = StyleFactory.Instance.createInnerNodeStyle();
      myHeader = new ExpandableHeader(this);
      myHeader.UsePreferredHeightAsMinimum = true;
      myHeader.UsePreferredWidthAsMinimum = true;
      myHeader.LeftHandle.Visible = true;
      MayBeAsLine = mbAsLine;
      asEmptyLine = emptyLine;
      useScroll = pUseScroll;
      ContainerNodeShape container_shape = null;
      // With scrolling, content goes into the scroll shape's own container, which gets small
      // insets. Without it, a plain container with its own inner style is used, and its default
      // container receives the content.
      if (useScroll) {
        myScroll = new ScrollableShape();
        container_shape = myScroll;
        myContentContainer = myScroll.ContentContainer;
        this.ContentContainer.Insets = new Insets(1, 2, 1, 0);
      } else {
        container_shape = new ContainerNodeShape();
        container_shape.Style = StyleFactory.Instance.createInnerNodeStyle();
        myContentContainer = container_shape.DefaultContainer;
      }
      // This subscription lets additions and removals in the content drive the expanded state.
      myContentContainer.ContainerChanged += new ContainerEventHandler(this.OnContainerChanged);
      mySuperHeader = new ContainerNodeShape();
      mySuperHeader.Style = StyleFactory.Instance.createInnerNodeStyle();
      mySuperHeader.DefaultContainer.Insets = new Insets(0, 3, 0, 3);
      // The header row is wrapped with 3-pixel insets on its left and right.
      mySuperHeader.DefaultContainer.add(myHeader);
      superContainer = new ContainerNodeShape();
      superContainer.Style = StyleFactory.Instance.createInnerNodeStyle();
      superContainer.DefaultContainer.Insets = new Insets(0, 3, 0, 3);
      superContainer.DefaultContainer.add(container_shape);
      DefaultContainer.Insets = new Insets(0, 0, 0, 0);
      // Layout follows insertion order, so the header container sits above the content container.
      DefaultContainer.add(mySuperHeader);
      DefaultContainer.add(superContainer);
    }

    #region Containers

    /// <summary>
    /// These insets surround the content's wrapper, not the header.
    /// </summary>
    public Insets ContainerInsets {
      get {
        return superContainer.DefaultContainer.Insets;
      }
      set {
        superContainer.DefaultContainer.Insets = value;
      }
    }

    public ILayoutableShapeContainer ContentContainer {
      get {
        return myContentContainer;
      }
    }

    /// <summary>
    /// Adding a shape expands the node when AutoExpand is set and canBeExpanded allows it. Removing
    /// a shape collapses the node only once the container reports empty. Other event types, such as
    /// BEFORE_SHAPE_REMOVED, are ignored. The collapse here sets the flag directly, without
    /// willChange or changed.
    /// </summary>
    private void OnContainerChanged(ContainerEventType type, IShapeContainer container, IShape shape) {
      switch (type) {
        case ContainerEventType.SHAPE_ADDED:
          if (AutoExpand && canBeExpanded())
            expand();
          break;
        case ContainerEventType.SHAPE_REMOVED:
          if (container.IsEmpty)
            setExpanded(false);
          break;
      }
    }
    #endregion Containers

    #region Expanding

    /// <summary>
    /// A hook for subclasses to veto automatic expansion; the base version always allows it.
    /// </summary>
    protected virtual bool canBeExpanded() {
      return true;
    }

    public virtual void expand() {
      if (doExpand())
        changed();
    }

    public virtual void collapse() {
      if (doCollapse())
        changed();
    }

    /// <summary>
    /// Returns false with no notification when already expanded, so expand fires changed only on a
    /// real state change. The BOUNDS category marks that the node's size moves.
    /// </summary>
    protected bool doExpand() {
      if (!Expanded) {
        willChange();
        setExpanded(true);
        updateEventCategory(EventCategory.BOUNDS);
        return true;
      }
      return false;
    }

    protected bool doCollapse() {
      if (Expanded) {
        willChange();
        setExpanded(false);
        updateEventCategory(EventCategory.BOUNDS);
        return true;
      }
      return false;
    }

    /// <summary>
    /// This is the toggle the expand handle calls on a mouse press.
    /// </summary>
    public void turn() {
      if (Expanded)
        collapse();
      else
        expand();
    }


    /// <summary>
    /// Only the header's handles are offered, meaning the expand box plus the right handle when one
    /// is set.
    /// </summary>
    protected override void addSelfHandles(ArrayList handles) {
      handles.Add(myHeader.LeftHandle);
      if (myHeader.RightHandle != null)
        handles.Add(myHeader.RightHandle);
    }
    #endregion Expanding

    #region paint

    public ScrollableShape ScrollShape {
      get {
        return myScroll;
      }
    }

    /// <summary>
    /// A collapsed or empty node takes the header's preferred size, so no space is given to the
    /// content.
    /// </summary>
    protected override Size getOptimizedPreferredSize(Size size) {
      if (!Expanded || ContentContainer.IsEmpty)
        return mySuperHeader.getPreferredSize(size);
      else
        return base.getOptimizedPreferredSize(size);
    }

    /// <summary>
    /// The minimum is always the header's, so the node can shrink to its title row even when
    /// expanded.
    /// </summary>
    public override Size getMinimumSize(Size size) {
      return mySuperHeader.getMinimumSize(size);
    }

    /// <summary>
    /// While collapsed or empty, the height is fixed at the header's minimum, but the width may
    /// grow up to MAX_SIZE_W.
    /// </summary>
    public override Size getMaximumSize(Size size) {
      if (!Expanded || ContentContainer.IsEmpty)
        return new Size(ViewConstants.MAX_SIZE_W,
          getMinimumSize(size).Height);
      else
        return base.getMaximumSize(size);
    }

    protected override void putBackground(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
      ls.put(new Paint(paintBackground), getPaintLayer(parentLayer));
    }

    /// <summary>
    /// Draws a faint dotted L shape when expanded and not drawn as a line. It starts under the
    /// expand box, runs down the node's left side to the bottom, then goes half a box width to the
    /// right.
    /// </summary>
    private void paintVerticalLine(IDrawingGraphics g) {
      if (Expanded && !AsLine(g)) {
        Rectangle rect = DisplayBox;
        Color logicColor = Style.ForegroundColor;
        Pen pen = new Pen(Color.FromArgb(100, logicColor.R, logicColor.G, logicColor.B), 1);
        pen.DashStyle = DashStyle.Dot;
        Rectangle headerRect = myHeader.LeftHandle.DisplayBox;
        int x = headerRect.X + 1;
        Point[] pts = new Point[]{
            new Point(x, myHeader.DisplayBox.Bottom),
            new Point(x, rect.Bottom),
            new Point(x + headerRect.Width / 2, rect.Bottom)};
        g.DrawLines(pen, pts);
      }
    }
    #endregion paint

    /// <summary>
    /// Selection also shows the scroll bar of a scrolling node. It also affects AsLine, because
    /// only unselected nodes follow COMPARTMENT_AS_LINE.
    /// </summary>
    public bool Selected {
      get { return mySelected; }
      set {
        mySelected = value;
        if (myScroll != null)
          myScroll.ShowScroll = value;
        setSelected(value);
      }
    }

    protected virtual void setSelected(bool value) {
      //nothing
    }

    public virtual bool AutoExpand {
      get { return myAutoExpand; }
      set { myAutoExpand = value; }
    }
    public bool AutoVisible {
      get { return isAutoVisible; }
      set { isAutoVisible = value; }
    }

    /// <summary>
    /// Drawing as a line requires MayBeAsLine. It then needs either COMPARTMENT_AS_LINE in the
    /// graphics mode with the node unselected, or COMPARTMENT_AS_LINE_ANYWAY, which applies
    /// regardless of selection.
    /// </summary>
    public bool AsLine(IDrawingGraphics g) {
      return MayBeAsLine && (
        ((!Selected) && (g.Mode & PaintMode.COMPARTMENT_AS_LINE) != 0 ||
        (g.Mode & PaintMode.COMPARTMENT_AS_LINE_ANYWAY) != 0));
    }

    public bool MayBeAsLine {
      get {
        return mayBeAsLine;
      }
      set {
        mayBeAsLine = value;
      }
    }

    public bool AsEmptyLine {
      get {
        return asEmptyLine;
      }
    }

    public bool Expanded {
      get { return myExpanded; }
    }

    private void setExpanded(bool value) {
      myExpanded = value;
    }

    /// <summary>
    /// A collapsed node reports an empty area, and a scrolling node clips its bounds to the scroll
    /// shape's visible region.
    /// </summary>
    public override Rectangle getVisibleBounds(ILayoutableShapeContainer container) {
      if (!Expanded)
        return Rectangle.Empty;
      Rectangle result = base.getVisibleBounds(container);
      if (myScroll != null) {
        Rectangle scrollBounds = myScroll.getVisibleBounds(container);
        result.Intersect(scrollBounds);
      }
      return result;
    }
    public ExpandableHeader Header {
      get {
        return myHeader;
      }
    }
    public ContainerNodeShape SuperHeader {
      get {
        return mySuperHeader;
      }
    }

    /// <summary>
    /// Expands first, which notifies a change only if the node was collapsed, then scrolls to the
    /// shape when the node scrolls.
    /// </summary>
    public void ensureShapeShown(IShape shape) {
      expand();
      if (myScroll != null)
        myScroll.scrollToShape(shape);
    }
  }


}
