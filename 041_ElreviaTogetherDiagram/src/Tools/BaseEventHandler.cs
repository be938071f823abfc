/*
 * Routes the mouse, keyboard, drag-and-drop, focus and menu events of a diagram view. Each event
 * goes either to the one tool held in the field tool or to default behaviour: selection changes,
 * handle hover cursors, zoom, keyboard navigation, nudging, and deleting subselected link points.
 * A mouse down updates the selection, starts an area-selection tool on empty space, or starts a
 * tool for an enabled handle. A later drag with no active tool builds a node or link drag tool and
 * replays the press at hitPoint. While a tool reports Activatable most events are forwarded to it,
 * and MouseUp, DragDrop, reset and Escape drop it once it stops being activatable. Subclasses plug
 * in through virtual hooks such as createSpecificTool, GetDndTool, doCreationTool and the OnKey
 * methods.
 */
using System;
using System.Drawing;
using System.Collections;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.DrawingSurface.Util;

using System.Windows.Forms;

namespace Elrevia.Together.Diagram.Tools
{
	/// <summary>
	/// Handles mouse, keyboard and drag-and-drop input of a diagram view.
	/// </summary>
	public class BaseEventHandler: BaseTool 
	{
		/// <summary>
		/// The handle over whom the cursor moves
		/// </summary>
		private IHandle overHandle = null;

		protected IDDrawing Diagram
		{
			get { return DiagramView.Diagram; }
		}
		
		/// <summary>
		/// The view is cast on every access, so a view that is not an IDView makes each handler
		/// that reads Diagram throw; the try-wrapped handlers swallow that exception.
		/// </summary>
		protected IDView DiagramView
		{
			get{ return (IDView)DrawingView; }
		}

		/**
		 * Creates a new BaseEventHandler.
		 */
		public BaseEventHandler()
		{
		}

		/**
		 * The tool that is used right now.
		 */
		private ITool tool = null;
		
		/// <summary>
		/// Set only when a plain mouse down hits an element that was already selected; MouseUp then
		/// offers an inplace editor, which gives the user a chance to start a drag first.
		/// </summary>
		private bool isClicked = false;
		
		/// <summary>
		/// Created on the first MouseMove that reaches hover handling; LostFocus deactivates its
		/// handles.
		/// </summary>
		private MoveOverManager moveOverTool;
		
		/// <summary>
		/// Static, so every handler instance shares the single checker built from canMoveOn in
		/// MoveOverHandlesCheckers.
		/// </summary>
		private static ApplicableShape appShape = null;
		
		/// <summary>
		/// View coordinates of the last press; MouseDrag replays the press here so a new drag tool
		/// starts from where the button went down, not where the first drag event arrived.
		/// </summary>
		private Point		hitPoint = Point.Empty;

		public override void MouseDown(MouseEventArgs evt)
		{
			try
			{
				// Stored before any early return so that even Shift or Ctrl presses leave the
				// correct start point for a following drag.
				hitPoint = new Point(evt.X, evt.Y);
				DrawingView.requestFocus();
				IDDrawing dgm = Diagram;
				IDNode node = Diagram.RootDiagramNode;
				int coordX = evt.X;
				int coordY = evt.Y;
				
				ApplicableShape[] elemChecker = new ApplicableShape[] {SelectableElement.Checker};
				IDElement elem = dgm.findElement(
					node,
					coordX,
					coordY,
					elemChecker);
				// Cleared on every press, so only the latest press decides whether MouseUp opens
				// an inplace editor.
				isClicked = false;
				if (elem == null)
				{
					Diagram.DiagramSelection.clearSelection();
				}
				else
				{
					bool isSelected = Diagram.DiagramSelection.isSelected(elem.Id);
					// ModifierKeys is compared for equality, so Shift+Ctrl matches neither
					// modifier branch and is handled like a plain click.
					if (Control.ModifierKeys == Keys.Shift) // Shift pressed
					{
						// Select elements from first selected to the current one
						ICollection elements = shiftElementSelection(elem);
						// Returns before the right-button and tool handling, so a Shift click only
						// changes the selection and never starts a tool.
						Diagram.DiagramSelection.setSelection(elements, new ApplicableShape[]{getShiftSelectionChecker()});
						return;
					}
					// Ctrl pressed
					else if (Control.ModifierKeys == Keys.Control)
					{
						// Ctrl toggles the element; canSelectWithCtrl lets a subclass refuse
						// adding it, while removal is always allowed.
						if (isSelected) // remove selection
						{
							Diagram.DiagramSelection.removeSelection(elem.Id);
						}
						else if (canSelectWithCtrl(elem))
						{
							Diagram.DiagramSelection.addSelection(elem.Id);
						}
						return;
					}
					// element was not shift-selected or ctrl-selected
					else if (isSelected)
					{
						// it may be inplace editor 
						isClicked = true;
					}
					else
					{
						// it is first time selected
						Diagram.DiagramSelection.setSelection(elem.Id);
					}
				}

				// The selection has already been updated at this point; a right press only cancels
				// an activatable tool and restores the cursor, and never starts one.
				if (evt.Button.Equals(MouseButtons.Right))
				{
					if ((tool != null) && tool.Activatable)
					{						
						tool.deactivate();
						tool = null;
						DrawingView.Cursor = Cursors.Default;
					}
					return;
				}

				// If there is a active tool start it.
				if ((tool != null) && tool.Activatable)
				{
					// An active tool gets the press only after the selection change above has been
					// applied.
					tool.MouseDown(evt);
					return;
				}

				if (elem == null)
				{
					// No element at mouse point
					tool = startUpTool("Select_Area", null);
					if (tool != null)
					{
						tool.MouseDown(evt);
					}
					return;
				}
				
				elem.pointTouched(hitPoint, Control.ModifierKeys == Keys.Control);
				
				// Handles are searched only after an element was hit, so a press on empty space
				// never reaches a handle here.
				IHandle handle = Diagram.findHandle(evt.X, evt.Y, true);
				if ((handle != null) && handle.Enabled)
				{
					if (handle.Type != null)
					{
						// The tool is chosen by the handle's owner kind, not by the element found
						// under the cursor; an owner that is not an IDElement ends the press with
						// no tool.
						elem = handle.Owner as IDElement;
						if (elem == null)
						{
							return;
						}
						tool = startUpTool(handle.Type, elem.Kind);
						if (tool != null)
						{
							tool.DrawingView = DrawingView;
							tool.setData(new object[]{handle, elem});
							tool.MouseDown(evt);
						}
						return;
					}
					// A handle without a Type but with its own tool runs that tool inside a
					// diagram batch; an enabled handle with neither ends the press here.
					if (handle.Tool != null)
					{
						InvokeToolMouseDown(handle.Tool, evt);
					}
					return;
				}
			}
			catch (System.Exception)
			{
			}
		}

		public override void MouseClick(MouseEventArgs evt)
		{
			// Any stored tool receives the click, even one that is no longer activatable.
			if (tool != null)
			{
				tool.MouseClick(evt);
				return;
			}
			IDDrawing dgm = Diagram;
			IDNode node = Diagram.RootDiagramNode;
			int coordX = evt.X;
			int coordY = evt.Y;
			
			ApplicableShape[] elemChecker = new ApplicableShape[] {SelectableElement.Checker};
			IDElement elem = dgm.findElement(
				node,
				coordX,
				coordY,
				elemChecker);
			if (elem == null)
			{
				return;
			}
			// The default createSpecificTool has no "Click" entry and returns null, so clicks do
			// nothing unless a subclass maps the name; a tool created here stays in the field for
			// later events.
			tool = startUpTool("Click", elem.Kind);
			if (tool != null)
			{
				tool.setData(new object[]{elem});
				tool.MouseClick(evt);
			}
		}
		
		public override void MouseDoubleClick(MouseEventArgs evt)
		{
			if (tool != null)
			{
				tool.MouseDoubleClick(evt);
				return;
			}
			IDDrawing dgm = Diagram;
			IDNode node = Diagram.RootDiagramNode;
			int coordX = evt.X;
			int coordY = evt.Y;
			
			ApplicableShape[] elemChecker = new ApplicableShape[] {SelectableElement.Checker};
			IDElement elem = dgm.findElement(
				node,
				coordX,
				coordY,
				elemChecker);
			if (elem == null)
			{
				return;
			}
			// As with "Click", the default mapping returns null for "Double_Click".
			tool = startUpTool("Double_Click", elem.Kind);
			if (tool != null)
			{
				tool.setData(new object[]{elem});
				tool.MouseDoubleClick(evt);
			}			
		}
		
		/// <summary>
		/// Passed with the Shift range to setSelection; a subclass can supply a different checker.
		/// </summary>
		protected virtual ApplicableShape getShiftSelectionChecker()
		{
			return SkipLink.Checker;
		}
		
		public override void MouseDrag(MouseEventArgs evt)
		{
			try
			{
				if ((tool != null) && tool.Activatable)
				{
					tool.MouseDrag(evt);
					return;
				}
				// With nothing selected a drag without an active tool does nothing; area selection
				// is already started by MouseDown on empty space.
				int selCount = Diagram.DiagramSelection.SelectedCount;
				if (selCount > 0)
				{
					// If we used the created tool some special problems could appear 
					// (e.g. when resize handles are available).
					// A more generic and secure solution is to create a MouseDrag
					// event when mouse down is initially invoked and mouse was
					// clicked on a selected node.
					IDElement firstSelectedElem = Diagram.DiagramSelection.FirstSelectedElement;
					// Only a single selected link gets the link tool; one node, several elements
					// or a mix all get the node tool.
					if ((selCount == 1) && (firstSelectedElem is IDLink))
					{
						tool = createMouseDragLinkTool(selCount, firstSelectedElem);
					}
					else
					{
						tool = createMouseDragNodeTool(selCount, firstSelectedElem);
					}
					if (tool != null)
					{
						// The new tool receives a synthesized press at hitPoint with the current
						// button, click count and wheel delta; this drag event itself is not
						// forwarded, so the tool sees its first drag on the next event.
						MouseEventArgs mouseDown = new MouseEventArgs(evt.Button, evt.Clicks, hitPoint.X, hitPoint.Y, evt.Delta);
						tool.MouseDown(mouseDown);
					}
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		protected virtual ITool createMouseDragNodeTool(int selectedCount, IDElement firstSelectedElement)
		{
			// The element kind is passed only for a single selected node. For example, three
			// selected elements give startUpTool("Move_Node", null).
			string elemKind = (selectedCount == 1 && firstSelectedElement is IDNode) ? firstSelectedElement.Kind : null;
			ITool ret = startUpTool("Move_Node", elemKind);
			if (ret != null)
			{
				ret.setData(new object[]{Diagram.DiagramSelection.SelectedDiagramElements});
			}
			return ret;
		}
		
		protected virtual ITool createMouseDragLinkTool(int selectedCount, IDElement firstSelectedElement)
		{
			ITool ret = startUpTool("Move_Link", firstSelectedElement.Kind);
			if (ret != null)
			{
				// The data layout {handle, element} matches tools started from a handle in
				// MouseDown, with null for the missing handle.
				ret.setData(new object[]{null, firstSelectedElement});
			}
			return ret;
		}
		
		public override void MouseEnter(EventArgs evt)
		{
		}

		public override void MouseLeave(EventArgs evt)
		{
		}

		public override void ScrollValueChanged()
		{
			if ((tool != null) && tool.Activatable)
			{
				tool.ScrollValueChanged();
			}
		}

		public override void MouseMove(MouseEventArgs evt)
		{
			try
			{
				// Order of precedence: an active tool first, then a creation tool from the hook,
				// then hover handling.
				if ((tool != null) && (tool.Activatable))
				{
					tool.MouseMove(evt);
					return;
				}
				
				// The hook is asked on every move while no tool is active, and a non-null result
				// becomes the active tool at once.
				tool = doCreationTool();
				if (tool != null)
				{
					DrawingView.requestFocus();
					tool.MouseMove(evt);
					return;
				}

				IDElement shapeUnder = Diagram.findElement(
					evt.X, 
					evt.Y, 
					MoveOverHandlesCheckers());
				// The root node is treated as nothing under the cursor, so the move-over manager
				// never hovers the diagram background.
				if ((object)shapeUnder == (object)Diagram.RootDiagramNode)
				{
					shapeUnder = null;
				}
				// Do the MouseOver-Stop
				if (moveOverTool == null)
				{
					moveOverTool = new MoveOverManager((IDrawingView)DiagramView);
				}
				moveOverTool.OnMove(evt, shapeUnder);

				// Move over handles
				showHandleCursor(null, evt);
			}
			catch (System.Exception)
			{
			}
		}
		
		/// <summary>
		/// returns the ApplicableShape[] in which the move over manager should check elements
		/// </summary>
		/// <returns></returns>
		protected virtual ApplicableShape[] MoveOverHandlesCheckers()
		{
			// Built lazily once; each call still returns a fresh one-element array around the
			// shared checker.
			if (appShape == null)
			{
				appShape = new ApplicableShape(canMoveOn);
			}
			ApplicableShape ret = appShape;
			return new ApplicableShape[] {ret};
		}
		
		public override void MouseUp(MouseEventArgs evt)
		{
			try
			{
				// Right button releases are ignored because the right press has already cancelled
				// any tool.
				if (evt.Button.Equals(MouseButtons.Right))
				{
					return;
				}
				if (tool != null)
				{
					if (tool.Activatable)
					{
						tool.MouseUp(evt);
                        // Refreshes the handle cursor for the pointer position once the tool has
                        // finished its release.
                        showHandleCursor(null, evt);
					}
					// A tool that is not activatable after its MouseUp is dropped here, restoring
					// the cursor and focus; an activatable one stays for later events.
					if ((tool != null) && !tool.Activatable)
					{
						tool = null;
						DrawingView.Cursor = Cursors.Default;
						DrawingView.requestFocus();
					}
				}
				else
				{
					// show inplace editor on mouse up so that the user have chance to start a drag on the element
					if (isClicked && (Diagram.DiagramSelection.SelectedCount == 1))
					{
						// Reached only without a tool, after a press on an already selected
						// element, and with exactly one element selected.
						IDElement elem = Diagram.DiagramSelection.FirstSelectedElement;
						IShapeInplace shapeInplace = elem.getShapeInplace(new Point(evt.X, evt.Y));
						if (shapeInplace != null)
						{
							DiagramView.ShowInplaceEditor(shapeInplace);
						}
					}
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		public override void DragDrop(DragEventArgs evt)
		{
			try
			{
				if (tool != null)
				{
					if (tool.Activatable)
					{
						tool.DragDrop(evt);
					}
					else
					{
						// A stale tool is dropped without receiving the dropped data.
						tool = null;
						DrawingView.Cursor = Cursors.Default;
						DrawingView.requestFocus();
					}
				}
			}
			catch (System.Exception)
			{
			}
		}

		public override void DragOver(DragEventArgs evt)
		{
			try
			{
				if ((tool != null) && tool.Activatable)
				{
					// Since we no longer check activation in ToolSupport.DragEnter
					// we have to do it here.
					tool.DragOver(evt);
					return;
				}

				// The hook is asked on each DragOver while no active tool exists; a null result
				// sets the effect to None, which refuses the drop.
				tool = GetDndTool(evt.Data);
				if (tool != null)
				{
					DrawingView.requestFocus();
					tool.DragOver(evt);
				}
				else
				{
					evt.Effect = DragDropEffects.None;
				}
			}
			catch (System.Exception)
			{
			}
		}

		public override void DragEnter(DragEventArgs evt)
		{
			try
			{
				if (tool != null)
				{
					// Any tool left from earlier input is cancelled before a new drag enters the
					// view.
					reset();
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		
		
		public override bool  ProcessKeyMessage(Message m)
		{
			Keys keyCode = KeyEventUtil.ProcessKeyMessage(m);
			KeyEventArgs e = new KeyEventArgs(keyCode);
			// Only key-down messages are dispatched; for any other message Handled stays false.
			if (KeyEventUtil.IsKeyDown(m))
			{
				KeyDown(e);
			}
 			return e.Handled;
		}

		public override bool KeyDown(KeyEventArgs evt)
		{
			try
			{
				// An inplace editor accelerator or a registered shortcut consumes the key before
				// Escape, tool or default handling.
				if (OnBeforeKeyDown(evt))
				{
					evt.Handled = true;
					return true;
				}

				// Escape always cancels the tool and clears the selection; no later branch matches
				// Escape, so it falls through with Handled already set.
				if (evt.KeyCode == Keys.Escape)
				{
					DrawingView.Cursor = Cursors.Default;
					reset();
					OnKeyEscape();
					Diagram.DiagramSelection.clearSelection();
					evt.Handled = true;
				}	
				else if ((tool != null) && tool.Activatable)
				{
					// Send key down only to the used tool. No other action should be done.
					if (tool.KeyDown(evt))
					{
						return true;
					}
				}

				// Zooming
				if (evt.KeyData == Keys.Add)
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
					// move element with arrow keys
				else if (evt.KeyCode == Keys.Right)
				{
					moveSelectedElementsOnKeyDown(1, 0);
					evt.Handled = true;
				}
				else if (evt.KeyCode == Keys.Left)
				{
					moveSelectedElementsOnKeyDown(-1, 0);
					evt.Handled = true;
				}
				else if (evt.KeyCode == Keys.Up)
				{
					moveSelectedElementsOnKeyDown(0, -1);
					evt.Handled = true;
				}
				else if (evt.KeyCode == Keys.Down)
				{
					moveSelectedElementsOnKeyDown(0, 1);
					evt.Handled = true;
				}
				// select next/previous element using Page Up/Page Down
				else if (evt.KeyCode == Keys.Next)
				{
					selectNextElement();
					evt.Handled = true;
				}
				else if (evt.KeyCode == Keys.Prior)
				{
					selectPrevElement();
					evt.Handled = true;
				}
				else if (evt.KeyCode == Keys.Delete)
				{
					OnDelete();
					evt.Handled = true;
				}
				else if (evt.KeyCode == Keys.Insert)
				{
					OnKeyInsert();
					evt.Handled = true;
				}
				else if (((int)evt.KeyCode >= (int)Keys.F1) && ((int)evt.KeyCode <= (int)Keys.F12))
				{
					// Handled is set before the hook runs, so a hook sees it as already true.
					evt.Handled = true;
					OnKeyF(evt);
				}
				else if (((int)evt.KeyCode >= (int)Keys.A) && ((int)evt.KeyCode <= (int)Keys.Z))
				{
					evt.Handled = true;
					OnKeyLetters(evt);
				}
				else if (((int)evt.KeyCode >= (int)Keys.NumPad0 && (int)evt.KeyCode <= (int)Keys.NumPad9) 
					|| ((int)evt.KeyCode >= (int)Keys.D0) && ((int)evt.KeyCode <= (int)Keys.D9))
				{
					evt.Handled = true;
					OnKeyNumbers(evt);
				}
			}
			catch (System.Exception)
			{
			}
			// Any exception is swallowed, and whatever Handled held at that moment is returned.
			return evt.Handled;
		}





		/// <summary>
		/// Does special handing for key events before the current tool processes them.
		/// </summary>
		/// <param name="evt">the key event</param>
		/// <returns>true to prevent further processing of the key event, false else</returns>
		protected virtual bool OnBeforeKeyDown(KeyEventArgs evt)
		{
			// An active inplace editor gets the first chance at the key.
			IInplaceEditor editor = DiagramView.ActiveEditor;
			if (editor != null)
			{
				if (editor.OnTranslateAccelerator(evt.KeyData))
				{
					return true;
				}
			}

			return executeActionForShortcut(evt.KeyData);
		}

		/// <summary>
		/// Executes an action that is registered as shortcut with the passed key data
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected virtual bool executeActionForShortcut(Keys keyData)
		{
			// Default has no shortcuts; subclasses return true when they ran an action.
			return false;
		}
		
		
		/// <summary>
		/// Processes the key Escape
		/// </summary>
		protected virtual void OnKeyEscape()
		{
		}
		
		protected virtual void OnKeyInsert()
		{
		}
		
		/// <summary>
		/// Processes the keys F1...F12
		/// </summary>
		/// <param name="evt"></param>
		protected virtual void OnKeyF(KeyEventArgs evt)
		{
		}
		
		/// <summary>
		/// Gets called when a character key is pressed
		/// </summary>
		/// <param name="evt"></param>
		protected virtual void OnKeyLetters(KeyEventArgs evt)
		{
		}
		
		/// <summary>
		/// Gets called when a number key is pressed
		/// </summary>
		/// <param name="evt">the number key</param>
		protected virtual void OnKeyNumbers(KeyEventArgs evt)
		{
		}

		/// <summary>
		/// Removes the subselected intermediate points of each selected link and always keeps the
		/// first and last point. For example, points 0 to 4 with {1, 3} subselected become points
		/// 0, 2 and 4. Other selected elements are left untouched by default.
		/// </summary>
		protected virtual void OnDelete()
		{
			ArrayList pointsToDelete, newPoints;
			int j;
			foreach (IDElement selElement in Diagram.DiagramSelection.SelectedDiagramElements)
			{
				if(selElement is IDLink)
				{
					IDLink link = (IDLink)selElement;
					if(link.SubSelectedPointIndices.Count != 0)
					{
						pointsToDelete = new ArrayList(link.SubSelectedPointIndices);
						newPoints = new ArrayList();
						newPoints.Add(link.LinkShape.getPointAt(0));
						for(j = 1; j < link.LinkShape.PointCount - 1; j++)
						{
							if(!pointsToDelete.Contains(j))
							{
								newPoints.Add(link.LinkShape.getPointAt(j));
							}
						}
						newPoints.Add(link.LinkShape.getPointAt(link.LinkShape.PointCount - 1));
						link.LinkShape.setPoints(newPoints);
					}
				}
			}
			
		}
		
		private void selectPrevElement()
		{
			// Page Up moves the selection to the common parent. An empty selection, or elements
			// with different parents, leaves the selection unchanged.
			ICollection elements = Diagram.DiagramSelection.SelectedDiagramElements;
			IDElement parentElem = null;
			foreach (IDElement elem in elements)
			{
				if (parentElem == null)
				{
					parentElem = elem.Parent;
				}
				else if (elem.Parent != parentElem)
				{
					parentElem = null;
					break;
				}
			}
			
			if (parentElem != null)
			{
				// The root is never selected; reaching it clears the selection instead.
				if (parentElem == Diagram.RootDiagramNode)
				{
					Diagram.DiagramSelection.clearSelection();
					DrawingView.requestFocus();
				}
				else
				{
					Diagram.DiagramSelection.setSelection(parentElem.Id);
				}
			}
		}
		
		
		private void selectNextElement()
		{
			int selCount = Diagram.DiagramSelection.SelectedCount;
			IDElement element = null;
			// Zero selected starts from the root's children and one selected from that element's
			// children; with more than one selected nothing happens.
			if (selCount == 0)
			{
				element = Diagram.RootDiagramNode;
			}
			else if (selCount == 1)
			{
				element = Diagram.DiagramSelection.LastSelectedElement;
			}
			if ((element != null) && (element.ElementContainer != null))
			{
				ArrayList elements = filterHiddenElements(element.ElementContainer.getDiagramElements());
				IComparer sorter = ShapeYXPositionComparer.Instance;
				SortUtil.StableSort(elements, sorter);
                // The first visible child in top-to-bottom, then left-to-right order is chosen;
                // with no visible child the indexing throws and KeyDown swallows the exception.
                IDElement elem = (IDElement)elements[0];
				Diagram.DiagramSelection.setSelection(elem.Id);
				DrawingView.scrollToShape(elem, false);
			}
		}

		private void moveSelectedElementsOnKeyDown(int deltaX, int deltaY)
		{
			// Ctrl with an arrow moves the selection; without Ctrl the arrows move the selection
			// to a neighbouring sibling instead.
			if (Control.ModifierKeys == Keys.Control)
			{
				if (Diagram.DiagramSelection.SelectedCount > 0)
				{
					MoveSelectedElements(new Point(deltaX, deltaY));
					// Forces an immediate repaint so that repeated key presses show each step.
					DrawingView.Control.Update();
				}
			}
			else
			{
				IDElement lastSelElem = Diagram.DiagramSelection.LastSelectedElement;
				if (lastSelElem == null)
				{
					return;
				}
				
				ArrayList elemsToSelect = getPossibleElementsToSelectOnKeyDown(lastSelElem);
				if (elemsToSelect == null)
				{
					return;
				}

				IComparer sorter = null;
				int moveDomain = 0;
				if (deltaX != 0)
				{
					// Horizontal steps sort by X then Y, vertical steps by Y then X, and the delta
					// becomes a step in that order. For example, siblings [A, B, C] with B last
					// selected and Left pressed give index 1 - 1 = 0, which selects A.
					sorter = ShapeXYPositionComparer.Instance;
					moveDomain = deltaX;
				}
				else
				{
					sorter = ShapeYXPositionComparer.Instance;
					moveDomain = deltaY;
				}
				SortUtil.StableSort(elemsToSelect, sorter);
				int index = elemsToSelect.IndexOf(lastSelElem);
				int indexToSelect = index + moveDomain;
				// A step past either end of the list leaves the selection unchanged.
				if (indexToSelect >= 0 && indexToSelect < elemsToSelect.Count)
				{
					if (Control.ModifierKeys == Keys.Shift)
					{
						IDElement firstSelElem = Diagram.DiagramSelection.FirstSelectedElement;
						int indexOfFirstSelElem = elemsToSelect.IndexOf(firstSelElem);
						
						ArrayList elemsToSel = new ArrayList();
						// Shift selects the inclusive range from the first selected element to the
						// target, in sorted order.
						addElementsBetween(elemsToSelect, elemsToSel, indexOfFirstSelElem, indexToSelect);
						Diagram.DiagramSelection.setSelection(elemsToSel, new ApplicableShape[0]);
					}
					else
					{
						IDElement toSelect = (IDElement)elemsToSelect[indexToSelect];
						Diagram.DiagramSelection.setSelection(toSelect.Id);
					}
					IDElement newLastSelElem = Diagram.DiagramSelection.LastSelectedElement;
					DrawingView.scrollToShape(newLastSelElem, false);
				}
			}
		}
		
		protected virtual void MoveSelectedElements(Point delta)
		{
			doMoveSelectedElements(delta);
		}
		
		protected internal void doMoveSelectedElements(Point delta)
		{
			// Unmovable elements are skipped.
			foreach(IDElement elem in Diagram.DiagramSelection.SelectedDiagramElements)
			{
				if(elem.Movable)
				{
					// With snap-to-grid the delta counts grid cells. For example, grid 10x10,
					// location (23,40) and delta (1,0) give getNearestGridPoint(33,40); otherwise
					// the element moves by one pixel per unit.
					if (Diagram.SnapToGrid)
					{
						Point loc = Diagram.getNearestGridPoint(elem.Location.X + delta.X * Diagram.GridSize.Width,
							elem.Location.Y + delta.Y * Diagram.GridSize.Height);
						elem.Location = loc;
					}
					else
					{
						elem.moveBy(delta);
					}
				}
			}
		}

		protected virtual ArrayList getPossibleElementsToSelectOnKeyDown(IDElement lastSelElem)
		{
			// Candidates are the visible siblings from the parent's container; an element without
			// a parent would throw here.
			return filterHiddenElements(lastSelElem.Parent.ElementContainer.getDiagramElements());
		}
		
		protected ArrayList filterHiddenElements(ICollection elements)
		{
			// Keeps elements that are neither filtered nor hidden, in their original order.
			ArrayList elementList = new ArrayList();
			foreach (IDElement elem in elements)
			{
				if (!Diagram.DiagramVisibility.IsElementFiltered(elem) && !Diagram.DiagramVisibility.IsElementHidden(elem.Id))
				{
					elementList.Add(elem);
				}
			}
			return elementList;
		}
		
		public override void LostFocus(EventArgs evt)
		{
			try
			{
				// Losing focus cancels any tool and switches off move-over handles.
				reset();
				if (moveOverTool != null)
				{
					moveOverTool.DeactivateHandles();
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		public override void MenuPopup(EventArgs args)
		{
			try
			{
				// Opening a context menu cancels any tool so the menu does not interleave with a
				// running gesture.
				reset();
			}
			catch (System.Exception)
			{
			}
		}
		
		private void reset()
		{
			// Recover from possible wrong behaviour
			if ((tool != null) && tool.Activatable)
			{
				tool.deactivate();
			}
			tool = null;
			DrawingView.Cursor = Cursors.Default;
		}


		protected virtual ITool GetDndTool(IDataObject dataObject)
		{
			// Hook method into which the drop tools can be created
			return null;
		}
		
		protected virtual ITool doCreationTool()
		{
			// Hook method into which creation tools can be created
			return null;
		}
		
		private bool isMovable(IDNode nodeToCheck)
		{
			return nodeToCheck.Movable;
		}
		
		/// <summary>
		/// Hook, by default true; it is consulted only when Ctrl adds an element, never when it
		/// removes one.
		/// </summary>
		protected virtual bool canSelectWithCtrl(IDElement diagElem)
		{
			return true;
		}
		
		private ICollection shiftElementSelection(IDElement clickedElement)
		{
			System.Collections.ArrayList elements = new System.Collections.ArrayList();
			IDElement firstSelElem = Diagram.DiagramSelection.FirstSelectedElement;
			// With no first selection, or a click on it, the range is just the clicked element.
			if ((firstSelElem == null) || (firstSelElem == clickedElement))
			{
				elements.Add(clickedElement);
			}
			else if (firstSelElem.Parent == clickedElement.Parent)
			{
				// then is siblings
				ICollection sibl = firstSelElem.Parent.ElementContainer.getDiagramElements();
				ArrayList siblings = new ArrayList(sibl);
				SortUtil.StableSort(siblings, ShapeYXPositionComparer.Instance);
				int index1 = siblings.IndexOf(firstSelElem);
				int index2 = siblings.IndexOf(clickedElement);
				
				// Both ends are included and the order follows the click direction. For example,
				// the first element at index 4 and the clicked one at 1 add indices 4, 3, 2, 1.
				addElementsBetween(siblings, elements, index1, index2);
			}
			return elements;
		}

		private void addElementsBetween(System.Collections.ArrayList al1, System.Collections.ArrayList al2, int index1, int index2)
		{
			// Adds all elements from index1 to index2 to al2
			if (index1 < index2)
			{
				for (int i = index1; i <= index2; i++)
				{
					al2.Add(al1[i]);
				}
			}
			else
			{
				for (int i = index1; i >= index2; i--)
				{
					al2.Add(al1[i]);
				}
			}
		}

		
		private ITool startUpTool(string toolType, string elemKind)
		{
			ITool tool = createSpecificTool(toolType, elemKind);
			if (tool != null)
			{
				// Every tool started here is attached to this view before its data or events are
				// set.
				tool.DrawingView = (IDrawingView)DiagramView;
			}
			return tool;
		}

		protected virtual ITool createSpecificTool(string toolType, string elemKind)
		{
			// Unknown names, including "Click" and "Double_Click", return null; handle Type
			// strings are also looked up here.
			switch (toolType)
			{
				case "Select_Area":
					return new BaseSelectAreaTool();
				case "Resize_Element":
					return new ResizeTool();
				case "Move_Node":
					return new NodeDragTool();
				case "Move_Link":
					return new LinkDragTool();
			}
			return null;
		}

		private void showHandleCursor(IDElement shape, MouseEventArgs e)
		{
			// overHandle tracks the handle under the pointer between moves; leaving is reported
			// before entering, so a move from one handle to another gives leave, then enter.
			IHandle hitHandle = (shape == null) ? Diagram.findHandle(e.X, e.Y, true) 
				: Diagram.findHandle(shape, e.X, e.Y);
			if (overHandle != null) // cursor is over a handle
			{
				if ((hitHandle == null) || (hitHandle != overHandle))
				{
					// Cursor leaves handle
					DrawingView.Cursor = Cursors.Default;
					overHandle.MouseLeaveHandle(e);
					overHandle = null;
				}
			}
			// cursor is over a handle
			if (hitHandle != null)
			{
				// Disabled or hidden handles never become overHandle or change the cursor.
				if (hitHandle.Enabled && hitHandle.Visible)
				{
					if (hitHandle != overHandle)
					{
						// Cursor moves from one handle to another handle
						if (hitHandle.Cursor != null)
						{
							DrawingView.Cursor = hitHandle.Cursor;
						}
						overHandle = hitHandle;
						overHandle.MouseEnterHandle(e);
					}
				}
			}
		}
		
		/// <summary>
		/// Starts the specified tool requesting it to do the MouseDown actions.
		/// </summary>
		/// <param name="tool">the tool</param>
		/// <param name="evt">the args for the mouse down</param>
		public void InvokeToolMouseDown(ITool tool, MouseEventArgs evt)
		{
			// Replaces any current tool without deactivating it, then runs its MouseDown inside a
			// diagram batch with the event as the only parameter.
			this.tool = tool;
			this.tool.DrawingView = DrawingView;

			Diagram.execute(new DiagramBatch(doMouseTouched), new object[]{evt});
		}
		/// <summary>
		/// Batch callback in the same shape as doMouseTouched; it acts on whichever tool the field
		/// holds when it runs.
		/// </summary>
		private void doMouseUp(params object[] param)
		{
			MouseEventArgs ea = param[0] as MouseEventArgs;
			tool.MouseUp(ea);
		}

		void doMouseTouched(params object[] param)
		{
			MouseEventArgs ea = param[0] as MouseEventArgs;
			tool.MouseDown(ea);
		}
		/// <summary>
		/// Batch callback that forwards param[0] to the current tool's DragDrop.
		/// </summary>
		void doDragDrop(params object[] param)
		{
			DragEventArgs ea = param[0] as DragEventArgs;
			tool.DragDrop(ea);
		}
		
		/// <summary>
		/// Checker for hover lookups; it casts every shape it is given to IDElement.
		/// </summary>
		private static bool canMoveOn(IShape shape)
		{
			return ((IDElement) shape).ContainsMoveOverHandles;
		}
	}
}
