/*
 * Provides a template for dragging diagram elements with the mouse. A press records where it
 * started and turns on auto-scroll. Drag events are ignored until the pointer passes a 4-pixel
 * threshold. After that, each event clears the previous feedback, highlights a parent candidate,
 * computes the step from the last adjusted point and redraws. A release measures the total offset
 * from Anchor and runs executeCommand, which by default calls DoDrag to choose a copy, cut or move
 * batch. The hooks in this base class are empty, so subclasses supply the moving and drawing.
 */
using System;

using Elrevia.Together.DrawingSurface.Tools;
using System.Drawing;
using Elrevia.Together.DrawingSurface;

using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elrevia.Together.Diagram.Tools {
  public class BaseDragTool : BaseTool, IAutoScrollClient {
    #region field definitions
    private Pen movePen;
    private Point lastPoint;
    private Point lastActualPoint;
    private bool dragged;
    private bool outlinesDrawn;
    private AutoScroller scroller;
    #endregion
    #region property methods
    protected internal IDDrawing Diagram {
      get { return ( DrawingView as IDView ).Diagram; }
    }
    #endregion
    #region constructors
    public BaseDragTool() {
      movePen = new Pen( Color.Black );
      movePen.DashStyle = DashStyle.Dash;
      scroller = new AutoScroller( this );
    }
    #endregion
    #region drag event handlers
    public override void MouseDown( MouseEventArgs evt ) {
      base.MouseDown( evt );
      DrawingView.Cursor = Cursors.SizeAll;
      AutoScrollEnabled = true;
      dragged = false;
      // The raw mouse position is kept, while LastPoint goes through getInitPoint so that
      // subclasses can snap the first reference point.
      LastActualPoint = new Point( evt.X, evt.Y );
      LastPoint = getInitPoint( evt.X, evt.Y );
    }

    protected virtual Point getInitPoint( int x, int y ) {
      return new Point( x, y );
    }

    protected virtual Point adjustPoint( int x, int y ) {
      return new Point( x, y );
    }

    public override void MouseDrag( MouseEventArgs evt ) {
      if ( !dragged ) {
        // Drag events before the threshold only test it, and even the event that crosses it
        // returns without drawing. For example, with Anchor at (50,50), a drag to (53,55) sets
        // dragged because the Y change is 5.
        dragged = ( Math.Abs( evt.X - Anchor.X ) > 4 ) || ( Math.Abs( evt.Y - Anchor.Y ) > 4 );
        return;
      }
      Point delta;
      Point adjustedPoint = adjustPoint( evt.X, evt.Y );
      // Old feedback is cleared while LastPoint still holds its previous value, so the hooks erase
      // at the old positions.
      clearOutlines();
      clearAdditions();
      findAndHighlightParentNode( evt.X, evt.Y );
      // The delta is the step since the last event: a LastPoint of (10,10) and an adjusted point
      // of (14,12) give (4,2).
      delta = new Point( adjustedPoint.X - LastPoint.X, adjustedPoint.Y - LastPoint.Y );
      LastActualPoint = new Point( evt.X, evt.Y );
      LastPoint = adjustedPoint;
      drawAdditions( delta );
      drawOutlines( delta );
    }

    public override void MouseUp( MouseEventArgs evt ) {
      base.MouseUp( evt );
      if ( dragged ) {
        Point actualPoint = adjustPoint( evt.X, evt.Y );
        // The total offset is measured from the raw Anchor to the adjusted release point, not
        // summed from the steps.
        Point delta = new Point( actualPoint.X - Anchor.X, actualPoint.Y - Anchor.Y );
        executeCommand( delta );
      }
    }
    #endregion
    #region store tool data

    protected virtual void executeCommand( Point delta ) {
      DoDrag( delta );
    }

    public void DoDrag( Point delta ) {
      // Copy and cut are checked first and return early, so only a move adjusts the drawing
      // offset.
      if ( isDoCopyAndPaste() ) {
        Diagram.execute( DiagramNotifyMode.DEFAULT, new DiagramBatch( copyAndPasteElements ), delta );
        return;
      } else if ( isDoCutAndPaste() ) {
        Diagram.execute( DiagramNotifyMode.DEFAULT, new DiagramBatch( cutAndPasteElements ), delta );
        return;
      }
      // The bounds are captured before the move so that checkMoveBounds can see whether the
      // drawing grew up or to the left.
      Rectangle viewBounds = DrawingView.DrawingBounds;
      Diagram.execute( NotifyMode, new DiagramBatch( moveElements ), delta );
      checkMoveBounds( viewBounds, DrawingView.DrawingBounds );
    }
    #endregion
    #region core methods

    public override void deactivate() {
      base.deactivate();
      AutoScrollEnabled = false;
      clearOutlines();
      clearAdditions();
    }

    protected virtual void moveElements( params object[] data ) {}

    protected virtual void cutAndPasteElements( params object[] data ) {}

    protected virtual void copyAndPasteElements( params object[] data ) {}

    protected virtual bool isDoCutAndPaste() {
      return false;
    }

    protected virtual bool isDoCopyAndPaste() {
      return false;
    }

    #endregion
    #region draw helper methods

    protected virtual void drawOutlines( Point delta ) {}

    protected virtual void clearOutlines() {}

    protected virtual void drawAdditions( Point delta ) {}

    protected virtual void clearAdditions() {}

    protected virtual void findAndHighlightParentNode( int x, int y ) {}
    protected bool IsOutlinesDrawn {
      get { return outlinesDrawn; }
      set { outlinesDrawn = value; }
    }
    #endregion
    #region drop

    public override void DragOver( DragEventArgs evt ) {
      base.DragOver( evt );
    }
    #endregion
    #region math helper fields and methods

    /// <summary>
    /// The offset follows the new bounds only on an axis where their left or top edge moved lower.
    /// For example, an old X of 0 and a new X of -30 set offset.X to -30. The offset is written
    /// only when it changed.
    /// </summary>
    private void checkMoveBounds( Rectangle oldBounds, Rectangle newBounds ) {
      Point initialOffset = DrawingView.DrawingOffset;
      Point offset = initialOffset;
      Point bp = newBounds.Location;
      if ( bp.X < oldBounds.Location.X ) {
        Point nbl=newBounds.Location;
        offset.X = nbl.X;
      }
      Point newLocation = newBounds.Location;
      if ( newLocation.Y < oldBounds.Location.Y ) {
        offset.Y = newBounds.Location.Y;
      }
      if ( offset != initialOffset ) {
        DrawingView.DrawingOffset = offset;
      }
    }
    #endregion
    #region auto scroll
    public virtual void OnScroll( Point location, Point delta ) {
      findAndHighlightParentNode( location.X, location.Y );
      // During a scroll nothing is cleared first; the reference points follow the scrolled
      // position, and the hooks redraw with the scroll delta.
      LastActualPoint = new Point( location.X + delta.X, location.Y + delta.Y );
      LastPoint = adjustPoint( LastActualPoint.X, LastActualPoint.Y );
      drawAdditions( delta );
      drawOutlines( delta );
    }

    private bool AutoScrollEnabled {
      get { return scroller.AutoScrollEnabled; }
      set { scroller.AutoScrollEnabled = value; }
    }
    #endregion
    #region properties
    public virtual Point LastPoint {
      get { return lastPoint; }
      set { lastPoint = value; }
    }

    public virtual Point LastActualPoint {
      get { return lastActualPoint; }
      set { lastActualPoint = value; }
    }

    protected Pen MovedPen {
      get { return movePen; }
    }

    /// <summary>
    /// Used only for moves; copy and cut batches always run with DEFAULT.
    /// </summary>
    protected virtual DiagramNotifyMode NotifyMode {
      get { return DiagramNotifyMode.DEFAULT; }
    }
    #endregion
  }
}
