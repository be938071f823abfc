/*
 * Draws the small box at the left of an expandable header and toggles its shape's content on a
 * mouse press. The box is placed from the header's display box and drawn as a minus sign, or as a
 * plus sign when collapsed. It is faded when the content container holds no shapes, and clicks are
 * then ignored. The owner passed to the constructor is read back as the header, and through the
 * header as the expandable shape.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Elrevia.Together.DrawingSurface.Shapes.Node {
  public class ExpandHandle : Elrevia.Together.DrawingSurface.Handles.AbstractHandle {

    public ExpandHandle(ExpandableHeader owner) : base(owner) {
      Cursor = Cursors.Hand;
    }

    /// <summary>
    /// The box is a HANDLE_SIZE square at the header's left edge, centred vertically. For example,
    /// a header at Y=100 with height 20 gives Y = 100 + (20-8)/2 = 106.
    /// </summary>
    public override Rectangle DisplayBox {
      get {
        Rectangle base_box = HeaderShapeOwner.DisplayBox;
        Point pnt = base_box.Location;        
        return new Rectangle(pnt.X, 
          base_box.Location.Y + (base_box.Height - ExpandableHeader.HANDLE_SIZE) / 2, 
          ExpandableHeader.HANDLE_SIZE, ExpandableHeader.HANDLE_SIZE);
      }
    }

    public override void paint(IDrawingGraphics g) {
      Color color = HeaderShapeOwner.Style.ForegroundColor;
      // An alpha of 70 out of 255 fades the box when there is nothing to expand, which matches
      // MouseDown ignoring clicks in that case.
      Color colorWhenEmpty = ExpandableShapeOwner.ContentContainer.IsEmpty
        ? Color.FromArgb(70, color.R, color.G, color.B)
        : color;
      Rectangle rect = DisplayBox;
      Pen pen = new Pen(colorWhenEmpty);
      g.DrawRectangle(pen, rect);
      // The horizontal bar at mid height forms the minus sign, and the vertical bar below turns it
      // into a plus only while collapsed.
      g.DrawLine(pen, rect.X + 2, rect.Y + 4, rect.X + 6, rect.Y + 4);
      if (!ExpandableShapeOwner.Expanded)
        g.DrawLine(pen, rect.X + 4, rect.Y + 2, rect.X + 4, rect.Y + 6);
    }

    public override void MouseDown(MouseEventArgs e) {
      base.MouseDown(e);
      if (!ExpandableShapeOwner.ContentContainer.IsEmpty)
        ExpandableShapeOwner.turn();
    }

    public ExpandableHeader HeaderShapeOwner {
      get {
        // The cast holds because the only constructor takes an ExpandableHeader as owner.
        return (ExpandableHeader) Owner;
      }
    }

    public ExpandableShape ExpandableShapeOwner {
      get {
        return HeaderShapeOwner.Owner;
      }
    }
  }
}
