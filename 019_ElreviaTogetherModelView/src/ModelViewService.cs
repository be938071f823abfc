using System;
using System.ComponentModel.Design;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.InternalAPI.ModelView;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.Properties;
using Elrevia.Together.InternalAPI.Properties;
using System.Resources;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.Diagram;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Resources;


namespace Elrevia.Together.ModelView {
	/// <summary>
	/// This class represents the ModelView, which contains the ModelView tree and allows access to its properties. Other plugins can extend the ModelView (for example add toolbar or pop-up menu actions).
	/// <para />
	/// The ModelView is part of the Elrevia Together user interface, named models tree. It provides a hierarchical tree view of model properties.
	/// <para />
	/// For insight into enabled operations, similar to the formal look-and-feel of Elrevia Together, plugins should use the action integration interface. Plug-ins that extend the ModelView through actions should use only documented action-extension points.
	/// <para />
	/// Actions executed from the ModelView should be undoable. If these actions throw an exception, a failure in the ModelView might occur. To handle such problems, use the <see cref="Elrevia.Together.InternalAPI.Util.ActionsUtil">ActionsUtil</see>'s method - ExecuteUndoableAction(IAction action, IActionContext ctx).
	/// </summary>
	[
	Guid("4A5B1900-1788-449c-9757-2CDB12BF8BC0"),
	ComVisible(true)
	]
	internal class ModelViewService : IModelViewService, OpenAPI3.ModelView.IModelView {
		
		/// <summary>
		/// This event is fired when the selection in the model tree changes.
		/// </summary>
		public event ModelViewEventHandler SelectionChanged;
		/// <summary>
		/// Stays null until the UndoManager property fetches it on first use.
		/// </summary>
		private IUndoManager myUndoManager = null;
		
		/// <summary>
		/// Sets up notification listeners
		/// </summary>
		public ModelViewService() {
			// The instance is not kept here; it subscribes itself to the notification dispatcher
			// in its constructor.
			new NotificationManager(this);
		}
		
		/// <summary>
		/// Indicates whether the current selection can be cut. This is derived from the enabled/disabled 
		/// state of the ModelView used to indicate action eligibility, except where subsequent eligibility leads 
		/// to user-approved confirmation dialogs. For example, although the Delete operation is enabled for 
		/// project file nodes, leading to a warning message when selected; the import operation is not enabled 
		/// for these nodes.
		/// </summary>
		/// <returns>true if the current selection(s) can be cut</returns>
		public bool CanCut() {
			// Always false, so callers never see cut as available from this service.
			return false;
		}

		/// <summary>
		/// Indicates whether the current selection can be copied. This is derived from the enabled/disabled 
		/// state of the ModelView used to indicate action eligibility, except where subsequent eligibility leads 
		/// to user-approved confirmation dialogs. For example, although the Delete operation is enabled for 
		/// project file nodes, leading to a warning message when selected; the import operation is not enabled 
		/// for these nodes.
		/// </summary>
		/// <returns>true if the current selection(s) can be copied</returns>
		public bool CanCopy() {
			return false;
		}

		/// <summary>
		/// Indicates whether the current clipboard contents can be pasted. This is derived from the enabled/disabled 
		/// state of the ModelView used to indicate action eligibility, except where subsequent eligibility leads 
		/// to user-approved confirmation dialogs. For example, although the Delete operation is enabled for 
		/// project file nodes, leading to a warning message when selected; the import operation is not enabled 
		/// for these nodes.
		/// </summary>
		/// <returns>true if the current clipboard contents can be pasted</returns>
		public bool CanPaste() {
			return false;
		}

		/// <summary>
		/// Indicates whether the current selection can be deleted. This is derived from the enabled/disabled 
		/// state of the ModelView used to indicate action eligibility, except where subsequent eligibility leads 
		/// to user-approved confirmation dialogs. For example, although the Delete operation is enabled for 
		/// project file nodes, leading to a warning message when selected; the import operation is not enabled 
		/// for these nodes.
		/// </summary>
		/// <returns>true if the current selection(s) can be deleted</returns>
		public bool CanDelete() {
			return false;
		}

		/// <summary>
		/// Cuts the current selection and adds it to the ModelView's clipboard. This causes the 
		/// same behavior as the Cut operation in the ModelView.
		/// </summary>
		public void Cut() {
		}
		
		/// <summary>
		/// Copies the current selection to the ModelView's clipboard. This causes the same 
		/// behavior as the Copy operation in the ModelView.
		/// </summary>
		public void Copy() {
		}

		/// <summary>
		/// Pastes the current contents of the ModelView's clipboard. This causes the same 
		/// behavior as the Paste operation in the ModelView.
		/// </summary>
		public void Paste() {
		}

		/// <summary>
		/// Deletes the current selection. This causes the same behavior as the Delete operation 
		/// in the ModelView.
		/// </summary>
		public void Delete() {
		}
		
		/// <summary>
		/// Indicates whether an undo operation can be performed in the ModelView.
		/// </summary>
		/// <returns> true if an undo operation can be performed in the ModelView</returns>
		public bool CanUndo() {
			// Goes through the lazy UndoManager property, so the first call fetches the undo
			// service.
			return UndoManager.CanUndo();
		}
		
		/// <summary>
		/// Indicates whether a redo operation can be performed in the ModelView.
		/// </summary>
		/// <returns>true, if a redo operation can be performed in the ModelView</returns>
		public bool CanRedo() {
			return UndoManager.CanRedo();
		}
		
		/// <summary>
		/// Undoes an operation in the ModelView.
		/// </summary>
		/// <param name="count"> The operation to undo</param>
		public void Undo(int count) {
			// count is passed unchanged to the ModelView undo manager.
			UndoManager.Undo(count);
		}
		
		/// <summary>
		/// Redoes an operation in the ModelView.
		/// </summary>
		/// <param name="count">The operation to redo</param>
		public void Redo(int count) {
			UndoManager.Redo(count);
		}

		/// <summary>
		/// Indicates whether the image of the selected model element from the ModelView can be saved to file.
		/// </summary>
		/// <returns>true, if the image of the selected model element from the ModelView can be saved</returns>
		public bool CanExportToImage() {
			// True only when the action is registered, a ModelTree context can be created, and the
			// action is both applicable and can apply.
			return canApplyAction("$save_as_image");
		}

		/// <summary>
		/// Saves the image of the selected model element from the ModelView to file.
		/// </summary>
		public void ExportToImage() {
			// Does nothing when the action is not registered or no context can be created.
			applyAction("$save_as_image", null);
		}

		/// <summary>
		/// Returns false if either the action or the context is null.
		/// </summary>
		private bool canApplyAction(string actionId) {
			bool result = false;
			IAction action = getAction(actionId);
			IActionContext context = getActionContext();
			if (action != null && context != null) {
				result = action.IsApplicable(context) && action.CanApply(context);
			}
			return result;
		}

		private void applyAction(string actionId, IActionContext context) {
			IAction action = getAction(actionId);
			// A null context means a fresh ModelTree context is created; a context from the caller
			// is used as given.
			if (context == null) {
				context = getActionContext();
			}
			if (action != null && context != null) {
				// Runs through ExecuteUndoableAction, so the action is executed the undoable way
				// the class summary asks for.
				ActionsUtil.ExecuteUndoableAction(action, context);
			}
		}

		private IActionContext getActionContext() {
			// A new context is created on every call, so it reflects the tree state at that
			// moment.
			IActionContext context = ActionsAccess.ContextCreator.CreateContext(
				ActionUseArea.ModelTree,
				true);
			return context;
		}

		private IAction getAction(string actionId) {
			IAction action = ActionsAccess.ActionRegistry.GetAction(actionId);
			return action;
		}

		/// <summary>
		/// Provides access to the UndoManager for ModelView service.
		/// </summary>
		public IUndoManager UndoManager {
			get {
				// Fetched once and cached. IUndoService must be registered before first use;
				// otherwise undoService is null and the next line throws NullReferenceException.
				if (myUndoManager == null) {
					IUndoService undoService = (
						ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService);
					myUndoManager = undoService.GetUndoManager(Elrevia.Together.InternalAPI.Util.Undo.UndoContext.ModelViewContext);
				}
				return myUndoManager;
			}
		}

		/// <summary>
		/// The control that represents ModelView.
		/// </summary>
		/// <returns>The control that represents the ModelView.</returns>
		public Control GetControl() {
			// Reading ModelView creates the control on the first call.
			return this.ModelView;
		}

		/// <summary>
		/// Provides access to the ModelView tab name.
		/// </summary>
		public string Caption {
			get {
				// Read from resources on every get; nothing is cached.
				return ResourcesAccess.ResManager.CallerResourceProvider().GetString("ModelView.Caption");
			}
		}

		#region ModelView Control
		 /// <summary>
		 /// Provides acces to the ModelTree control
		 /// </summary>
		public IModelViewTree ModelViewTree {
			get {
				// Goes through ModelView, so reading the tree also creates the control if needed.
				return ModelView.ModelTree;
			}
		}
		
		/// <summary>
		/// Provides acces to the ModelTree control in the current ModelView
		/// </summary>
		internal ModelTree ModelTree {
			get {
				return ModelView.ModelTree;
			}
		}
		
		/// <summary>
		/// Provides access to the ModelView control
		/// </summary>
		internal ModelView ModelView {
			get {
				// Handlers are attached only when the control is created, so each runs once per
				// event.
				if (myModelView == null) {
					myModelView = new ModelView();
					myModelView.ModelTree.SelectionContext.SelectionChanged+=new SelectionChangeHandler(OnModelTreeSelectionChanged);
					myModelView.ModelTree.GotFocus+=new EventHandler(onModelTreeGotFocus);
					myModelView.ModelTree.LostFocus+=new EventHandler(onModelTreeLostFocus);
				}
				return myModelView;
			}
		}
		
		private void onModelTreeGotFocus(object sender,EventArgs e) {
			// The wait cursor is shown while activation listeners run, then the default cursor is
			// restored.
			ModelTree.Cursor=Cursors.WaitCursor;
			ModelTree.SelectionContext.FireContextActivated();
			ModelTree.Cursor=Cursors.Default;
		}

		private void onModelTreeLostFocus(object sender,EventArgs e) {
			// Each focus gain activates the tree context and each focus loss deactivates it.
			ModelTree.SelectionContext.FireContextDeactivated();
		}
		
		/// <summary>
		/// The delta is dropped; subscribers get only the service and must read the selection
		/// themselves.
		/// </summary>
		private void OnModelTreeSelectionChanged(ISelectionContext context,IIdCollection selectedDelta) {
			if (this.SelectionChanged != null) {
				this.SelectionChanged(this);
			}
		}
		/// <summary>
		/// Null until the ModelView property is first read.
		/// </summary>
		private ModelView myModelView;
		
		#endregion ModelView Control
		
		
	}
}
