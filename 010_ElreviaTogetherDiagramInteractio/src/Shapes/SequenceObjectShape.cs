/*
 * Draws a sequence-diagram object as one composite shape: a head box holding an optional
 * stereotype figure, the name label and the namespace label, a dashed lifeline tail below it, and
 * a cross that shows when the object is destructed. SObjectLayout places these three children: the
 * head takes the full width at a fixed height of 40, the tail fills the rest, and the cross sits
 * centred at the bottom. doSpecificUpdate reads element properties to pick the head figure and the
 * active state, and to set Constructed and Destructed. Those setters change the tail insets and
 * the cross visibility and raise change events. The tail also paints dashed branch lines, which it
 * collects recursively from the branched activation shapes it contains.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Handles;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;

namespace Elrevia.Together.DiagramInteraction.Shapes {
  
  /// <summary>
  /// SequenceObjectShape represents ObjectNodes and SMObjectNodes from Sequence diagrams in TogetherJ.
  /// </summary>
  public class SequenceObjectShape : LayoutableContainerTopShape {
    // What a change of the object's state (active, constructed) repaints and lays out again.
    private const int changeFlags = EventCategory.BOUNDS | EventCategory.STYLE;

    /// <summary>
    /// The layout never lets the preferred width drop below headWidth. headHeight fixes the height
    /// of the head and of LinkAttachBox, and the tail starts that far below the top.
    /// </summary>
    public const int headWidth = 50;
    public const int headHeight = 40;
    /// <summary>
    /// This is the top inset the Constructed setter gives the tail container when the object is not
    /// constructed. A constructed object gets a zero inset, so its lifeline starts right under the
    /// head.
    /// </summary>
    public const int tailTopInset = 18;

    /// <summary>
    /// Taken from the persistence property editor at construction time.
    /// </summary>
    private IPropertyValueConverter myPersistanceConverter;

    private ContainerNodeShape myHead;
    private TailShape myTail;
    private CrossShape myCross;
    /// <summary>
    /// Stays hidden until setStereotypeLabelText gets a stereotype it recognises.
    /// </summary>
    private NodeShape myActorShape;
    private TextShape myNamespaceLabelShape;

    private bool isConstructed;
    private bool isDestructed;
    private bool singleActivation;


    /// <summary>
    /// Head children stack in this order: actor figure, stereotype, name, namespace. Top-level
    /// children stack as head, tail, cross, and SObjectLayout positions each of them by property.
    /// </summary>
    public SequenceObjectShape(Reference reference, IDiagramElement parent) : base(reference, parent, false) {

      Transparent = true;
      MaximumSize = new Size(9000, 90000);
      myHead = new HeadShape(this);

      myActorShape = new NodeShape(false);
      myActorShape.IsTraversable = false;
      myActorShape.Style = new HeadStyle();
      // The head style becomes the owner style, so the actor figure follows the head's styling.
      myActorShape.Style.setOwnerStyle((ShapeStyle)myHead.Style, true);
      myActorShape.PreferredSize = new Size(headHeight, 20);
      myActorShape.MinimumSize = new Size(20, 20);
      myActorShape.GeomFigure = new ActorFigure();
      myActorShape.Visible = false;

      NameLabelShape.Style = new ObjectNameStyle();
      myNamespaceLabelShape = new TextShape();
      myNamespaceLabelShape.Alignment = StringAlignment.Center;
      myNamespaceLabelShape.LeftTextMargin = 3;
      myNamespaceLabelShape.RightTextMargin = 3;
      myNamespaceLabelShape.Style = new ObjectNamespaceStyle();

      // The USEEXTRASPACE constraint lets the actor figure take any spare vertical room in the
      // head.
      myHead.DefaultContainer.add(myActorShape, new StackLayout.Constraints(StackLayout.Constraints.USEEXTRASPACE));
      myHead.DefaultContainer.add(StereotypeShape);
      myHead.DefaultContainer.add(NameLabelShape);
      myHead.DefaultContainer.add(myNamespaceLabelShape);

      myTail = new TailShape();
      ContentShape = myTail;

      myCross = new CrossShape();
      myCross.Visible = false;

      // With empty insets, the bounds that SObjectLayout receives cover the whole shape.
      DefaultContainer.Insets = Insets.Empty;
      DefaultContainer.add(Head);
      DefaultContainer.add(Tail);
      DefaultContainer.add(Cross);

      // In-place editing of the name also covers the namespace label.
      NameInplace = new ObjectShapeInplace(this, NameLabelShape, myNamespaceLabelShape);

      myPersistanceConverter = PropertyManagerAccess.PropertyManager.GetEditor("$editor.object.persistence").Converter;
    }

    protected override ShapeStyle createStyle() {
      return new ObjectStyle();
    }

    protected override ILayoutableShapeContainer createDefaultContainer() {
      return new SimpleLayoutableShapeContainer(this, new SObjectLayout(this), LCFlags.DEFAULT | LCFlags.INSETS);
    }

    public override Point Location {
      get {
        return base.Location;
      }
      set {
        base.Location = value;
      }
    }

    /// <summary>
    /// Keeps the preferred width but returns the current height. A preferred-size request therefore
    /// never changes the length of the lifeline.
    /// </summary>
    public override Size getPreferredSize(Size size) {
      Size preferredSize = base.getPreferredSize(size);
      return new Size(preferredSize.Width,Size.Height);
    }
    
    public override Point getChildOffset(Reference child) {
      return Location;
    }


    /// <summary>
    /// Links attach only to the head area. For example, an object at (100,50) that is 80 wide gives
    /// (100,50,80,40), even when the lifeline is much longer.
    /// </summary>
    public override Rectangle LinkAttachBox {
      get {
        Point myLoc = Location;
        return new Rectangle(myLoc.X, Location.Y, Size.Width, headHeight);
      }
    }


    /// <summary>
    /// The head figure comes from two flags: the "$multiple_instance" property (a double rectangle)
    /// and the round-rectangle diagram option, which give four combinations. A new figure is
    /// created only when the current one has a different type, so repeated updates keep the
    /// existing figure.
    /// </summary>
    protected override void doSpecificUpdate() {

      bool roundRect = ViewmapUtil.getPropertyAsBool(Diagram.getOption("Diagram.RoundRectangles"));

      string multipleInstance = ElementEntity.getPropertyValue("$multiple_instance");
      // bool.TrueString is "True" and Equals is case-sensitive, so a value of "true" in lower case
      // counts as false.
      if (bool.TrueString.Equals(multipleInstance)) {
        if (roundRect) {
          if (!(myHead.GeomFigure is RoundTwoRectFigure)) {
            myHead.GeomFigure = new RoundTwoRectFigure(ViewmapUtil.ROUND_RECTANGLE_RADIUS, ViewmapUtil.ROUND_RECTANGLE_RADIUS);
          }
        } else {
          if (!(myHead.GeomFigure is TwoRectanglesFigure)) {
            myHead.GeomFigure = new TwoRectanglesFigure();
          }
        }
      } else {
        if (roundRect) {
          if (!(myHead.GeomFigure is RoundRectFigure)) {
            myHead.GeomFigure = new RoundRectFigure(ViewmapUtil.ROUND_RECTANGLE_RADIUS, ViewmapUtil.ROUND_RECTANGLE_RADIUS);
          }
        } else {
          if (!(myHead.GeomFigure is RectangleFigure)) {
            myHead.GeomFigure = new RectangleFigure();
          }
        }
      }

      string activeValue = ElementEntity.getPropertyValue("$active");
      bool isActive = bool.TrueString.Equals(activeValue);
      if (isActive) {
        myHead.Style.LineWidth = 2;
        myHead.Style.fixState("Active");
      } else {
        myHead.Style.cancelState("Active");
      }
      // Raised on every update, whether or not the active state changed.
      changed(changeFlags);

      // A missing property, or any value other than "True", resolves to false. The setters then
      // act only if the flag actually changed.
      string ct = ElementEntity.getPropertyValue("@Constructed");
      Constructed = ct != null && ct.Equals(bool.TrueString);
      string destr = ElementEntity.getPropertyValue("@Destructed");
      Destructed = destr != null && destr.Equals(bool.TrueString);
    }

    /// <summary>
    /// Builds "alias:Class" and falls back to $name when the alias is null or blank. The class part
    /// is the text after the last dot. For example, a blank alias, the name "order" and
    /// $Instantiates "com.shop.Order" give "order:Order". When the FQN option is on, the namespace
    /// label shows "com.shop". A class name with no dot is used whole, and the namespace stays
    /// empty.
    /// </summary>
    protected override void setNameLabelText() {

      StringBuilder sb = new StringBuilder();

      string propertyValue = ElementEntity.getPropertyValue("Alias");
      if (propertyValue == null || propertyValue.Trim().Length == 0 ) {
        propertyValue = ElementEntity.getPropertyValue("$name");
      }
      sb.Append(propertyValue);

      string className = ElementEntity.getPropertyValue("$Instantiates");
      string packageName = "";

      if (className != null && className.Trim().Length != 0) {

        int lastPointIndex = className.LastIndexOf('.');
        string instanceName = lastPointIndex != -1 ? className.Substring(lastPointIndex + 1) : className;

        sb.Append(":");
        sb.Append(instanceName);

        bool showFqn = ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowReferencedClassesWithFQN"));
        if (showFqn && lastPointIndex != -1) {
          packageName = className.Substring(0, lastPointIndex);
        }
      }

      NameLabelShape.Text = sb.ToString();
      myNamespaceLabelShape.Text = packageName;
    }

    /// <summary>
    /// A recognised stereotype shows its figure inside a transparent head and hides the stereotype
    /// text. Any other non-null value hides the figure and shows the text again. A null value
    /// leaves visibility unchanged. The base method runs in every case.
    /// </summary>
    protected override void setStereotypeLabelText(string propertyValue) {
      if (propertyValue != null) {
        bool shapeOk = true;
        switch (propertyValue) {
          case ("actor"):
            myActorShape.GeomFigure = new ActorFigure();
            break;
          case ("boundary"):
            myActorShape.GeomFigure = new BoundaryFigure();
            break;
          case ("control"):
            myActorShape.GeomFigure = new ControlFigure();
            break;
          case ("entity"):
            myActorShape.GeomFigure = new EntityFigure();
            break;
          case ("work"):
            myActorShape.GeomFigure = new WorkerFigure();
            break;
          case ("case_worker"):
            myActorShape.GeomFigure = new CaseWorkerFigure();
            break;
          default:
            shapeOk = false;
            break;
        }

        myActorShape.Visible = shapeOk;
        myHead.Transparent = shapeOk;
				StereotypeShape.Visible = !shapeOk;
      }
      base.setStereotypeLabelText(propertyValue);
    }

    protected override void setGradientStyle() {
      base.setGradientStyle(myHead.Style);

      // With the gradient on and the area set to the whole shape, every non-link element copies
      // the head's gradient settings and fixes the GRADIENT state. Otherwise each of those
      // elements cancels that state.
      if (myHead.Style.GradientOn && BackgroundAreaValue == Elrevia.Together.OpenAPI3.Properties.PropertiesValue.GradientArea.WHOLE_SHAPE) {
        foreach (IDiagramElement e in getDiagramElements()) {
          if (e is IDiagramLink)
            continue;
          e.Style.GradientOn = true;
          e.Style.GradientColor1 = myHead.Style.GradientColor1;
          e.Style.GradientColor2 = myHead.Style.GradientColor2;
          e.Style.GradientMode = myHead.Style.GradientMode;
          e.Style.GradientForward = myHead.Style.GradientForward;
          e.Style.fixState(StyleStates.GRADIENT);
        }
      } else {
        foreach (IDiagramElement e in getDiagramElements()) {
          if (e is IDiagramLink)
            continue;
          e.Style.cancelState(StyleStates.GRADIENT);
        }
      }
    }

    /// <summary>
    /// Only west and east resize handles exist, and both are tied to the head, so the user can
    /// change the width but not drag the height.
    /// </summary>
    protected override IList createSelfHandles() {
      IList handles = new ArrayList();

      AbstractHandle h = new WResizeHandle(this, myHead, RelativeLocator.W);
      h.Type = "Resize_Element";
      handles.Add(h);

      h = new EResizeHandle(this, myHead, RelativeLocator.E);
      h.Type = "Resize_Element";
      handles.Add(h);

      if (ContainsMoveOverHandles) {
        // The create-link handle moves along the border among 10 positions, which are recomputed
        // dynamically.
        CreateLinkHandle createLinkHandle = new CreateLinkHandle(this, true, CreateLinkHandle.PositionAlignment.ALONG_BORDER);
        createLinkHandle.PosiiblePositions = 10;
        createLinkHandle.DynamicPosition = true;
        handles.Add(createLinkHandle);
      }

      return handles;
    }

    public bool Constructed {
      get {
        return isConstructed;
      }
      // Does nothing when the value is unchanged. Otherwise it swaps the tail's top inset between
      // 0 and 18 and marks both the tail and this shape as changed, so layout and painting run
      // again.
      set {
        if (isConstructed != value) {
          isConstructed = value;
          Insets ins = isConstructed ? new Insets(0, 0, 0, 0) : new Insets(tailTopInset, 0, 0, 0);
          myTail.DefaultContainer.Insets = ins;
          myTail.changed(EventCategory.BOUNDS);
          changed(changeFlags);
        }
      }
    }

    public bool Destructed {
      get {
        return isDestructed;
      }
      // Raising a bounds change makes SObjectLayout run again, and it shortens the tail by 8 while
      // the cross is visible.
      set {
        if (isDestructed != value) {
          isDestructed = value;
          myCross.Visible = isDestructed;
          changed(EventCategory.BOUNDS);
        }
      }
    }

    public bool SingleActivation {
      get {
        return singleActivation;
      }
    }

    public INodeShape Head {
      get {
        return myHead;
      }
    }

    public INodeShape Tail {
      get {
        return myTail;
      }
    }

    public INodeShape Cross {
      get {
        return myCross;
      }
    }

    /// <summary>
    /// The head's insets are 2 at the top and 2 at the bottom. Its background box can be trimmed to
    /// the caption area.
    /// </summary>
    private class HeadShape : ContainerNodeShape {

      private SequenceObjectShape myOwner;
      public HeadShape(SequenceObjectShape sobjShape) : base(false) {
        myOwner = sobjShape;
        DefaultContainer.Insets = new Insets(2, 0, 2, 0);
        Style = new HeadStyle();
        GeomFigure = new RectangleFigure();
      }

      public override Rectangle BackgroundBox {
        get {
          Rectangle inner = DisplayBox;
          // For caption-only backgrounds, the height runs from the head top to the name label
          // bottom, plus LAYOUT_GAP. For example, a head at y 10 with the name bottom at 40 gives
          // a height of 30 + LAYOUT_GAP.
          if (myOwner.BackgroundAreaValue == Elrevia.Together.OpenAPI3.Properties.PropertiesValue.GradientArea.CAPTION || myOwner.BackgroundAreaValue == Elrevia.Together.OpenAPI3.Properties.PropertiesValue.GradientArea.CAPTION_COMPARTMENTS) {
            inner = new Rectangle(inner.X, inner.Y, inner.Width, myOwner.NameLabelShape.DisplayBox.Bottom - inner.Y + TopShape.LAYOUT_GAP);
          }
          return inner;
        }
      }
    }


    /// <summary>
    /// Every child of the tail container, at any depth, must be an ActivationShape, because
    /// collectInfo's foreach casts each one.
    /// </summary>
    private class TailShape : ContainerNodeShape {

      private Hashtable branchPoints;

      public TailShape() : base(false) {
        Style = StyleFactory.Instance.createInnerNodeStyle();
        GeomFigure = new TailFigure();
        DefaultContainer = new SimpleLayoutableShapeContainer(this,new ISLayout(),(LCFlags)SequenceObjectShape.tailTopInset );
      }

      /// <summary>
      /// The vertical part of the offset is dropped, so when the tail moves, its activations follow
      /// only along X.
      /// </summary>
      protected override void childrenMoveBy(Point offset) {
        base.childrenMoveBy(new Point(offset.X, 0));
      }

      protected override void putChildren(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
        // Branch lines go on the paint layer before the children, so activations are drawn over
        // them.
        ls.put(new Paint(paintBranches), getPaintLayer(parentLayer));
        base.putChildren(ls, g, parentLayer);
      }

      /// <summary>
      /// For each collected x, draws a dashed vertical line from the branch's bottom down to 40
      /// above the tail bottom. It then draws a diagonal to the centre, 20 above the bottom.
      /// Example: a tail of (0,40,100,400) and a branch at x 30, y 200 give (30,200)-(30,400), then
      /// (30,400)-(50,420).
      /// </summary>
      private void paintBranches(IDrawingGraphics g) {

        Rectangle bounds = DisplayBox;
        Pen pen = new Pen(Style.ForegroundColor);
        pen.DashStyle = DashStyle.Custom;
        pen.DashPattern = new float[] {15, 5};

        collectInfo(DefaultContainer.Shapes, true);
        foreach (int x in branchPoints.Keys) {
          int y = (int)branchPoints[x];
          g.DrawLine(pen, x, y, x, bounds.Bottom-SequenceObjectShape.headHeight);
          g.DrawLine(pen, x, bounds.Bottom-SequenceObjectShape.headHeight,bounds.Left+bounds.Width/2,bounds.Bottom-20);
        }
      }

      /// <summary>
      /// Only the outer call resets the table; recursive calls add nested activations to it. The
      /// key is the activation's left edge + 5. When two branched activations share a key, the
      /// smaller bottom wins, so the line starts under the highest one.
      /// </summary>
      private void collectInfo(ICollection acts, bool outerCall) {
        if (outerCall) {
          branchPoints = new Hashtable();
        }
        foreach (ActivationShape s in acts) {

          if (s.Branched) {
            Rectangle bounds = s.DisplayBox;
            int left = bounds.Left + 5;
            int bottom = bounds.Bottom;
            bool m = branchPoints.Contains(left);
            if (!m || (m && (int)branchPoints[left] > bottom)) {
              branchPoints[left] = bottom;
            }
          }
          collectInfo(s.DefaultContainer.Shapes, false);
        }
      }
    }

    /// <summary>
    /// Paints only a dashed centre line (15 on, 5 off), with no border or shadow. The path is that
    /// same vertical segment, so hit testing follows the line.
    /// </summary>
    private class TailFigure : AbstractFigure {
      public override void paintBorder(IDrawingGraphics g) {
      }

      public override void paintBackground(IDrawingGraphics g) {

        Pen pen = new Pen(Style.ForegroundColor);
        pen.DashStyle = DashStyle.Custom;
        pen.DashPattern = new float[] {15, 5};
        Rectangle bounds = Bounds;
        float x = bounds.X + bounds.Width / 2f;
        g.DrawLine(pen, x, bounds.Top, x, bounds.Bottom);
      }

      public override void paintShadow(IDrawingGraphics g) {
      }

      protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
        float x = bounds.X + bounds.Width / 2f;
        pathContainer.addPoint(x, bounds.Top);
        pathContainer.addPoint(x, bounds.Bottom);
      }

      protected override AbstractFigure cloneFigure() {
        return new TailFigure();
      }
    }

    /// <summary>
    /// The cross always reports 20x20, whatever size it is given. This matches the -10 and -20
    /// offsets that SObjectLayout uses to centre it.
    /// </summary>
    private class CrossShape : NodeShape {
      public CrossShape() : base(false) {
        Style = StyleFactory.Instance.createInnerNodeStyle();
        GeomFigure = new CrossFigure();
      }
      public override Size Size {
        get {
          return new Size(20, 20);
        }
      }
    }

    /// <summary>
    /// Fills a solid black cross whose points come from Geom.pointsOfCross with a stroke width of
    /// 4.
    /// </summary>
    private class CrossFigure : AbstractFigure {

      private const float penWidth = 4;

      public override void paintBorder(IDrawingGraphics g) {
      }

      public override void paintBackground(IDrawingGraphics g) {
        paintBackground(g, new SolidBrush(Color.Black));
      }

      protected override void fillPath(PathContainer pathContainer, Rectangle bounds) {
        pathContainer.addPoints(Geom.pointsOfCross(bounds, penWidth));
      }

      protected override AbstractFigure cloneFigure() {
        return new CrossFigure();
      }
    }

    internal class SObjectLayout : StackLayout {

      private SequenceObjectShape myObject;

      internal SObjectLayout(SequenceObjectShape obj) {
        myObject = obj;
      }
      /// <summary>
      /// The minimum width is the tail minimum, but at least 30. The minimum height is 0, which
      /// leaves the height entirely to the caller.
      /// </summary>
      public override Size getMinimumLayoutSize(IShapeCollection container, Size size) {

        Size minTail = myObject.Tail.getMinimumSize(size);
        if (minTail.Width < 30) {
          minTail.Width = 30;
        }
        return new Size(
          minTail.Width,
          0);
      }

      public override Size getMaximumLayoutSize(IShapeCollection container, Size size) {
        return new Size(9000, 9000);
      }

      /// <summary>
      /// The preferred width is the stacked width, but at least 50. The preferred height is just
      /// the head height.
      /// </summary>
      public override Size getPreferredLayoutSize(IShapeCollection container, Size size) {
        Size preferred = base.getPreferredLayoutSize(container, size);
        if (preferred.Width < headWidth) {
          preferred.Width = headWidth;
        }
        return new Size(preferred.Width, headHeight);
      }

      /// <summary>
      /// Example: bounds of (0,0,80,300) give a head of (0,0,80,40), a tail at (0,40) sized 80x260
      /// (80x252 when destructed), and a cross at (30,280).
      /// </summary>
      public override void layout(IShapeCollection container) {

        Rectangle bounds = container.getBounds();

        myObject.Head.Size = new Size(bounds.Width, headHeight);
        myObject.Head.Location = bounds.Location;
        myObject.Tail.Location = new Point(bounds.Left, bounds.Top + headHeight);

        myObject.Tail.Size = myObject.Destructed
                           ? new Size(bounds.Width, bounds.Bottom - 8 - myObject.Tail.Location.Y)
                           : new Size(bounds.Width, bounds.Bottom - myObject.Tail.Location.Y);

        myObject.Cross.Location = new Point(bounds.Width / 2 - 10 + bounds.Left, bounds.Bottom-20);
      }
    }

		/// <summary>
		/// The outer shape draws no border; the head draws its own border instead.
		/// </summary>
		private class ObjectStyle : DynamicShapeStyle {

			private static Hashtable table;

			static ObjectStyle() {
			  table = new Hashtable(3, 1);
        table[ShapeStyleProperties.DrawBorder] = false;
			}

			protected override Hashtable getInitialState() {
				return table;
			}
		}

    /// <summary>
    /// The head draws a border over a fully opaque background.
    /// </summary>
    private class HeadStyle : DynamicShapeStyle {

      private static Hashtable table;

      static HeadStyle() {
        table = new Hashtable(2,1);
        table[ShapeStyleProperties.DrawBorder] = true;
        table[ShapeStyleProperties.BackOpacity] = 1.0f;
      }

      protected override Hashtable getInitialState() {
        return table;
      }
    }
  }
}
