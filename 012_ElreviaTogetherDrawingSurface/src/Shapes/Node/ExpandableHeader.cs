/*
 * A text shape serving as the title row of an ExpandableShape, with the expand handle on its left
 * and an optional handle on its right. When the owning shape is drawn as a line, it draws a
 * horizontal rule through its middle instead of text and handles. For an owner marked as an empty
 * line, it draws nothing at all. The left text margin of 10 leaves room for the 8-pixel handle.
 */
using System.Drawing;
using Elrevia.Together.DrawingSurface.Handles;

namespace Elrevia.Together.DrawingSurface.Shapes.Node {
  public class ExpandableHeader : TextShape {
    public const int HANDLE_SIZE = 8;
    private ExpandableShape myOwner;
    private ExpandHandle myLeftHandle;
    private AbstractHandle myRightHandle;
    private ShapeStyle myLineStyle;

    public ExpandableHeader(ExpandableShape owner) {
      myOwner = owner;
      myLeftHandle = new ExpandHandle(this);
      LeftTextMargin = 10;
    }

    /// <summary>
    /// Replaces the base text painting, so the handles and the text are painted by one step after
    /// the background.
    /// </summary>
    protected override void putBackground(ILayerSet ls, IDrawingGraphics g, int parentLayer) {
      ls.put(new Paint(paintBackground), getPaintLayer(parentLayer));
      ls.put(new Paint(paintTextAndHandle), getPaintLayer(parentLayer));
    }

    private void paintTextAndHandle(IDrawingGraphics g) {
      if (Owner.AsLine(g)) {
        if (!Owner.AsEmptyLine) {
          Rectangle rect = DisplayBox;
          g.DrawLine(new Pen(LineStyle.ForegroundColor), rect.Left, rect.Y + rect.Height / 2, rect.Right, rect.Y + rect.Height / 2);
        }
      } else {
        if (LeftHandle.Visible)
          LeftHandle.paint(g);
        paintText(g);
        if (RightHandle != null && RightHandle.Visible)
          RightHandle.paint(g);
      }
    }


    public ShapeStyle LineStyle {
      get {
        // Falls back to the shape's own style until a separate line style is assigned.
        if (myLineStyle != null)
          return myLineStyle;
        return Style;
      }
      set {
        myLineStyle = value;
      }

    }

    public ExpandHandle LeftHandle {
      get {
        return myLeftHandle;
      }
    }

    /// <summary>
    /// Stays null unless a caller sets one; both painting and ExpandableShape.addSelfHandles check
    /// for null.
    /// </summary>
    public AbstractHandle RightHandle {
      get {
        return myRightHandle;
      }
      set {
        myRightHandle = value;
      }
    }

    public ExpandableShape Owner {
      get {
        return myOwner;
      }
    }
  }
}
