/*
 * Lets the user draw a connection between two diagram elements with the mouse. Before a press,
 * hovering highlights whatever findSuitableSourceNode returns. A press or drop on a source calls
 * startCreation, which seeds the point lists. After the pointer moves more than 5 pixels,
 * destination candidates are highlighted and an XOR outline is drawn through actualPointsList, and
 * further presses over a destination add corner points. A release after that movement runs
 * endCreation, which appends the end point, calls deactivate and hands off to the subclass's
 * createLink, which can read the route through calculatePoints.
 */
using System;

using System.Collections;
using System.Drawing;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;
using System.Windows.Forms;

namespace Elrevia.Together.Diagram.Tools {
  public abstract class BaseCreateLinkTool : BaseTool, IAutoScrollClient {
    #region field creation
    private AutoScroller scroller;
    #endregion
    #region var definitions
    private bool dragStarted;
    private bool creationStarted = false;
    protected IDElement mySourceNode;
    protected IDElement myDestNode;
    private bool isSingleSgmnt;
    private Point lastActualPoint = Point.Empty;
    private Point startPoint = Point.Empty;
    private Point sourcePoint = Point.Empty;
    private Point destPoint = Point.Empty;
    /// <summary>
    /// Route handed to subclasses: the source point, one entry per press made over a destination,
    /// and the release point.
    /// </summary>
    private ArrayList pointsList;
    /// <summary>
    /// Positions used only for the on-screen outline; the last entry is the moving end that
    /// LastActualPoint overwrites.
    /// </summary>
    private ArrayList actualPointsList;
    private Pen movePen = new Pen( Color.Black );
    private bool outgoinglink = true;
    private bool outlinesDrawn = true;
    private bool dragging;
    #endregion
    #region abstract methods
    protected abstract IDElement findSuitableSourceNode( int x, int y );
    protected abstract IDElement findSuitableDestNode( int x, int y );
    protected abstract void createLink();
    #endregion
    #region constructor
    public BaseCreateLinkTool( bool isSingleSgmnt ) {
      this.isSingleSgmnt = isSingleSgmnt;
      // The scroller gets this tool as its client, so its scrolling reaches OnScroll below.
      scroller = new AutoScroller( this );
    }

    public BaseCreateLinkTool() : this( false ) { }
    #endregion
    #region properties
    protected IDDrawing Diagram {
      get { return ( DiagramView ).Diagram; }
    }

    protected IDView DiagramView {
      get { return ( (IDView) DrawingView ); }
    }
    #endregion
    #region mouse event handlers
    public override void MouseDown( MouseEventArgs evt ) {
      base.MouseDown( evt );
      startPoint = new Point( evt.X, evt.Y );
      try {
        // A second press during creation adds a corner only when the pointer is over a destination
        // node; elsewhere it just resets startPoint.
        if ( CreationStarted ) {
          if ( DestNode != null ) {
            actualPointsList.Add( new Point( evt.X, evt.Y ) );
            pointsList.Add( new Point( evt.X, evt.Y ) );
          }
        } else {
          if ( SourceNode != null ) {
            startCreation( evt.X, evt.Y );
            lastActualPoint = new Point( evt.X, evt.Y );
            AutoScrollEnabled = true;
            // Cleared so that a release with no movement does not end creation; the link can then
            // be finished by moving and pressing or releasing again.
            dragStarted = false;
          }
        }
      } catch ( Exception ) {}
    }

    public override void MouseMove( MouseEventArgs evt ) {
      base.MouseMove( evt );
      try {
        if ( CreationStarted ) {
          // Dragging begins once either axis moves past 5 pixels from the last press, then every
          // later move is handled. For example, a press at (100,100) and a move to (104,106)
          // starts it, because the Y change is 6.
          if ( dragStarted || ( Math.Abs( evt.X - startPoint.X ) > 5 ) || ( Math.Abs( evt.Y - startPoint.Y ) > 5 ) ) {
            // If in destination state, Highlight the destination node
            IDElement target = findSuitableDestNode( evt.X, evt.Y );
            if (IsDragging) {
              // Redrawing the previous outline in XOR removes it before the end point moves.
              DrawOutlines( true );
            }
            dragStarted = true;
            LastActualPoint = new Point( evt.X, evt.Y );
            // The previous destination is passed alongside the new target, and myDestNode is only
            // replaced afterwards.
            HighlightUtil.highlightNode( DrawingView as IDView, target, myDestNode );
            // Must call repaint imediately, otherwise the pen will be left as
            // a trace.
            DrawingView.repaintImmediately();
            myDestNode = target;
            drawPoints();

          }
        } else {
          // If in source state, keep highlighting the nearest supported
          // target
          findSource( evt.X, evt.Y );
        }
      } catch ( Exception ) {}
    }

    public override void MouseDrag( MouseEventArgs evt ) {
      MouseMove( evt );
    }

    public override void MouseUp( MouseEventArgs evt ) {
      try {
        // this is needed for copy & drag
        Activatable = true;
        // Creation that started without a drag stays open here.
        if ( CreationStarted && dragStarted ) {
          endCreation( evt.X, evt.Y );
        }
      } catch ( Exception ) {}
    }

    public override void DragOver( DragEventArgs evt ) {
      base.DragOver( evt );
      findSource( evt.X, evt.Y );
    }

    public override void DragDrop( DragEventArgs evt ) {
      startPoint = new Point( evt.X, evt.Y );
      if ( SourceNode != null ) {
        // A drop starts creation at the drop point but, unlike MouseDown, leaves auto-scroll off.
        startCreation( evt.X, evt.Y );
      }
    }
    #endregion
    #region creation methods

    /// <summary>
    /// The start is added to actualPointsList twice: the first copy is the fixed anchor and the
    /// second is the moving end that LastActualPoint rewrites. The source highlight is removed
    /// here, which is why deactivate skips it once creation has started.
    /// </summary>
    protected void startCreation( int x, int y ) {
      SourcePoint = new Point( x, y );
      pointsList = new ArrayList();
      pointsList.Add( SourcePoint );
      HighlightUtil.removeHighlight( DrawingView as IDView, SourceNode );
      creationStarted = true;
      actualPointsList = new ArrayList();
      actualPointsList.Add( new Point( x, y ) );
      actualPointsList.Add( new Point( x, y ) );
      Activatable = true;
    }

    protected void endCreation( int x, int y ) {
      if ( SourceNode != null ) {
        SourceNode.willChange();
      }
      if ( DestNode != null ) {
        DestNode.willChange();
      }
      DestPoint = new Point( x, y );
      // The release point is skipped when it equals the last corner already recorded. With only
      // the source in the list it is always added, so a release at the source gives [s, s].
      if ( pointsList.Count < 2 || !pointsList[pointsList.Count - 1].Equals( DestPoint ) ) {
        pointsList.Add( DestPoint );
      }
      // deactivate runs before createLink, so the outline and highlights are gone before the link
      // is built.
      deactivate();
      createLink();
    }

    public override void deactivate() {
      base.deactivate();
      AutoScrollEnabled = false;
      if ( actualPointsList != null ) {
        if ( LastActualPoint != Point.Empty ) {
          actualPointsList.Add( LastActualPoint );
        }
        // With the outline still showing, one more XOR pass erases it.
        if ( IsDragging ) {
          drawPoints();
        }
      }
      if ( DestNode != null )
        HighlightUtil.removeHighlight( DrawingView as IDView, DestNode ); else if ( SourceNode != null && !creationStarted ) {
        HighlightUtil.removeHighlight( DrawingView as IDView, SourceNode );
      }
    }
    #endregion
    #region scroll handers
    public override void ScrollValueChanged() {
      // After a scroll, the outline on screen no longer matches the stored points, so the next
      // pass draws instead of erasing.
      IsDragging = false;
    }
    #endregion
    #region drawing methods
    private void drawPoints() {
      DrawOutlines( false );
    }
    #endregion
    #region properties
    public bool LineIsBeingDrawn {
      get { return outlinesDrawn; }
      set { outlinesDrawn = value; }
    }
    /// <summary>
    /// forceDraw bypasses LineIsBeingDrawn so that an outline can still be erased. Consecutive
    /// entries are joined, so [a, b, c] draws a-b and then b-c. IsDragging flips on every pass, so
    /// it stays true while an odd number of passes is on screen.
    /// </summary>
    private void DrawOutlines(bool forceDraw) {
      if (!LineIsBeingDrawn && !forceDraw) {
        return;
      }
      Point sourcePoint = (Point) actualPointsList[0];
      Point destPoint = Point.Empty;
      for ( int i = 1; i < actualPointsList.Count; i++ ) {
        destPoint = (Point) actualPointsList[i];
        DrawingView.getViewGraphics().DrawXORLine( movePen, sourcePoint, destPoint );
        sourcePoint = destPoint;
      }
      IsDragging = !IsDragging;
    }

    private bool IsDragging {
      get { return dragging; }
      set { dragging = value; }
    }

    protected bool CreationStarted {
      get { return creationStarted; }
    }

    public IDElement SourceNode {
      get { return mySourceNode; }
      set { mySourceNode = value; }
    }

    protected IDElement DestNode {
      get { return myDestNode; }
      set { myDestNode = value; }
    }

    protected Point SourcePoint {
      get { return sourcePoint; }
      set { sourcePoint = value; }
    }

    protected Point DestPoint {
      get { return destPoint; }
      set { destPoint = value; }
    }

    /// <summary>
    /// By default this returns pointsList unchanged; overrides can reshape the route given to
    /// createLink.
    /// </summary>
    protected virtual IList calculatePoints() {
      return pointsList;
    }
    #endregion
    private void findSource( int x, int y ) {
      try {
        // The new candidate and the current source are both passed to the highlighter, and the
        // candidate becomes SourceNode even when it is null.
        IDElement tmpNode = findSuitableSourceNode( x, y );
        HighlightUtil.highlightNode( DrawingView as IDView, tmpNode, SourceNode );
        SourceNode = tmpNode;
      } catch ( Exception ) {}
    }
    #region auto scroll
    public virtual void OnScroll( Point location, Point delta ) {
      IDElement tmpNode = findSuitableDestNode( location.X, location.Y );
      HighlightUtil.highlightNode( DrawingView as IDView, tmpNode, myDestNode );
      myDestNode = tmpNode;
      // The end point is the scroller's location shifted by delta, and it is redrawn only while an
      // outline is showing.
      LastActualPoint = new Point( location.X + delta.X, location.Y + delta.Y );
      if ( dragging ) {
        DrawOutlines( false );
      }
    }
    private bool AutoScrollEnabled {
      get { return scroller.AutoScrollEnabled; }
      set { scroller.AutoScrollEnabled = value; }
    }
    #endregion
    #region properties
    public virtual Point LastActualPoint {
      get { return lastActualPoint; }
      set { lastActualPoint = value;
        // The setter writes into the list's last slot, so startCreation must have created the list
        // first.
        actualPointsList[actualPointsList.Count - 1] = lastActualPoint;
      }
    }

    public bool OutgoingLink {
      get { return outgoinglink; }
      set { outgoinglink = value; }
    }

    protected bool DragStarted {
      get { return dragStarted; }
    }
    #endregion
  }
}
