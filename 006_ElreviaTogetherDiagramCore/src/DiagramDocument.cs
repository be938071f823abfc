/*
 * Presents one diagram, identified by a reference collection, to a host as an editable document
 * with name, file, open/close, save/reload, clipboard, print, export, find and undo operations.
 * The diagram, its selection context and its view are built lazily: OnGotFocus calls Open, then
 * InitDiagram builds the diagram and registers the selection context, then InitDiagramView binds
 * the view. Close tears these down view first, then diagram, and finally drops the reference
 * collection. Edit commands go to the in-place editor when one is shown on this view, otherwise to
 * actions looked up by id and run with a selection-area context. Diagram change events are batched
 * into a model transaction that saves design properties, and update deltas make the find state
 * rescan.
 */
#define STDDEBUG_OUTPUT

using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Find;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.Diagram.Basics.Util;
using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.Diagram.Core
{
    internal class DiagramDocument : IDiagramDocument
    {
        public event InternalDiagramDocumentEventHandler Closed;
        public event InternalDiagramDocumentEventHandler Opened;
        public event DiagramDocumentEventHandler SelectionChanged;
        public event DiagramDocumentEventHandler DocumentClosed;

        /// <summary>
        /// Resource key of the composite format string that Name fills with the diagram's "$name"
        /// property.
        /// </summary>
        private const String DIAGRAM_NAME_FORMAT_RES_KEY = "DiagramNameFormat";
        private Diagram myDiagram;
        /// <summary>
        /// Source of the "$file", "$name" and "$defaultDiagram" properties and of DiagramID; Close
        /// sets it to null, after which DiagramID returns -1 and Close returns at once.
        /// </summary>
        private ReferenceCollection myRefCollection;
        private DiagramView myDiagramView;
        private IUndoManager myUndoManager;
        private DiagramSelectionContext mySelectionContext;
        private Boolean myOpened;
        /// <summary>
        /// Set once by InitDiagramView so later focus events skip rebinding the view.
        /// </summary>
        private Boolean myViewInitialized;
        private Boolean myActivated;
        /// <summary>
        /// Created once and kept across diagram disposal; InitDiagram points it at the current
        /// diagram, disposeDiagram clears that, and the same object is handed to every Find call so
        /// whatever the find action leaves in it carries over.
        /// </summary>
        private FindState myFindState;

        /// <summary>
        /// Only the undo manager is set up here, from the undo service for a diagram context built
        /// from refColl; the diagram and view wait until InitDiagram and InitDiagramView.
        /// </summary>
        internal DiagramDocument(ReferenceCollection refColl)
        {
            myFindState = new FindState();
            myRefCollection = refColl;
            IUndoService undoService = ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService;
            IUndoContext context = UndoContext.CreateContextForDiagram(refColl);
            myUndoManager = undoService.GetUndoManager(context);
        }

        public string FileName
        {
            get
            {
                String file = myRefCollection.getPropertyValue("$file");
                // A null value is retried once after clearing the cached "$file" entry; if it is
                // still null, null is returned.
                if (file == null)
                {
                    myRefCollection.ClearPropertyCache("$file", false);
                    file = myRefCollection.getPropertyValue("$file");
                }
                return file;
            }
        }


        public string Name
        {
            get
            {
                String diagNameFormat = ResourcesAccess.ResManager.CallerResourceProvider().GetString(DIAGRAM_NAME_FORMAT_RES_KEY);
                // The resource string is used as a format with one argument; if it were "Diagram
                // {0}" and "$name" were "Orders", the result would be "Diagram Orders".
                return string.Format(diagNameFormat, myRefCollection.getPropertyValue("$name"));
            }
        }


        public void Open()
        {
            DiagramManager.OutputStdDebug("DiagramDocument.Open() #1");
            // Repeated calls only log; Opened is raised just on the first transition from not
            // opened to opened.
            if (!IsOpened)
            {
                myOpened = true;
                if (this.Opened != null)
                {
                    DiagramManager.OutputStdDebug("DiagramDocument.Open() #2");
                    this.Opened(this);
                }
            }
            DiagramManager.OutputStdDebug("DiagramDocument.Open() FINISHED");
        }


        public Boolean Activated
        {
            get
            {
                return myActivated;
            }
            private set
            {
                myActivated = value;
            }
        }


        public Boolean IsOpened
        {
            get
            {
                return myOpened;
            }
        }


        public void Close(Boolean unloadModel)
        {
            // A second Close finds the collection already null and does nothing.
            if (this.myRefCollection == null)
                return;
            // Both events fire before any teardown, so handlers still see the diagram, view and
            // DiagramID.
            if (DocumentClosed != null)
            {
                DocumentClosed(this);
            }
            if (this.Closed != null)
            {
                this.Closed(this);
            }
            // Unsaved changes are dropped by reverting the diagram in the model unless
            // "$defaultDiagram" equals Boolean.TrueString ("True", compared case-sensitively); the
            // undo manager is disposed only in this dirty branch.
            if (IsDirty())
            {
                if (myRefCollection.getPropertyValue("$defaultDiagram") != Boolean.TrueString)
                {
                    DesignModelAccess.Model.RevertDiagram(DiagramID);
                }
                myUndoManager.Dispose();
            }
            // The view is released before the diagram it displays.
            disposeDiagramView();
            disposeDiagram();
            if (unloadModel)
            {
                myRefCollection.Unload();
            }
            // With these cleared, DiagramID reports -1 and UndoManager returns null from now on.
            myOpened = false;
            myRefCollection = null;
            myUndoManager = null;
        }


        public void Save()
        {
            DesignModelAccess.Model.SaveStorageFile(DiagramID);
        }


        public void Reload()
        {
            // The revert discards in-memory changes first; external changes are then synchronized
            // with the notification listener off, and the finally block turns it back on even when
            // synchronizing throws.
            DesignModelAccess.Model.RevertDiagram(DiagramID);
            try
            {
                DesignModelAccess.Model.disableNotificationListener();
                ModelAccess.getInstance().synchronizeExternalChanges();
            }
            finally
            {
                DesignModelAccess.Model.enableNotificationListener();
            }
        }


        public Boolean IsSaveAsAllowed()
        {
            return false;
        }


        public void SaveAs(String NewFileName) { } // Does nothing.


        public Boolean CanPrint()
        {
            // Print, export and select-all build the same context: the default selection context
            // plus "$subject" set to the diagram reference, which needs InitDiagram to have built
            // the diagram.
            IActionContext context = getActionContext();
            Hashtable contextHelper = new Hashtable();
            contextHelper["$subject"] = Diagram.DiagramReference;
            ActionsAccess.ContextCreator.AddContextParameters(context, contextHelper);
            return canApplyAction("$print", context);
        }


        public void Print()
        {
            IActionContext context = getActionContext();
            Hashtable contextHelper = new Hashtable();
            contextHelper["$subject"] = Diagram.DiagramReference;
            ActionsAccess.ContextCreator.AddContextParameters(context, contextHelper);
            applyAction("$print", context);
        }


        public Boolean CanCut()
        {
            // Each clipboard pair checks the in-place editor first, so while text is being edited
            // the command acts on that editor rather than on diagram elements.
            if (IsInplaceEditorActive)
            {
                return InplaceEditMenuAction.CanCut;
            }
            return canApplyAction("$cut", null);
        }


        public void Cut()
        {
            if (IsInplaceEditorActive)
            {
                InplaceEditMenuAction.Cut();
                return;
            }
            applyAction("$cut", null);
        }


        public Boolean CanCopy()
        {
            if (IsInplaceEditorActive)
            {
                return InplaceEditMenuAction.CanCopy;
            }
            return canApplyAction("$copy", null);
        }


        public void Copy()
        {
            if (IsInplaceEditorActive)
            {
                InplaceEditMenuAction.Copy();
                return;
            }
            applyAction("$copy", null);
        }


        public Boolean CanPaste()
        {
            if (IsInplaceEditorActive)
            {
                return InplaceEditMenuAction.CanPaste;
            }
            return canApplyAction("$paste", null);
        }


        public void Paste()
        {
            if (IsInplaceEditorActive)
            {
                InplaceEditMenuAction.Paste();
                return;
            }
            applyAction("$paste", null);
        }


        public Boolean CanDelete()
        {
            if (IsInplaceEditorActive)
            {
                return InplaceEditMenuAction.CanDelete;
            }
            return canApplyAction("$delete", null);
        }


        public void Delete()
        {
            if (IsInplaceEditorActive)
            {
                InplaceEditMenuAction.Delete();
                return;
            }
            applyAction("$delete", null);
        }


        public void SelectAll()
        {
            if (IsInplaceEditorActive)
            {
                InplaceEditMenuAction.SelectAll();
                return;
            }
            IActionContext context = getActionContext();
            Hashtable contextHelper = new Hashtable();
            contextHelper["$subject"] = Diagram.DiagramReference;
            ActionsAccess.ContextCreator.AddContextParameters(context, contextHelper);
            applyAction("$select_all", context);
        }


        public Boolean CanExportToImage()
        {
            IActionContext context = getActionContext();
            Hashtable contextHelper = new Hashtable();
            contextHelper["$subject"] = Diagram.DiagramReference;
            ActionsAccess.ContextCreator.AddContextParameters(context, contextHelper);
            return canApplyAction("$save_as_image", context);
        }


        public void ExportToImage()
        {
            IActionContext context = getActionContext();
            Hashtable contextHelper = new Hashtable();
            contextHelper["$subject"] = Diagram.DiagramReference;
            ActionsAccess.ContextCreator.AddContextParameters(context, contextHelper);
            applyAction("$save_as_image", context);
        }


        public int Find(String textToFind, int options)
        {
            // The diagram is built if needed, and the find action gets the shared find state, the
            // options, the diagram reference and the text; its result is then read back from
            // myFindState.
            InitDiagram(DiagramNotifyMode.NOTIFY_ALWAYS);
            IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.SELECTION, true);
            Hashtable contextHelper = new Hashtable();
            contextHelper["$findstate"] = myFindState;
            contextHelper["$findoptions"] = Convert.ToInt32(options);
            contextHelper["$diagram"] = myDiagram.DiagramReference;
            contextHelper["$texttofind"] = textToFind;
            ActionsAccess.ContextCreator.AddContextParameters(context, contextHelper);
            applyAction("$find", context);
            return myFindState.getLastFindResult();
        }


        public Boolean CanUndo()
        {
            if (IsInplaceEditorActive)
            {
                return InplaceEditMenuAction.CanUndo;
            }
            return this.UndoManager.CanUndo();
        }


        public void Undo(int UndoCount)
        {
            // The in-place editor path undoes a single step and ignores UndoCount.
            if (IsInplaceEditorActive)
            {
                InplaceEditMenuAction.Undo();
                return;
            }
            UndoManager.Undo(UndoCount);
        }


        public Boolean CanRedo()
        {
            if (IsInplaceEditorActive)
            {
                return InplaceEditMenuAction.CanRedo;
            }
            return this.UndoManager.CanRedo();
        }


        public void Redo(int RedoCount)
        {
            if (IsInplaceEditorActive)
            {
                InplaceEditMenuAction.Redo();
                return;
            }            
            UndoManager.Redo(RedoCount);
        }


        public String[] GetUndoUnitsDescriptions()
        {
            IUndoUnit[] unDoUnits = this.UndoManager.GetUndoUnits();
            // A null unit array yields an empty result; otherwise descriptions keep the manager's
            // order, e.g. three units give three strings.
            String[] undoDescriptions =  unDoUnits == null ?  new string[0] : new string[unDoUnits.Length];
            for (int i = 0; i < undoDescriptions.Length; i++)
            {
                undoDescriptions[i] = unDoUnits[i].Description;
            }
            return undoDescriptions;
        }


        public String[] GetRedoUnitsDescriptions()
        {
            IUndoUnit[] reDoUnits = this.UndoManager.GetRedoUnits();
            String[] redoDescriptions = reDoUnits == null ?  new string[0] : new string[reDoUnits.Length]; 
            for (int i = 0; i < redoDescriptions.Length; i++)
            {
                redoDescriptions[i] = reDoUnits[i].Description;
            }
            return redoDescriptions;
        }


        /// <summary>
        /// The view is tested first, so before the view has been created this reports false.
        /// </summary>
        private Boolean IsInplaceEditorActive
        {
            get
            {
                // The editor manager is global, so the check asks about this document's view
                // specifically.
                return this.DiagramView != null && this.DiagramView.Diagram != null && DiagramDrawingManagerAccess.Manager.InplaceEditorManager.IsInplaceEditorShown(myDiagramView);
            }
        }


        private IEditMenuAction InplaceEditMenuAction
        {
            get
            {
                // Reads the manager's current editor, not one tied to this view; callers use it
                // only after IsInplaceEditorActive returned true.
                return DiagramDrawingManagerAccess.Manager.InplaceEditorManager.GetInplaceEditor().EditMenuAction;
            }
        }


        public Boolean IsReadOnly()
        {
            bool readOnly = false;
            try
            {
                // Bit 1 of the attributes is FileAttributes.ReadOnly; the model's read-only mode
                // is checked only when that bit is clear, and any exception, such as a null or
                // missing FileName, leaves the result false.
                readOnly = (((int)File.GetAttributes(FileName) & 1) == 1);
                if (!readOnly)
                {
                    readOnly = DesignModelAccess.Model.IsDiagramInReadonlyMode(DesignModelAccess.Model.FindById(DiagramID) as IDSStorage);
                }
            }
            catch { }
            return readOnly;
        }


        public Boolean IsDirty()
        {
            return DesignModelAccess.Model.IsDirty(this.DiagramID);
        }


        public Control GetControl()
        {
            // Creates the view without binding the diagram to it; binding happens in
            // InitDiagramView when focus arrives.
            if (DiagramView == null)
            {
                myDiagramView = new DiagramView();
            }
            this.Activated = true;
            return this.DiagramView.Control;
        }


        public IUndoManager UndoManager
        {
            get
            {
                return myUndoManager;
            }
        }


        internal void InitDiagram(DiagramNotifyMode notifyMode)
        {
            // Returns early once the diagram is built and initialized; an existing but
            // uninitialized diagram is reused rather than replaced.
            if (this.Diagram != null && this.Diagram.Initialized)
            {
                return;
            }
            if (this.Diagram == null)
            {
                myDiagram = new Diagram(myRefCollection);
            }
            this.Diagram.Initialized = true;
            // A fresh selection context is created and registered each time the diagram
            // initializes; disposeDiagram unregisters it and sets it to null.
            mySelectionContext = new DiagramSelectionContext(this.Diagram);
            SelectionManagerAccess.Manager.registerContext(mySelectionContext);
            this.Diagram.DiagramChanged += new DiagramEventHandler(this.OnContentChanged);
            this.Diagram.SelectionChanged += new SelectionEventHandler(this.OnSelectionChanged);
            this.Diagram.DiagramUpdated += new DiagramUpdateHandler(this.OnDiagramUpdated);
            myFindState.setDiagram(myDiagram);
            // Handlers and the find state are attached before buildDiagram runs.
            DiagramDrawingManager.buildDiagram(myDiagram, notifyMode);
        }


        internal void disposeDiagram()
        {
            if (this.Diagram != null)
            {
                // CLOSING handles run while the diagram is still intact; removing freshly created
                // delegates works because delegate equality compares target and method.
                DiagramDrawingManager.invokeDiagramHandles(this.Diagram, DiagramState.CLOSING);
                this.Diagram.DiagramChanged -= new DiagramEventHandler(this.OnContentChanged);
                this.Diagram.SelectionChanged -= new SelectionEventHandler(this.OnSelectionChanged);
                this.Diagram.DiagramUpdated -= new DiagramUpdateHandler(this.OnDiagramUpdated);
                SelectionManagerAccess.Manager.unregisterContext(mySelectionContext);
                mySelectionContext = null;
                myFindState.setDiagram(null);
                this.Diagram.dispose();
                myDiagram = null;
            }
        }


        private void InitDiagramView()
        {
            // Binding happens only once, and needs Diagram to be set because its reference
            // supplies the tool's meta info; OnGotFocus calls InitDiagram first for that reason.
            if (myViewInitialized)
                return;
            if (DiagramView == null)
            {
                myDiagramView = new DiagramView();
            }
            myViewInitialized = true;
            DiagramView.setDrawing(Diagram);
            DiagramDrawingManager.invokeDiagramViewHandles(myDiagramView, DiagramState.INITIALIZING);
            DiagramView.GotFocus += new EventHandler(this.OnDiagramViewGotFocus);
            DiagramView.LostFocus += new EventHandler(this.OnDiagramViewLostFocus);
            // The tool is looked up by the name "Handle_Event" with the diagram reference's meta
            // info.
            DiagramView.Tool = Registry.getTool("Handle_Event", null, this.Diagram.DiagramReference.getMetaInfo());
            DiagramView.DrawingOffset = DiagramView.MinimumOffset;
            DiagramView.Dock = DockStyle.Fill;
            // A null id set pushes the current selection state to the selection context and
            // SelectionChanged listeners right after binding.
            OnSelectionChanged(DiagramID, null);
        }


        internal void disposeDiagramView()
        {
            if (this.DiagramView != null)
            {
                // Focus handlers are detached before the CLOSING handles run and the view is
                // disposed.
                this.DiagramView.GotFocus -= new EventHandler(this.OnDiagramViewGotFocus);
                this.DiagramView.LostFocus -= new EventHandler(this.OnDiagramViewLostFocus);
                DiagramDrawingManager.invokeDiagramViewHandles(this.DiagramView, DiagramState.CLOSING);
                this.DiagramView.dispose();
                myDiagramView = null;
            }
        }


        internal void rebuildDiagram(DiagramNotifyMode notifyMode)
        {
            // The scroll offset is saved before the reset and restored after rebuilding, so a view
            // at offset (120, 40) stays there; without a view only the diagram is reset and
            // rebuilt.
            Point scrollOffset = Point.Empty;
            if (myDiagramView != null)
            {
                scrollOffset = myDiagramView.DrawingOffset;
            }
            myDiagram.reset();
            if (myDiagramView != null)
                myDiagramView.Invalidate();
            DiagramDrawingManager.buildDiagram(myDiagram, notifyMode);
            if (myDiagramView != null)
            {
                myDiagramView.DrawingOffset = scrollOffset;
            }
        }


        internal Diagram Diagram
        {
            get
            {
                return myDiagram;
            }
        }


        internal DiagramView DiagramView
        {
            get
            {
                return myDiagramView;
            }
        }


        private void OnDiagramUpdated(IDiagramUpdateDelta delta)
        {
            // Only a full update or added elements trigger a rescan; deltas that only change or
            // remove elements leave the find state as is.
            if (delta.IsTotalUpdate || delta.AddedDiagramElements.Count > 0)
            {
                this.myFindState.rescanElements();
            }
        }


        internal int DiagramID
        {
            get
            {
                // -1 marks a closed document, since Close nulls the collection.
                if (myRefCollection == null)
                    return -1;
                return myRefCollection.getUniqueName().getID();
            }
        }


        internal DiagramSelectionContext SelectionContext
        {
            get
            {
                return mySelectionContext;
            }
        }


        private DiagramManager DiagramDrawingManager
        {
            get
            {
                // The "as" cast yields null if the global manager is not a DiagramManager.
                return DiagramDrawingManagerAccess.Manager as DiagramManager;
            }
        }


        private DiagramRegistry Registry
        {
            get
            {
                return DiagramDrawingManager.Registry;
            }
        }


        private void repaintView()
        {
            if (this.DiagramView != null)
            {
                DiagramView.repaintAll();
            }
        }


        private Boolean canApplyAction(String actionId, IActionContext context)
        {
            // A null context is replaced by the default selection context; the result is false
            // when the action is not registered, and CanApply is consulted only after IsApplicable
            // returns true.
            Boolean result = false;
            IAction action = getAction(actionId);
            if (context == null)
            {
                context = getActionContext();
            }
            if (action != null && context != null)
            {
                result = action.IsApplicable(context) && action.CanApply(context);
            }
            return result;
        }


        private void applyAction(String actionId, IActionContext context)
        {
            // A missing action or context makes this a silent no-op; otherwise the action runs
            // through ExecuteUndoableAction.
            IAction action = getAction(actionId);
            if (context == null)
            {
                context = getActionContext();
            }
            if (action != null && context != null)
            {
                ActionsUtil.ExecuteUndoableAction(action, context);
            }
        }


        private IActionContext getActionContext()
        {
            return ActionsAccess.ContextCreator.CreateContext(ActionUseArea.SELECTION, true);
        }


        private IAction getAction(string actionId)
        {
            return ActionsAccess.ActionRegistry.GetAction(actionId);
        }


        private void OnContentChanged(IDiagramEvent diagEvent)
        {
            // Changed diagram elements are extracted from the event into an ordered table; if
            // there are any, their values are passed to ProcessDiagramEvent inside a model batch.
            LinkedHashtable changedElements = new LinkedHashtable();
            DEUtil.ExtractDiagramElements(diagEvent, 1059, changedElements, false);
            if (changedElements.Count > 0)
            {
                ModelTransactionHelper helper = ModelAccess.getInstance().getTransactionHelper();
                ModelBatch batch = new ModelBatch(this.ProcessDiagramEvent);
                helper.ExecuteBatchProcess(batch, changedElements.Values);
            }
        }


        private object ProcessDiagramEvent(params object[] data)
        {
            // Expects data[0] to be the ICollection handed to ExecuteBatchProcess by
            // OnContentChanged; returns null.
            DesignPropUtil.Save((ICollection)data[0]);
            return null;
        }


        private void OnDiagramViewGotFocus(object sender, EventArgs args)
        {
            // Focus can arrive before InitDiagram or after disposeDiagram, when there is no
            // context to activate.
            if (mySelectionContext != null)
            { 
                mySelectionContext.FireContextActivated();
            }
        }


        private void OnDiagramViewLostFocus(object sender, EventArgs args)
        {
            OnLostFocus();
        }


        internal void OnGotFocus()
        {            
            // Order matters: InitDiagramView needs the diagram from InitDiagram, and
            // mySelectionContext is only set once InitDiagram has run.
            this.Activated = true;
            Open();
            InitDiagram(DiagramNotifyMode.NOTIFY_ALWAYS);
            InitDiagramView();
            mySelectionContext.FireContextActivated();
        }


        internal void OnLostFocus()
        {
            if (mySelectionContext != null)
            {
                mySelectionContext.FireContextDeactivated();
            }
        }       


        internal void OnSelectionChanged(int diagId, IIdCollection selIds)
        {
            // Nothing is forwarded outside the InitDiagram–disposeDiagram window; selIds may be
            // null, as InitDiagramView passes, and SelectionChanged fires after the context is
            // told.
            if ( mySelectionContext != null )
            {
                mySelectionContext.FireSelectionChanged(selIds);
                if (this.SelectionChanged != null)
                {
                    this.SelectionChanged(this);
                }
            }
        }


        private void sendSelectionChangedNotification()
        {
            NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(
                                EVENT_CATEGORY.DIAGRAM_EVENTS,
                                DIAGRAM_EVENTS.SELECTED_SHAPE_SIGNATURES,
                                new DiagramEventInfo(this.DiagramID.ToString())));
        }
    }
}
