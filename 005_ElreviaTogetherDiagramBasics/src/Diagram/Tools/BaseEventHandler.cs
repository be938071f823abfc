/*
 * Acts as the default event handler of a diagram view: it takes every mouse, drag-and-drop, focus
 * and key event and either forwards it to the current child tool or decides which child tool to
 * create for it. Child tools include area selection, move, handle, double-click, inplace-edit,
 * drag-and-drop and toolbox creation tools. MouseDown records the press point and a flag for
 * inplace editing. MouseDrag later replays that press into a move tool, and MouseUp reads the flag
 * to start the inplace editor. Keys drive zooming, selection navigation, moving by step, context
 * menus and shortcut actions. Exceptions in most handlers are logged and swallowed so the view
 * keeps working.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Undo;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.InternalAPI.DragAndDrop;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.Diagram.Basics.Actions;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools
{
    /// <summary>
    /// Holds at most one child tool at a time in childTool; while that tool is activatable it
    /// receives the events, and otherwise this class picks or builds a new one.
    /// </summary>
    public class BaseEventHandler : BaseTool
    {

        #region Public Methods

        /// <summary>
        /// Creates new instance of <see cref="BaseEventHandler"/>.
        /// </summary>
        public BaseEventHandler()
        {
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The drawing shown in the view; every selection, hit test and batch in this class goes
        /// through it.
        /// </summary>
        protected IDiagramDrawing Diagram
        {
            get
            {
                return this.DiagramView.Diagram;
            }
        }

        /// <summary>
        /// Casts the drawing view inherited from BaseTool, so this handler only works on views that
        /// implement IDiagramView; any other view makes the cast throw.
        /// </summary>
        protected IDiagramView DiagramView
        {
            get
            {
                return (IDiagramView)this.DrawingView;
            }
        }

        #endregion

        #region Override methods to handle events

        /// <summary>
        /// Handles mouse down events.
        /// </summary>
        /// <param name="evt">Mouse event args.</param>
        public override void MouseDown(MouseEventArgs evt)
        {
            try
            {
                // Stored so MouseDrag can replay the press at its original point, not at the point
                // where the drag was first reported.
                this.myLastMouseDownPoint = new Point(evt.X, evt.Y);
                this.DrawingView.requestFocus();
                // With no child tool, running MouseMove first lets a pending toolbox creation tool
                // be built and the hover handles be updated before the click is judged.
                if (this.childTool == null)
                    this.MouseMove(evt);

                IDiagramElement diagel = null;
                // Right button: only adjusts the selection for the context menu and cancels any
                // active tool; no tool is started.
                if (evt.Button.Equals(MouseButtons.Right))
                {
                    // A null filter accepts any element under the point, not only selectable ones.
                    diagel = this.Diagram.findElement(this.Diagram.RootDiagramNode, evt.X, evt.Y, null);
                    if (diagel == null)
                        this.Diagram.DiagramSelection.clearSelection();
                    else
                    {
                        // Right-clicking inside an existing multi-selection keeps that selection,
                        // so the context menu applies to all of it.
                        if (!this.Diagram.DiagramSelection.isSelected(diagel.Id))
                            this.Diagram.DiagramSelection.setSelection(diagel.Id);
                    }

                    // A right click cancels an active tool, such as a creation tool from the
                    // toolbox, and tells the toolbox manager that the action is over.
                    if (this.childTool != null && this.childTool.Activatable)
                    {
                        this.childTool.deactivate();
                        this.childTool = null;
                        this.DrawingView.Cursor = Cursors.Default;
                        ActionsAccess.ToolboxManager.ActionCompleted();
                    }
                }
                else
                {
                    // Other buttons only hit selectable elements; the element is told it was
                    // touched, with a flag set when Ctrl alone is held.
                    diagel = this.Diagram.findElement(this.Diagram.RootDiagramNode, evt.X, evt.Y, new ApplicableShape[]{SelectableElement.Checker});
                    if (diagel != null)
                        diagel.pointTouched(this.myLastMouseDownPoint, Control.ModifierKeys == Keys.Control);

                    // An active tool, for example a creation tool made by the MouseMove call
                    // above, consumes the press and no selection logic runs.
                    if (this.childTool != null && this.childTool.Activatable)
                        this.childTool.MouseDown(evt);
                    else
                    {
                        // Enabled handles take precedence over the element beneath them.
                        IHandle handle = Diagram.findHandle(evt.X, evt.Y, true);
                        if (handle != null && handle.Enabled)
                        {
                            // A handle with no element owner but with a type falls back to the
                            // element under the point, since the typed tool needs an element.
                            diagel = handle.Owner as IDiagramElement;
                            if (diagel == null && handle.Type != null)
                                diagel = this.Diagram.findElement(this.Diagram.RootDiagramNode, evt.X, evt.Y, null);
                            // The handle type names a tool registered for the element's
                            // registration class; that tool receives the handle and the element as
                            // its data.
                            if (diagel != null && handle.Type != null)
                            {
                                this.childTool = this.createTool(handle.Type, diagel.getRegistrationClass());
                                if (this.childTool != null)
                                {
                                    this.childTool.DrawingView = this.DrawingView;
                                    this.childTool.setData(new object[]{handle, diagel});
                                    this.childTool.MouseDown(evt);
                                }
                            }
                            else
                            {
                                // Handles without a type, or without a found element, bring their
                                // own tool, whose press is run inside a diagram batch through
                                // invokeChildToolMouseDown.
                                this.childTool = handle.Tool;
                                if (this.childTool != null)
                                {
                                    this.childTool.DrawingView = this.DrawingView;
                                    this.Diagram.execute(new DiagramBatch(this.invokeChildToolMouseDown), new object[]{evt});
                                }
                            }
                        }
                        else if (diagel == null)
                        {
                            // A press on empty space drops the selection and starts a rubber-band
                            // selection tool.
                            this.Diagram.DiagramSelection.clearSelection();
                            this.childTool = this.createTool("Select_Area", null);
                            if (this.childTool != null)
                                this.childTool.MouseDown(evt);
                        }
                        else if (evt.Clicks == 2)
                        {
                            // A double click on an element starts the tool registered for double
                            // clicks on that element's registration class, if one exists.
                            this.childTool = this.createTool("Double_Click", diagel.getRegistrationClass());
                            if (this.childTool != null)
                            {
                                this.childTool.setData(new object[]{diagel});
                                this.childTool.MouseDown(evt);
                            }
                        }
                        else
                        {
                            // The selection state before the click decides the outcome.
                            // myShowInplace is cleared so that only a plain click on an element
                            // that was already selected asks for inplace editing at MouseUp.
                            bool bselected = this.Diagram.DiagramSelection.isSelected(diagel.Id);
                            this.myShowInplace = false;

                            // Modifiers are compared exactly, so Shift+Ctrl matches neither this
                            // branch nor the Ctrl branch and is handled as a plain click.
                            if (Control.ModifierKeys == Keys.Shift)
                            {
                                //  when holding down the SHIFT key, select all diagram elements that are on the same graph level

                                //  determine which elements should be selected
                                ICollection elements = this.canSelectWithShift(diagel);

                                //  select the diagram elements
                                this.Diagram.DiagramSelection.setSelection(elements, new ApplicableShape[]{SkipLink.Checker, SkipLinkAsModelElement.Checker, SkipReferencedPropertyElement.Checker});
                            }  // select the diagram element
                            else if (Control.ModifierKeys == Keys.Control)
                            {
                                // Ctrl toggles the element. Adding it is refused when
                                // canSelectWithCtrl finds a model ancestor or descendant of it
                                // already selected.
                                if (bselected)
                                    this.Diagram.DiagramSelection.removeSelection(diagel.Id);
                                else if (this.canSelectWithCtrl(diagel))
                                    this.Diagram.DiagramSelection.addSelection(diagel.Id);
                            }
                            else
                            {
                                // A plain click on an element that is already selected leaves a
                                // multi-selection intact so it can be dragged, and flags inplace
                                // editing instead.
                                if (bselected)
                                    this.myShowInplace = true;
                                else
                                    this.Diagram.DiagramSelection.setSelection(diagel.Id);
                            }
                        }
                    } // childTool.Activatable
                } // evt.Button.Equals(MouseButtons.Right)
            }
            catch (Exception exc)
            {
                // Logging and swallowing keeps a failing tool from breaking the view's event loop;
                // the same pattern is used in the other handlers.
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles mouse drag events.
        /// </summary>
        /// <param name="evt">Mouse event args.</param>
        public override void MouseDrag(MouseEventArgs evt)
        {
            try
            {
                // With no active tool, a drag turns the current selection into a move; with an
                // empty selection nothing happens here, because a press on empty space has already
                // started the area tool.
                if (this.childTool != null && this.childTool.Activatable)
                    this.childTool.MouseDrag(evt);
                else
                {
                    int count = this.Diagram.DiagramSelection.SelectedCount;
                    if (count > 0)
                    {
                        IDiagramElement diagel = this.Diagram.DiagramSelection.FirstSelectedElement;
                        // A single selected link gets the link move tool, with data shaped like a
                        // handle tool's data but with no handle.
                        if (count == 1 && diagel is IDiagramLink)
                        {
                            this.childTool = this.createTool("Move_Link", diagel.getRegistrationClass());
                            if (this.childTool != null)
                                this.childTool.setData(new object[]{null, diagel});
                        }
                        else
                        {
                            // The node's registration class is passed only when exactly one node
                            // is selected; mixed or multiple selections use the generic move tool.
                            string reg = (count == 1 && diagel is IDiagramNode) ? diagel.getRegistrationClass() : null;
                            this.childTool = this.createTool("Move_Node", reg);
                            if (this.childTool != null)
                                this.childTool.setData(new object[]{this.Diagram.DiagramSelection.SelectedDiagramElements});
                        }
                        if (this.childTool != null)
                        {
                            // Replays the original press with the current button, clicks and wheel
                            // delta, so the move is measured from where the mouse went down.
                            MouseEventArgs newEvt = new MouseEventArgs(evt.Button, evt.Clicks, this.myLastMouseDownPoint.X, this.myLastMouseDownPoint.Y, evt.Delta);
                            this.childTool.MouseDown(newEvt);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles mouse enter event.
        /// </summary>
        /// <param name="evt">Event args.</param>
        public override void MouseEnter(EventArgs evt)
        {
            try
            {
                // A tool left over from an earlier interaction is dropped when the pointer comes
                // back into the view.
                if (this.childTool != null)
                    this.disposeChildTool();
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles mouse leave event.
        /// </summary>
        /// <param name="evt">Event args.</param>
        public override void MouseLeave(EventArgs evt)
        {
            // Removes the hover handles drawn by MoveOverManager; the child tool is kept until the
            // next MouseEnter.
            if (this.myMoveOverManager != null)
                this.myMoveOverManager.DeactivateHandles();
        }

        /// <summary>
        /// Handles scroll events.
        /// </summary>
        public override void ScrollValueChanged()
        {
            // Only an active tool cares about scrolling, for example to redraw feedback that
            // follows the viewport.
            if (this.childTool != null && this.childTool.Activatable)
                this.childTool.ScrollValueChanged();
        }

        /// <summary>
        /// Handles mouse move events.
        /// </summary>
        /// <param name="evt">Mouse event args.</param>
        public override void MouseMove(MouseEventArgs evt)
        {
            try
            {
                // An active tool receives every move; otherwise the move either starts a creation
                // tool or updates hover feedback.
                if (this.childTool != null && this.childTool.Activatable)
                    this.childTool.MouseMove(evt);
                else
                {
                    // The assignment in the condition is deliberate: a toolbox action selected
                    // while the pointer is elsewhere becomes a creation tool on the first move
                    // over the diagram, and a null result leaves childTool null.
                    if ((this.childTool = this.doCreationTool()) != null)
                    {
                        this.DrawingView.requestFocus();
                        this.childTool.MouseMove(evt);
                    }
                    else
                    {
                        //  Check if there are highlightable elements at the mouse position
                        ApplicableShape check = delegate(IShape shape) { 
                            // Only elements that declare move-over handles are found, so hover
                            // feedback skips all others.
                            return ((IDiagramElement)shape).ContainsMoveOverHandles;
                        };

                        // This overload is given no root node, unlike the hit tests in MouseDown.
                        IDiagramElement diagel = this.Diagram.findElement(evt.X, evt.Y, new ApplicableShape[]{check});

                        //  do not put handles around the root element
                        if (diagel == this.Diagram.RootDiagramNode)
                            diagel = null;

                        // Created lazily on the first hover and reused for the lifetime of the
                        // handler.
                        if (this.myMoveOverManager == null)
                            this.myMoveOverManager = new MoveOverManager(this.DiagramView);

                        this.myMoveOverManager.OnMove(evt, diagel);
						// Null makes updateCursorAboveHandle search the whole diagram for a handle
						// under the pointer.
						this.updateCursorAboveHandle(null, evt);
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles mouse up events.
        /// </summary>
        /// <param name="evt">Mouse event args.</param>
        public override void MouseUp(MouseEventArgs evt)
        {
            try
            {
                // Right-button releases are ignored, because MouseDown already handled the right
                // click completely.
                if (evt.Button.Equals(MouseButtons.Right))
                    return;

                if (this.childTool != null)
                {
                    // After the tool handles the release, the cursor is refreshed for whatever
                    // handle now lies under the pointer.
                    if (this.childTool.Activatable)
                    {
                        this.childTool.MouseUp(evt);
						this.updateCursorAboveHandle(null, evt);
                    }
                    // A tool that is no longer activatable after the release has finished its
                    // work, so it is dropped and the default cursor and focus are restored.
                    if (this.childTool != null && !this.childTool.Activatable)
                    {
                        this.childTool = null;
                        this.DrawingView.Cursor = Cursors.Default;
                        this.DrawingView.requestFocus();
                    }
                }
                else
                {
                    // Inplace editing starts only when MouseDown flagged a plain click on an
                    // already selected element and exactly one element is still selected. The flag
                    // is not cleared here; the next element click in MouseDown resets it.
                    if (this.myShowInplace && this.Diagram.DiagramSelection.SelectedCount == 1)
                    {
                        IDiagramElement diagel = this.Diagram.DiagramSelection.FirstSelectedElement;
                        this.childTool = this.createTool("Invoke_Inplace", diagel.getRegistrationClass());
                        if (this.childTool != null)
                        {
                            // The inplace tool gets the view, the element and the release point,
                            // and is driven by the release itself.
                            this.childTool.setData(new object[]{this.DrawingView as IDiagramView, diagel, new Point(evt.X, evt.Y)});
                            this.childTool.MouseUp(evt);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles drag-drop events.
        /// </summary>
        /// <param name="evt">DragEventsArgs.</param>
        public override void DragDrop(DragEventArgs evt)
        {
            try
            {
                // Only the release of the drag reaches an active tool; a tool that is no longer
                // activatable is simply discarded.
                if (this.childTool != null)
                {
                    if (this.childTool.Activatable)
                        this.childTool.DragDrop(evt);
                    else
                    {
                        this.childTool = null;
                        this.DrawingView.Cursor = Cursors.Default;
                        this.DrawingView.requestFocus();
                    }
                }
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles drag-over events.
        /// </summary>
        /// <param name="evt">DragEventsArgs.</param>
        public override void DragOver(DragEventArgs evt)
        {
            try
            {
                // When no tool is active, GetDndTool offers a drag-and-drop tool for transferred
                // elements, or a creation tool for the toolbox selection. If it finds neither, the
                // effect is set to None and the view refuses the drop.
                if (this.childTool != null && this.childTool.Activatable)
                    this.childTool.DragOver(evt);
                else
                {
                    this.childTool = this.GetDndTool(evt.Data);
                    if (this.childTool != null)
                    {
                        this.DrawingView.requestFocus();
                        this.childTool.DragOver(evt);
                    }
                    else
                        evt.Effect = DragDropEffects.None;
                }
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles drag-enter events.
        /// </summary>
        /// <param name="evt">DragEventsArgs.</param>
        public override void DragEnter(DragEventArgs evt)
        {
            try
            {
                // Starts every drag over the view with no child tool, so DragOver chooses one for
                // the new drag data.
                if (this.childTool != null)
                    this.disposeChildTool();
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Process the key event.
        /// </summary>
        /// <param name="m">Message.</param>
        /// <returns>Boolean indicating teh processing result.</returns>
        public override bool ProcessKeyMessage(Message m)
        {
            // Only key-down messages are dispatched; for any other message a fresh KeyEventArgs is
            // returned unhandled, so the result is false.
            Keys keys = EventUtil.ProcessKeyMessage(m);

            KeyEventArgs evt = new KeyEventArgs(keys);
            if (EventUtil.IsKeyDown(m))
                this.KeyDown(evt);

            return evt.Handled;
        }

        /// <summary>
        /// Handles the key-down event.
        /// </summary>
        /// <param name="evt">Key event args.</param>
        /// <returns>Boolean result the native call.</returns>
        public override bool KeyDown(KeyEventArgs evt)
        {
            try
            {
                // While an inplace editor is shown it gets the keys first. If no editor object can
                // be fetched, the shortcut lookup is skipped and the built-in keys below still
                // apply.
                if (DiagramDrawingManagerAccess.Manager.InplaceEditorManager.IsInplaceEditorShown(this.DrawingView as IDiagramView))
                {
                    //  test forwarding the keys to the inplace editor
                    IInplaceEditor editor = DiagramDrawingManagerAccess.Manager.InplaceEditorManager.GetInplaceEditor();
                    if (editor != null)
                    {
                        evt.Handled = editor.OnTranslateAccelerator(evt.KeyData);
                        return evt.Handled;
                    }
                }
                else if (this.executeActionForShortcut((int)evt.KeyData, null))
                {
                    evt.Handled = true;
                    return true;
                }
                // Escape cancels the tool, resets the selected toolbox panes and clears the
                // selection. It also clears the model clipboard when that holds elements not
                // marked as copied.
                if (evt.KeyCode == Keys.Escape)
                {
                    this.DrawingView.Cursor = Cursors.Default;
                    this.disposeChildTool();
                    this.resetToolbox();
                    IModelClipboard clipboard = ModelAccess.getInstance().getModelClipboard();
                    if (!clipboard.IsEmpty && !clipboard.IsCopied)
                        clipboard.Clear();
                    this.Diagram.DiagramSelection.clearSelection();
                    evt.Handled = true;
                }
                else if (this.childTool != null && this.childTool.Activatable)
                {
                    this.childTool.KeyDown(evt);
                    evt.Handled = true;
                }
                else if (evt.KeyData == Keys.Add)
                {
                    DrawingView.zoomIn();
                    evt.Handled = true;
                }
                else if (evt.KeyData == Keys.Subtract)
                {
                    DrawingView.zoomOut();
                    evt.Handled = true;
                }
                else if (evt.KeyData == Keys.Divide)
                {
                    DrawingView.setActualSize();
                    evt.Handled = true;
                }
                else if (evt.KeyData == Keys.Multiply)
                {
                    DrawingView.fitInWindow();
                    evt.Handled = true;
                }
                else if (evt.KeyCode == Keys.Right)
                {
                    this.OnArrowKeyDown(1, 0);
                    evt.Handled = true;
                }
                else if (evt.KeyCode == Keys.Left)
                {
                    this.OnArrowKeyDown(-1, 0);
                    evt.Handled = true;
                }
                else if (evt.KeyCode == Keys.Up)
                {
                    this.OnArrowKeyDown(0, -1);
                    evt.Handled = true;
                }
                else if (evt.KeyCode == Keys.Down)
                {
                    this.OnArrowKeyDown(0, 1);
                    evt.Handled = true;
                }
                else if (evt.KeyCode == Keys.Next)
                {
                    this.OnPageDown();
                    evt.Handled = true;
                }
                else if (evt.KeyCode == Keys.Prior)
                {
                    this.OnPageUp();
                    evt.Handled = true;
                }
                else if (evt.KeyCode == Keys.Insert)
                {
                    // Insert only applies to a single selected node, because OnInsert casts the
                    // first selected element to IDiagramNode.
                    if (this.Diagram.DiagramSelection.SelectedCount == 1 && this.Diagram.DiagramSelection.FirstSelectedElement is IDiagramNode)
                    {
                        this.OnInsert();
                        evt.Handled = true;
                    }
                }
                else if (evt.KeyCode == Keys.F2)
                {
                    // F2 runs the action registered for that key with the selected element's model
                    // reference as subject. KeyValue holds only the key code, without modifiers.
                    if (this.Diagram.DiagramSelection.SelectedCount == 1)
                        evt.Handled = this.executeActionForShortcut(evt.KeyValue, this.Diagram.DiagramSelection.FirstSelectedElement.ElementReference);
                }
                else if (evt.KeyCode == Keys.F10 && Control.ModifierKeys == Keys.Alt)
                {
                    // Alt+F10 opens the context menu at a fixed point in the view and passes no
                    // action context.
                    this.DiagramView.ShowContextMenu(new Point(200, 200), null);
                }
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }

            return evt.Handled;
        }

        /// <summary>
        /// Handles the native Insert key
        /// </summary>
        private void OnInsert()
        {
            // Builds a New Diagram action context naming the diagram's registration class, the
            // diagram, the selected element as subject and the create-new group. The menu then
            // opens at the top-right corner of the node's display box.
            IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.NewDiagram, false);
            ActionsAccess.ContextCreator.AddContextParameter(context, "$diagramRegistrationClass", this.Diagram.DiagramRegclass);
            ActionsAccess.ContextCreator.AddContextParameter(context, "$diagram", this.Diagram.DiagramReference);
            ActionsAccess.ContextCreator.AddContextParameter(context, "$subject", this.Diagram.DiagramSelection.FirstSelectedElement.ElementReference);
            ActionsAccess.ContextCreator.AddContextParameter(context, "$groupName", "$diagram.basic.create_new");
            IDiagramNode diagNode = (IDiagramNode)this.Diagram.DiagramSelection.FirstSelectedElement;
            Rectangle diagBox = ((IVisibleObject)diagNode).DisplayBox;
            Point p = new Point(diagBox.Right, diagBox.Top);
            this.DiagramView.ShowContextMenu(p, context);
        }

        /// <summary>
        /// Handles the native PageUp key
        /// </summary>
        private void OnPageUp()
        {
            // Finds the single parent shared by all selected elements; if parents differ or
            // nothing is selected, parent stays null and the key does nothing.
            ICollection elems = this.Diagram.DiagramSelection.SelectedDiagramElements;
            IDiagramElement parent = null;
            foreach (IDiagramElement diagel in elems)
            {
                if (parent == null)
                    parent = diagel.Parent;
                else if (diagel.Parent != parent)
                {
                    parent = null;
                    break;
                }
            }
            if (parent != null)
            {
                // Going up from a top-level element clears the selection instead of selecting the
                // root node.
                if (parent == this.Diagram.RootDiagramNode)
                {
                    this.Diagram.DiagramSelection.clearSelection();
                    this.DrawingView.requestFocus();
                }
                else
                    this.Diagram.DiagramSelection.setSelection(parent.Id);
            }
        }

        /// <summary>
        /// Handles the native PageDown key
        /// </summary>
        private void OnPageDown()
        {
            // Goes down one level: from the root when nothing is selected, from the last selected
            // element when one is selected, and not at all for a multi-selection.
            int count = this.Diagram.DiagramSelection.SelectedCount;
            IDiagramElement diagel = null;
            if (count == 0)
                diagel = this.Diagram.RootDiagramNode;
            else if (count == 1)
                diagel = this.Diagram.DiagramSelection.LastSelectedElement;
            if (diagel != null && diagel.ElementContainer != null)
            {
                // Hidden and filtered children are skipped; StableSort keeps the container order
                // for children whose positions compare equal, and the first child in sorted order
                // is selected and scrolled into view.
                ArrayList children = this.filterHiddenElements(diagel.ElementContainer.getDiagramElements());
                IComparer cmp = ShapeYXPositionComparer.Instance;
                SortUtil.StableSort(children, cmp);
                IDiagramElement child = (IDiagramElement)children[0];
                this.Diagram.DiagramSelection.setSelection(child.Id);
                this.DrawingView.scrollToShape(child, false);
            }
        }

        /// <summary>
        /// Handles the four arrow keys; dx and dy encode the direction.
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        private void OnArrowKeyDown(int dx, int dy)
        {
            // Ctrl+arrow moves the selection one step as an undoable command; Update repaints the
            // view at once so the move shows before the next key repeat.
            if (Control.ModifierKeys == Keys.Control)
            {
                //  move selected elements in the wanted direction by absolute value
                if (this.Diagram.DiagramSelection.SelectedCount > 0)
                {
                    string desc = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Move.Text");
                    CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new MoveSelectedElementsCommand(this.Diagram, new Point(dx, dy), desc));
                    this.DrawingView.Control.Update();
                }
            }
            else
            {
                // Without Ctrl, the arrows move the selection among the visible siblings of the
                // last selected element.
                IDiagramElement active = this.Diagram.DiagramSelection.LastSelectedElement;
                if (active == null)
                    return;

                //  sort the elements from top to bottom and left to right
                ICollection collection = this.filterHiddenElements(active.Parent.ElementContainer.getDiagramElements());

                //  if SHIFT key is pressed then copy the values in a new array
                ArrayList elements = null;
                // With Shift, only nodes that do not stand for a property reference take part, so
                // range selection never spans links or property rows.
                if (Control.ModifierKeys == Keys.Shift)
                {  // filter non-visible - diagram nodes
                    elements = new ArrayList();
                    foreach (IDiagramElement diagel in collection)
                    {
                        if (diagel is IDiagramNode && !diagel.ElementReference.IsPropertyReference) 
                            elements.Add(diagel);
                    }
                }
                else
                    elements = new ArrayList(collection);

                IComparer cmp = null;
                int direction = 0;
                // Horizontal keys use the X-then-Y comparer and vertical keys the Y-then-X
                // comparer; the non-zero component, +1 or -1, is the step through the sorted list.
                if (dx != 0)
                {
                    cmp = ShapeXYPositionComparer.Instance;
                    direction = dx;
                }
                else
                {
                    cmp = ShapeYXPositionComparer.Instance;
                    direction = dy;
                }
                SortUtil.StableSort(elements, cmp);

                // Example: sorted siblings [A, B, C] with B active and Right pressed gives index
                // 1, nextIndex 2, so C is selected. At either end of the list nextIndex falls
                // outside the range and nothing changes.
                int index = elements.IndexOf(active);
                int nextIndex = index + direction;

                if (nextIndex >= 0 && nextIndex < elements.Count)
                {
                    //  if Shift is pressed then works only with nodes and select multiple diagram elements
                    if (Control.ModifierKeys == Keys.Shift)
                    {
                        // Shift selects every element from the first selected one to the target,
                        // inclusive and in either direction; for example firstIndex 0 and
                        // nextIndex 2 selects elements 0, 1 and 2.
                        IDiagramElement first = this.Diagram.DiagramSelection.FirstSelectedElement;
                        int firstIndex = elements.IndexOf(first);
                        ArrayList list = new ArrayList();
                        this.copyArrayRange(elements, list, firstIndex, nextIndex);
                        this.Diagram.DiagramSelection.setSelection(list, new ApplicableShape[]{});
                    }
                    else
                    {
                        IDiagramElement loc = (IDiagramElement)elements[nextIndex];
                        this.Diagram.DiagramSelection.setSelection(loc.Id);
                    }

                    // Scrolls to the element that became last selected, which keeps keyboard
                    // navigation visible.
                    IDiagramElement lastSelected = this.Diagram.DiagramSelection.LastSelectedElement;
                    this.DrawingView.scrollToShape(lastSelected, false);
                }
            }
        }

        /// <summary>
        /// Filters all non-visible diagram elements.
        /// </summary>
        /// <param name="elements">The elemenst that should be filtered.</param>
        /// <returns>All found diagram elements.</returns>
        private ArrayList filterHiddenElements(ICollection elements)
        {
            // Keeps only elements that the diagram's visibility settings neither filter nor hide.
            // It returns a new list, so callers can sort it without changing the container's
            // order.
            ArrayList diagElements = new ArrayList();
            foreach (IDiagramElement diagel in elements)
            {
                if (!this.Diagram.DiagramVisibility.IsElementFiltered(diagel) && !this.Diagram.DiagramVisibility.IsElementHidden(diagel))
                    diagElements.Add(diagel);
            }
            return diagElements;
        }

        /// <summary>
        /// Handles lost-focus events.
        /// </summary>
        /// <param name="evt">Event args.</param>
        public override void LostFocus(EventArgs evt)
        {
            try
            {
                // Losing focus ends any tool and removes hover handles, so no half-finished
                // gesture survives a switch to another control.
                this.disposeChildTool();
                if (this.myMoveOverManager != null)
                    this.myMoveOverManager.DeactivateHandles();
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        /// <summary>
        /// Handles menu-popup events.
        /// </summary>
        /// <param name="args">Event args.</param>
        public override void MenuPopup(EventArgs args)
        {
            try
            {
                // Opening a menu cancels the current tool, so the menu command does not run in the
                // middle of a gesture.
                this.disposeChildTool();
            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DiagramBasics", this, exc);
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Only activatable tools are deactivated, but the field and the cursor are always reset.
        /// </summary>
        private void disposeChildTool()
        {
            if (this.childTool != null && this.childTool.Activatable)
                this.childTool.deactivate();
            this.childTool = null;
            this.DrawingView.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reads the Movable flag of the node's shape.
        /// </summary>
        private bool canMove(IDiagramNode diagNode)
        {
            return ((IShape)diagNode).Movable;
        }

        /// <summary>
        /// Ctrl-adding a node is refused when one of its model ancestors is selected, or when it is
        /// an ancestor of a selected non-link element. Ancestors are walked until an element of the
        /// project category is reached. With an empty selection, or for a link, the answer is true.
        /// </summary>
        private bool canSelectWithCtrl(IDiagramElement diagElem)
        {
            bool isSelectable = true;
            if (this.Diagram.DiagramSelection.SelectedCount > 0 && diagElem is IDiagramNode)
            {
                Entity par = diagElem.ElementEntity;
                // The walk stops at the first project-category ancestor, or as soon as a selected
                // ancestor sets isSelectable to false.
                while (isSelectable)
                {
                    par = ((Element)par).getParent();
                    if (((Element)par).getMetaInfo().TheMetaCategory == "Category_Project")
                        break;
                    else
                        isSelectable = !this.Diagram.DiagramSelection.isSelected(((Element)par).getUniqueName().getID());
                }
                if (isSelectable)
                {
                    // The clicked element's ID is compared with every ancestor of each selected
                    // element; a match means the clicked element contains something already
                    // selected.
                    int key = ((Element)diagElem.ElementEntity).getUniqueName().getID();
                    foreach (IDiagramElement selectedelem in this.Diagram.DiagramSelection.SelectedDiagramElements)
                    {
                        if (!(selectedelem is IDiagramLink))
                        {
                            par = selectedelem.ElementEntity;
                            while (isSelectable)
                            {
                                par = ((Element)par).getParent();
                                if (((Element)par).getMetaInfo().TheMetaCategory == "Category_Project")
                                    break;
                                else
                                    isSelectable = !(((Element)par).getUniqueName().getID() == key);
                            }
                        }
                    }
                }
            }
            return isSelectable;
        }

        /// <summary>
        /// Builds the Shift-click range. With no first selection, or a click on that same element,
        /// only the clicked element is returned. Elements under different parents give an empty
        /// collection.
        /// </summary>
        private ICollection canSelectWithShift(IDiagramElement diagElem)
        {
            // method fetches collection of shapes located between first selected element and current one
            ArrayList selElements = new ArrayList();
            IDiagramElement firstSelected = this.Diagram.DiagramSelection.FirstSelectedElement;
            if (firstSelected == null || firstSelected == diagElem)
            {
                selElements.Add(diagElem);
                return selElements;
            }

            //  add all diagram elements that are on the same parent level
            if (firstSelected.Parent == diagElem.Parent)
            {
                ICollection allElems = firstSelected.Parent.ElementContainer.getDiagramElements();
                ArrayList siblingElems = new ArrayList(allElems);

                //  sort the elements in a stable order; starting from left and top
                SortUtil.StableSort(siblingElems, ShapeYXPositionComparer.Instance);

                //  look for the indexes in the array; copy all elements in a new collection 
                int startIndex = siblingElems.IndexOf(firstSelected);
                // Example: siblings sorted as [A, B, C, D] with B first selected; clicking D
                // yields B, C, D, and clicking A yields B, A.
                int endIndex = siblingElems.IndexOf(diagElem);
                this.copyArrayRange(siblingElems, selElements, startIndex, endIndex);
            }

            return selElements;
        }

        /// <summary>
        /// Copies source[firstIndex..lastIndex] inclusive, walking backwards when firstIndex is
        /// larger; for example 3 and 1 yield items 3, 2, 1, and equal indexes yield one item.
        /// </summary>
        private void copyArrayRange(ArrayList source, ArrayList dest, int firstIndex, int lastIndex)
        {
            if (firstIndex < lastIndex)
            {
                for (int i = firstIndex; i <= lastIndex; ++i)
                    dest.Add(source[i]);
            }
            else
            {
                for (int i = firstIndex; i >= lastIndex; --i)
                    dest.Add(source[i]);
            }
        }

        /// <summary>
        /// Looks up a tool by type name and element registration class for this view; callers treat
        /// a null result as no tool being registered.
        /// </summary>
        private ITool createTool(string toolType, string elemRegclass)
        {
            return CreateToolUtil.createTool(toolType, elemRegclass, this.DiagramView);
        }

        /// <summary>
        /// Transferred diagram elements take priority; only when the drag carries none is the
        /// toolbox selection tried.
        /// </summary>
        protected virtual ITool GetDndTool(IDataObject dataObject)
        {
            ITool tool = this.doDragTool(dataObject);
            if (tool == null)
                tool = this.doCreationTool();
            return tool;
        }

        /// <summary>
        /// Only a data object carrying ElementTransferDataFormat with at least one element yields a
        /// tool. The tool is marked activatable so later DragOver and DragDrop events go to it.
        /// </summary>
        protected virtual ITool doDragTool(IDataObject dataObject)
        {
            ITool tool = null;

            ElementTransferDataFormat format = dataObject.GetData(typeof(ElementTransferDataFormat)) as ElementTransferDataFormat;
            if (format != null)
            {
                Element[] elements = format.GetElements();
                if (elements != null && elements.Length > 0)
                {
                    tool = this.createTool("Drag_And_Drop", null);
                    if (tool != null)
                    {
                        tool.setData(elements);
                        tool.Activatable = true;
                        this.DrawingView.requestFocus();
                    }
                }
            }

            return tool;
        }

        /// <summary>
        /// Turns the toolbox's selected create action into a node or link creation tool; any other
        /// selection or action kind gives null. This runs on every MouseMove without an active
        /// tool, which is how the toolbox selection reaches the diagram.
        /// </summary>
        protected virtual ITool doCreationTool()
        {
            ITool tool = null;
            ICreateElementAction action = ActionsAccess.ToolboxManager.SelectedAction as ICreateElementAction;
            if (action != null)
            {
                IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.New, false);
                ActionsAccess.ContextCreator.AddContextParameter(context, "$diagramRegistrationClass", this.Diagram.DiagramRegclass);
                ActionsAccess.ContextCreator.AddContextParameter(context, "$diagram", this.Diagram.DiagramReference);
                
                if (ActionKind.CreateNode == action.Kind)
                    tool = this.createTool("Create_Node", action.ElementRegistrationClass);
                else if (ActionKind.CreateLink == action.Kind)
                    tool = this.createTool("Create_Link", action.ElementRegistrationClass);

                if (tool != null)
                {
                    tool.DrawingView = this.DrawingView;
                    this.DrawingView.Cursor = Cursors.Cross;
                    // The creation tool receives a New action context that names the diagram,
                    // together with the action, and the cross cursor marks creation mode.
                    tool.setData(new object[]{context, action});
                    tool.Activatable = true;
                }
            }
            return tool;
        }

        /// <summary>
        /// Calls Reset on each selected toolbox pane so Escape also clears the toolbox selection; a
        /// null pane list is skipped.
        /// </summary>
        private void resetToolbox()
        {
            System.Collections.Generic.List<IToolboxPane> panes = ActionsAccess.ToolboxManager.SelectedPanes;
            if(panes!=null)
            {
                foreach (IToolboxPane pane in panes)
                {
                    pane.Reset();
                }
            }
        }

        /// <summary>
        /// myLastFoundHandle remembers the handle under the pointer. On a change, the old handle
        /// gets its leave call and the cursor is reset. A new enabled and visible handle gets its
        /// enter call and its own cursor, and the same handle found twice causes no calls.
        /// </summary>
        private void updateCursorAboveHandle(IDiagramElement diagel, MouseEventArgs evt)
        {
            IHandle foundHandle = diagel == null ? this.Diagram.findHandle(evt.X, evt.Y, true) : this.Diagram.findHandle(diagel, evt.X, evt.Y);
            if (this.myLastFoundHandle != null && (foundHandle == null || foundHandle != this.myLastFoundHandle))
            {
                // reset old cursor set by handler
                this.DrawingView.Cursor = Cursors.Default;
                this.myLastFoundHandle.MouseLeaveHandle(evt);
                this.myLastFoundHandle = null;
            }
            if (foundHandle != null && foundHandle.Enabled && foundHandle.Visible && foundHandle != this.myLastFoundHandle)
            {
                if (foundHandle.Cursor != null)
                    this.DrawingView.Cursor = foundHandle.Cursor;
                this.myLastFoundHandle = foundHandle;
                this.myLastFoundHandle.MouseEnterHandle(evt);
            }
        }

        /// <summary>
        /// Batch callbacks: the mouse or drag event arrives as the first element of the data array
        /// passed to Diagram.execute.
        /// </summary>
        private void invokeChildToolMouseUp(params object[] data)
        {
            MouseEventArgs evt = data[0] as MouseEventArgs;
            this.childTool.MouseUp(evt);
        }

        private void invokeChildToolMouseDown(params object[] data)
        {
            MouseEventArgs evt = data[0] as MouseEventArgs;
            this.childTool.MouseDown(evt);
        }

        private void invokeChildToolDragDrop(params object[] data)
        {
            DragEventArgs evt = data[0] as DragEventArgs;
            this.childTool.DragDrop(evt);
        }

        /// <summary>
        /// Looks up actions bound to the key in the New Diagram area. It gives them the diagram, a
        /// zero-size bounds at the last click and the optional subject. It runs the first one that
        /// applies and whose UI shortcut is missing or equal to the key, and returns false when
        /// none ran.
        /// </summary>
        private bool executeActionForShortcut(int keyData, Element subject)
        {
            bool handled = false;
            IAction[] actions = ActionsAccess.ActionRegistry.GetActions(keyData, ActionUseArea.NewDiagram);
            if (actions.Length > 0)
            {
                IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.NewDiagram, subject == null);
                Point point = this.DrawingView.LastClick;
                Hashtable ht = new Hashtable();
                ht["$diagram"] = this.Diagram.DiagramReference;
                ht["$bounds"] = new Rectangle(point, Size.Empty);
                if (subject != null)
                    ht["$subject"] = subject;
                ActionsAccess.ContextCreator.AddContextParameters(context, ht);

                for (int i = 0; i < actions.Length; ++i)// execute the first action with the given shortcut
                {
                    if (actions[i].IsApplicable(context) && actions[i].CanApply(context))
                    {
                        IActionUIDescriptor descriptor = actions[i].GetUIDescriptor(context);
                        if (descriptor == null || descriptor.ShortcutCode == keyData)
                        {
                            ActionsUtil.ExecuteUndoableAction(actions[i], context);
                            handled = true;
                            break;
                        }
                    }
                }
            }
            return handled;
        }

        #endregion

        #region Helper Classes

        /// <summary>
        /// The class that supports undo for the undoable move command.
        /// </summary>
        private class MoveSelectedElementsCommand : IUndoableCommand, ICommand
        {
            /// <summary>
            /// Holds one undo context, for the diagram of this command, and reports it to the undo
            /// system.
            /// </summary>
            private IUndoContext[] myUndoContexts;

            private IDiagramDrawing myDiagram;
            private Point myDelta = Point.Empty;
            private string myDescription;

            /// <summary>
            /// delta is a step count per axis, not pixels, when snapping is on.
            /// </summary>
            public MoveSelectedElementsCommand(IDiagramDrawing diagram, Point delta, string description)
            {
                this.myDiagram = diagram;
                this.myDelta = delta;
                this.myDescription = description;
                // The undo contexts are held per instance, so each command keeps the context of
                // its own diagram.
                myUndoContexts = new IUndoContext[]{UndoContext.CreateContextForDiagram(diagram.DiagramReference)};
            }

            #region Implementation of IUndoableCommand

            public string Description
            {
                get
                {
                    return this.myDescription;
                }
            }

            #endregion

            #region Implementation of IHistoryCommand

            public IUndoContext[] GetUndoContexts()
            {
                return myUndoContexts;
            }

            #endregion

            #region Implementation of ICommand

            /// <summary>
            /// Runs the move as one diagram batch; the selection is read when Execute runs, not
            /// when the command is built.
            /// </summary>
            public void Execute()
            {
                this.myDiagram.execute(new DiagramBatch(this.moveSelectedShapes), null);
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Only movable elements move. With snapping on, each moves by delta times the grid
            /// size and is then placed on the nearest grid point; without snapping it moves by
            /// delta itself, one unit per key press.
            /// </summary>
            private void moveSelectedShapes(params object[] data)
            {
                Point delta = this.myDelta;
                foreach (IDiagramElement diagel in this.myDiagram.DiagramSelection.SelectedDiagramElements)
                {
                    if (((IShape)diagel).Movable)
                    {
                        if (this.myDiagram.SnapToGrid)
                        {
                            // Example: grid 10 by 10, location (23, 40) and delta (1, 0) give the
                            // point (33, 40), which getNearestGridPoint then snaps.
                            Point p = this.myDiagram.getNearestGridPoint(diagel.Location.X + delta.X * this.myDiagram.GridSize.Width, diagel.Location.Y + delta.Y * this.myDiagram.GridSize.Height);
                            diagel.Location = p;
                        }
                        else
                            diagel.moveBy(delta);
                    } // IsMovable
                }
            }

            #endregion
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Press point saved by MouseDown and reused by MouseDrag to replay the press.
        /// </summary>
        private Point myLastMouseDownPoint = Point.Empty;
        /// <summary>
        /// Handle that last received MouseEnterHandle, kept so it can get MouseLeaveHandle when the
        /// pointer moves off it.
        /// </summary>
        private IHandle myLastFoundHandle;
        /// <summary>
        /// The tool currently handling events; null means this class decides how to handle the next
        /// event.
        /// </summary>
        private ITool childTool;
        /// <summary>
        /// Set by MouseDown for a plain click on an already selected element and read by MouseUp to
        /// start inplace editing.
        /// </summary>
        private bool myShowInplace;
        /// <summary>
        /// Created on the first hover; draws move-over handles and is told to remove them on leave
        /// and on focus loss.
        /// </summary>
        private MoveOverManager myMoveOverManager;

        #endregion
    }
}
