/*
 * Shows the model as a tree of elements and ties keys, mouse clicks, in-place renaming,
 * drag-and-drop and the context menu to the registered actions and to undoable commands. Model
 * changes arrive through ProcessModelChanges, which either rebuilds the whole tree or applies the
 * delta as moved, deleted, added and changed nodes and then resorts. Selection changes are passed
 * on through SelectionContext, which is assigned from outside. Renaming runs in two steps:
 * OnBeforeLabelEdit sets IsEditing and EditingNode, and OnAfterLabelEdit clears them. A drag uses
 * shared fields: OnMouseDown sets dragBox and draggedIds, OnMouseMove starts the drag, and
 * OnDragOver sets dropTarget and the effect that OnDragDrop uses.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.InternalAPI.Diagnostics; 
using Elrevia.Together.InternalAPI.DragAndDrop;
using Elrevia.Together.InternalAPI.UI.Trees;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Output; 
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.ModelView
{
	internal class ModelTree : ModelTreeView, IModelViewTree
	{
		/// <summary>
		/// Node being renamed. It is set in OnBeforeLabelEdit once an F2 action allows the edit,
		/// and cleared after the edit ends or fails.
		/// </summary>
		protected TreeNode m_editingNode = null;

		protected TreeNode EditingNode
		{
			get { return m_editingNode; }
			set { m_editingNode = value; }
		}

		/// <summary>
		/// Optional wrapper around the rename, given through EditNode(id, handler). It is cleared
		/// only when OnAfterLabelEdit finishes or OnBeforeLabelEdit fails, so it applies to the
		/// next completed edit.
		/// </summary>
		private EditNodeHandler myEditNodeHandler = null;

		// resources section
		private static IResProvider ourResourceProvider = ResourcesAccess.ResManager.CallerResourceProvider(); 
		/// <summary>
		/// Static initializers run in textual order, so ourResourceProvider, declared above, is
		/// already set when ResourcesProvider is read here.
		/// </summary>
		private static readonly string RENAME_ERROR_MSG_BOX_TITLE = ResourcesProvider.GetString("$cannot_rename_dlg.title");
		private static readonly string MSG_MUST_ENTER_NAME = ResourcesProvider.GetString("$must_enter_name_dlg.text");

		/// <summary>
		/// AllowDrop turns on the drag handlers below, and LabelEdit turns on in-place renaming.
		/// The context menu starts empty and is filled on each popup.
		/// </summary>
		public ModelTree()
			: base(true, null, true)
		{
			AllowDrop = true;
			LabelEdit = true;
			resetContextMenu();
		}

		/// <summary>
		/// The base clear can leave the menu out of step with the tree, so the menu is replaced
		/// with an empty one and its popup handler is wired again.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			resetContextMenu();
		}

		/// <summary>
		/// The old menu is disposed before the new one is created, so only one menu and one Popup
		/// subscription stay alive at a time.
		/// </summary>
		private void resetContextMenu()
		{
			if(ContextMenu != null)
			{
			  ContextMenu.Dispose();
			}
			ContextMenu = new ContextMenu();
			ContextMenu.Popup += new EventHandler(OnContextMenuPopup);
		}

		/// <summary>
		/// Selects the element first, then looks up its node. If the element has no node in the
		/// tree, only the selection changes. BeginEdit raises OnBeforeLabelEdit, which decides
		/// whether the edit really starts.
		/// </summary>
		public void EditNode(int elementId)
		{
			Selection.SetSelection(elementId);
			IModelTreeNode pieTreeNode = TreeModel.GetNode(elementId);
			if(pieTreeNode != null)
			{
				pieTreeNode.Node.Expand();
				pieTreeNode.Node.BeginEdit();
			}
		}

		/// <summary>
		/// The handler is stored before the edit starts, so OnAfterLabelEdit finds it when the new
		/// name is committed.
		/// </summary>
		public void EditNode(int id, EditNodeHandler editNodeHandler)
		{
			myEditNodeHandler = editNodeHandler;
			EditNode(id);
		}

		private static IResProvider ResourcesProvider
		{
			get { return ourResourceProvider; }
		}


		/// <summary>
		/// highlightedNode is dropped because the rebuild replaces the nodes. Nothing is rebuilt
		/// when no model instance exists.
		/// </summary>
		public override void Rebuild()
		{
			highlightedNode = null;
			if (Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance() == null)
			{
				return;
			}

			// The original LabelEdit value is kept so that label editing is off during the base
			// rebuild and turned back on only if it was on before.
			bool single = this.LabelEdit;
			if (single == true)
			{
				this.LabelEdit = false;
			}

			base.Rebuild();

			if (single == true)
			{
				this.LabelEdit = single;
			}
		}

		#region PreProcessMessage, OnKeyDown
		/// <summary>
		/// Key-down messages are handled here before normal dispatch. Returning Handled as false
		/// lets the key go on to normal processing, while true consumes it. The base method is not
		/// called for key-down.
		/// </summary>
		public override bool PreProcessMessage(ref Message m)
		{
			if (m.Msg == EventUtil.WM_KEYDOWN)
			{
				Keys keyData = EventUtil.ProcessKeyMessage(m);
				KeyEventArgs e = new KeyEventArgs(keyData);
				this._OnKeyDown(e);

				return e.Handled;
			}

			return base.PreProcessMessage(ref m);
		}
	
		/// <summary>
		/// Nothing runs while a label is being edited, so keys reach the edit box. The order is:
		/// registered shortcut actions first, then Enter, then Escape. Each later step runs only if
		/// no earlier one handled the key.
		/// </summary>
		protected void _OnKeyDown(KeyEventArgs e)
		{
			try
			{
				if (IsEditing == true)
				{
					return;
				}

				// KeyData includes modifier bits, so the lookup uses the whole combination. For
				// example, Ctrl+C looks up Keys.Control | Keys.C, not plain C.
				IAction[] actions = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ActionRegistry.GetActions((int)e.KeyData,
																											  ActionUseArea.Treeview);
				if (actions.Length > 0) 
				{
					IActionContext context = CreateContext(Selection.SelectedElementIds);
					for (int i = 0; i < actions.Length; i++)
					{
						if (actions[i].IsApplicable(context) && actions[i].CanApply(context))
						{
							IActionUIDescriptor descriptor = actions[i].GetUIDescriptor(context);
							// An action with no UI descriptor counts as a match. Otherwise its
							// shortcut must equal the pressed keys. Only the first action that
							// matches runs.
							if (descriptor == null || descriptor.ShortcutCode == (int)e.KeyData)
							{
								ActionsUtil.ExecuteUndoableAction(actions[i], context);
								e.Handled = true;
								break;
							}
						}
					}
				}
				// Enter opens a diagram, goes to the definition of a source-code entity, or shows
				// any other element on diagrams. Only the first live selected element is used.
				if (e.Handled == false && e.KeyData == Keys.Enter && Selection.SelectedCount == 1)
				{
					IIdEnumerator selIds = Selection.SelectedElementIds.IdEnumerator;
					while (selIds.MoveNext())
					{
						Element el = ModelAccess.getInstance().findElement(selIds.CurrentId);
						if (el != null && el.isDeleted() == false)
						{
							if (el is Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection)
							{
								ExecAction("$open_diagram", el);
							}
							else if (((PropertyMap)Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.GetEntity((Element)el)).getPropertyValue("$isSourceCode") == bool.TrueString)
							{
								ExecAction("$goto_definition_default", el);
							}
							else
							{
								ExecAction("$show_elements_on_diagram", el);
							}
							e.Handled = true;
							break;
						}
					}
				}
				if (e.Handled == false && e.KeyData == Keys.Escape)
				{
					IModelClipboard cb = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().getModelClipboard();
					// The clipboard is cleared only when it holds cut elements (IsCopied false).
					// Escape is consumed even when nothing was cleared.
					if (cb.IsEmpty == false && cb.IsCopied == false)
					{
						cb.Clear();
					}
					e.Handled = true;
				}
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
		}
		#endregion

		#region OnSelectionChanged
		protected override void OnSelectionChanged(Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection deltaElemIds)
		{
			try
			{
				// The ids are stored in the context before the event fires, so listeners see the
				// new selection when they read the context during the event.
				SelectionContext.SetSelectedIds(deltaElemIds);
				SelectionContext.FireSelectionChanged(deltaElemIds);
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
		}
		#endregion

		#region Mouse events
		/// <summary>
		/// Picks a diagram to open: the clicked diagram itself, the default class diagram of a
		/// Package or Project, or the entity of a Reference when that entity is a diagram. If none
		/// is found, it goes to the element's definition.
		/// </summary>
		protected override void ProcessMouseDoubleClick(Element clickedElement)
		{
			try
			{
				DebugMonitor.Trace(this, "MOUSE_DOUBLE_CLICK", "Start");
				ReferenceCollection diag = null;
				string metaclass = clickedElement.getUniqueName().getMetaclass();
				if (clickedElement is Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection)
				{
					diag = clickedElement as Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
				}
				else if (metaclass == "Package" || metaclass == "Project")
				{
					diag = ModelSearchHelper.FindDefaultClassDiagram(ModelSearchHelper.GetEntity(clickedElement));
				}
				else if (clickedElement is Reference)
				{
					diag = ((Reference)clickedElement).getEntity() as Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
				}

				if(diag != null)
				{
					DebugMonitor.Trace(this, "MOUSE_DOUBLE_CLICK", "Before open diagram");
					ExecAction("$open_diagram", diag);
					DebugMonitor.Trace(this, "MOUSE_DOUBLE_CLICK", "After open diagram");
				}
				else
				{
					DebugMonitor.Trace(this, "MOUSE_DOUBLE_CLICK", "Before open source. Element = "+clickedElement.ToString());
					ExecAction("$goto_definition_default", clickedElement);
					DebugMonitor.Trace(this, "MOUSE_DOUBLE_CLICK", "After open source");
				}

			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
		}
		#endregion

		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			try
			{
				// Despite its name, this holds the value for CancelEdit. It stays true, which
				// cancels the edit, unless an applicable F2 action with a subject is found.
				bool allowed = true;
				foreach (IAction action in Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ActionRegistry.GetActions((int)Keys.F2, ActionUseArea.Treeview))
				{
					// The subject is the node being edited: the edit box may have taken the focus,
					// and with it the tree's selection context, before this runs.
					IModelTreeNode edited = e.Node as IModelTreeNode;
					IActionContext context = edited != null
						? Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext(ActionUseArea.Treeview, edited.ModelElement)
						: Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.CreateContext(ActionUseArea.Treeview, true);
					if (action.IsApplicable(context) && action.CanApply(context))
					{
						// An applicable action with no subject ends the search and leaves the edit
						// cancelled.
						if (context.Subject == null)
						{
							break;
						}
						allowed = false;
						// Marks the edit as active and selects the edited node, so later key
						// handling skips the shortcuts and the selection matches the node.
						IsEditing = true;
						EditingNode = e.Node;
						SelectedNode = e.Node;
						break;
					}
				}

				e.CancelEdit = allowed;
				if (!allowed)
				{
					// The base handler runs only when the edit goes ahead.
					base.OnBeforeLabelEdit(e);
				}
			}
			catch (Exception exc)
			{
				// On any failure the edit is cancelled and all edit state is reset, the same way
				// OnAfterLabelEdit resets it in its finally block.
				e.CancelEdit = true;
				IsEditing = false;
				EditingNode = null;
				myEditNodeHandler = null;
				DebugMonitor.TraceException(this, exc);
			}
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			// CancelEdit ends as true on every path, so the control never applies the typed label
			// itself. The node shows the trimmed name set below, or keeps its old text.
			bool cancelEdit = true;

			try
			{
				base.OnAfterLabelEdit(e);

				IModelTreeNode node = e.Node as IModelTreeNode;
				// Label is null when the user cancels the edit without changes, so nothing is
				// renamed.
				if (node != null && e.Label != null)
				{
					// Spaces around the name are trimmed. A label such as "  Order " becomes
					// "Order", and a label of only spaces is rejected with a warning.
					string name = e.Label.Trim();
					if (name.Length > 0)
					{
						try
						{
							if (node.ModelElementAsEntity.canSetPropertyValue("$name", name))
							{
								e.Node.Text = name;
								if (myEditNodeHandler != null)
								{
									// The handler receives renameNode as its inner handler
									// together with the entity and the name, so it decides whether
									// and when the rename runs.
									myEditNodeHandler.Invoke(new EditNodeHandler(this.renameNode), new object[]{node.ModelElementAsEntity, name});
								}
								else
								{
									renameNode(null, new object[]{node.ModelElementAsEntity, name});
								}
								cancelEdit = true;
							}
						}
						catch (VetoException exc)
						{
							// A veto from the property check or from the rename is shown as a
							// warning, and the node keeps its old text unless it was already set.
							MessageBox.Show(exc.Message, RENAME_ERROR_MSG_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					}
					else
					{
						MessageBox.Show(MSG_MUST_ENTER_NAME, RENAME_ERROR_MSG_BOX_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
			finally
			{
				IsEditing = false;
				EditingNode = null;
				myEditNodeHandler = null;
				e.CancelEdit = cancelEdit;
			}
		}
		#region Rename Class action
		/// <summary>
		/// parameters[0] is the entity and parameters[1] is the new name. innerHandler is ignored.
		/// The rename goes through the command processor as an undoable command.
		/// </summary>
		private void renameNode(EditNodeHandler innerHandler, params object[] parameters)
		{
			CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new RenameCommand(parameters[0] as Entity,
				parameters[1] as String));
		}

		/// <summary>
		/// Wraps one rename as an undoable command. Its description is built when the command is
		/// created, so it names the old value before Execute changes it.
		/// </summary>
		private class RenameCommand : IUndoableCommand
		{
			private Elrevia.Together.OpenAPI3.Model.Elements.Entity myEntity;
			private string myNewName;
			private string myDescription;
			/// <summary>
			/// One shared empty array is returned by every instance.
			/// </summary>
			private static IUndoContext[] ourUndoContexts = new IUndoContext[0];

			public RenameCommand(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity, string newName)
			{
				myEntity = entity;
				myNewName = newName;

				string renameText1 = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Rename.Text1");
				string renameText2 = ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Rename.Text2");

				string oldName = myEntity.getPropertyValue("$name");
				// For example, renaming "Order" to "Invoice" gives Text1 "Order" Text2 "Invoice",
				// with the quotes included and single spaces between the parts.
				myDescription = renameText1 + " \"" + oldName + "\" " + renameText2 + " \"" + newName + "\"";
			}

			public string Description
			{
				get { return myDescription; }
			}

			public IUndoContext[] GetUndoContexts()
			{
				return ourUndoContexts;
			}

			public void Execute()
			{
				myEntity.setPropertyValue("$name", myNewName);
			}
		}
		#endregion
		#region mouse

		/// <summary>
		/// A right-click on an unselected node selects it, so the context menu acts on that node. A
		/// left-click selects only when nothing is selected, which leaves multi-selection handling
		/// to the base class.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			DebugMonitor.Trace(this, "MOUSE_DOWN", null);
			
			try
			{
				base.OnMouseDown(e);
				TreeNode clickedNode = GetNodeAt( e.X, e.Y );
				if (clickedNode == null)
				{
					return;
				}
		
				IModelTreeNode modelNode = clickedNode as IModelTreeNode;
				if (modelNode == null)
				{
					return;
				}

				if (e.Button == MouseButtons.Right && e.Clicks == 1)
				{
					if (!Selection.SelectedElementIds.Contains(modelNode.ElementId))
					{
						SelectedNode = clickedNode;
					}
				}
				if (e.Button == MouseButtons.Left && e.Clicks == 1 && Selection.SelectedCount == 0)
				{
					SelectedNode = clickedNode;
				}
				// initialize the drag box
				if (clickedNode != null && Selection.SelectedCount > 0)
				{
					Size dragSize = SystemInformation.DragSize;
					// The box is centered on the press point. With a 4x4 drag size and a press at
					// (50,20), it spans 48–52 by 18–22. A drag starts only after the pointer
					// leaves the box.
					dragBox = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
					// Pressing on a selected node drags the whole selection. Pressing on any other
					// node drags that node alone.
					if (Selection.SelectedElementIds.Contains(modelNode.ElementId))
					{
						draggedIds = Selection.SelectedElementIds;
					}
					else
					{
						draggedIds = new IdCollection(modelNode.ElementId);
					}
				}
				else
				{
					dragBox = Rectangle.Empty;
				}

				Focus();
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			try
			{
				// Resetting the box stops later mouse moves from starting a drag after the button
				// is released.
				dragBox = Rectangle.Empty;
				base.OnMouseUp(e);
			}
			catch(Exception exc)  
			{
				DebugMonitor.TraceException(this, exc);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			try
			{
				base.OnMouseMove(e);
				if ((e.Button & MouseButtons.Left) == MouseButtons.Left && dragBox != Rectangle.Empty)
				{				
					if (!dragBox.Contains(e.X, e.Y))
					{
						// The drop target is reset so that the first OnDragOver works it out again
						// instead of reusing the cached effect.
						dropTarget = null;
						dropTargetReference = null;
						// DoDragDrop returns only after the drop is completed or cancelled.
						DoDragDrop(new ElementTransferDataFormat(draggedIds), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
					}
				}
			}
			catch(Exception exc)  
			{ 
				DebugMonitor.TraceException(this, exc);
			}
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			base.OnQueryContinueDrag(e);
			try
			{
				// Expands a node after the pointer hovers over it during a drag. Ticks are 100 ns
				// each, so 10,000,000 ticks is one second. Moving to another node restarts the
				// timer.
				if (highlightedNode != null) 
				{
					long newTimeStamp = DateTime.Now.Ticks;
					if (lastNode == highlightedNode) 
					{
						if (newTimeStamp - timeStamp > 10000000 && !highlightedNode.IsExpanded) 
						{
							timeStamp = newTimeStamp;
							highlightedNode.Expand();
							// Bringing the nodes before and after into view keeps the expanded
							// node and its neighbors visible.
							TreeNode prevNode = highlightedNode.PrevVisibleNode;
							if (prevNode != null) 
							{
								prevNode.EnsureVisible();
							}
							TreeNode nextNode = highlightedNode.NextVisibleNode;
							if (nextNode != null) 
							{
								nextNode.EnsureVisible();
							}
						}
					} 
					else 
					{
						lastNode = highlightedNode;
						timeStamp = newTimeStamp;
					}
				}
			}
			catch (Exception exc)
			{ 
				DebugMonitor.TraceException(this, exc);
			}

			// Pressing Escape during the drag cancels it.
			if ( ( e.EscapePressed == true ) ) 
			{
				e.Action = DragAction.Cancel;
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			try 
			{
				base.OnDragOver(e);
				Point point = PointToClient(new Point(e.X, e.Y));
				IModelTreeNode node = GetNodeAt(point.X, point.Y) as IModelTreeNode;
					
				if (node == null)
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				Entity newDropTarget = node.ModelElementAsEntity;
				if(newDropTarget == null)
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				// The same target with the same key state reuses the cached effect. Pressing or
				// releasing Ctrl or Shift changes KeyState and forces a new check.
				if( (dropTarget != null) && (newDropTarget == dropTarget ) && (lastKeyState == e.KeyState) )
				{
					e.Effect = lastDragEffect;
					return;
				}
				dropTarget         = newDropTarget;
				dropTargetReference = node.ModelElement as Elrevia.Together.OpenAPI3.Model.Elements.Reference;

				lastKeyState = e.KeyState;
				// Removes the old highlight and the selection colors, so only the new target
				// stands out.
				clearHighlight(true);
				
				ElementTransferDataFormat data = e.Data.GetData( typeof(ElementTransferDataFormat) ) as ElementTransferDataFormat;
				if (data == null)
				{
					lastDragEffect = DragDropEffects.None;
				}
				else
				{
					ICopyHelper copyHelper = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().getCopyHelper();
					// KeyState bit 8 is Ctrl and bit 4 is Shift. Ctrl asks for a copy and Shift
					// for a shortcut link. Without either key, a move is tried.
					if ( (e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
					{
						bool ok = false;
						try
						{
							ok = copyHelper.CanCopyTo(data.GetElements(), dropTarget, null);
						}
						catch (VetoException)
						{
						}
						// A veto from CanCopyTo leaves ok false, so the effect becomes None.
						lastDragEffect = ok ? DragDropEffects.Copy : DragDropEffects.None;
					}
					else if ( (e.KeyState & 4) == 4 && (e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link )
					{
							bool ok = false;
							try
							{
								ok = copyHelper.CanPasteShortcut(data.GetElements(), dropTarget, null);
							}
							catch (VetoException)
							{
							}
							lastDragEffect = ok ? DragDropEffects.Link : DragDropEffects.None;
					}
					else if ( (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
					{
						bool ok = true;
						Element[] draggedElements = data.GetElements();
						// A move into the parent an element already has is refused. If any dragged
						// element's entity has the target as its parent, the effect becomes None.
						for (int i = 0; i < draggedElements.Length; ++i)
						{
							Entity parent = ((Element)ModelSearchHelper.GetEntity((Element)draggedElements[i])).getParent();
							if (parent == dropTarget)
							{
								ok = false;
								break;
							}
						}
						if (ok == true)
						{
							try
							{
								ok = copyHelper.CanMoveTo(draggedElements, dropTarget, null);
							}
							catch (VetoException)
							{
							}
						}
						lastDragEffect = ok ? DragDropEffects.Move : DragDropEffects.None;
					}
					else
					{
						lastDragEffect = DragDropEffects.None;
					}

					if( null != node )
					{   
						// The target is highlighted only when the drag carries model elements.
						highlightNode(node as TreeNode);
					}
				}
				e.Effect = lastDragEffect;
			}
			catch(Exception exc) 
			{ 
				DebugMonitor.TraceException(this, exc);
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			try 
			{
				base.OnDragLeave(e);
				// The target highlight is removed, and the selected nodes get their highlight
				// colors back because OnDragOver cleared them.
				clearHighlight(false);

				foreach (TreeNode node in SelectedNodes)
				{
					node.ForeColor = SystemColors.HighlightText;
					node.BackColor = SystemColors.Highlight;
				}
			}
			catch(Exception exc) 
			{ 
				DebugMonitor.TraceException(this, exc);
			}
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			try
			{
				base.OnDragDrop(e);
				clearHighlight(true);

				// the destination is determined in OnDragOver
				ElementTransferDataFormat data = (ElementTransferDataFormat)e.Data.GetData( typeof(ElementTransferDataFormat) );
				if (data != null)
				{
					// The template passes the drop reference and the ClearLocation flag to the
					// copy and move operations. The shortcut link gets no template.
					Entity dest = ModelAccess.getInstance().createEntityTemplate();
					dest.setObjectPropertyValue("ParentReference", dropTargetReference);
					dest.setObjectPropertyValue("ClearLocation", bool.TrueString);
					ICopyHelper copyHelper = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().getCopyHelper();
                
					try
					{
						// e.Effect is the last effect set in OnDragOver, so the operation matches
						// what the cursor showed. A veto ends the drop without doing anything.
						if (e.Effect == DragDropEffects.Copy)
						{
							UndoUtils.CopyElements(data.GetElements(), dropTarget, dest);
						}
						else if (e.Effect == DragDropEffects.Move)
						{
							UndoUtils.MoveElements(data.GetElements(), dropTarget, dest);
						}
						else if (e.Effect == DragDropEffects.Link)
						{
							UndoUtils.PasteShortcuts(data.GetElements(), dropTarget, null);
						}
					}
					catch (VetoException)
					{
					}
				}
				//select the selected node:
				foreach (TreeNode node in SelectedNodes)
				{
					node.ForeColor = SystemColors.HighlightText;
					node.BackColor = SystemColors.Highlight;
				}
			}
			catch(Exception exc) 
			{ 
				DebugMonitor.TraceException(this, exc);
			}
		}
		#endregion

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			try
			{
				// Fires a selection change with an empty id collection, so listeners are notified
				// whenever the tree gains focus.
				SelectionContext.FireSelectionChanged(new IdCollection());
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
		}

		private Elrevia.Together.OpenAPI3.IDECore.Output.IIdeOutputPane DefaultPane
		{
			get {return (IdeCoreAccess.IdeOutput.DefaultPane);}
		}

		/// <summary>
		/// highlightedNode is the current drop target during a drag. lastNode and timeStamp track
		/// how long the pointer has stayed over it, for hover-expand.
		/// </summary>
		private TreeNode highlightedNode = null;
		private TreeNode lastNode = null;
		private long timeStamp = 0;

		private void highlightNode(TreeNode node)
		{
			highlightedNode = node;
			node.ForeColor = SystemColors.HighlightText;
			node.BackColor = SystemColors.Highlight;
		}

		private void clearHighlight(bool clearSelected)
		{
			if (highlightedNode != null)
			{
				// Color.Empty returns the node to the tree's default colors. highlightedNode
				// itself is kept, so hover-expand can still use it.
				highlightedNode.ForeColor = Color.Empty;
				highlightedNode.BackColor = Color.Empty;
			}
			if (clearSelected == true)
			{
				//unselect the selected nodes:
				foreach (TreeNode node in SelectedNodes)
				{
					node.ForeColor = Color.Empty;
					node.BackColor = Color.Empty;
				}
			}
		}

		/// <summary>
		/// Assigned from outside. OnSelectionChanged and OnGotFocus read it.
		/// </summary>
		internal TreeSelectionContext SelectionContext
		{
			set {mySelectionContext = value;}
			get {return mySelectionContext;}
		}
		private TreeSelectionContext mySelectionContext;
		/// <summary>
		/// An empty rectangle means no drag is pending. OnMouseDown sets it, and OnMouseUp and the
		/// no-selection case clear it.
		/// </summary>
		private System.Drawing.Rectangle dragBox;
		
		private Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection draggedIds;
		/// <summary>
		/// OnDragOver sets the drop target, its reference, the cached effect and the key state.
		/// OnDragDrop reads them.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Model.Elements.Entity dropTarget;
		private Elrevia.Together.OpenAPI3.Model.Elements.Reference dropTargetReference;
		private DragDropEffects lastDragEffect;
		private int lastKeyState;
		private Pen myPen = null;
		//-------------------------------------------------------------------------
		// Context menu
		//-------------------------------------------------------------------------
		protected virtual void OnContextMenuPopup(object sender, EventArgs e)
		{
			// The menu is rebuilt from scratch on each popup, from the current selection. An empty
			// tree or an empty selection leaves it empty.
			ContextMenu.MenuItems.Clear();
			if (Nodes.Count > 0 && Selection.SelectedElementIds.Count > 0)
			{
				IActionContext context = CreateContext(Selection.SelectedElementIds);
				ActionsUtil.BuildMenu(ContextMenu,context);
			}
		}

		/// <summary>
		/// Collects the selected elements that still exist. A diagram is looked up only when
		/// exactly one id is selected. $subjects is always set, even when empty, and $diagram is
		/// set only when a live diagram is found.
		/// </summary>
		private IActionContext CreateContext(Elrevia.Together.OpenAPI3.Model.Enums.IIdCollection selectedIds)
		{
			IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.Treeview, false);
			ArrayList list = new ArrayList();
			Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection diagram = null;
			IIdEnumerator idEnum = selectedIds.IdEnumerator;
			while (idEnum.MoveNext() == true)
			{
				Element element = Model.findElement(idEnum.CurrentId);
				if (element != null && element.isDeleted() == false)
				{
					list.Add(element);
					// Count is the number of selected ids, not of live elements. So two selected
					// ids, one of them deleted, give no diagram.
					if (selectedIds.Count == 1)
					{
						diagram = GetDiagram(element);
					}
				}
			}
			Hashtable contextParameters = new Hashtable();
			contextParameters["$subjects"] = new ElementCollection(list);
            if (diagram != null && diagram.isDeleted() == false)
            {
                contextParameters["$diagram"] = diagram;
            }

			ActionsAccess.ContextCreator.AddContextParameters(context,contextParameters);
			return context;
		}

		/// <summary>
		/// A diagram is returned as itself. An entity uses the diagram found for it. Any other
		/// element is treated as a Reference, and its parent references are walked up to the first
		/// diagram. If there is none, the result is null.
		/// </summary>
		private Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection GetDiagram(Element element)
		{
			Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection diagram = null;
			if (element == null)
			{
				return null;
			}
			if (element is Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection)
			{
				diagram = element as Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
			}
			else if (element is Entity)
			{
				diagram = ModelSearchHelper.FindDiagramForEntity(element as Entity) as Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
			}
			else
			{
				for (Elrevia.Together.OpenAPI3.Model.Elements.Reference parentReference = ((Reference)element).getParentReference(); parentReference != null; parentReference = parentReference.getParentReference())
				{
					if (parentReference is Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection)
					{
						diagram = parentReference as Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection;
						break;
					}
				}
			}
			return diagram;
		}

		private void ExecAction(string actionId, Element element)
		{
			// Null or deleted elements are skipped. An unknown action id is ignored.
			if (element == null || element.isDeleted() == true)
			{
				return;
			}
			IAction action = ActionsAccess.ActionRegistry.GetAction(actionId);
			if (action != null)
			{
				IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.Menu | ActionUseArea.Treeview, true);
				// A diagram is passed both as $diagram and as the only subject, so diagram actions
				// find it in either parameter.
				if (element is Elrevia.Together.OpenAPI3.Model.Elements.ReferenceCollection)
				{
					Hashtable contextParameters = new Hashtable();
					contextParameters["$diagram"] = element;
					ArrayList list = new ArrayList();
					list.Add(element);
					contextParameters["$subjects"] = new ElementCollection(list);
					ActionsAccess.ContextCreator.AddContextParameters(context, contextParameters);
				}
				if (action.IsApplicable(context) && action.CanApply(context))
				{
					ActionsUtil.ExecuteUndoableAction(action, context);
				}
			}
		}
		#region Update methods

		internal void ProcessModelChanges()
		{
			UpdateTree(Model.getModelDelta());
		}

		

		/// <summary>
		/// A total update replaces the tree. Otherwise the delta is applied between UpdateStart and
		/// UpdateFinish. The finally block ensures UpdateFinish always runs, even if a step throws.
		/// </summary>
		private void UpdateTree(ModelDelta delta)
		{
			if (delta.isTotalUpdateRequired())
			{
				Rebuild();
				return;
			}
			UpdateStart();

			try
			{
				
				// The order is moved, deleted, added, changed, and then one Resort for all of
				// them. Each step catches errors per element, so one bad id does not stop the
				// others.
				ProcessMovedElements(delta.getMovedElements());
				ProcessDeletedElements(delta.getDeletedElements());
				ProcessAddedElements(delta.getNewElements());
				ProcessChangedElements(delta.getChangedElements());
				
				Resort();
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
			finally
			{
				UpdateFinish();
			}

		}
		private void ProcessAddedElements(IIdEnumerator elements)
		{
			// The enumerator is reset so that all ids are walked from the first, whatever position
			// it was left at.
			elements.Reset();
			while (elements.MoveNext())
			{
				try
				{
					int newId = elements.CurrentId;
					Element element = Model.findElement(newId);
					if (element == null || element.isDeleted())
					{
						continue;
					}
					// Only elements that are visible in this tree get a node.
					if (TreeModel.IsElementVisible(element))
					{
						TreeModel.AddNode(newId);
					}
				}
				catch (Exception exc)
				{
					DebugMonitor.TraceException(this, exc);
				}
			}
		}
		private void ProcessChangedElements(IIdEnumerator elements)
		{
			elements.Reset();
			while (elements.MoveNext())
			{
				try
				{
					TreeModel.UpdateNode(elements.CurrentId);
				}
				catch (Exception exc)
				{
					DebugMonitor.TraceException(this, exc);
				}
			}
		}
		private void ProcessMovedElements(IIdEnumerator elements)
		{
			elements.Reset();
			while (elements.MoveNext())
			{
				try
				{
					int id = elements.CurrentId;
					// A moved node is removed and, if the element is still live and visible, added
					// again, so it ends up under its current parent.
					TreeModel.RemoveNode(id);
					Element element = Model.findElement(id);
					if (element == null || element.isDeleted())
					{
						continue;
					}
					if (TreeModel.IsElementVisible(element))
					{
						TreeModel.AddNode(id);
					}
				}
				catch (Exception exc)
				{
					DebugMonitor.TraceException(this, exc);
				}
			}			
		}
		private void ProcessDeletedElements(IIdEnumerator elements)
		{
			elements.Reset();
			while (elements.MoveNext())
			{
				// The id starts at -1 and only positive ids are removed. If reading CurrentId
				// fails, or the id is 0, removal is skipped.
				int id = -1;
				try
				{
					id = elements.CurrentId;
				}
				catch (Exception exc)
				{
					DebugMonitor.TraceException(this, exc);
				}
				finally
				{
					if (id > 0)
					{
						TreeModel.RemoveNode(id);
					}
				}
			}
		}

		/// <summary>
		/// Counts the ids whose elements the tree shows. If an error occurs, the count reached so
		/// far is returned.
		/// </summary>
		private int GetVisibleElementsCount(IIdEnumerator elements)
		{
			int count = 0;
			try
			{
				elements.Reset();
				while (elements.MoveNext())
				{
					int newId = elements.CurrentId;
					Element model = Model.findElement(newId);
					if (TreeModel.IsElementVisible(model))
					{
						count++;
					}
				}
			}
			catch (Exception exc)
			{
				DebugMonitor.TraceException(this, exc);
			}
			return count;
		}

		#endregion

		#region Options processing

		internal void ProcessConfigChanges(StringCollection optionsNames)
		{
			bool bNeedRebuild;
			// A null list means all options changed. Everything is loaded again and the tree is
			// always rebuilt. Otherwise ReloadOptions decides whether the named options need a
			// rebuild.
			if (optionsNames == null)
			{
                this.LoadOptions();
				bNeedRebuild = true;
			}
			else
			{
				 bNeedRebuild = ReloadOptions(optionsNames);
			}
			if (bNeedRebuild == true)
			{
				this.Rebuild();
			}
		}

		/// <summary>
		/// Loads the options without rebuilding the tree.
		/// </summary>
		internal void LoadConfig()
		{
			this.LoadOptions();
		}
		#endregion
	}
}
