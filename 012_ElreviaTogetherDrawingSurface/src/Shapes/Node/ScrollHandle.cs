namespace Elrevia.Together.DrawingSurface.Shapes.Node {
  
using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface.Handles;


  /// <summary>
  ///   Handle for ScrollableShape.
  /// </summary>
  public class ScrollHandle : AbstractHandle {
    // Scroll by line
    public const int SCROLL_BY_LINE = 10;
    // Scroll by block
    public const int SCROLL_BY_BLOCK = 20;

    //Widths and heights of buttons
    public const int SCROLL_BT_WIDTH    = 10;
    public const int SCROLL_BT_HEIGHT   = 10;

    // Margins for inscribing arrows into buttons
    protected const int Y_ARROW_MARGIN = 3;
    protected const int X_ARROW_MARGIN = 2;
	private int knobOffset = 0;
    private float zoom = 0;

    /// <summary>
    /// Constructor of the handles.
    /// </summary>
    /// <param name="owner">The handleOwner's reference.</param>
    public ScrollHandle(ScrollableShape owner)
      : base(owner) {
      this.Cursor = Cursors.Hand;
    }

    public static int    KnobAction = 4;

    /**
     * @return  subinterface of the handle's owner which this handle can process.************************************/
    public ScrollableShape SOwner {
      get {
        return (ScrollableShape)this.Owner;
      }
    }

    /// <summary>
    /// Handle mouse events, when mouse button pressed.
    /// </summary>
    /// <param name="e">Event data.</param>
    public override void MouseDown(MouseEventArgs e) {
      base.MouseDown(e);

      // Setting curAction to -1 makes MouseDrag ignore a drag that starts while the scroll bar is
      // hidden.
      if (!SOwner.ScrollVisible) {
        this.curAction = -1;
        return;
      }

      // The buttons and the knob are tested before the track areas, and each branch returns, so
      // one press applies at most one scroll step.
      if (upButton.Contains(e.X, e.Y)) {
        SOwner.Offset += -SCROLL_BY_LINE;
        return;
      }
      if (downButton.Contains(e.X, e.Y)) {
        SOwner.Offset += SCROLL_BY_LINE;
        return;
      }
      if (knobButton.Contains(e.X, e.Y)) {
        curAction = KnobAction;
        // This keeps the distance between the knob's top and the grab point, so the knob does not
        // jump to the cursor when the drag starts.
        knobOffset = e.Y - knobButton.Y;
        return;
      }
      if (aboveKnob.Contains(e.X, e.Y)) {
        SOwner.Offset += -SCROLL_BY_BLOCK;
        return;
      }
      if (belowKnob.Contains(e.X, e.Y)) {
        SOwner.Offset += SCROLL_BY_BLOCK;
        return;
      }
    }

    /// <summary>
    /// Handle MouseDrag event.
    /// Called when mouse button is pressed and mouse is moved.
    /// </summary>
    /// <param name="evt">Event.</param>
    public override void MouseDrag(MouseEventArgs evt) {
      if (SOwner.ScrollVisible && curAction == KnobAction) {
        int y = upButton.Y + upButton.Height;
        int diff = evt.Y - y - knobOffset;
        // This turns knob pixels back into a content offset. For example, scrollarea 80 and view
        // 160 give zoom 0.5, so a 20 px drag sets Offset to 40.
        SOwner.Offset = (int)(diff / zoom);
        return;
      }
    }

    /// <summary>
    /// Handle MouseUpevent.
    /// </summary>
    /// <param name="evt">Mouse event data.</param>
    public override void MouseUp(MouseEventArgs evt) {
      base.MouseUp(evt);

      this.curAction = -1;
    }

    #region spatial
    public override Rectangle DisplayBox {
      get {
        Rectangle dbox = Owner.DisplayBox;
        // The handle is a strip SCROLL_BT_WIDTH (10) pixels wide along the right edge of the
        // owner, covering its full height.
        return new Rectangle(dbox.X + dbox.Width - SCROLL_BT_WIDTH, dbox.Y,
                             SCROLL_BT_WIDTH, dbox.Height);
      }
    }

    private void CalcAreas() {
      Rectangle scrollY = SOwner.DisplayBox; // whole Y scroll
      Rectangle content = SOwner.ContentBox;
      int x = scrollY.X + scrollY.Width - SCROLL_BT_WIDTH;

      // calculate the "thumb" of the scrollbar
      // it's bigger if there are fewer rows
      float available = scrollY.Height;
      float view = content.Height;
      float scrollarea = available - SCROLL_BT_HEIGHT - SCROLL_BT_HEIGHT;
      // If the owner is shorter than both buttons, the track has no height and the knob collapses.
      if (scrollarea < 0) scrollarea = 0;

      int barHeight = SCROLL_BT_HEIGHT;
      // When there is room for less than two full buttons, each button gets half the height. For
      // example, available 14 gives barHeight 7.
      if (available < barHeight * 2) barHeight = (int)(available / 2.0);
      
      // The buttons are one pixel shorter than barHeight, which leaves a one-pixel gap before the
      // track.
      upButton   = new Rectangle(x, scrollY.Y, SCROLL_BT_WIDTH, barHeight - 1);
      downButton = new Rectangle(x, scrollY.Y + scrollY.Height - barHeight, SCROLL_BT_WIDTH, barHeight - 1);

      // The position of the thumb corresponds with the
      // number of lines scrolled.
      int knobHeight = (int)(available * scrollarea / view);
      // The knob's top moves in proportion to the offset, at the same scrollarea/view ratio stored
      // in zoom below.
      int knobVertOffset = (int)(scrollY.Y + barHeight + SOwner.Offset * scrollarea / view);
      knobButton = new Rectangle(x, knobVertOffset, SCROLL_BT_WIDTH, knobHeight);

      int upAreaY = upButton.Y + upButton.Height;
      int upAreaHeight = knobButton.Y - upAreaY;
      int downAreaY = knobButton.Y + knobButton.Height;
      int downAreaHeight = downButton.Y - downAreaY;
      // The heights are clamped to zero when the knob overlaps a button, so Contains never tests a
      // negative-height area.
      if (upAreaHeight < 0) upAreaHeight = 0;
      if (downAreaHeight < 0) downAreaHeight = 0;

      aboveKnob = new Rectangle(x, upAreaY, SCROLL_BT_WIDTH, upAreaHeight);
      belowKnob = new Rectangle(x, downAreaY, SCROLL_BT_WIDTH, downAreaHeight);

      // MouseDrag divides by this value, so it must match the ratio used for knobVertOffset.
      this.zoom = scrollarea / view;
    }
    #endregion spatial

    #region paint

    /// <summary>
    /// Returns the scroll's current state.
    /// </summary>
    protected int curAction = -1;

    /// <summary>
    /// Describe areas of the button.
    /// </summary>
    protected Rectangle fDisplayBox;
    protected Rectangle upButton;
    protected Rectangle knobButton;
    protected Rectangle downButton;
    protected Rectangle aboveKnob;
    protected Rectangle belowKnob;

    public override void paint(IDrawingGraphics g) {
      if (SOwner.ScrollVisible) {
        // The hit areas are rebuilt only here, so MouseDown and MouseDrag use the rectangles and
        // zoom from the most recent paint.
        CalcAreas();

        paintKnob(g);

        paintUpArrow(g);
        paintDownArrow(g);
      }
    }
    
    private void paintKnob(IDrawingGraphics g) {
      g.FillRectangle(new SolidBrush(Color.LightBlue), knobButton.X + X_ARROW_MARGIN, knobButton.Y, knobButton.Width - 2 * X_ARROW_MARGIN, knobButton.Height);
      g.DrawRectangle(new Pen(Color.Black), knobButton.X + X_ARROW_MARGIN, knobButton.Y, knobButton.Width - 2 * X_ARROW_MARGIN, knobButton.Height);
    }

    private void paintUpArrow(IDrawingGraphics g) {
      Point[] arrow = new Point[3];
      arrow[0] = new Point(upButton.Left + 1, upButton.Bottom - 1); //bottom left
      arrow[1] = new Point(upButton.Left + upButton.Width / 2, upButton.Top - 1);                     //top middle
      arrow[2] = new Point(upButton.Right - 1, upButton.Bottom - 1); //bottom right

      paintArrow(g, arrow);

    }

    private void paintDownArrow(IDrawingGraphics g) {

      Point[] arrow = new Point[3];
      arrow[0] = new Point(downButton.Left + 1, downButton.Top + 1); //top left
      arrow[1] = new Point(downButton.Left + downButton.Width / 2, downButton.Bottom - 1);                      //bottom middle
      arrow[2] = new Point(downButton.Right - 1, downButton.Top + 1); //top right

      paintArrow(g, arrow);
    }

    private void paintArrow(IDrawingGraphics g, Point[] arrow) {
      g.FillPolygon(new SolidBrush(Color.LightBlue), arrow);
      g.DrawPolygon(new Pen(Color.Black), arrow);
    }
    #endregion paint
	}
}
