/*
 * Keeps a diagram's elements in an id index and a single top-level container, and manages
 * selection, hit testing, paint order, layout, hiding and category filtering over them. Shape
 * changes reach shapeChanged, which records them in a pending DiagramEvent; notifyDiagramChanged
 * first feeds that event to the layout object and then to DiagramChanged listeners. Batches,
 * painting and layout calls switch the event mode to ACCOMULATE so that changes pile up and are
 * delivered once when the mode returns to PASS_THROUGH. The nested DiagramContainer collects
 * damaged rectangles and asks the diagram to invalidate them, but only while invalidateRect allows
 * it. initInternal builds the container, the root node, the layout object and the first pending
 * event in that order, because each later step uses an earlier one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Drawing;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Layout.stub;
using Elrevia.Together.DrawingSurface.ShapeLayout;

namespace Elrevia.Together.Diagram 
{
	/// <summary>
	/// Base class for all diagrams. Defines common diagram functionality.
    /// Serves as a source for diagram events (IDiagramEvent object).
	/// </summary>	
	public abstract class Diagram :  Drawing, // drawing surface related
        IDDrawing, IDiagramSelection, IDiagramVisibility, IDiagramLayout // diagram
    {
        /// <summary>
        /// Next id handed out by NextId; it starts at 1 because id 0 belongs to the root node, and
        /// neither dispose nor reset rewinds it.
        /// </summary>
        private int m_refIdCounter = 1;
        /// <summary>
        /// Free-form named options; a key may exist with a null value, which is why containsOption
        /// is separate from getOption.
        /// </summary>
        private Hashtable m_options = new Hashtable();

        /// <summary>
        /// Model id to diagram id map, created on the first NextId call with a positive model id,
        /// so it stays null if no model ids are ever supplied.
        /// </summary>
        private Dictionary<int, int> m_id2diagIdMapping;

        private DiagramEventHandler m_diagramChange;
        private SelectionEventHandler m_selectionChange;
		/// <summary>
		/// Category name to a Hashtable whose keys are elements hidden by that category; a category
		/// counts as enabled exactly while it has an entry here.
		/// </summary>
		private Hashtable m_filteredElements = new Hashtable();
		private DiagramContainer m_container;
		private RootNode m_rootNode;
		/// <summary>
		/// Id to element index used by getDiagramElement; the root node is served separately
		/// through DiagramId rather than looked up here.
		/// </summary>
		private Hashtable m_allDiagElements = new Hashtable();
		/// <summary>
		/// Set when a category is enabled or disabled, so that updateVisibility() still runs one
		/// pass after the last category is removed and the table is empty.
		/// </summary>
		private bool m_filtersChanged;
		/// <summary>
		/// Ids hidden by hand, kept without duplicates in the order they were hidden; HiddenId
		/// indexes into this order.
		/// </summary>
		private List<int> m_hiddenElements = new List<int>();
		/// <summary>
		/// Orders hit-test results in findElements; its order decides which of several overlapping
		/// elements is returned first.
		/// </summary>
		private IComparer m_childLevelComparer = new ChildLevelComparer();
		/// <summary>
		/// Cache of element Kind to a Hashtable whose keys are the enabled filters for that Kind;
		/// it is rebuilt lazily by IsElementFiltered and emptied by updateVisibility().
		/// </summary>
		private Hashtable m_dotNetFilterTable = new Hashtable();
		private IDiagramLayoutEx m_diagramLayout;
		/// <summary>
		/// Selected elements keyed by id, with the element as value; positional reads through
		/// ObjectAt give the first and last selected element.
		/// </summary>
		private LinkedHashtable m_selectedObjects = new LinkedHashtable();
		private bool m_isSelectionEnabled = true;
		private ShapeChangeHandler m_shapeHandler;
        /// <summary>
        /// Pending changes not yet passed to layout and listeners; replaced by an empty event after
        /// every delivery.
        /// </summary>
        private DiagramEvent m_diagramEvent;
        /// <summary>
        /// While this is ACCOMULATE, notifyDiagramChanged returns at once and invalidateRect
        /// refuses unforced repaints, so changes and damage are held back.
        /// </summary>
        private int m_diagramEventMode = DiagramEventMode.PASS_THROUGH;
        /// <summary>
        /// Nesting depth of execute calls; notification happens only when the outermost batch ends.
        /// </summary>
        private int m_batchProcessingLevel;
        private bool m_suppressDiagramEvents;
        /// <summary>
        /// True only while dispose disposes elements, so that shapeChanged ignores the change
        /// events those disposals raise.
        /// </summary>
        private bool m_dispose = false;

        /// <summary>
        /// Default diagram constructor. Does not create the diagram root node. 
        /// The diagram file is not loaded.
        /// </summary>
        public Diagram()
        {
            // The virtual hooks createRootNode, getDiagramLayout and specificInit run here inside
            // the base constructor, so an override runs before the derived constructor body and
            // cannot rely on fields that body sets.
            initInternal();
        }

        /// <summary>
        /// Returns the IDiagramFilter objects that may apply to an element; IsElementFiltered calls
        /// it once per element Kind until the filter cache is cleared.
        /// </summary>
        protected abstract ICollection getFilters(IDElement diagel);

        /// <summary>
        /// Synchronized accessors lock on the diagram instance while subscribing or unsubscribing;
        /// raising the event in notifyDiagramChanged takes no lock.
        /// </summary>
        public event DiagramEventHandler DiagramChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_diagramChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_diagramChange -= value; }
        }

        public event SelectionEventHandler SelectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_selectionChange += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_selectionChange -= value; }
        }

        /// <summary>
        /// Empties the diagram: it detaches every element from the diagram's change handler and
        /// disposes it, then drops all indexes, selection, hidden and filter state. Exceptions from
        /// single elements and from the whole loop are swallowed, so the field resets below always
        /// run. The id counter and options survive.
        /// </summary>
        public void dispose()
        {
            try
            {
                if (m_container != null)
                {
                    // The container drops its own handlers and elements before the elements are
                    // disposed, so their disposal does not add damage to the container.
                    m_container.clearInternal();
                }
                // Raised for the loop so that change events fired by Dispose are dropped by
                // shapeChanged instead of being recorded in the pending event.
                m_dispose = true;
                foreach (IDElement diagElement in m_allDiagElements.Values)
                {
                    unreferenceShapeEvents(diagElement);
                    
                    // Any non-drawn links will keep reference to node causing layerManager i
                    // NullPointerException in case node will be repainted for some reason.
                    // At this point link does not participate in painting so to disconnect it from
                    // possible paint redraws it is safe to make necessary cleanup.
                    try
                    {
                        diagElement.Dispose();
                    }
                    catch (Exception)
                    {}
                }
                m_dispose = false;
            }
            catch (Exception)
            {}

            // After these resets the diagram has no container or root node; initInternal must run
            // before the diagram is used again, as reset does.
            m_container = null;
            m_rootNode = null;
            m_allDiagElements.Clear();
            m_hiddenElements.Clear();
            m_filteredElements.Clear();
            m_dotNetFilterTable.Clear();
            m_selectedObjects.Clear();
            m_shapeHandler = null;
            m_diagramEvent = null;
            m_diagramLayout = null;
        }

        /// <summary>
        /// Order matters: createRootNode reads Container, resetDiagramEvent reads the root node's
        /// id, and every later setDiagramEventMode call needs the container to exist.
        /// </summary>
        private void initInternal()
        {
            m_container = new DiagramContainer (this);
            m_rootNode = createRootNode ();
            m_shapeHandler = new ShapeChangeHandler(shapeChanged);
            m_diagramLayout = getDiagramLayout ();

            resetDiagramEvent();
            
			resetStyle();

            specificInit();
        }

        #region Initialization

        /// <summary>
        /// Override to supply a different root; the default root receives this diagram's container
        /// as its element container, so root-level children live in that container.
        /// </summary>
        protected virtual Elrevia.Together.Diagram.Diagram.RootNode createRootNode ()
        {
            return new RootNode (this, Container);
        }

        protected virtual void specificInit()
        {
        }

        /// <summary>
        /// Rebuilds the diagram from scratch; because dispose does not touch m_refIdCounter or the
        /// model id map, ids issued after a reset continue from where they stopped.
        /// </summary>
        public void reset()
        {
            dispose();
            initInternal();
        }

        #endregion

        #region Layout management

        /// <summary>
        /// Override to supply a different layout engine; all layout, routing and link calculation
        /// calls below delegate to the object returned here.
        /// </summary>
        protected virtual IDiagramLayoutEx getDiagramLayout()
        {
            return new Elrevia.Together.Diagram.Layout.DiagramLayout(this);
        }
        #endregion Layout management
        #region Component event handling
        /// <summary>
        /// Painting runs in ACCOMULATE mode so that changes made while painting do not trigger
        /// unforced invalidation; switching back to PASS_THROUGH lets the container flush any
        /// damage collected meanwhile. Recorded diagram changes stay pending until the next
        /// notification.
        /// </summary>
        public override void paint(Graphics g, Control control, PaintOptions paintOptions, ILayerUpdater layerUpdater)
        {
            setDiagramEventMode(DiagramEventMode.ACCOMULATE);
            base.paint(g, control, paintOptions, layerUpdater);
            setDiagramEventMode(DiagramEventMode.PASS_THROUGH);
        }

        #endregion

        #region Accessing diagram elements

        /// <summary>
        /// Always 0, which is also the root node's Id, so getDiagramElement(0) returns the root
        /// node.
        /// </summary>
        public int DiagramId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns a diagram element based on a reference id.
        /// </summary>
        /// <param name="refId">Reference id of an element to locate. </param>
        public IDElement getDiagramElement(int refId)
        {
            if (refId == DiagramId)
            {
                return RootDiagramNode;
            }
            // A Hashtable indexer returns null for a missing key, so unknown ids yield null
            // instead of throwing.
            return (IDElement) m_allDiagElements[refId];
        }

        #endregion

        #region Interface implementation

        public IDiagramSelection DiagramSelection
        {
            get { return (this); }
        }

        public IDiagramVisibility DiagramVisibility
        {
            get { return (this); }
        }

        /// <summary>
        /// The diagram's drawing surface uses the same DiagramContainer that the root node uses as
        /// its element container.
        /// </summary>
        public override IShapeCollection ShapeContainer
        {
            get { return m_container; }
        }

        protected DiagramContainer Container
        {
            get { return m_container; }
        }

        #endregion

        #region Diagram event state variables from DiagramEvents.cs

        public IDiagramLayout Layout
        {
            get { return this; }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a forced call always reaches DamageChanged,
        /// while an unforced one needs PASS_THROUGH mode and a non-empty rectangle. The container
        /// clears its damage only when this returns true, so refused damage keeps growing until a
        /// later flush.
        /// </summary>
        internal bool invalidateRect(Rectangle rect, bool force)
        {
            return (force || getDiagramEventMode() == DiagramEventMode.PASS_THROUGH && !rect.IsEmpty) &&
                   DamageChanged(rect, force);
        }

        #endregion

        #region Diagram event state variables

        // Diagram events batched processing ...
        /// <summary>
        /// Changes current diagram events processing mode according to <see cref="DiagramEventMode"/> value.
        /// Supported modes:
        /// <list type="bullet">
        /// <item>
        /// <description><see cref="DiagramEventMode.ACCOMULATE"/></description>
        /// </item>
        /// <item>
        /// <description><see cref="DiagramEventMode.PASS_THROUGH"/></description>
        /// </item>
        /// </list>
        /// </summary>
        private int getDiagramEventMode() { return m_diagramEventMode; }
        /// <summary>
        /// Every mode change also gives the container a chance to flush its damage; only the switch
        /// to PASS_THROUGH lets an unforced flush through.
        /// </summary>
        private void setDiagramEventMode(int value) 
        { 
            m_diagramEventMode = value; 
            m_container.notifyDiagramPaintModeChanged();
        }

        /// <summary>
        /// Executes diagram events batched operations.
        /// Normally it's used for grouping operations that generate a series of
        /// related events.
        /// </summary>
        /// <param name="batch">Batched operation.</param>
        /// <param name="data">Batch-specific arguments.</param>
        public void execute(DiagramBatch batch, params Object[] data)
        {
            // Runs the batch with the default notify mode, so listeners get the usual change
            // notification when the outermost batch finishes.
            execute(DiagramNotifyMode.DEFAULT, batch, data);
        }

        /// <summary>
        /// Executes diagram events batched operations in <see cref="DiagramEventMode.ACCOMULATE"/> processing
        /// mode until the batch finishes the execution. Events restore to <see cref="DiagramEventMode.PASS_THROUGH"/>
        /// for the complete batch is processed. The method issues diagram change notifications only at the 
        /// end of the batch, when all the nested batches are executed.
        /// </summary>
        /// <param name="notifyMode">Notifications that need to be issued to diagram change observers.</param>
        /// <param name="batch">Batched operations.</param>
        /// <param name="data">Batch-specific arguments.</param>
        public void execute(DiagramNotifyMode notifyMode, DiagramBatch batch, params Object[] data)
        {
	        // Prevent diagram to issue diagram change notifications
            // until the batch finishes the execution...
            setDiagramEventMode(DiagramEventMode.ACCOMULATE);
	        
            // The inner finally keeps the depth counter balanced even when the batch throws; the
            // outer finally then decides whether this call is the outermost one.
            try 
            {
                try
                {
                    // Example: an outer batch raises the depth to 1, and a nested execute raises
                    // it to 2 and lowers it back to 1, which skips the flush; the outer call then
                    // drops to 0 and flushes.
                    m_batchProcessingLevel++;
                    batch(data);
                }
                finally
                {
                    m_batchProcessingLevel--;
                }
            } 
            finally 
            {
                // A depth still above 15 after leaving a call also forces a flush and resets the
                // counter to 0; enclosing calls then drop below 0, which still satisfies the first
                // test, so each of them flushes as well.
                if (m_batchProcessingLevel <= 0 || m_batchProcessingLevel > 15)
                {
                    // ... back to initial reporting mode
                    setDiagramEventMode(DiagramEventMode.PASS_THROUGH);
                    // Notification uses the notifyMode of the call that flushes, so notify modes
                    // passed to nested batches have no effect.
                    notifyDiagramChanged(notifyMode);
                    m_batchProcessingLevel = 0;
                }
            }
        }

        #endregion

        #region Managing the selection

        public int SelectedCount
        {
            get { return m_selectedObjects.Count; }
        }

        /// <summary>
        /// canSelect does the selecting itself; listeners hear about the id only if it was actually
        /// added.
        /// </summary>
        public void addSelection(int id)
        {
            if (canSelect(id))
            {
                List<int> selected = new List<int>();
                selected.Add(id);
                notifySelectionListener(selected);
            }
        }

        /// <summary>
        /// The listener is told only about the ids newly added; elements already selected or
        /// rejected by canSelect or a checker are left out.
        /// </summary>
        public void addSelection(ICollection toSelect, params ApplicableShape[] checkers)
        {
            List<int> selected = selectElements(toSelect, checkers);
            if (selected.Count > 0)
            {
                notifySelectionListener(selected);
            }
        }

        /// <summary>
        /// The listener gets one list holding both the ids just deselected and the new id, so an
        /// observer must check isSelected for each id to tell the two apart.
        /// </summary>
        public void setSelection(int id)
        {
            List<int> old = clearSelectionInternal();
        	// If the id was already selected, clearSelectionInternal deselects it and canSelect
        	// selects it again; the Contains test keeps it from appearing twice. Example: old
        	// selection {3,5} and id 5 gives the list [3,5] with only 5 selected.
        	if(canSelect(id) && !old.Contains(id))
        	{
        		old.Add(id);
        	}
        	notifySelectionListener(old);
        }

        /// <summary>
        /// Unlike setSelection(int), an empty or null collection leaves the current selection
        /// untouched and sends no notification.
        /// </summary>
        public void setSelection(ICollection toSelect, params ApplicableShape[] checkers)
        {
            if (toSelect == null || toSelect.Count == 0)
                return;

            List<int> all = clearSelectionInternal();
            all.AddRange(selectElements(toSelect, checkers));
            notifySelectionListener(all);
        }

        /// <summary>
        /// Listeners receive the ids just deselected, possibly an empty list when nothing was
        /// selected.
        /// </summary>
        public void clearSelection()
        {
            // i.e. unselect all elements
        	notifySelectionListener(clearSelectionInternal());
        }

        /// <summary>
        /// Does nothing and notifies nobody when the id is not selected.
        /// </summary>
        public void removeSelection(int id)
        {
            if (isSelected(id))
            {
                IDElement diagel = getDiagramElement(id);
                diagel.Selected = (false);
                m_selectedObjects.Remove(id);
                List<int> deselected = new List<int>();
                deselected.Add(id);
                notifySelectionListener(deselected);
            }
        }

        /// <summary>
        /// Selects all possibly visible elements on the diagram.
        /// </summary>
        public void selectAll(params ApplicableShape[] checkers)
        {
        	// Only the root's direct children are offered, not nested elements, and the current
        	// selection is replaced.
        	setSelection(((IDElement)RootDiagramNode).ElementContainer.getDiagramElements(), checkers);
        }

        public bool isSelected(int id)
        {
            return m_selectedObjects.Contains(id);
        }

        public ICollection SelectedDiagramElements
        {
            get { return m_selectedObjects.Values; }
        }

        /// <summary>
        /// Returns null for an index at or beyond the selection count; position order is the order
        /// held by m_selectedObjects.
        /// </summary>
        public IDElement this[int index]
        {
            get
            {
                if (SelectedCount <= index)
                {
                    return null;
                }
                // The entry at that position is cast to an int id and resolved through
                // getDiagramElement.
                int diagId = (int) m_selectedObjects.ObjectAt(index);
                return getDiagramElement(diagId);
            }
        }

        /// <summary>
        /// Returns a fresh list, so callers may modify it without affecting the selection.
        /// </summary>
        public List<int> SelectedIds
        {
            get
            {
                List<int> result = new List<int>();
                foreach (int diagElId in m_selectedObjects.Keys)
                {
                    result.Add(diagElId);
                }
                return result;
            }
        }

        /// <summary>
        /// Null when nothing is selected; otherwise the element at position 0 of m_selectedObjects.
        /// </summary>
        public IDElement FirstSelectedElement
        {
            get
            {
                IDElement res = null;
                if (m_selectedObjects.Count > 0)
                {
                    int diagId = (int) m_selectedObjects.ObjectAt(0);
                    res = getDiagramElement(diagId);
                }
                return res;
            }
        }

        /// <summary>
        /// Null when nothing is selected; otherwise the element at the last position of
        /// m_selectedObjects.
        /// </summary>
        public IDElement LastSelectedElement
        {
            get
            {
                IDElement res = null;
                if (m_selectedObjects.Count > 0)
                {
                    int diagId = (int) m_selectedObjects.ObjectAt(m_selectedObjects.Count - 1);
                    res = getDiagramElement(diagId);
                }
                return res;
            }
        }

        #endregion

        #region Component selection

        /// <summary>
        /// Gets or sets status of the selection. 
        /// </summary>
        /// <remarks>
        /// Onec the selection is disabled, the handles for the selected shapes are not displayed.
        /// </remarks>
        public bool SelectionEnabled
        {
            get { return m_isSelectionEnabled; }
            // Toggling only rewrites the Selected flag of elements already selected; they stay in
            // m_selectedObjects, so turning selection back on shows them selected again.
            set
            {
                if (m_isSelectionEnabled != value)
                {
                    m_isSelectionEnabled = value;
                    foreach (IDElement diagElement in SelectedDiagramElements)
                    {
                        diagElement.Selected = m_isSelectionEnabled;
                    }
                }
            }
        }

        /// <summary>
        /// Checks if an element is selectable and adds it to the selected ones.
        /// </summary>
        /// <param name="id">Element id.</param>
        /// <returns><code>true</code> if an element is selectable.</returns>
        private bool canSelect(int id)
        {
            // Resolves the id first; an unknown id gives null, which the overload below rejects.
            IDElement diagel = getDiagramElement(id);
            return canSelect(diagel);
        }

        /// <summary>
        /// Selection needs the element to exist, be visible and selectable, not be selected
        /// already, and be neither hidden by hand nor filtered. IsElementFiltered may also record
        /// the element in a filter category table as a side effect.
        /// </summary>
        private bool canSelect(IDElement diagel)
        {
            bool added = false;
            if (diagel != null && diagel.Visible && diagel.Selectable
                        && !isSelected(diagel.Id) && !IsElementHidden(diagel) && !IsElementFiltered(diagel))
            {
                // On success the element is flagged, brought to the front of the paint order along
                // with its parents and links, and appended to m_selectedObjects.
                diagel.Selected = (true);
                moveElementToFront(diagel);
                m_selectedObjects.Add(diagel.Id, diagel); 
                added = true;
            }
            return added;
        }

        /// <summary>
        /// Selects elements from the given collection and all its parents if 
        /// applicable checkers allow. 
        /// </summary>
        /// <param name="toSelect">Elements to be selected.</param>
        /// <param name="checkers">Only elements which respond positively to checkers.isApplicable()
        /// method call are participating in the operation.</param>
        /// <returns>List of selected element ids.</returns>
        private List<int> selectElements (ICollection toSelect, params ApplicableShape[] checkers)
        {
        	List<int> ids = new List<int>();
            foreach (IDElement de in toSelect)
            {
                // Checkers are tested first, so elements they reject are never marked selected or
                // moved to the front.
                if(checkApplicable(de, checkers) && canSelect(de))
                {
                    ids.Add(de.Id);
                }
            }
            return ids;
        }

        /// <summary>
        /// Clears the current selection.
        /// </summary>
        /// <returns>List of deselected element ids.</returns>
        private List<int> clearSelectionInternal()
        {
            // Flags are cleared element by element before the map is emptied, because iteration
            // goes over m_selectedObjects itself.
            List<int> deselected = new List<int>();
            foreach (IDElement diagel in SelectedDiagramElements)
            {
                diagel.Selected = false;
                deselected.Add(diagel.Id);
            }
            m_selectedObjects.Clear();
            return deselected;
        }

        /// <summary>
        /// Sends notification about selection change.
        /// </summary>
        /// <param name="changedElements">List of changed element ids.</param>
        private void notifySelectionListener (IList<int> changedElements)
        {
        	// The list is handed over as is; listeners receive the same object the caller built.
        	if(m_selectionChange != null)
        	{
        		m_selectionChange(changedElements);
        	}
        }

        #endregion
        #region Drawing Area methods

        /// <summary>
        /// Always an empty size.
        /// </summary>
        public override SizeF getPageSize(IDrawingGraphics g)
        {
            return new SizeF();
        }

        /// <summary>
        /// The drawing base class asks for shapes that need outer handles; here those are exactly
        /// the selected elements.
        /// </summary>
        protected override ICollection getShapesWithOuterHandles()
        {
            return DiagramSelection.SelectedDiagramElements;
        }
        #endregion Drawing Area methods

        #region Search methods

		/// <summary>
		/// Searches only the root's direct children, not their descendants. The root node itself is
		/// also a candidate, because it is put into the result list when no start node is given and
		/// its point test always succeeds.
		/// </summary>
		public IDElement findTopLevelElement(int x, int y, params ApplicableShape[] checkers)
		{
			IDElement result = null;
			// The first entry after sorting by ChildLevelComparer is returned, so that comparer
			// decides which of overlapping hits wins.
			ArrayList ret = findElements((IDElement) RootDiagramNode, x, y, false, checkers);
			if (ret.Count > 0)
			{
				result = (IDElement) ret[0];
			}
			return result;
		}

		/// <summary>
		/// Drawing-level hit tests resolve to diagram elements, searching the whole tree from the
		/// root.
		/// </summary>
		public override IShape findShape(int x, int y, params ApplicableShape[] checkers)
		{
			return findElement (x, y, checkers);
		}

        /// <summary>
        /// Searches recursively from the root; the root itself may come back when no other element
        /// passes the checkers.
        /// </summary>
        public IDElement findElement (int x, int y, params ApplicableShape[] checkers)
        {
        	return findElement(null, x, y, checkers);
        }

        /// <summary>
        /// Null when nothing passes; with a start node given, the start node itself is never part
        /// of the result.
        /// </summary>
        public IDElement findElement (IDElement startNode, int x, int y, params ApplicableShape[] checkers)
        {
            IDElement result = null;
            ArrayList ret = findElements (startNode, x, y, true, checkers);
            if (ret.Count > 0)
            {
                result = (IDElement) ret[0];
            }
            return result;
        }

        public ICollection findElements (int x, int y, params ApplicableShape[] checkers)
        {
            return findElements (null, x, y, true, checkers);
        }

        public ICollection findElements (IDElement startNode, int x, int y, params ApplicableShape[] checkers)
        {
            return findElements (startNode, x, y, true, checkers);
        }

        /// <summary>
        /// Collects every element under the point, filters them through the checkers, and sorts
        /// them stably, so equal elements keep the order in which they were found.
        /// </summary>
        private ArrayList findElements (IDElement startNode, int x, int y, bool recursively, params ApplicableShape[] checkers)
		{
			ArrayList targets = new ArrayList();
			ArrayList res = new ArrayList();
			// Without a start node the root is added up front, since the root contains every
			// point.
			if (startNode == null)
			{
				targets.Add(RootDiagramNode);
				startNode = RootDiagramNode;
			}

            findElements (startNode.ElementContainer, x, y, recursively, targets);
            foreach (IDElement de in targets)
            {
                if (checkApplicable(de, checkers))
                {
                    res.Add (de);
                }
            }
            // Sorting is skipped for zero or one result, where it would change nothing.
            if (res.Count > 1)
            {
                SortUtil.StableSort(res, m_childLevelComparer);
            }

            return res;
        }

        /// <summary>
        /// Returns whether any element in this container set, or below it, was hit. Containers and
        /// their elements are walked last to first.
        /// </summary>
        private bool findElements(IDElementContainerSet dec, int x, int y,
                                  bool recursively, ArrayList found)
		{
            if (dec == null) return false;

			bool ret = false;
            // Enumerating in reverse visits later container entries first.
            IEnumerator diagramElementContainers = new ReversedListEnumerator(dec.getDiagramElementContainers());
            while (diagramElementContainers.MoveNext())
            {
                ILayoutableDiagramElementContainer diagramElementContainer = (ILayoutableDiagramElementContainer)diagramElementContainers.Current;
				// A container is entered when it is flagged as having no child container or when
				// its owner's visible bounds contain the point; otherwise its whole subtree is
				// skipped.
				if (diagramElementContainer.ShapeContainer[LCFlags.HASNO_CHILD_CONTAINER] ||
					diagramElementContainer.Owner.getVisibleBounds(diagramElementContainer.ShapeContainer).Contains(x, y))
				{
					IEnumerator diagramElements = new ReversedListEnumerator(diagramElementContainer.getDiagramElements());
                    while (diagramElements.MoveNext())
                    {
                        IDElement diagel = (IDElement)diagramElements.Current;
                        // Each element is tested with an exact global point test that also counts
                        // a hit on its children.
                        bool cont = diagel.containsPoint(x, y, VisibleRequest.GLOBAL_EXACT, true);
                        if (recursively)
                        {
                            // Descending first means children are added to the list before their
                            // parent.
                            cont |= findElements (diagel.ElementContainer, x, y, true, found);
                        }       
                        // A parent is added whenever any descendant was hit, even if its own test
                        // failed. Example: a point inside child C of node N adds C, then N.
                        if (cont)
                        {
                            found.Add (diagel);
                            ret = true; 
                        }
                    }
				}
			}
			return ret;
		}

        /// <summary>
        /// All non-null checkers must accept the element; the loop stops at the first refusal. A
        /// null or empty array, or null entries, accept everything.
        /// </summary>
        private bool checkApplicable (IDElement de, ApplicableShape[] checkers)
        {
            bool ret = true;
            for (int i = 0; checkers != null && i < checkers.Length && ret != false; i++)
            {
                ApplicableShape checker = checkers[i];
                if (checker != null)
                {
                    ret = checker (de);
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds the top-level ancestor, the one whose parent is the root, and asks it to reveal
        /// the shape if it implements IShowChild.
        /// </summary>
        public override void ensureShapeShown (IShape shape)
        {
            IDElement search = (IDElement)shape;
            IDElement shown = search.Parent;
            // Example: for a shape directly under the root, shown starts as the root, whose Parent
            // is null, so shown becomes null and nothing happens. For a grandchild of the root,
            // the loop stops at its parent.
            while (shown != null && shown.Parent != RootDiagramNode)
            {
                shown = shown.Parent;
            }

            if (shown != null && (shown is IShowChild))
            {
                ((IShowChild)shown).ensureChildShown(search);
            }
        }
        #endregion Search methods
        #region Shape order methods

		/// <summary>
		/// Elements that are neither links nor nodes are left where they are.
		/// </summary>
		public virtual void moveElementToFront (IDElement diagel)
		{
			if (diagel is IDLink)
			{
				IDLink diagLink = (IDLink) diagel;
				// Both ends are brought forward before the link itself, so the link ends up after
				// its source and destination in paint order.
				moveElementToFront(diagLink.Source);
				moveElementToFront(diagLink.Destination);
				diagLink.Parent.ElementContainer.getDiagramElementContainer(diagLink).moveElementToFront(diagLink);
				diagLink.willChange();
			}
			else if (diagel is IDNode)
			{
				moveNodeToFront ((IDNode) diagel);
			}
        }

        /// <summary>
        /// The root reports Backward as true, so the upward recursion stops there. Nodes marked
        /// Backward or not movable are never raised, and neither are their ancestors.
        /// </summary>
        public virtual void moveNodeToFront(IDNode diagNode)
        {
            // A null node, a node without a parent, a backward node or an immovable node leaves
            // the order unchanged.
            if (diagNode == null || diagNode.Parent == null || diagNode.Backward || !diagNode.Movable)
            {
                return;
            }
			
			diagNode.Parent.ElementContainer.getDiagramElementContainer(diagNode).moveElementToFront(diagNode);
            diagNode.willChange();
            // Raises the parent within its own container, repeating up the tree until a backward
            // or parentless node stops it.
            this.moveElementToFront(diagNode.Parent);
            // Links attached to this node or to any descendant are raised last, so they paint over
            // the nodes just moved.
            viewChanged(diagNode, true);
        }

		/// <summary>
		/// Unlike moveNodeToFront, Backward is not checked here. Links go back first, then the
		/// node, then each ancestor up the tree.
		/// </summary>
		public virtual void moveNodeToBack (IDNode diagNode)
		{
		    if (diagNode == null || diagNode.Parent == null || !diagNode.Movable)
			{
                return;
			}
            // Connected links are pushed back before the node moves, so they stay behind it.
            viewChanged(diagNode, false);
			diagNode.Parent.ElementContainer.getDiagramElementContainer(diagNode).moveElementToBack(diagNode);
            diagNode.willChange();
            // The as cast gives null when the parent is not an IDNode; the root's own parent is
            // null, so the recursion ends either way.
            this.moveNodeToBack(diagNode.Parent as IDNode);
		}

		/// <summary>
		/// Moves every link attached to the element, and recursively to each of its descendants, to
		/// the front or to the back of that link's container. getConnectedLinks scans all elements
		/// for each visited element, so cost grows with subtree size times diagram size.
		/// </summary>
		private void viewChanged(IDElement diagel, bool toFront)
		{
			foreach (IDElement element in getConnectedLinks (diagel))
			{
				ILayoutableDiagramElementContainer elContainer = element.Parent.ElementContainer.getDiagramElementContainer(element);
				if (toFront)
				{
					elContainer.moveElementToFront(element);
				}
				else
				{
					elContainer.moveElementToBack(element);
				}
                element.willChange();
            }

			// Descendants are handled depth first through the same method, so nested elements'
			// links move as well.
			ICollection subDescendands;
            if (diagel.ElementContainer != null)
            {
                subDescendands = diagel.ElementContainer.getDiagramElements();
                if (subDescendands != null)
                {
                    foreach (IDElement element in subDescendands)
                    {
                        viewChanged(element, toFront);
                    }
                }
            }
		}

		#endregion

		#region Diagram element management

		/// <summary>
		/// Runs as a batch; data[0] holds the elements to shrink, and anything other than an
		/// ICollection ends the call.
		/// </summary>
		private void optimizeShapeSizes (params Object[] data)
		{
			ICollection elements = data[0] as ICollection;
			if (elements == null) return;

			foreach (IDElement diagel in elements)
			{
				if (diagel.Resizable)
				{
					diagel.UserSize = false;
				}

                // The child collection is passed as a single params argument, so it arrives as
                // data[0] of the nested call. Children are sized before their parent.
                if (diagel.ElementContainer != null)
                {
				    optimizeShapeSizes(diagel.ElementContainer.getDiagramElements());
                }
                
                // Sized last, so a parent's preferred size can take its already resized children
                // into account; links are never resized here.
                if (diagel.Resizable && diagel is IDNode)
                {
                    ((IDNode) diagel).NodeShape.setToPreferredSize();
                }
			}
        }

        /// <summary>
        /// Each selected element is handled with its whole subtree; runs only inside a batch.
        /// </summary>
        private void optimizeSelectedShapeSizes(params Object[] data)
        {
            foreach(IDElement selected in DiagramSelection.SelectedDiagramElements){
                optimizeShapeSizesRec(selected);
            }
        }
        
        /// <summary>
        /// Unlike optimizeShapeSizes, UserSize is cleared even for elements that are not resizable,
        /// and every node in the subtree is set to its preferred size.
        /// </summary>
        private void optimizeShapeSizesRec(IDElement el)
        {
        	el.UserSize = false;
        	if(el is IDNode)
        	{
        		IDNode node = (IDNode) el;
        		// Events stay locked while descendants are resized, and the node is unlocked
        		// before it resizes itself, so its own resize is the change that gets reported.
        		node.EventsLocked = true;
                if (node.ElementContainer != null)
                {
                    ICollection descendants = node.ElementContainer.getDiagramElements();
                    if (descendants != null)
                    {
                        foreach (IDElement descendant in descendants)
                        {
                            optimizeShapeSizesRec(descendant);
                        }
                    }
                }
                node.EventsLocked = false;
                node.NodeShape.setToPreferredSize();
            }
        }
        
        /// <summary>
        /// Wrapping in execute collects all resize events and notifies once when the batch ends.
        /// </summary>
        public void optimizeSelectedShapeSizes()
        {
            execute(new DiagramBatch(optimizeSelectedShapeSizes));
        }

        /// <summary>
        /// The root's direct children are passed as data[0]; the recursion reaches nested elements
        /// from there.
        /// </summary>
        public void optimizeAllShapeSizes()
        {
            execute(new DiagramBatch(optimizeShapeSizes), ((IDElement)RootDiagramNode).ElementContainer.getDiagramElements());
        }

        /// <returns>
		/// The root to all diagram elements.
		/// </returns>
		public IDNode RootDiagramNode
		{
			get { return m_rootNode; }
		}
        
        /// <summary>
        /// Returns a copy, so callers may register or unregister elements while iterating without
        /// disturbing the Hashtable enumeration.
        /// </summary>
        internal ICollection getAllDiagramElements()
        {
            return new ArrayList(m_allDiagElements.Values);
        }

        internal bool getSuppressDiagramEvents() { return m_suppressDiagramEvents; }
        internal void setSuppressDiagramEvents(bool value) { m_suppressDiagramEvents = value; }

        /// <summary>
        /// Hashtable.Add throws ArgumentException when the id is already registered, so each id may
        /// be registered only once until it is unregistered.
        /// </summary>
        public void registerDiagramElement(IDElement diagel, int category)
		{
			m_allDiagElements.Add (diagel.Id, diagel);

			// A category of zero or less only indexes the element: no change is recorded and the
			// diagram does not listen to its shape events.
			if (category > 0)
			{
				addToDiagramEvent (diagel, category);
				registerShapeEvents (diagel);
			}
		}

		/// <summary>
		/// Order matters: removeSelection looks the element up by id, so the element must stay in
		/// the index until the last step. Selection listeners are told about the removal if it was
		/// selected.
		/// </summary>
		public void unregisterDiagramElement (IDElement diagel)
		{
			unreferenceShapeEvents (diagel);
			DiagramSelection.removeSelection(diagel.Id);
			makeAllHiddenFilteredElementsVisible (diagel);
            
            // REMOVED records the removal in the pending event before the element leaves the
            // index.
            addToDiagramEvent (diagel, ExtendedEventCategory.REMOVED);
			
			// Removal from the index comes after the REMOVED record, so the element is still
			// reachable while the event is built.
			m_allDiagElements.Remove (diagel.Id);
		}

		/// <summary>
		/// The diagram's handler is added separately from the one the container adds in
		/// addDiagramElement, so an element in both receives two subscriptions.
		/// </summary>
		private void registerShapeEvents (IDElement diagel)
		{
            ((IShape)diagel).ShapeChanged += m_shapeHandler;
		}

		private void unreferenceShapeEvents (IDElement diagel)
		{
            ((IShape)diagel).ShapeChanged -= m_shapeHandler;
		}

		/// <summary>
		/// Returns the live Values view, so the index must not change during enumeration;
		/// getAllDiagramElements gives a snapshot instead.
		/// </summary>
		public ICollection Elements
		{
			get { return m_allDiagElements.Values; }
		}
		
		#endregion

		#region Layout management
        
        /// <summary>
        /// Passed straight to the layout object; the diagram keeps no copy of properties or of the
        /// algorithm.
        /// </summary>
        public void setProperty(string propName, string propValue)
        {
        	m_diagramLayout.setProperty(propName, propValue);
        }
        
        public void setAlgorithm(string algorithm)
        {
        	m_diagramLayout.setAlgorithm(algorithm);
        }
        
        /// <summary>
        /// Clearing UserLocation on every element lets the layout move elements the user placed.
        /// Changes pile up during layout and go out as one notification with SAVE_BOUNDS.
        /// </summary>
        public void layout(bool forPrinting)
        {
        	setDiagramEventMode(DiagramEventMode.ACCOMULATE);
            foreach (IDElement element in Elements)
            {
                element.UserLocation = false;
            }
            m_diagramLayout.layout(forPrinting);
            setDiagramEventMode(DiagramEventMode.PASS_THROUGH);
            notifyDiagramChanged(DiagramNotifyMode.SAVE_BOUNDS);
        }

        /// <summary>
        /// Only the node's size and its descendants' locations and sizes are released; the node
        /// keeps its own location.
        /// </summary>
        public void layoutInnerSubstructure(IDNode diagnode)
        {
        	setDiagramEventMode(DiagramEventMode.ACCOMULATE);
        	ICollection items = getSublayingElements(diagnode);
        	
        	diagnode.UserSize = false;
            foreach (IDElement element in items)
            {
                element.UserLocation = false;
                element.UserSize = false;
            }
            m_diagramLayout.layoutInnerSubstructure(diagnode);
            setDiagramEventMode(DiagramEventMode.PASS_THROUGH);
            notifyDiagramChanged(DiagramNotifyMode.SAVE_BOUNDS);
        }
        
        /// <summary>
        /// Releases the given elements and their labels, and for nodes also every attached link and
        /// its labels, so the partial layout may reroute those links.
        /// </summary>
        public void layoutPartial(ICollection elements)
        {
        	setDiagramEventMode(DiagramEventMode.ACCOMULATE);
        	foreach (IDElement diagelem in elements)
            {
                diagelem.UserLocation = false;
                foreach (IDNode nodeLabel in diagelem.getNodeLabels())
                {
                	nodeLabel.UserLocation = false;
                }
                
                if (diagelem is IDNode)
                {
                    foreach (IDLink link in getConnectedLinks(diagelem))
                    {
                        link.UserLocation = false;
                        foreach (IDNode linkLabel in link.getNodeLabels())
                        {
                        	linkLabel.UserLocation = false;
                        }
                    }
                }
            }            
        	m_diagramLayout.layoutPartial(elements);
            setDiagramEventMode(DiagramEventMode.PASS_THROUGH);
            notifyDiagramChanged(DiagramNotifyMode.SAVE_BOUNDS);
        }
        
        /// <summary>
        /// A null collection reroutes every link in the diagram; otherwise ids are resolved one by
        /// one.
        /// </summary>
        public void routeLinks(ICollection linkIds)
        {
        	setDiagramEventMode(DiagramEventMode.ACCOMULATE);
            if (linkIds != null)
            {
                IList linkElements = new ArrayList();
                foreach (int linkId in linkIds)
                {
                    IDElement linkEl = getDiagramElement(linkId);
                    // Ids that do not resolve are skipped instead of passed on to the layout.
                    if (linkEl == null)
                    {
                        continue;
                    }
                    linkEl.UserLocation = false;
                    // user can move labels so we have to reset them on reroute
                    foreach (IDNode label in linkEl.getNodeLabels())
                    {
                        label.UserLocation = false;
                    }
                    linkElements.Add(linkEl);
                }
                m_diagramLayout.routeLinks(linkElements);
            }
            else
            {
                // The whole index is scanned for links, so links at any nesting depth are
                // released.
                foreach (IDElement child in Elements)
                {
                    if(child is IDLink)
                    {
                        child.UserLocation = false;
                        // user can move labels so we have to reset them on reroute
                        foreach(IDNode label in child.getNodeLabels())
                        {
                            label.UserLocation = false;
                        }
                    }
                }
                m_diagramLayout.routeLinks(null);
            }
            setDiagramEventMode(DiagramEventMode.PASS_THROUGH);
            notifyDiagramChanged(DiagramNotifyMode.SAVE_BOUNDS);
            
        }
        
        /// <summary>
        /// Pure delegation: the layout object computes the points; the diagram neither stores nor
        /// notifies anything.
        /// </summary>
        public Point[] calculateLink(IDLink link, Point actPoint, int segNo, int changeType, bool applyDefaultBody)
        {
          return m_diagramLayout.calculateLink(link, actPoint, segNo, changeType, applyDefaultBody);
        }

        /// <summary>
        /// Linear scan of every registered element comparing ends by reference; a link with the
        /// same element at both ends is listed once.
        /// </summary>
        public IList<IDLink> getConnectedLinks(IDElement element)
        {
            IList<IDLink> res = new List<IDLink>();
            foreach (IDElement diagelem in Elements)
            {
                if (diagelem is IDLink)
                {
                    IDLink diaglink = (IDLink) diagelem;
                    if (diaglink.Source == element || diaglink.Destination == element)
                    {
                        res.Add(diaglink) ;
                    }
                }
            }
            return res;
        }
        
        /// <summary>
        /// Preorder list of all descendants across all of the element's containers. Example: node N
        /// with children A and B, where A holds A1, gives [A, A1, B].
        /// </summary>
        public ICollection getSublayingElements(IDElement diagel)
        {
        	ArrayList ret = new ArrayList();
        	if (diagel.ElementContainer != null)
            {
                foreach (ILayoutableDiagramElementContainer diagramElementContainer in diagel.ElementContainer.getDiagramElementContainers())
                {
                    foreach (IDElement diagelement in diagramElementContainer.getDiagramElements())
                    {
                        ret.Add(diagelement);
                        ret.AddRange(getSublayingElements(diagelement));
                    }
                }                
            }
        	return ret;
        }

		#endregion

		/// <summary>
		/// The new event is empty and rooted at the root node's id.
		/// </summary>
		private void resetDiagramEvent()
		{
			m_diagramEvent = new DiagramEvent(((IDElement)RootDiagramNode).Id);
		}

        /// <summary>
        /// Only CHANGED events from diagram elements are considered, and none while dispose is
        /// running.
        /// </summary>
        private void shapeChanged (ShapeEventType type, IShape shape, int causeFlags)
        {
            if (m_dispose) return;
            
        	if (type == ShapeEventType.CHANGED)
            {
                IDElement diagramElement = shape as IDElement;
                if (diagramElement != null)
                {
            		// setup flags - what kind of notification will happen
            		DiagramNotifyMode notifyMode = DiagramNotifyMode.NOTHING;
            		// Cause flags are combined into the notify mode. SHOWN or HIDDEN asks for
            		// layout, the BOUNDS bits ask for the default notification, and
            		// PROPERTY_CHANGED asks for the properties to be saved. A change with none of these
            		// bits records nothing and notifies no one.
            		if (isChangeIn(causeFlags, ExtendedEventCategory.SHOWN | ExtendedEventCategory.HIDDEN))
            		{
            			notifyMode = DiagramNotifyMode.LAYOUT;
            		}
            		if (isChangeIn(causeFlags, EventCategory.BOUNDS))
            		{
            			notifyMode |= DiagramNotifyMode.DEFAULT;
            		}
            		if (isChangeIn(causeFlags, EventCategory.PROPERTY_CHANGED)) 
            		{
            			notifyMode |= DiagramNotifyMode.SAVE_PROPERTIES;
            		}
            		
            		// Outside a batch or paint this notifies at once; inside one,
            		// notifyDiagramChanged returns immediately and the recorded flags wait in
            		// m_diagramEvent.
            		if (notifyMode != DiagramNotifyMode.NOTHING)
            		{
            			addToDiagramEvent(diagramElement, causeFlags);
            			notifyDiagramChanged(notifyMode);
            		}
                }
            }
        }
        
		private void addToDiagramEvent(IDElement diagramElement, int causeFlags)
		{
			m_diagramEvent.add(diagramElement, causeFlags);
		}

		/// <summary>
		/// True when the two flag sets share at least one bit.
		/// </summary>
		private bool isChangeIn(int causeFlags, int aboutWhat)
		{
            return (causeFlags & aboutWhat) > 0;
        }

        /// <summary>
        /// Delivers pending changes to the layout object in rounds and then to DiagramChanged
        /// listeners as one combined event. The event mode is held at ACCOMULATE meanwhile, so
        /// changes the layout makes while reacting are gathered instead of causing recursive
        /// notification.
        /// </summary>
        private void notifyDiagramChanged(DiagramNotifyMode notifyMode)
        {
            // Nothing happens while accumulating or when nothing is pending.
            if (getDiagramEventMode() == DiagramEventMode.ACCOMULATE || m_diagramEvent == null || m_diagramEvent.isEmpty())
            {
            	return;
            }
            
            int oldDiagramEventMode = getDiagramEventMode();
            try
            {
                DiagramEvent totalEvent = new DiagramEvent(((IDElement)RootDiagramNode).Id);
                setDiagramEventMode(DiagramEventMode.ACCOMULATE);
            	// At most six rounds. Example: pending {A}; round one passes {A} to layout, which
            	// moves B, so pending becomes {B}; round two passes {B} and total is {A,B}; round
            	// three finds pending empty and stops.
            	for (int i=0; !m_diagramEvent.isEmpty() && i < 6;i++)
                {
                    // The copy minus everything already delivered leaves only the new part, so
                    // layout never sees the same change twice.
                    DiagramEvent intermediateEvent = (DiagramEvent)(m_diagramEvent.copy(null));
                    intermediateEvent.remove(totalEvent);
                    totalEvent.add(m_diagramEvent, null);
                    resetDiagramEvent();
                    if (m_diagramLayout != null && !intermediateEvent.isEmpty())
                    {
                        // Layout is told only when notifyMode shares a bit with mask 1.
                        if (isChangeIn((int)notifyMode, 1))
                            m_diagramLayout.elementsChanged(intermediateEvent);
                    }
                }
                // Listeners are told only when notifyMode shares a bit with mask 6, and they
                // receive the union of all rounds.
                if (m_diagramChange != null && isChangeIn((int)notifyMode, 6))
                    m_diagramChange(totalEvent);
            }
            finally
            {
                // Restoring the mode also lets the container flush damage; changes still pending
                // after the six rounds are dropped by the reset.
                setDiagramEventMode(oldDiagramEventMode);
                resetDiagramEvent();
            }
		}

        #region Diagram elements filtering

        /// <summary>
        /// Enabling adds an empty element table for the category and disabling drops the table with
        /// its recorded elements. Neither clears the filter cache, so updateVisibility() must
        /// follow for the change to show.
        /// </summary>
        public void enableFilter(string category, bool enable)
        {
        	if (enable)
        	{
                if (!m_filteredElements.ContainsKey(category))
                {
                    addElementToCategory(m_filteredElements, category, true);
        			m_filtersChanged = true;
        		}
        	}
        	else if (m_filteredElements.ContainsKey(category))
        	{
        		m_filteredElements.Remove(category);
        		m_filtersChanged = true;
        	}
        }
        
        /// <summary>
        /// Updates one element only, not its children, and does not clear the filter cache.
        /// </summary>
        public void updateVisibility (int refId)
        {
        	execute(new DiagramBatch(updateElementVisibility), refId);
        }
        
        private void updateElementVisibility(params Object[] data)
        {
            int refId = (int) data[0];
        	IDElement diagel = getDiagramElement(refId);
        	if (diagel != null)
        	{
        		diagel.Hidden = (IsElementFiltered(diagel) || IsElementHidden(diagel));
        	}
        }

        /**
    	 * Update Visibility of Displayed Elements
    	 * according to current List of Filter Elements
    	 */
        public void updateVisibility ()
        {
        	// Skipped when no category is enabled and none was switched since the last pass.
        	if (m_filteredElements.Count == 0 && !m_filtersChanged)
        	{
        		return;
        	}
        
        	// delete dotNet Filter Table, it will be build up again while update
        	m_filtersChanged = false;
        	// The cache is cleared so IsElementFiltered rebuilds each Kind's filter list against
        	// the currently enabled categories.
        	m_dotNetFilterTable.Clear();
        	
        	execute(new DiagramBatch(updateElementVisibilityRecursively));
        }

        private void updateElementVisibilityRecursively (params Object[] data)
        {
        	foreach (IDElement child in ((IDElement) RootDiagramNode).ElementContainer.getDiagramElements())
        	{
        		updateElementVisibilityRecursively(child, true);
        	}        	
        }
        
        /// <summary>
        /// Locks events while an element and its subtree are updated, then restores the previous
        /// lock state. Only an element that was unlocked fires one changed() call, after its
        /// children are done.
        /// </summary>
        private void updateElementVisibilityRecursively (IDElement diagel, bool recursively)
        {
        	if (diagel != null)
        	{
                bool oldLockStatus = diagel.EventsLocked;
                diagel.EventsLocked = (true);
        		diagel.Hidden = (IsElementFiltered(diagel) || IsElementHidden(diagel));
        		
        		if (recursively && diagel.ElementContainer != null)
        		{
        			ICollection childs = diagel.ElementContainer.getDiagramElements();
                    if (childs != null)
                    {
                        foreach (IDElement child in childs)
                        {
                            updateElementVisibilityRecursively(child, recursively);
                        }
                    }
        		}
                diagel.EventsLocked = oldLockStatus;
                if (!oldLockStatus)
                {
                    diagel.changed();
                }
        	}
        }

        /// <summary>
        /// Only records the id, without duplicates; the element's Hidden flag changes only through
        /// updateVisibility, as HideElement and ShowElement do.
        /// </summary>
        public void markElementAsHidden(int refId, bool hide)
        {
			int index = m_hiddenElements.IndexOf (refId);
			
			if(hide)
			{
				if(index < 0)
				{
					m_hiddenElements.Add(refId);
				}
			}
			else if(index >= 0)
			{
				m_hiddenElements.RemoveAt(index);
			}
        }

        /// <summary>
        /// Returns the elements recorded under the category, an empty array when the category is
        /// not enabled. Elements appear only after IsElementFiltered has tested them.
        /// </summary>
        public IDElement[] filteredElements(string category)
        {
            Hashtable of = addElementToCategory(m_filteredElements, category, false);
            int len = of != null ? of.Count : 0;
            IDElement[] ret = new IDElement[len];
            if (len > 0)
            {
            	of.Keys.CopyTo (ret, 0);
            }
            return ret;
        }

        /// <summary>
        /// Entries are in hiding order; an id that is no longer registered yields a null entry.
        /// </summary>
        public IDElement[] hiddenElements()
        {
        	IDElement[] ret = new IDElement[m_hiddenElements.Count];

        	if (m_hiddenElements.Count > 0)
        	{
        		int index = 0;
				foreach (int refId in m_hiddenElements)
				{
					ret[index++] = getDiagramElement(refId);
				}
			}
			return ret;
        }

		public int HiddenCount
		{
			get { return m_hiddenElements.Count; }
		}

		/// <summary>
		/// Returns -1 for an index outside the list.
		/// </summary>
		public int HiddenId(int index)
		{
			if(0 <= index && index < m_hiddenElements.Count)
			{
				return m_hiddenElements[index];
			}
			return -1;
		}
		
        public bool IsElementHidden (int refId)
        {
        	return m_hiddenElements.Contains (refId);
        }
        
        public bool IsElementHidden (IDElement diagel)
        {
        	return IsElementHidden (diagel.Id);
        }

        /// <summary>
        /// Records the id and recomputes that element's Hidden flag in a batch, taking filters into
        /// account as well.
        /// </summary>
        public void HideElement (int refId)
        {
			markElementAsHidden(refId, true);
			updateVisibility(refId);
        }

		/// <summary>
		/// The element stays hidden if an enabled filter still hides it.
		/// </summary>
		public void ShowElement (int refId)
		{
			markElementAsHidden(refId, false);
			updateVisibility(refId);
		}


		/// <summary>
		/// Tests every cached filter for the element's Kind; an element matched by several filters
		/// is recorded under each of their categories.
		/// </summary>
		public bool IsElementFiltered(IDElement diagel)
		{			
			// A cache miss fetches the Kind's filters once through getFilters and keeps only those
			// whose category is enabled.
			Hashtable dct = addElementToCategory (m_dotNetFilterTable, diagel.Kind, false);
			if (dct == null)
			{
				ICollection filters = getFilters(diagel);

				dct = addElementToCategory(m_dotNetFilterTable, diagel.Kind, true);
				
				foreach (IDiagramFilter toFilter in filters)
				{
					if (m_filteredElements.ContainsKey(toFilter.Category))
					{
						if (!dct.ContainsKey(toFilter))
						{
							dct.Add(toFilter, null);
						}
					}
				}
			}

			bool ret = false;
            if (dct.Count > 0)
            {
                // No early exit, so every matching category records the element even after the
                // result is already true.
                foreach (IDiagramFilter filter in dct.Keys)
                {
                    if (filter.isToHide(diagel))
                    {   // Element is to hide!
                        ret = true;
                        Hashtable of = addElementToCategory(m_filteredElements, filter.Category, true);
                        if (!of.ContainsKey(diagel))
                        {
                            of.Add(diagel, null);
                        }
                    }
                }
            }
            return ret;
        }

		/// <summary>
		/// Clears the element from the hidden list and from every category table; its Hidden flag
		/// itself is left as is.
		/// </summary>
		private void makeAllHiddenFilteredElementsVisible(IDElement diagel)
		{
			// delete from list of hidden elements
			if (m_hiddenElements.Contains(diagel.Id))
			{
				m_hiddenElements.Remove(diagel.Id);
			}
			
			// delete from all list of filtered elements
			foreach (string category in m_filteredElements.Keys)
			{
				Hashtable ht = addElementToCategory(m_filteredElements, category, false);
				
				if (ht.ContainsKey(diagel))
				{
					ht.Remove(diagel);
				}
			}
		}
        
        /// <summary>
        /// Get-or-create for a nested Hashtable keyed by cat; with createIfMissing false a missing
        /// entry gives null.
        /// </summary>
        private Hashtable addElementToCategory (Hashtable sct, string cat, bool createIfMissing)
        {
        	Hashtable ret = (Hashtable) sct[cat];
        	if (ret == null)
        	{
                if (createIfMissing)
                {
                    ret = new Hashtable();
                    sct[cat] = ret;
                }
        	}
            return ret;
        }
				
		#endregion

		#region Set/Get diagram options as strings

        /// <summary>
        /// A null name is ignored; a null value is stored, so containsOption then reports the name
        /// while getOption returns null.
        /// </summary>
        public void setOption(String opName, Object opValue)
        {
        	if(opName != null)
        	{
        		m_options[opName] = opValue;
        	}
        }

        /// <summary>
        /// A Hashtable indexer throws ArgumentNullException for a null key, so a null name fails
        /// here though setOption accepts it silently.
        /// </summary>
        public Object getOption(String opName)
        {
        	return m_options[opName];
        }

        public bool containsOption(String opName)
        {
            return m_options.ContainsKey(opName);
        }
        #endregion

        #region Element ID mappings between IDs from model and IDs generated by the plugin

        /// <summary>
        /// Returns new element id.
        /// If passed value is greater than zero (foreign element id),
        /// it maps recieved value to the newly generated one.
        /// </summary>
        /// <param name="modelId">Foreign element id.</param>
        /// <returns>Element id.</returns>
        public int NextId(int modelId)
        {
            // Zero and negative model ids get a fresh diagram id without a mapping.
            if (modelId > 0)
            {
                if (m_id2diagIdMapping == null)
                {
                    m_id2diagIdMapping = new Dictionary<int, int>();
                }

                // A model id seen again is remapped to the newer id. Example: counter at 5,
                // NextId(42) maps 42 to 5 and returns 5; a later NextId(42) maps 42 to 6.
                m_id2diagIdMapping[modelId] = m_refIdCounter;
            }

            // Post-increment: the current value is returned and the counter moves on.
            return m_refIdCounter++;
        }

        /// <summary>
        /// Returns plugin generated id by model's id.
        /// </summary>
        /// <param name="modelId">Foreign (model) element id.</param>
        /// <returns>Plugin-generated id to which the given model id is mapped.
        /// -1 is returned if there's no mapping for specified model id.</returns>
        public int GetIdByModelId(int modelId)
        {
            // Returns -1 when no model id was ever mapped or this one is unknown.
            int diagId;
            if (m_id2diagIdMapping != null && m_id2diagIdMapping.TryGetValue(modelId, out diagId))
            {
                return diagId;
            }

            return -1;
        }
        #endregion

        #region Helper class RootNode

        /// <summary>
        /// Root of the element tree, never registered in the index. Its fixed answers end
        /// recursions: Parent is null, Backward is true, Selectable is false and every point lies
        /// inside it. Its element container is the diagram's DiagramContainer.
        /// </summary>
        protected class RootNode : NodeShape, IDNode
        {
            ElementChanged m_viewChanged;
            ElementChanged m_selectionChanged;
            DiagramContainer m_container;
            Diagram m_diagram;

            public RootNode (Diagram diagram, DiagramContainer shapeContainer)
            {
                this.m_diagram = diagram;
                this.m_container = shapeContainer;
            }

            #region DiagramElement

            public IDElement getPaintPredecessor ()
            {
                return null;
            }

            public int getPaintLayer ()
            {
                return 0;
            }

            public string ShapeView
            {
                get { return "Top"; }
            }

            public string Kind
            {
                get { return "Diagram"; }
            }

            public string ShapePosition
            {
                get { return "Absolute"; }
            }

            public INodeShape NodeShape
            {
                get { return this; }
            }

            public INodeShape NameShape
            {
                get { return null; }
            }

            /// <summary>
            /// Null here ends the upward walks in ensureShapeShown and moveNodeToBack.
            /// </summary>
            public IDElement Parent
            {
                get { return null; }
            }

            public IDElement ParentReferenceElement
            {
                get { return null; }
            }

            /// <summary>
            /// Matches DiagramId, which is how getDiagramElement(0) maps to the root.
            /// </summary>
            public int Id
            {
                get { return 0; }
            }

            public IDElementContainerSet ElementContainer
            {
                get { return m_container; }
            }

            public void addChildElement (IDElement child)
            {
                m_container.addDiagramElement (child);
            }

            public void removeChildElement (IDElement child)
            {
                m_container.removeDiagramElement (child);
            }

            public void setContainerOrdered (IDElement oneOfContainedElements, bool value)
            {
                
            }

            public IDDrawing Diagram
            {
                get { return m_diagram; }
            }

	        /// <summary>
	        /// Style always reflects the diagram's style; assignments are ignored.
	        /// </summary>
	        public override ShapeStyle Style
	        {
		        get 
                { 
			        return m_diagram.Style;
		        }

		        set 
		        { }
	        }

	        public void pointTouched(Point p, bool ctrl) {}

	        public bool Selected
	        {
		        get { return false; }
		        set 	{}
	        }

	        public bool Hidden
	        {
		        get { return false; }
		        set {}
	        }

	        public void parentHiddenChanged (bool hidden)
	        {}

	        /// <summary>
	        /// False keeps canSelect from ever selecting the root, so selectAll and hit results
	        /// never select it.
	        /// </summary>
	        public bool Selectable
	        {
		        get 
                { 
			        return false; 
		        }
	        }

            public override bool UserSize
            {
                get { return false; }
                set {}
            }

            public virtual bool IsBoundsPersistent
            {
                get { return false; }
            }

            /// <summary>
            /// Always visible, and setting it has no effect.
            /// </summary>
            public override bool Visible
            {
                get
                {
                    return true;
                }
                set
                { }
            }

	        // VisibleObject overrides
	        protected override bool containsPointSelf(int x, int y, VisibleRequest visibleRequest)
	        {
		        // Every point counts as inside the root, so hit tests from the root always include
		        // it as a candidate.
		        return true;
	        }

            public event ElementChanged ViewChanged { 
                [MethodImpl(MethodImplOptions.Synchronized)]
                add {m_viewChanged += value;} 
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove {m_viewChanged -= value;} 
            }
            
            public event ElementChanged SelectionChanged { 
                [MethodImpl(MethodImplOptions.Synchronized)]
                add {m_selectionChanged += value;} 
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove {m_selectionChanged -= value;} 
            }
            #endregion
            
            #region diagramelements.IDNode

            public StringCollection getLabelCollection()
            {
                return new StringCollection();
            }

            public void updateView()
            { }

            /// <summary>updates all nodes after e.g. changing options </summary>
            public void reset()
            {
                // Empties the shared container and gives it a fresh change handler; the diagram's
                // own indexes are left alone.
                m_container.reset();
            }

            public IShapeInplace BaseShapeInplace
            {
                get { return null; }
            }

            public IShapeInplace getShapeInplace(Point p)
            {
                return null;
            }

            public Modifiers PossibleModifiers
            {
                get { return Modifiers.None; }
            }

            public void modify(Modifiers modifiers)
            { }

            public bool ContainsMoveOverHandles
            {
                get { return false; }
            }

            /// <summary>
            /// True makes moveNodeToFront return at the root, ending its upward recursion; setting
            /// it has no effect.
            /// </summary>
            public virtual bool Backward
            {
                get { return true; }
                set {}
            }

            public Point getChildOffset(IDElement de)
            {
                return Point.Empty;
            }

            public ILayoutItem LayoutItem
            {
                get { return null; }
            }

            public bool IsLabelNode
            {
                get { return false; }
            }

            public bool HasCircleFigure
            {
                get { return false; }
            }

            public IList<IDNode> getNodeLabels()
            {
                return null;
            }

            public IDElement Anchor
            {
                get
                {
                    return null;
                }
            }

            public bool LatteralSideConnected
            {
                get
                {
                    return false;
                }
            }

            public bool LinkOrthogonalAttached
            {
                get { return false; }
            }

            #endregion
        }

        #endregion

        #region Helper class DiagramContainer

        /// <summary>
        /// The only top-level element container: it lists itself as its single container, keeps
        /// root-level elements in paint order, and gathers damaged rectangles that it hands to
        /// Diagram.invalidateRect.
        /// </summary>
        protected class DiagramContainer : IDElementContainerSet, ILayoutableDiagramElementContainer, IShapeCollection
        {
            Diagram m_diagram;
            /// <summary>
            /// Built with no owner, so layout queries against this container see no enclosing
            /// shape.
            /// </summary>
            ILayoutableShapeContainer m_shapes = new SimpleLayoutableShapeContainer(null, null, LCFlags.CHILD_CLIENT);
            ShapeChangeHandler m_handler;
            /// <summary>
            /// Elements are the keys, with null values; the key order is what getIndexOf,
            /// getShapeAt and Shapes expose.
            /// </summary>
            LinkedHashtable m_diagramElements = new LinkedHashtable();
            IComparer m_shapeLevelComparer = new ShapeLevelComparer();
            /// <summary>
            /// Union of visible rectangles still waiting to be repainted; empty means nothing is
            /// pending.
            /// </summary>
            Rectangle m_damage = Rectangle.Empty;

            /// <summary>
            /// The handler is created once and reused, so the same delegate can later be removed
            /// from each element.
            /// </summary>
            public DiagramContainer (Diagram diagram)
            {
                this.m_diagram = diagram;
                this.m_handler = new ShapeChangeHandler (shapeChanged);
            }

            #region UML containment roles

            public virtual ILayoutableShapeContainer ShapeContainer
            {
                get { return m_shapes; }
            }

            public IContainerShape Owner
            {
                get { return null; }
            }

            /// <summary>
            /// Returns a copy, so callers may add or remove elements while iterating.
            /// </summary>
            public ICollection getDiagramElements ()
            {
                return new ArrayList (Shapes);
            }

            /// <summary>
            /// A new list on each call, holding only this container.
            /// </summary>
            public ICollection getDiagramElementContainers ()
            {
                ArrayList list = new ArrayList();
                list.Add(this);
                return list;
            }

            /// <summary>
            /// Returns this only for elements held directly here; elements nested in other nodes
            /// give null.
            /// </summary>
            public ILayoutableDiagramElementContainer getDiagramElementContainer (IDElement diagel)
            {
                if (m_diagramElements.Contains(diagel))
                {
                    return this;
                }
                return null;
            }

            public bool contains (IDElement diagel)
            {
                return containsShape(diagel);
            }
            #endregion

            #region Shape ordering

            public int getIndexOf (IShape shape)
            {
                if (m_diagramElements == null) return -1;
                return m_diagramElements.IndexOf (shape);
            }

            public IShape getShapeAt (int index)
            {
                if (m_diagramElements == null) return null;
                return (IShape)m_diagramElements.ObjectAt (index);
            }

            /// <summary>
            /// Elements not held here are ignored.
            /// </summary>
            public void moveElementToFront(IDElement shape)
            {
                if (m_diagramElements.Contains (shape))
                {
                    // Moving to position Count places the element at the end of the order.
                    m_diagramElements.MoveKey (shape, m_diagramElements.Count);
                    // The paint predecessor is then moved to the end as well, so it lands after
                    // the element; its own predecessor follows it recursively.
                    IDElement prec = shape.getPaintPredecessor();
                    if (prec != null)
                    {
                        this.moveElementToFront(prec);
                        prec.willChange();
                    }
                }
            }

            /// <summary>
            /// Position 0 is the start of the order; unlike moveElementToFront, paint predecessors
            /// are not moved.
            /// </summary>
            public void moveElementToBack(IDElement shape)
            {
                if (m_diagramElements.Contains (shape))
                {
                    m_diagramElements.MoveKey (shape, 0);
                }
            }
            #endregion

            #region Contains

            public ICollection Shapes
            {
                get { return m_diagramElements.Keys; }
            }

            public bool containsShape(IShape shape)
            {
                return m_diagramElements.Contains(shape);
            }

            public object getConstraints(IShape shape)
            {
                return null;
            }

            public int ShapeCount
            {
                get { return m_diagramElements.Count; }
            }

            public bool IsEmpty
            {
                get { return ShapeCount == 0; }
            }

            public Rectangle getVisibleBounds()
            {
                return Rectangle.Empty;
            }

            public Rectangle getBounds()
            {
                return Rectangle.Empty;
            }
            #endregion

            #region Add/Remove Shapes

            /// <summary>
            /// Subscribes the container's handler so that later changes to the element add damage
            /// here.
            /// </summary>
            public bool addDiagramElement (IDElement shape)
            {
                m_diagramElements.Add(shape, null);
                ((IShape)shape).ShapeChanged += this.m_handler;
                return true;
            }

            public bool removeDiagramElement (IDElement shape)
            {
                // The rectangle is taken before removal so the area the element covered gets
                // repainted.
                updateDamage (shape.getVisibleRect (VisibleRequest.GLOBAL));
                m_diagramElements.Remove (shape);
                unreferenceHandler(shape);
                // Tries to flush the damage at once; in ACCOMULATE mode it stays pending.
                notifyDiagramPaintModeChanged(false);
                return true;
            }

            private void unreferenceHandler(IDElement diagram)
            {
                ((IShape)diagram).ShapeChanged -= m_handler;
            }

            /// <summary>
            /// Unsubscribes from every element before forgetting them, then discards any pending
            /// damage.
            /// </summary>
            internal void clearInternal()
            {
                foreach (IDElement diagram in m_diagramElements.Keys)
                {
                    unreferenceHandler(diagram);
                }
                m_diagramElements.Clear();
                m_damage = Rectangle.Empty;
            }
            
            /// <summary>
            /// Besides clearing, a new handler replaces the old one.
            /// </summary>
            internal void reset()
            {
                clearInternal();
                m_handler = new ShapeChangeHandler(shapeChanged);
            }
            #endregion

            #region Status

            public int ElementShapeCount
            {
                get { return m_diagramElements.Count;}
            }

            #endregion

            #region Events

            /// <summary>
            /// VISIBLE only adds damage without flushing, while CHANGED and REMOVED add damage and
            /// then try to flush; other event types are ignored.
            /// </summary>
            private void shapeChanged (ShapeEventType type, IShape shape, int causeFlags)
            {
                switch (type)
                {
                    case ShapeEventType.VISIBLE:
                        updateDamage (shape.getVisibleRect (VisibleRequest.GLOBAL));
                        break;
                    case ShapeEventType.CHANGED:
                    case ShapeEventType.REMOVED:
                        updateDamage (shape.getVisibleRect (VisibleRequest.GLOBAL));
                        notifyDiagramPaintModeChanged(false);
                        break;
                }
            }
            
            /// <summary>
            /// Grows the pending damage rectangle by the given one.
            /// </summary>
            protected void updateDamage (Rectangle rect)
            {
                // The first rectangle is taken as is, because Rectangle.Union with an empty
                // rectangle at (0,0) would stretch to the origin. Example: Union of Empty and
                // (10,10,5,5) gives (0,0,15,15).
                if (m_damage.IsEmpty) 
                {
                    m_damage = rect;
                    return;
                }
                m_damage = Rectangle.Union (m_damage, rect);
            }

            #endregion
            
            internal void notifyDiagramPaintModeChanged()
            {
                notifyDiagramPaintModeChanged(false);
            }
            
            /// <summary>
            /// Every call shown passes false, so damage is flushed only in PASS_THROUGH mode and
            /// only when it is non-empty.
            /// </summary>
            private void notifyDiagramPaintModeChanged(bool force)
            {
                // Damage is cleared only when the diagram accepted it; otherwise it keeps growing
                // until a later flush.
                if (m_diagram.invalidateRect(m_damage, force))
                {
                    m_damage = Rectangle.Empty;
                }
            }
        }

        #endregion

     }
}
