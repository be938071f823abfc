/*
 * Three base tools for a diagram view: one creates a node by dragging out a rectangle or dropping
 * over a parent, one drops dragged model elements onto a parent as a copy, move or shortcut, and
 * one drags existing elements with live feedback and commits the move as an undoable command. The
 * create and drop tools hit-test the diagram with findElement and a chain of ApplicableShape
 * checkers, highlight the accepted parent and remove that highlight on deactivate. The create tool
 * needs setData to supply the action context and action before any mouse event; pointer moves pick
 * the parent, and mouse-up or drop computes bounds and runs the action. The drag tool ignores
 * movement of up to 4 pixels, redraws outlines per step, and on release wraps the total offset in
 * a MoveCommand sent to the command processor.
 */
using System;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Commands;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;

using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Undo;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
//########################################################################
//
// BaseCreateNodeTool
//

public class BaseCreateNodeTool : RubberBandTool {

  /// <summary>
  /// Casts DrawingView to IDiagramView, so this tool works only inside a diagram view; any other
  /// view throws InvalidCastException.
  /// </summary>
  protected IDiagramDrawing Diagram {
    get {
      return ((IDiagramView)DrawingView).Diagram;
    }
  }
  
  /// <summary>
  /// Expects the action context at index 0 and the action at index 1; both are used by the parent
  /// checks and by node creation.
  /// </summary>
  public override void setData(params object[] data) {
    myContext = (IActionContext)data[0];
    myAction = (IAction)data[1];
  }
  
  public override void MouseDown(MouseEventArgs evt) {
    // With no accepted parent under the pointer, or with a button other than the left one, the
    // tool deactivates and returns before base.MouseDown, so no rubber band starts.
    if ( (myFutureParent == null) || (evt.Button != MouseButtons.Left) ) {
      deactivate();
      return;
    }
    
    base.MouseDown(evt);
    // The press position becomes one corner of the bounds; calculateBounds pairs it with EndPoint.
    StartPoint = new Point(evt.X, evt.Y);
  }
  
  public override void MouseUp(MouseEventArgs evt) {
    base.MouseUp(evt);
    EndPoint = new Point(evt.X, evt.Y);
    // createNewNode runs the action only if a parent was found while the pointer moved.
    createNewNode();
  }
  
  public override void MouseMove(MouseEventArgs evt) {
    base.MouseMove(evt);
    // Each move re-runs the parent search, so FutureParent always reflects the node under the
    // latest position.
    findAndHighlightParentNode(evt.X, evt.Y);
  }
  
  public override void MouseDrag(MouseEventArgs evt) {
    base.MouseDrag(evt);
  }
  
  public override void DragOver(DragEventArgs evt) {
    base.DragOver(evt);
    findAndHighlightParentNode(evt.X, evt.Y);
  }
  
  public override void DragDrop(DragEventArgs evt) {
    base.DragDrop(evt);
    EndPoint = new Point(evt.X, evt.Y);
    // deactivate only removes the highlight and leaves FutureParent set, so the createNewNode call
    // that follows still has its parent.
    deactivate();
    createNewNode();
  }

  public override void deactivate() {
    base.deactivate();
    
    if (FutureParent != null) {
      HighlightUtil.removeHighlight(DrawingView as IDiagramView,
                                    FutureParent);
    }
  }
  
  protected virtual void createNewNode() {  
    DrawingView.Cursor = Cursors.Default;
    if (FutureParent != null) {
      // Without a parent, releasing the mouse only resets the cursor.
      doCreateNewNode();
    }
  }

  protected virtual void doCreateNewNode() {
    Element parent = FutureParent.ElementReference;
    if (parent != null) {
      // The template must exist before the parameters are added; the returned entity is not needed
      // here.
      EnsureActionContextTemplate(myContext);
      PrepareContextForCreate(myContext);
      // Need this cos menu remains visible after .ShowMenuByKey.
      ActionsAccess.ToolboxManager.ActionCompleted();
      
      // The action reads the template, subject, diagram and bounds that the two previous calls put
      // into the context.
      ActionsUtil.ExecuteUndoableAction(myAction, myContext);
    }
  }
  
  protected virtual void PrepareContextForCreate(IActionContext context) {
    Element parent = FutureParent.ElementReference;
    if (parent != null) {
      // The diagram's "$registrationClass" property is passed along as
      // "$diagramRegistrationClass".
      string regClass = ((PropertyMap)Diagram.DiagramReference).getPropertyValue("$registrationClass");
      System.Collections.Hashtable data = new System.Collections.Hashtable();
      data["$diagram"] = Diagram.DiagramReference;
      data["$diagramRegistrationClass"] = regClass;
      data["$subject"] = parent;
      // Bounds are computed from StartPoint and EndPoint at this moment, so both must already be
      // set by the mouse or drop handler.
      data["$bounds"] = calculateBounds();

      // Subclass hook: because it runs after the standard keys are filled, an override can add
      // keys or replace any of the four entries above.
      addContextParameters(data);

      // All entries are pushed to the context in one call, including any that the hook added.
      ActionsAccess.ContextCreator.AddContextParameters(context, data);
    }
  }
  
  protected virtual void addContextParameters(System.Collections.Hashtable htData)
  {
  }
  
  /// <summary>
  /// Returns the context's existing template unchanged, or creates a new empty template and
  /// registers it under "$template".
  /// </summary>
  protected Entity EnsureActionContextTemplate(IActionContext context)
  {
    Entity template = context.Template;
    if (template == null) {
      template = ModelAccess.getInstance().createEntityTemplate();
      // the ActionContext itself only puts the template into the data map
      // when its constructor is called, thus it can't be updated later.
      // That means we have to work around this.
      System.Collections.Hashtable data = new System.Collections.Hashtable();
      data["$template"] = template;
      ActionsAccess.ContextCreator.AddContextParameters(context, data);
    }
    return template;
  }
  
  protected virtual Rectangle calculateBounds() {
    Rectangle retVal = Rectangle.Empty;
    // Picks the smaller X of the two corners; if StartPoint is empty (0,0) the end point is used,
    // e.g. start (50,80) and end (20,200) give X=20.
    retVal.X =
      (!StartPoint.IsEmpty && StartPoint.X <= EndPoint.X) ?
      StartPoint.X : EndPoint.X;
    // Same rule for Y: start (50,80) and end (20,200) give Y=80.
    retVal.Y =
      (!StartPoint.IsEmpty && StartPoint.Y <= EndPoint.Y) ?
      StartPoint.Y : EndPoint.Y;
    // Size is set only when both corners are non-empty; otherwise the rectangle keeps width and
    // height 0 and only its location is used.
    if (!StartPoint.IsEmpty && !EndPoint.IsEmpty) {
      // A span of 10 pixels or less counts as a click and gives width 0; start (50,80) and end
      // (20,200) give width 30.
      retVal.Width = Math.Abs(StartPoint.X - EndPoint.X) > 10 ?
         Math.Abs(StartPoint.X - EndPoint.X) :
         0;
      // The same threshold for height: the example gives 120, while a 6-pixel vertical drag gives
      // 0.
      retVal.Height = Math.Abs(StartPoint.Y - EndPoint.Y) > 10 ?
        Math.Abs(StartPoint.Y - EndPoint.Y) :
        0;
    }

    // Since element location may be calcuated from top-left corner coordinates,
    // it should be calculated from snapped to grid location
    if (Diagram.SnapToGrid) {
       // Only the location is snapped; width and height stay as measured.
       retVal.Location = Diagram.getNearestGridPoint(retVal.X, retVal.Y);
    }
    return retVal;
  }

  protected virtual void findAndHighlightParentNode(int x, int y) {
    try {
      // The parent is replaced on every call, and becomes null when nothing under the point passes
      // the checks.
      myFutureParent = findSuitableParentNode(x, y);
      highlightOnParentFound(x, y);
    }
    catch (Exception ex) {
      // A failure during the search is logged and not rethrown, so the mouse or drag handler keeps
      // running and FutureParent keeps whatever value it had before the failure.
      GlobalLog.Instance.TraceException("DiagramBasics",
                                        this, ex);
    }
  }
  
  protected virtual void highlightOnParentFound(int x, int y) {

    // The new candidate and the previously highlighted node are both passed in, and
    // HighlightedNode is updated afterwards so the next call can pass the current node as the
    // previous one.
    HighlightUtil.highlightNode(DrawingView as IDiagramView, myFutureParent, HighlightedNode);
    HighlightedNode = myFutureParent;
  }
  
  protected virtual IDiagramElement findSuitableParentNode(int x, int y) {
    // Each shape under the point goes through the three checkers; links and referenced property
    // elements are skipped, and IsSuitableParentNode decides for the rest.
    IDiagramElement parent = Diagram.findElement(x, y,
      new ApplicableShape[3] {
          SkipLink.Checker,
          SkipReferencedPropertyElement.Checker,
          new ApplicableShape(this.IsSuitableParentNode)
    }
      );
    return parent;
  }

  private bool IsSuitableParentNode(IShape shape) {
    bool checkResult = false;
    IDiagramElement node = shape as IDiagramElement;
    // Invisible nodes are rejected without querying the model.
    if (node.Visible) {
      // The node's entity is found again in the model by its unique ID; if the lookup returns no
      // Entity, the node is rejected.
      Entity parent = ModelAccess.getInstance().findElement(node.ElementEntity.getUniqueName().getID()) as Entity;
      if (parent != null) {
        System.Collections.Hashtable data = new System.Collections.Hashtable();
        data["$subject"] = parent;
        // This writes the candidate as "$subject" into the shared context, so the action's checks
        // evaluate it against this node; PrepareContextForCreate sets "$subject" again before
        // creation.
        ActionsAccess.ContextCreator.AddContextParameters(myContext, data);
        // The check runs as a model batch through the transaction helper, and its boxed result is
        // unboxed to bool.
        checkResult =
                  (bool)ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(
                  new ModelBatch(this.checkParentNode),
                  null);
      }
    }

    return checkResult;
  }
  
  private object checkParentNode(params object[] data) {
    // A parent is suitable only when the action is both applicable and able to apply in the
    // current context; the data argument is ignored.
    return myAction.IsApplicable(myContext) && myAction.CanApply(myContext);
  }

  //
  // Accessors
  //

  protected IDiagramElement FutureParent { get { return myFutureParent; } set { myFutureParent = value; } }
  /// <summary>
  /// Point.Empty (0,0) means no press has been recorded; calculateBounds relies on this.
  /// </summary>
  protected Point StartPoint { get { return myStartPoint; } set { myStartPoint = value; } }
  protected Point EndPoint { get { return myEndPoint; } set { myEndPoint = value; } }
  protected IDiagramElement HighlightedNode { get { return myHighlightedNode; } set { myHighlightedNode = value; } }
  protected IActionContext ActionContext { get { return myContext; } }

  //
  // Attributes
  //

  private IDiagramElement myFutureParent;
  private Point           myStartPoint = Point.Empty;
  private Point           myEndPoint = Point.Empty;
  /// <summary>
  /// The node highlighted by the previous search, which is handed back to the highlight utility on
  /// the next search.
  /// </summary>
  private IDiagramElement myHighlightedNode;  
  private IActionContext myContext; 
  private IAction        myAction;
} // End of BaseCreateNodeTool
//########################################################################
//
// BaseDndTool
//

public class BaseDndTool : BaseTool {
  
  /// <summary>
  /// The params array itself is cast, so the caller must pass an Element[] as the whole argument;
  /// otherwise the cast throws.
  /// </summary>
  public override void setData(params object[] data) {
    myDraggedElements = (Element[])data;
  }
  
  
  protected IDiagramDrawing Diagram {
    get {
      return ((IDiagramView)DrawingView).Diagram;
    }
  }
  
  //
  // DnD startup
  //
  
  public override void DragOver(DragEventArgs evt) {
    base.DragOver(evt);
    // Starts as None and stays None when no node accepts the drop or the search fails, which shows
    // a no-drop cursor.
    DragDropEffects curEffect = DragDropEffects.None;
    findAndHighlightParentNode(evt.X, evt.Y, evt.AllowedEffect, evt.KeyState, ref curEffect);
    // The effect chosen for the accepted parent is reported back so DragDrop later sees the same
    // value in evt.Effect.
    evt.Effect = curEffect;
  }

  public override void DragDrop(DragEventArgs evt) {
    base.DragDrop(evt);
    DrawingView.Cursor = Cursors.Default;

    // A drop with no accepted parent does nothing beyond resetting the cursor.
    if (FutureParent != null) {
      // The template carries the drop point as "Location" and the parent as "ParentReference" to
      // the copy, move or shortcut operation.
      Entity template = ModelAccess.getInstance().createEntityTemplate();
      template.setObjectPropertyValue("Location", new Point(evt.X, evt.Y));
      template.setObjectPropertyValue("ParentReference", FutureParent.ElementReference);

      try {
        // The branch follows the effect decided during DragOver; an effect other than these three
        // performs nothing.
        if (evt.Effect == DragDropEffects.Copy) {
          UndoUtils.CopyElements(DraggedElements, FutureParent.ElementEntity, template);
          HighlightUtil.removeHighlight(DrawingView as IDiagramView, myFutureParent);
        } else if (evt.Effect == DragDropEffects.Move) {
          UndoUtils.MoveElements(DraggedElements, FutureParent.ElementEntity, template);
          HighlightUtil.removeHighlight(DrawingView as IDiagramView, myFutureParent);
        } else if (evt.Effect == DragDropEffects.Link) {
          // A Link effect pastes shortcuts to the dragged elements under the parent.
          UndoUtils.PasteShortcuts(DraggedElements, FutureParent.ElementEntity, template);
          HighlightUtil.removeHighlight(DrawingView as IDiagramView, myFutureParent);
        }
      }
      catch (VetoException) { }
    }
  }
  
  public override void DragEnter(DragEventArgs evt) {
    base.DragEnter(evt);
  }
  
  public override void DragLeave(EventArgs evt) {
    base.DragLeave(evt);
  }

  public override void deactivate() {
    base.deactivate();

    if (FutureParent != null) {
      HighlightUtil.removeHighlight(DrawingView as IDiagramView,
                                    FutureParent);
    }
  }

  protected virtual void findAndHighlightParentNode(int x, int y, DragDropEffects allowedEffects, int keyState, ref DragDropEffects dragEffect) {
    try {
      IDiagramElement parent = findSuitableParentNode(x, y, allowedEffects, keyState, ref dragEffect);
      // The new parent and the previous one are both passed before the field is updated, so the
      // highlight can move from the old node to the new one.
      HighlightUtil.highlightNode(DrawingView as IDiagramView, parent, myFutureParent);
      myFutureParent = parent;
    }
    catch (Exception ex) {
      GlobalLog.Instance.TraceException("DiagramBasics",
                                        this, ex);
    }
  }

  protected virtual IDiagramElement findSuitableParentNode(int x, int y, 
                                                           DragDropEffects allowedEffects,
                                                           int keyState,
                                                           ref DragDropEffects dragEffect) {
    // The drag parameters are stored in a field because the checker delegate receives only a
    // shape; IsSuitableParentNode reads them and writes the chosen effect back.
    myDragEffects = new DragEffects(allowedEffects, keyState, dragEffect);
    // Links are skipped; the result is cast to IDiagramNode, so a match that is not a node yields
    // null.
    IDiagramNode retVal = Diagram.findElement(x, y, 
      new ApplicableShape[] {
          SkipLink.Checker,
          new ApplicableShape(this.IsSuitableParentNode)
        }
      ) as IDiagramNode;
    // Copies back whatever effect the checker last set; when no shape set one, the incoming value
    // is returned.
    dragEffect = myDragEffects._DragEffect;
    return retVal;
  }
  
  //
  // Accessors
  //

  protected IDiagramElement FutureParent { get { return myFutureParent; } set { myFutureParent = value; } }
  protected Element[] DraggedElements { get { return myDraggedElements; } set { myDraggedElements = value; } }

  //
  // Attributes
  //

  private Element[]      myDraggedElements;
  private IDiagramElement myFutureParent;  
  private DragEffects    myDragEffects;
 
  //
  // Nested class
  //
  
  private class DragEffects {
    /// <summary>
    /// Holds one search's allowed effects, key state and current effect; a new instance is built on
    /// every DragOver.
    /// </summary>
    internal DragEffects(DragDropEffects allowedEffects,
                         int             keyState,
                         DragDropEffects dragEffect) {
      _AllowedEffects = allowedEffects;
      _KeyState = keyState;
      _DragEffect = dragEffect;
    }
    
    internal DragDropEffects _AllowedEffects;
    internal int             _KeyState;
    internal DragDropEffects _DragEffect;
  } // End of DragEffects
  
  //
  // Aux methods
  //
  
  private bool IsSuitableParentNode(IShape shape) {
    bool checkResult = false;
    IDiagramElement node = shape as IDiagramElement;
    Entity nodeEntity = node.ElementEntity;
    ICopyHelper copyHelper = ModelAccess.getInstance().getCopyHelper();

    // Invisible nodes never accept a drop.
    if (!node.Visible) {
      return false;
    }

    // Key state bit 0x8 with Copy allowed selects copying; it is tested first, so when both key
    // bits are set only copying is tried, and a refused copy does not fall through to move or
    // link.
    if (((myDragEffects._KeyState & 0x8) == 0x8) &&
        ((myDragEffects._AllowedEffects & DragDropEffects.Copy) == DragDropEffects.Copy)) {
      try {
        if (copyHelper.CanCopyTo(DraggedElements, nodeEntity, null)) {
          myDragEffects._DragEffect = DragDropEffects.Copy;
          checkResult = true;
        }
      }
      catch (VetoException) { }
    } else if (((myDragEffects._KeyState & 0x4) == 0x4) &&
               ((myDragEffects._AllowedEffects & DragDropEffects.Move) == DragDropEffects.Move)) {
      bool checkMove = true;
      // A move is refused when any dragged element already has this node as its parent, so
      // dropping onto the current parent is rejected.
      for(int i=0; i<DraggedElements.Length; i++) {
        Entity elemToViewParent = ModelSearchHelper.GetEntity(DraggedElements[i]).getParent();
        if (elemToViewParent == nodeEntity) {
          checkMove = false;
          break;
        }
      }
      
      try {
        if (checkMove && copyHelper.CanMoveTo(DraggedElements, nodeEntity, null)) {
          myDragEffects._DragEffect = DragDropEffects.Move;
          checkResult = true;
        }
      }
      catch (VetoException) { }
    } else if ((myDragEffects._AllowedEffects & DragDropEffects.Link) == DragDropEffects.Link) {
      try {
        if (copyHelper.CanPasteShortcut(DraggedElements, nodeEntity, null)) {
          myDragEffects._DragEffect = DragDropEffects.Link;
          checkResult = true;
        }
      }
      catch (VetoException) { }
    }

    return checkResult;
  }
} // End of BaseDndTool
//########################################################################
//
// BaseDragTool
//

public class BaseDragTool : BaseTool, IAutoScrollClient {
  /// <summary>
  /// Builds the dashed black pen that subclasses use for outlines through MovedPen, and an
  /// AutoScroller that has this tool as its client.
  /// </summary>
  public BaseDragTool()
  {
    myMovedPen = new Pen(Color.Black);
    myMovedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
    myScroller = new AutoScroller(this);
  }

  protected internal IDiagramDrawing Diagram {
    get {
      return ((IDiagramView)DrawingView).Diagram;
    }
  }

  protected System.Drawing.Pen MovedPen {
    get {
      return myMovedPen;
    }
  }
  
  public override void MouseDown(MouseEventArgs evt) {
    base.MouseDown(evt);
    DrawingView.Cursor = Cursors.SizeAll;
    // Auto-scrolling runs only between press and deactivate.
    AutoScrollEnabled = true;
    isMoved              = false;
    // LastActualPoint keeps the raw pointer position, while LastPoint goes through getInitPoint,
    // which subclasses can override to snap it.
    LastActualPoint      = new Point(evt.X, evt.Y);
    LastPoint            = getInitPoint(evt.X, evt.Y);
  }

  protected virtual Point getInitPoint(int x, int y) {
    return new Point(x, y);
  }

  protected virtual Point adjustPoint(int x, int y) {
    return new Point(x, y);
  }
  
  public override void MouseDrag(MouseEventArgs evt) {
    if (!isMoved) {
        // Movement is measured from the base tool's Anchor: with the anchor at (100,100),
        // (103,104) is still a click, while (105,100) sets isMoved but this event returns without
        // drawing; drawing starts on the next drag event.
        isMoved = (Math.Abs(evt.X - Anchor.X) > 4) ||
                  (Math.Abs(evt.Y - Anchor.Y) > 4);
      return;
    }

    Point newPoint = adjustPoint(evt.X, evt.Y);

    // Outlines and additions from the previous step are cleared before the parent search and the
    // redraw.
    clearOutlines();
    clearAdditions();
    
    findAndHighlightParentNode(evt.X, evt.Y);
    
    // The delta is incremental, measured from the previous adjusted point; drawOutlines and
    // drawAdditions receive only this step's change.
    Point delta = new Point((newPoint.X - LastPoint.X), (newPoint.Y - LastPoint.Y));

    LastActualPoint = new Point(evt.X, evt.Y);
    LastPoint       = newPoint;
    drawAdditions(delta);
    drawOutlines(delta);
  }
  
  public override void MouseUp(MouseEventArgs evt) {
    base.MouseUp(evt);
    if (isMoved) {
      Point newPoint = adjustPoint(evt.X, evt.Y);
      // The committed delta is total, measured from Anchor: pressing at (100,100) and releasing at
      // (160,90) gives (60,-10) with the default adjustPoint.
      Point delta = new Point((newPoint.X - Anchor.X), (newPoint.Y - Anchor.Y));
      // The move runs through the command processor as a single undoable command; a press and
      // release with no real movement creates none.
      MoveCommand moveCmd = new MoveCommand(this, delta, UndoCommandDescription);
      CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(moveCmd);
    }
  }

  public override void deactivate() {
    base.deactivate();
    // Scrolling is stopped and any feedback is erased, whether the drag finished or was cancelled.
    AutoScrollEnabled = false;
    clearOutlines();
    clearAdditions();
  }

  // delta - full delta between original and result location
  protected virtual void moveElements(params object[] data) {
  }

  // delta - full delta between original and result location
  protected virtual void cutAndPasteElements(params object[] data) {
  }

  // delta - full delta between original and result location
  protected virtual void copyAndPasteElements(params object[] data) {
  }

  // stop subclasses from cutting until this has been overridden.
  protected virtual bool isDoCutAndPaste() {
    return false;
  }

  // stop subclasses from copying until this has been overridden.
  protected virtual bool isDoCopyAndPaste() {
    return false;
  }

  protected virtual void drawOutlines(System.Drawing.Point delta) {
  }

  protected virtual void clearOutlines() {
  }

  protected virtual void drawAdditions(System.Drawing.Point delta) {
  }

  protected virtual void clearAdditions() {
  }

  protected virtual void findAndHighlightParentNode(int x, int y) {
  }

  protected bool IsOutlinesDrawn { get { return myOutlinesDrawn; } set { myOutlinesDrawn = value; } }

  public override void DragOver(DragEventArgs evt) {
    base.DragOver(evt);
  }

  /// <summary>
  /// Carries the total delta and a single undo context for the tool's diagram, both fixed when the
  /// command is constructed.
  /// </summary>
  private class MoveCommand : IUndoableCommand {
    public MoveCommand(BaseDragTool tool, Point deltaLoc, string description) {
      myDelta = deltaLoc;
      myTool = tool;
      myDescription = description;
      myUndoContexts = new IUndoContext[] {
        UndoContext.CreateContextForDiagram(myTool.Diagram.DiagramReference)
      };
    }

    public string Description { get { return myDescription; } }

    public IUndoContext[] GetUndoContexts() {
      return myUndoContexts;
    }
    
    public void Execute() {
      // Copy takes priority over cut, and both run with DiagramNotifyMode.NOTHING; only a plain
      // move uses the tool's NotifyMode.
      if (myTool.isDoCopyAndPaste()) {
        myTool.Diagram.execute(DiagramNotifyMode.NOTHING,
                               new DiagramBatch(myTool.copyAndPasteElements),
                               myDelta);
      }
      else if (myTool.isDoCutAndPaste()) {
        myTool.Diagram.execute(DiagramNotifyMode.NOTHING,
                               new DiagramBatch(myTool.cutAndPasteElements),
                               myDelta);
      }
      else {
        // Drawing bounds are captured before the move so the offset can be corrected if the move
        // extends the drawing.
        Rectangle oldBounds = myTool.DrawingView.DrawingBounds;
        // execute the operation
        myTool.Diagram.execute(myTool.NotifyMode,
                               new DiagramBatch(myTool.moveElements),
                               myDelta);
        
        myTool.correctDiagramOffset(oldBounds, myTool.DrawingView.DrawingBounds);
      }
    }
    
    private BaseDragTool myTool;
    private Point       myDelta;
    private string      myDescription;
    private IUndoContext[] myUndoContexts;
  } // End of MoveCommand

  private void correctDiagramOffset(Rectangle oldBounds, Rectangle newBounds) 
  {
    Point oldOffset = DrawingView.DrawingOffset;
    Point newOffset = oldOffset;
    // Each axis is corrected on its own: if the left edge moves from 0 to -40, the X offset
    // becomes -40 and Y keeps the old offset.
    if (newBounds.Location.X < oldBounds.Location.X) {
      newOffset.X = newBounds.Location.X;
    }
    if (newBounds.Location.Y < oldBounds.Location.Y) {
      newOffset.Y = newBounds.Location.Y;
    }

    // The view's offset is assigned only when a value changed.
    if (newOffset != oldOffset) {
      DrawingView.DrawingOffset = newOffset;
    }
  }
  
  /// <summary>
  /// IAutoScrollClient member; redraws the feedback for the scroll shift without calling
  /// clearOutlines or clearAdditions first.
  /// </summary>
  public virtual void OnScroll(Point location, Point delta) {
    findAndHighlightParentNode(location.X, location.Y);

    // The pointer's actual position is the scroll location shifted by delta, and the adjusted
    // point is derived from that.
    LastActualPoint = new Point(location.X + delta.X, location.Y + delta.Y);
    LastPoint = adjustPoint(LastActualPoint.X, LastActualPoint.Y);

    drawAdditions(delta);
    drawOutlines(delta);
  }
    
  private  bool AutoScrollEnabled { get { return myScroller.AutoScrollEnabled; } set { myScroller.AutoScrollEnabled = value; } }
  
  public virtual Point LastPoint { get { return myLastPoint; } set { myLastPoint = value; } }
  
  public virtual Point LastActualPoint { get { return myLastActualPoint; } set { myLastActualPoint = value; } }

  protected virtual DiagramNotifyMode NotifyMode {
    get {
      // Plain moves notify the diagram with the default mode unless a subclass overrides this.
      return DiagramNotifyMode.DEFAULT;
    }
  }

  protected virtual String UndoCommandDescription {
    get {
      // The undo label comes from the core resource string "Command.Move.Text".
      return ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Move.Text");
    }
  }
  
  // Moved pen
  private Pen   myMovedPen;
  private Point myLastPoint;
  private Point myLastActualPoint;
  private bool  isMoved;
  private bool  myOutlinesDrawn;

  private AutoScroller myScroller;
} // End of BaseDragTool

//########################################################################
} // End of namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
