/*
 * Draws a dashed divider line in the gap between two stacked shapes and lets the user drag it.
 * While dragging it shows a live XOR preview line. On release, the pointer's travel from Anchor
 * becomes myDelta. setNewBounds then passes that delta to Moved subscribers, and
 * SliderStackContainerShape uses it to resize the shapes on both sides.
 */
namespace Elrevia.Together.DrawingSurface.Shapes.Node {
using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface.Handles;

	public class SliderHandle : AbstractHandle, IResizeHandle {
    public const int HANDLE_HEIGHT = 4;
    public int myHeight = HANDLE_HEIGHT;
    
		public SliderHandle(IShape owner, SliderStackContainerShape container, int height) : base(owner) {
      myContainer = container;
      Height = height;

      pen = new Pen(Owner.Style.ForegroundColor);
      pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

			// A vertical stack makes IsHorizontal true: the line runs across and moves up and
			// down, so the cursor is the north-south one.
			Cursor = IsHorizontal? Cursors.SizeNS : Cursors.SizeWE;
		}

    private SliderMoved moved;

    internal event SliderMoved Moved {
      add { moved = (SliderMoved)Delegate.Combine(moved, value); }
      remove { moved = (SliderMoved)Delegate.Remove(moved, value); }
    }

    private SliderStackContainerShape myContainer;
    
    public bool IsHorizontal {
      get { return myContainer.IsVerticalOrientation; }
    }

    private int myDragPosition;
    private int myOldDragPosition;
    private Pen pen;
    private bool wasMoved = false;
      private int myDelta = 0;

    public override void deactivate() {
      base.deactivate();
      drawXORLine(this.myDragPosition);
    }

    public override void MouseDown(MouseEventArgs e) {
      base.MouseDown(e);
      // int.MaxValue marks that no line has been drawn yet; drawXORLine skips that value.
      myOldDragPosition = int.MaxValue;
      myDragPosition = int.MaxValue;
      myDelta = 0;
    }

    public override void MouseDrag(MouseEventArgs e) {
      if (!wasMoved) {
        // A drag counts only after the pointer moves more than HANDLE_HEIGHT along the drag axis:
        // with Anchor.Y at 100, e.Y 104 is ignored and e.Y 105 starts the drag.
        if ( IsHorizontal && Math.Abs(Anchor.Y - e.Y) > HANDLE_HEIGHT 
             || !IsHorizontal && Math.Abs(Anchor.X - e.X) > HANDLE_HEIGHT ) {
          wasMoved = true;
        }
      }
      if (wasMoved) {
        prepareDragPosition(e);
        // Drawing the old XOR line again erases it before the new one is drawn.
        drawXORLine(this.myOldDragPosition);
        drawXORLine(this.myDragPosition);
      }
    }

		public override void MouseUp(MouseEventArgs e) {
			base.MouseUp (e);
      if (wasMoved) {
        drawXORLine(this.myDragPosition);
        wasMoved = false;

        // The delta is measured from Anchor, so it includes the threshold distance; with no drag
        // it stays 0 and SizeChanged is false.
        myDelta = IsHorizontal ? e.Y - Anchor.Y : e.X - Anchor.X;
      }
    }

    public bool SizeChanged {
      get { return myDelta != 0; }
    }

    public void setNewBounds() {
      if (moved != null) {
        moved(this, myDelta);
      }
    }

    private void prepareDragPosition(MouseEventArgs e) {
      this.myOldDragPosition = myDragPosition;
      this.myDragPosition = IsHorizontal? e.Y : e.X;
    }

    protected virtual void drawXORLine(int position) {
      if (position != int.MaxValue) {
        // The line is centred in the handle's thickness: with Height 4, position 120 is drawn at
        // 122.
        Rectangle box = this.DisplayBox;
        if (IsHorizontal) {
          this.DrawingView.getViewGraphics().DrawXORLine(
             pen, box.Left, position + (Height / 2), box.Right, position + (Height / 2));
        }
        else {
          this.DrawingView.getViewGraphics().DrawXORLine(
             pen, position + (Height / 2), box.Top, position + (Height / 2), box.Bottom);
        }
      }
    }

    public override Rectangle DisplayBox {
      get { return getDisplayBox(Height); }
    }

    private Rectangle getDisplayBox(int height) {
      // The handle sits in the strip just above, or left of, the shape after it: a bottom shape at
      // Y 200 with height 4 gives a box from Y 196 to 200.
      Rectangle boxBottom = myContainer.getBottomShape(this).DisplayBox;
			Rectangle box = IsHorizontal? 
                        new Rectangle(boxBottom.X, boxBottom.Y - height, boxBottom.Width,  height) :
                        new Rectangle(boxBottom.X - height, boxBottom.Y, height, boxBottom.Height);
			return box;
		}

		public override void paint(IDrawingGraphics g) {
			Rectangle box = this.DisplayBox;
      if (IsHorizontal) {
        g.DrawLine(pen, box.Left, box.Top + (Height / 2), box.Right, box.Top + (Height / 2));
      }
      else {
        g.DrawLine(pen, box.Left + (Height / 2), box.Top, box.Left + (Height / 2), box.Bottom);
      }
		}

    public override bool containsPoint(int x, int y) {
      // Hit testing always uses HANDLE_HEIGHT, not Height, so the grab area is 4 pixels thick
      // whatever the gap is.
      return getDisplayBox(HANDLE_HEIGHT).Contains(x, y);
    }

    public int Height {
      get { return myHeight; }
      set { myHeight = value; }
    }
	}
}
