/*
 * Connects IDE diagram windows to live diagram objects and keeps them in step with the model,
 * configuration and window events. Documents opened for reference collections are kept in a table
 * keyed by the collection id. Package diagrams are kept in a second table keyed by package id.
 * Notify is the single entry point for dispatcher events: model deltas update or close registered
 * documents, configuration events push options into each diagram, and window focus events track
 * which document is active. Config options are always loaded before the registry's diagram
 * handlers run and before the first update. The symbol defined here keeps the OutputStdDebug calls
 * in this file compiled.
 */
#define STDDEBUG_OUTPUT

using System;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using TraceLevel = System.Diagnostics.TraceLevel;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using VFS;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Diagram;


namespace Elrevia.Together.Diagram.Core {
	/// <summary>
	/// DiagramManager is a singleton class used as a connection handling point between external user interface class and the
	/// live-Diagram container. It provides a set of basic methods for Diagram processing,
	/// as well as the system of extension points (possible to extend existing functionality via special interfaces). 
	/// </summary>
	public class DiagramManager : IDiagramDrawingManager, IDiagramDocumentManager, IDiagramManager, INotificationListener {

		private const string LAST_OPENED_DIAGRAMS_CATEGORY = "LastOpenedDiagrams";
		private const string LAST_OPENED_DIAGRAMS_MONIKER = "Moniker";

		// Reference Collection Id that is "active" (associated with the diagram containing an input focus) in current diagram session.
		public const int BADREFCOLID = int.MinValue;


		// list of last opened diagrams (names)
		ArrayList myLastOpenedDiagrams = new ArrayList();


		#region Constructor and related members

        /// <summary>
        /// The switch's level comes from the standard .NET trace switch configuration under this
        /// name; OutputStdDebug compares against it.
        /// </summary>
        private static TraceSwitch outputDbgSwitch = new TraceSwitch("OpenDiagram:Diagram.Core",
            "Control OutputDebug in Diagram.Core");

        /// <summary>
        /// Win32 call that sends the text to an attached debugger; the Conditional attribute drops
        /// calls when the symbol is not defined where they are made.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "OutputDebugString")]
        [Conditional("STDDEBUG_OUTPUT")]
        private static extern void OutputDebugString(string outputString);

        [Conditional("STDDEBUG_OUTPUT")]
        public static void OutputStdDebug(TraceLevel level, string outputString) {
            // Exact equality, not a threshold: a message logged at Warning is written only when
            // the switch is set to exactly Warning, not at Info or Verbose.
            if (outputDbgSwitch.Level == level) {
                OutputDebugString(outputString);
            }
        }

        [Conditional("STDDEBUG_OUTPUT")]
        public static void OutputStdDebug(string outputString) {
            // Writes only when the switch level is exactly Info; a switch set to Verbose
            // suppresses these messages.
            if (outputDbgSwitch.Level == TraceLevel.Info) {
                OutputDebugString(outputString);
            }
        }

		// диаграммы, отображаемые в данный момент (открытые в IDE)
		private Hashtable myDiagrams = new Hashtable();

		// registry that holds shape entries 
		private DiagramRegistry myRegistry;

		// inplace edior that provides diagram-related processing for other model elements/windows
		private InplaceEditorManager myInplaceEditorManager;

		// packages for diagrams definied outside the project
		private Hashtable packages = new Hashtable();


		// active | reference collectioh id of the current active diagram document
		int activeRefColId = BADREFCOLID;


		/// <summary>
		/// Subscribes this instance to six dispatcher categories before creating the registry and
		/// the in-place editor manager; every event then reaches Notify.
		/// </summary>
		public DiagramManager() {
			// start the subscription
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.MODEL_EVENT,this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SUPPORT_EVENT,this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.CONFIG_EVENT,this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.LICENSE_EVENT,this);

			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.PROJECT_EVENT,this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.WINDOW_EVENT,this);

			myRegistry = new DiagramRegistry();
			myInplaceEditorManager = new InplaceEditorManager(this);
		}


        #endregion


        #region IDiagramDrawingManager members

        /// <summary>
        /// Builds a standalone diagram that is never put in the document table, so ActiveDiagram,
        /// getDiagram and the focus handling do not see it; getDiagrams uses it for model-wide and
        /// folder-wide scopes.
        /// </summary>
        public IDiagramDrawing createDiagram(ReferenceCollection refColl) {
            Elrevia.Together.Diagram.Core.Diagram diag = new Diagram(refColl);
            // Marked as initialized before buildDiagram runs, so the options, handlers and update
            // see a diagram already in that state.
            diag.Initialized = true;
            buildDiagram(diag, DiagramNotifyMode.STANDALONE_UPDATE);

            return diag;
        }

        /// <summary>
        /// Order matters: options are loaded first so that the STATE_LOADED handlers and the update
        /// both see the configured values. A null handler set means options are applied but no
        /// option handlers run here.
        /// </summary>
        internal void buildDiagram(Diagram diagram, DiagramNotifyMode notifyMode) {
            loadConfigOptions(diagram, null);

            invokeDiagramHandles(diagram, DiagramState.STATE_LOADED);

            diagram.update(false, notifyMode);
        }

        /// <summary>
        /// This method is used for the first opening of the diagram and it searches an diagram editor (document) representing this diagram,
        /// and then returns the associated Diagram containing.
        /// </summary>
        /// <param name="refColl">the reference collection containing this diagram.</param>
        /// <returns>the diagram of the document containing the unique diagram element container.</returns>
        // IDiagramManager interface
        IDiagram IDiagramManager.getDiagram(ReferenceCollection refColl) {
            // The explicit interface members return null when the drawing found does not also
            // implement IDiagram.
            return getDiagram(refColl) as IDiagram;
        }

        // IDiagramManager interface
        IDiagram IDiagramManager.getActivatedDiagram(ReferenceCollection refColl) {
            return getActivatedDiagram(refColl) as IDiagram;
        }

        // IDiagramManager interface
        IDiagram IDiagramManager.openDiagram(ReferenceCollection refColl) {
            return openDiagram(refColl) as IDiagram;
        }

        // IDiagramManager interface
        IDiagram IDiagramManager.ActiveDiagram {
            get { return ActiveDiagram as IDiagram; }
        }

        /// <summary>
        /// Getter for internal diagram manager.
        /// </summary>
        public IDiagramFacilities Facilities {
            // Same registry object as Registry, exposed through its public facilities interface.
            get { return myRegistry; }
        }

        /// <summary>
        /// Getter for internal diagram manager.
        /// </summary>
        internal DiagramRegistry Registry {
            get { return myRegistry; }
        }


        public IInplaceEditorManager InplaceEditorManager {
            get { return myInplaceEditorManager; }
        }

        #endregion

        #region IDiagramDocumentManager members

        /// <summary>
        /// Creates a document associated with specified reference collection.
        /// This method is intended to be used exclusively by {@code DiagramDocumentProvider} class.
        /// </summary>
		public IDiagramDocument getDocument(string fileName, bool create) {
			// Project and model diagrams are tried first, resolved through the diagram file name;
			// only when no reference collection matches is the file treated as a package data
			// file. Null is returned when neither lookup succeeds.
			IDiagramDocument doc = null;
			ReferenceCollection coll = findReferenceCollection(fileName);

			if (coll != null) {// diagrams defined in projects and models
				doc = getDiagramDocument(coll, create);
			} else {// diagrams defined in packages
				IDSPackage pkg = DSUtils.PathConversion.getPackageByDataFile(fileName);
                if (pkg != null) {
                    doc = getPackageDocument(pkg, create);
                }
			}

			return doc;
		}

		/// <summary>
		/// False when there is no default config or no item of that name; a value that is not a
		/// boolean makes the unboxing cast throw.
		/// </summary>
		private bool GetOptionValueAsBoolean(string optionName) {
			IDesignerConfigItem item = GetDefaultLevelOption(optionName);
			return item != null && (bool)(object)item.Value;
		}

		/// <summary>
		/// Reads only the default-level configuration, not a per-diagram one.
		/// </summary>
		private IDesignerConfigItem GetDefaultLevelOption(string optionName) {
			IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetDefaultConfig();
			if (config == null) {
				return null;
			}
			return config.Items[optionName];
		}


		/// <summary>
		/// Test if diagram allowed to be opened or just recently was closed internally and
		/// should be treated as active by GUI.
		/// </summary>
		/// <param name="fileName">diagram file</param>
		/// <returns>true if diagram allowed to be opened</returns>
		public bool IsDiagramAllowedToOpen(string fileName) {
			// A one-shot veto: a listed name is removed on the first call, which returns false, so
			// a second call with the same name returns true. The ArrayList test uses string
			// equality, so the match is case-sensitive.
			if (myLastOpenedDiagrams.Contains(fileName)) {
				myLastOpenedDiagrams.Remove(fileName);
				return false;
			}
			return true;
		}

        /// <summary>
        /// Asks the IDE to open the file held in the collection's "$file" property, then returns
        /// whatever document is registered for the collection at that point. The result is null
        /// when no document has been registered by the time the IDE call returns, and null for a
        /// null collection.
        /// </summary>
        public IDiagramDrawing openDiagram(ReferenceCollection refColl) {
            if (refColl != null) {
                DiagramManager.OutputStdDebug("DiagramManager.openDiagram() #1");
                string fileName = refColl.getPropertyValue("$file") as string;
                DiagramManager.OutputStdDebug("DiagramManager.openDiagram() #2");
                if (fileName != null) {
                    DiagramManager.OutputStdDebug("DiagramManager.openDiagram() #3");
                    IdeService.Instance.OpenDiagram(fileName);
                    DiagramManager.OutputStdDebug("DiagramManager.openDiagram() #4");
                } else {
                    // Without a file name nothing is opened, but the registered-document lookup
                    // below still runs.
                    DebugMonitor.Trace(this, DebugMonitor.TraceCategory.Warning, "DIAGRAM FILE NAME == NULL", "id=" + ((Element)refColl).getUniqueName().getID());
                }
                DiagramManager.OutputStdDebug("DiagramManager.openDiagram() FINISHED");
                return getDiagram(refColl);
            }

            return null;
        }

        /// <summary>
        /// Without an option the IDE is told not to save; a collection with no registered document
        /// is ignored.
        /// </summary>
        public void closeDiagram(ReferenceCollection refColl) {
            closeDiagram((IDiagramDocument)getDiagramDocument(refColl, false),
                SaveChanges.IDE_DONT_SAVE);
        }

        public void closeDiagram(ReferenceCollection refColl, SaveChanges option) {
            closeDiagram((IDiagramDocument)getDiagramDocument(refColl, false), option);
        }

		/// <summary>
		/// Only asks the IDE to close the window by file name; the document's own Closed event is
		/// what removes it from the table.
		/// </summary>
		private void closeDiagram(IDiagramDocument diagDoc, SaveChanges option) {
			if(diagDoc != null)
			{
				IdeService.Instance.CloseDiagram(diagDoc.FileName, option);
			}
		}

        /// <summary>
        /// Only diagrams with a registered document are rebuilt, and the rebuild runs
        /// synchronously.
        /// </summary>
        public void rebuildDiagram(IDiagramDrawing diagram) {
            DiagramDocument doc = getDiagramDocument(diagram.DiagramReference, false);

            if (doc != null) {
                doc.rebuildDiagram(DiagramNotifyMode.SYNCHRONOUS_UPDATE);
            }
        }

        // IDiagramManager interface
        public void rebuildDiagram(IDiagram diagram) {
            rebuildDiagram(diagram as IDiagramDrawing);
        }

        /// <summary>
        /// Resolves an id to its model element, then to a registered document; returns null when
        /// the element is missing, is not a reference collection, or has no document.
        /// </summary>
        private IDiagramDrawing getDiagram(int refCollId) {
            IDiagramDrawing diagram = null;
            ReferenceCollection coll =
                ModelAccess.getInstance().findElement(refCollId) as ReferenceCollection;
            if (coll != null) {
                diagram = getDiagram(coll);
            }

            return diagram;
        }

        /// <summary>
        /// Never creates a document: create is false, so a collection without a registered document
        /// yields null. InitDiagram is called on every lookup before the diagram is returned.
        /// </summary>
        public IDiagramDrawing getDiagram(ReferenceCollection refColl) {
            IDiagramDrawing diag = null;
            // It can raise an assert or exception if refColl isn't a collection of references
            // refColl is of an another kind. 
                DiagramDocument diagramDocument = getDiagramDocument(refColl, false);
                if (diagramDocument != null) {
                    diagramDocument.InitDiagram(DiagramNotifyMode.STANDALONE_UPDATE);
                    diag = diagramDocument.Diagram;
                }

            return diag;
        }

        /// <summary>
        /// With create set, a new document is registered under its diagram id and its Closed event
        /// is wired to OnDiagramClosed so the table entry is dropped when the document closes.
        /// Lookups use the collection's model element id.
        /// </summary>
        private Elrevia.Together.Diagram.Core.DiagramDocument getDiagramDocument(ReferenceCollection refColl, bool create) {
            DiagramDocument result = null;

            if (refColl != null) {
                // !! We are sure this object is a reference collection (not created by {@code IGenericDiagram interface})
                result = getRegisteredDocument(((Element)refColl).getUniqueName().getID());
                if (result == null) {
                    if (create) {
                        result = new DiagramDocument(refColl);
                        registerDiagramDocument(result);
                        result.Closed += new InternalDiagramDocumentEventHandler(OnDiagramClosed);
                    }
                }
            }
			return result;
		}
		
		
		/// <summary>
		/// Receiver for document open/close event.
		/// </summary>
		/// <param name="diagramDocument">released document</param>
		private void OnDiagramOpened(DiagramDocument diagramDocument) {
		}
		
		
		/// <summary>
		/// Removing a newly built delegate works because delegate equality compares target and
		/// method. The active id is reset to BADREFCOLID when the closing document was the active
		/// one, so ActiveDiagram stops resolving to it.
		/// </summary>
		private void OnDiagramClosed(DiagramDocument diagramDocument) {
			if (diagramDocument == null) {
				return;
			}
			diagramDocument.Closed -= new InternalDiagramDocumentEventHandler(OnDiagramClosed);
			if (diagramDocument.DiagramID == activeRefColId) {
				activeRefColId = BADREFCOLID; 
            }
            myDiagrams.Remove(diagramDocument.DiagramID);
        }
		
		
		/// <summary>
		/// Receiver for document got focus event.
		/// </summary>
		/// <param name="diagramDocument">diagram document which was activated</param>
		private void OnDiagramGotFocus(DiagramDocument diagramDocument) {
			// Records the focused document as active; ActiveDiagram and ActiveDiagramView read
			// this id.
			activeRefColId = diagramDocument.DiagramID; 
		}
		
		/// <summary>
		/// Receiver for document lost focus event.
		/// </summary>
		/// <param name="diagramDocument">diagram document which was deactivated</param>
        private void OnDiagramLostFocus(DiagramDocument diagramDocument) {
        }

        /// <summary>
        /// Follows reference id to its collection, then to that collection's registered diagram,
        /// then to the shape; returns null at the first missing link, including when the diagram
        /// has no open document.
        /// </summary>
        public IDiagramElement findElementById(int refId) {
            Reference refObj = ModelAccess.getInstance().findElement(refId) as Reference;
            if (refObj == null) {
                return null;
            }
            ReferenceCollection coll = refObj.getReferenceCollection();
            if (coll == null) {
                return null;
            }
            IDiagramDrawing d = getDiagram(coll);
            if (d == null) {
                return null;
            }
            return d.getDiagramElement(refId);
        }

        #endregion

        /// <summary>
        /// Close all open diagrams. This is a last step of unloading diagram system.
        /// </summary>
		public void closeAllDiagrams() {
			// Works on a copy of the values so that entries can leave the table during the loop
			// without breaking the enumeration; a failing close is traced and the loop goes on.
			ArrayList snapshot = new ArrayList(myDiagrams.Values);
			foreach(DiagramDocument doc in snapshot) {
				try {
					closeDiagram(doc, SaveChanges.IDE_DONT_SAVE);
				}
				catch(Exception e) {
					DebugMonitor.TraceException(this, e);
				}
			}
			// The table is emptied even for documents whose close failed.
			myDiagrams.Clear();
		}
		
		/// <summary>
		/// Getter for the diagram linked with activated diagram document. We assume that only one document can be
		/// activated at any particular moment.
		/// </summary>
		public IDiagramDrawing ActiveDiagram {
			// Resolves through the model on every read, so it returns null once the active id is
			// BADREFCOLID or names no registered document.
			get { return getDiagram(activeRefColId); }
		}

        public IDiagramView ActiveDiagramView {
            get { return getDiagramView(activeRefColId); }
        }

        public IDiagramDrawing getActivatedDiagram(ReferenceCollection refColl) {
            return getActivatedDiagram(refColl.getUniqueName().getID());
        }

        /// <summary>
        /// Returns a document only when it is both registered and Activated; a registered but
        /// inactive document gives null.
        /// </summary>
        private DiagramDocument getActivatedDiagramDocument(int refColId) {
            DiagramDocument d = myDiagrams[refColId] as DiagramDocument;
            return (d == null) ? null : (d.Activated ? d : null);
        }

		private IDiagramDrawing getActivatedDiagram(int refColId) {
			DiagramDocument d = getActivatedDiagramDocument(refColId);
			return (d == null) ? null : d.Diagram;
		}

		public IDiagramView getDiagramView(ReferenceCollection refColl) {
			return getDiagramView(refColl.getUniqueName().getID());
		}

        public IDiagramView getDiagramView(int refCollId) {
            IDiagramView result = null;

            DiagramDocument doc = getRegisteredDocument(refCollId);
            if (doc != null) {
                result = doc.DiagramView;
            }
            return result;
        }


        /// <summary>
        /// Returns opened diagrams of specifed scope.
        /// </summary>
        /// <param name="scope">diagram scope</param>
        /// <returns>array of diagrams found</returns>
        public IDiagramDrawing[] getDiagrams(int scope) {
            // Scopes differ in source: ACTIVE and ALL_ACTIVATED return diagrams of registered
            // documents, while ALL_IN_MODEL and ACTIVE_WITH_NEIGHBOUR build fresh standalone
            // diagrams through createDiagram. An unknown scope returns an empty array.
            System.Collections.IList result = new ArrayList();

            switch (scope) {
                case DiagramScope.ACTIVE: // single diagram
                    if (ActiveDiagram != null) {
                        result.Add(ActiveDiagram);
                    }
                    break;
                case DiagramScope.ALL_ACTIVATED: // all diagram
                    foreach (DiagramDocument doc in myDiagrams.Values) {
                        if (doc.Activated) {
                            result.Add(doc.Diagram);
                        }
                    }
                    break;
                case DiagramScope.ALL_IN_MODEL: // all diagram in model
                    // Collects collections recursively from the model root, descending only into
                    // packages and projects that are not library imports.
                    ReferenceCollection[] modelCollections = findAllModelReferenceColections();
                    result = createDiagrams(modelCollections);
                    break;
                case DiagramScope.ACTIVE_WITH_NEIGHBOUR: // all diagram in folder
                    // Only when the active diagram's parent is a Package, Model or Project are its
                    // sibling diagrams gathered, non-recursively; any other parent leaves the
                    // result empty.
                    if (ActiveDiagram != null) {
                        // container
                        Entity container = ActiveDiagram.DiagramReference.getParent();
                        string mcontainer = container.getUniqueName().getMetaclass();
                        if ("Package".Equals(mcontainer) || "Model".Equals(mcontainer) || "Project".Equals(mcontainer)) {
                            ReferenceCollection[] containerCollections = findContainerReferenceColections(container, false);
                            result = createDiagrams(containerCollections);
                        }
                    }
                    break;
            }

            // Copies into a typed array in the order collected.
            IDiagramDrawing[] res = new IDiagramDrawing[result.Count];
            {
                for (int i = 0; i < result.Count; i++) {
                    res[i] = (IDiagramDrawing)result[i];
                }
                return res;
            }
        }

        /// <summary>
        /// Getter for registered (open) documents.
        /// Primarily used for notification about diagrams changes.
        /// </summary>
        public System.Collections.ICollection RegisteredDocuments {
            get {
                // A new set is built on every read, so callers can iterate it while documents open
                // or close.
                return new Elrevia.Together.InternalAPI.Util.Hashset(myDiagrams.Values);
            }
        }

        /// <summary>
        /// Returns activated diagrams as an ArrayList.
        /// </summary>
        public System.Collections.ICollection ActivatedDiagrams {
            get {
                // Returns diagrams, not documents, of activated entries only, in table order.
                ArrayList result = new ArrayList();
                foreach (DiagramDocument doc in myDiagrams.Values) {
                    if (doc.Activated) {
                        result.Add(doc.Diagram);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns activated documents as a generic list.
        /// </summary>
        public IList<IDiagramDocument> ActivatedDocuments {
            get {
                List<IDiagramDocument> result = new List<IDiagramDocument>();
                foreach (DiagramDocument doc in myDiagrams.Values) {
                    if (doc.Activated) {
                        result.Add(doc);
                    }
                }
                return result;
            }
        }

        #region utility get methods

        private DiagramDocument getRegisteredDocument(int refColId) {
            return myDiagrams[refColId] as DiagramDocument;
        }


		/// <summary>
		/// Looks for opened diagram document by actual file name.
		/// </summary>
		/// <param name="fileName">source diagram document file name</param>
		/// <returns>found diagram</returns>
		private DiagramDocument getOpenedDocument(string fileName) {
			// File names are compared case-insensitively and documents without a file name are
			// skipped; the first match in table order is returned.
			DiagramDocument doc = null;
			foreach(DiagramDocument d in myDiagrams.Values) {
				string path = d.FileName;
				if(path != null && String.Compare(path, fileName, true) == 0) {
					doc = d;
					break;
				}
			}
			return doc;
		}

		/// <summary>
		/// The view is returned as a Windows Forms control; null when no document is registered for
		/// the id.
		/// </summary>
		public Control getDiagramViewControl(int refColId) {
			Control result = null;

			DiagramDocument doc = myDiagrams[refColId] as DiagramDocument;
			if (doc != null) {
				result = doc.DiagramView;
			}
			return result;
		}


        private void ProcessDelta() {
            // A change committed while a diagram is being built from the model (a reference
            // collection loading its references) is taken in by that build, not by a nested update
            // that would end the build's delta. The bounds the document saves while the build's
            // changes are sent need no update: they come from the diagram.
            if (Update.DiagramUpdater.Instance.UpdateDelta != null)
                return;
            try {
                // The delta describes deleted and modified reference collections since the last
                // change notification.
                ModelDelta pChangedElements = ModelAccess.getInstance().getModelDelta();

                // remove all deleted diagrams				
                IIdEnumerator deletedCollection = pChangedElements.getDeletedReferenceCollections();
                while (deletedCollection.MoveNext()) {
                    int key = deletedCollection.CurrentId;
                    // Only activated documents are handled for deletions; a registered but
                    // inactive document for a deleted collection is left in the table.
                    DiagramDocument docv = getActivatedDiagramDocument(key);
                    if (docv != null) {
                        // An open window is closed through the IDE with saving, then the document
                        // is closed directly; a document without a window is just removed from the
                        // table and the active id.
                        if (docv.IsOpened) {
                            closeDiagram(docv, SaveChanges.IDE_SAVE);
                            docv.Close(true);
                        } else {
                            OnDiagramClosed(docv);
                        }
                    }
                }

                // update all items if needed
                if (pChangedElements.isTotalUpdateRequired()) {
                    foreach (DiagramDocument docv in myDiagrams.Values) {
                        if (docv.Diagram != null) {
                            docv.Diagram.update(true, DiagramNotifyMode.SYNCHRONOUS_UPDATE);
                        }
                    }
                } else {

                    // update modified items only
                    IIdEnumerator modifiedCollection = pChangedElements.getModifiedReferenceCollections();
                    while (modifiedCollection.MoveNext()) {
                        int key = modifiedCollection.CurrentId;
                        // Modified collections are mapped to documents the same way as deletions,
                        // so inactive documents are not refreshed.
                        DiagramDocument docv = getActivatedDiagramDocument(key);
                        if (docv != null && docv.Diagram != null) {
                            // D355 Shape wasn't updated after being redefined. A fast fix.
                            if (docv.Diagram.DiagramReference.getObjectPropertyValue("$rebuild_shape") != null) {
                                // clear the marker
                                docv.Diagram.DiagramReference.setObjectPropertyValue("$rebuild_shape", null);

                                // rebuid diagram
                                docv.rebuildDiagram(DiagramNotifyMode.SYNCHRONOUS_UPDATE);

                                // no other operation is required for this diagram
                                continue;
                            } else {
                                // Collections without the "$rebuild_shape" marker get an ordinary
                                // synchronous update instead of a full rebuild; the marker is
                                // cleared before rebuilding so the next delta does not rebuild
                                // again.
                                docv.Diagram.update(true, DiagramNotifyMode.SYNCHRONOUS_UPDATE);
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                DebugMonitor.TraceException(this, e);
            }
        }

        #endregion

        #region (package diagrams) utility methods

        /// <summary>
        /// Package documents are looked up by the package id; when created they are stored under
        /// their own id and unregister themselves on Closed.
        /// </summary>
        private PackageDocument getPackageDocument(IDSPackage package, bool create) {
            string uin = package.Uid;
            PackageDocument tog = getOpenedPackageDocument(uin);
            if (tog == null) {
                if (create) {
                    tog = new PackageDocument(package);
                    packages[tog.Uin] = tog;
                    tog.Closed += new InternalPackageDocumentEventHandler(OnPackageClosed);
                }
            }
            return tog;
        }

        private PackageDocument getOpenedPackageDocument(string uid) {
            return packages[uid] as PackageDocument;
        }

        private void OnPackageClosed(PackageDocument packageDocument) {
            packages.Remove(packageDocument.Uin);
        }

        #endregion

        /// <summary>
        /// A second document with an id already in the table is ignored and the first one stays,
        /// which also keeps Hashtable.Add from throwing on a duplicate key.
        /// </summary>
        private void registerDiagramDocument(DiagramDocument diagDoc) {
			int newRefColId = diagDoc.DiagramID;
            if (!isRegistered(newRefColId)) {
                myDiagrams.Add(newRefColId, diagDoc);
            }
        }

        public bool isRegistered(int refColId) {
            return myDiagrams.Contains(refColId);
        }

        #region INotificationListener Members

        /// <summary>
        /// Dispatches on category, then on message; messages not listed fall through with no
        /// effect.
        /// </summary>
        public void Notify(NotificationEventArgs Args) {
            switch (Args.Category) {
                case EVENT_CATEGORY.MODEL_EVENT:
                    MODEL_EVENTS pMessage = (MODEL_EVENTS)Args.Message;
                    switch (pMessage) {
                        case MODEL_EVENTS.MODEL_CHANGED:
                            ProcessDelta();
                            break;
                    }
                    break;
                case EVENT_CATEGORY.CONFIG_EVENT:
                    CONFIG_EVENTS pCmessage = (CONFIG_EVENTS)Args.Message;
                    switch (pCmessage) {
                        case CONFIG_EVENTS.CONFIG_CHANGED_NOTIFICATION:
                            // A configuration change reloads every option of every registered
                            // diagram and repaints each view that exists.
                            foreach (DiagramDocument doc in myDiagrams.Values) {
                                ReloadConfigOptions(doc.Diagram);
                                if (doc.DiagramView != null) {
                                    doc.DiagramView.repaintAll();
                                }
                            }
                            break;
                        case CONFIG_EVENTS.CONFIG_LOADED_NOTIFICATION: {
                                // A load event carries only the names of changed options; without
                                // them nothing is applied.
                                ConfigEventInfo cei = Args.Info as ConfigEventInfo;
                                if (cei == null || cei.Names == null) {
                                    break;
                                }
                                foreach (DiagramDocument doc in myDiagrams.Values) {
                                    LoadConfigChanges(doc.Diagram, cei.Names);
                                    if (doc.DiagramView != null) {
                                        doc.DiagramView.repaintAll();
                                    }
                                }
                            }
                            break;
                    }
                    break;
                case EVENT_CATEGORY.SUPPORT_EVENT:
                    switch ((SUPPORT_EVENTS)Args.Message) {
                    case SUPPORT_EVENTS.SS_IDE_LOADED:
                            // The table is emptied without closing any window or clearing the
                            // active id.
                            myDiagrams.Clear();
                        break;
                    case SUPPORT_EVENTS.PROJECT_SUPPORT_CHANGED_NOTIFICATION:
                            {
                                SupportEventInfo sei = Args.Info as SupportEventInfo;
                                System.Diagnostics.Debug.Assert(sei != null);
                                IIdeProject project = sei.Project;
                                bool bundbependence = sei.SupportExists;
                                // Documents are closed only when support for the project has been
                                // removed; the trailing separator keeps the prefix test from
                                // matching sibling folders that share the same name prefix.
                                if (bundbependence || project == null) break;
                                closeDocuments(((PlatformProject)project).Folder + System.IO.Path.DirectorySeparatorChar);
                            }
                            break;
                    }
                    break;
                case EVENT_CATEGORY.LICENSE_EVENT:
                    LICENSE_EVENTS pLmessage = (LICENSE_EVENTS)Args.Message;
                    switch (pLmessage) {
                        case LICENSE_EVENTS.LICENSE_AQUIRED:
                            // Acquiring a license closes every registered diagram without saving.
                            closeAllDiagrams();
                            break;
                    }
                    break;
                case EVENT_CATEGORY.WINDOW_EVENT:
                    WindowEventInfo pInfo = Args.Info as WindowEventInfo;
                    // Events are matched to documents by window file name; events for files with
                    // no registered document are ignored.
                    if (pInfo.FileName == null) break;
                    DiagramDocument pDoc = getOpenedDocument(pInfo.FileName);
                    if (pDoc == null) break;
                    switch ((WINDOW_EVENTS)Args.Message) {
                        case WINDOW_EVENTS.WINDOW_EVENT_GOT_FOCUS:
                            // The document is told first, then recorded as active, then the
                            // toolbox is switched to the panel for its diagram id.
                            pDoc.OnGotFocus();
                            OnDiagramGotFocus(pDoc);
                            Elrevia.Together.InternalAPI.Util.ActionsUtil.SelectToolboxPanel(pDoc.DiagramID);
                            break;
                        case WINDOW_EVENTS.WINDOW_EVENT_LOST_FOCUS:
                            pDoc.OnLostFocus();
                            OnDiagramLostFocus(pDoc);
                            break;
                    }
                    break;
            }
        }
        #endregion

        #region INotifyHandler Members

        /// <summary>
        /// The dispatcher identifies this listener by its full type name.
        /// </summary>
        public string Id {
            get { return GetType().FullName; }
        }

        #endregion

        public void closeDocuments(string folderPath) {
            // Close diagrams
            ArrayList cloneDiagrams = new ArrayList(myDiagrams.Values);
            // Iterates a copy because closing may remove entries from the table.
            foreach (IDiagramDocument refColl in cloneDiagrams) {
                try {
                    // A case-insensitive prefix test; a folder path without a trailing separator
                    // would also match sibling folders that share the prefix, so the support-removed
                    // case hands it one. A document without a file name throws and is only traced.
                    if (refColl.FileName.ToLower().StartsWith(folderPath.ToLower())) {
                        closeDiagram(refColl, SaveChanges.IDE_SAVE);
                    }
                }
                catch (Exception e) {
                    DebugMonitor.TraceException(this, e);
                }
            }
            // Close package documents
            ArrayList clonePkgDiagrams = new ArrayList(packages.Values);
            // Package documents are matched with the same prefix test and closed with saving.
            foreach (IDiagramDocument refColl in clonePkgDiagrams) {
                try {
                    if (refColl.FileName.ToLower().StartsWith(folderPath.ToLower())) {
                        closeDiagram(refColl, SaveChanges.IDE_SAVE);
                    }
                }
                catch (Exception e) {
                    DebugMonitor.TraceException(this, e);
                }
            }
        }

        /// <summary>
        /// Maps a file name to a diagram uin through the design model, then to a model element;
        /// null when either step finds nothing or the element is not a reference collection.
        /// </summary>
        public ReferenceCollection findReferenceCollection(string fileName) {
            ReferenceCollection ret = null;

            string result = Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.GetDiagramUin(fileName);
            if (result != null) {
                ret = ModelAccess.getInstance().findElement(result) as ReferenceCollection;
            }

            return ret;
        }

        /// <summary>
        /// Same lookup by numeric id; null when the element is missing or of another kind.
        /// </summary>
        private ReferenceCollection findReferenceCollection(int refColId) {
            ReferenceCollection ret = null;

            Element el = ModelAccess.getInstance().findElement(refColId);
            if (el != null && el is ReferenceCollection) {
                ret = (ReferenceCollection)el;
            }

            return ret;
        }

        /// <summary>
        /// The model root itself is the starting container, searched recursively.
        /// </summary>
        private ReferenceCollection[] findAllModelReferenceColections() {
            Model model = ModelAccess.getInstance();
            return findContainerReferenceColections(model, true);
        }

        private ReferenceCollection[] findContainerReferenceColections(Container container, bool recursive) {
            ArrayList al = findChildReferenceCollections(container, recursive);
            return (ReferenceCollection[])al.ToArray(typeof(ReferenceCollection));
        }

        /// <summary>
        /// Depth-first: a container's own collections come first, then those of each child package
        /// or project in enumeration order. For example, a model with collections A and B and a
        /// package holding C yields A, B, C.
        /// </summary>
        private ArrayList findChildReferenceCollections(Container container, bool recursive) {
            ArrayList result = new ArrayList();

            ReferenceCollectionEnumeration refsE = ((Container)container).childReferenceCollections();
            while (refsE.hasMoreElements()) {
                ReferenceCollection refCol = refsE.next();
                result.Add(refCol);
            }

            if (recursive) {
                EntityEnumeration entitiesE = ((Container)container).childEntities();
                while (entitiesE.hasMoreElements()) {
                    Entity entity = entitiesE.next();

                    string mcontainer = entity.getUniqueName().getMetaclass();

                    // Entities marked with "$libraryImport" are skipped with their whole subtree;
                    // only Package and Project children are descended into, so a nested Model is
                    // not.
                    if (entity.getPropertyValue("$libraryImport") == null) {
                        if ("Package".Equals(mcontainer) || "Project".Equals(mcontainer)) {
                            IList al = findChildReferenceCollections(entity, recursive);
                            if (al != null && al.Count > 0) {
                                result.AddRange(al);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// One new standalone diagram per collection, in the same order; each goes through option
        /// loading and the loaded handlers.
        /// </summary>
        private IList createDiagrams(ReferenceCollection[] refCols) {
            ArrayList result = new ArrayList();
            for (int i = 0; i < refCols.Length; ++i) {
                ReferenceCollection rc = refCols[i];
                IDiagramDrawing diagram = createDiagram(rc);
                result.Add(diagram);
            }
            return result;
        }

        /// <summary>
        /// Shows element if diagram is opened or opens it and shows element.
        /// </summary>
        /// <param name="element">element to be shown</param>
        /// <returns>true if shown</returns>
        public bool showElementOnDiagram(Element element, bool inCenter) {
            // The first matching type wins: a reference collection is opened and reported as
            // shown, a reference is located on its diagram, and an entity is searched within its
            // nearest Package, or failing that its nearest Project.
            int id = element.getUniqueName().getID();
            bool result = false;
            if (element is ReferenceCollection) {
                openDiagram((ReferenceCollection)element);
                result = true;
            } else if (element is Reference) {
                result = showReferenceOnDiagram((Reference)element, inCenter);
            } else if (element is Entity) {
                Entity entity = element as Entity;
                Entity scope = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(entity, new string[] { "Package" });
                if (scope == null) {
                    scope = Elrevia.Together.OpenAPI3.Model.Utils.ModelSearchHelper.FindParentByMetaclass(entity, new string[] { "Project" });
                }
                // An entity with neither a package nor a project above it is not shown and false
                // is returned.
                if (scope != null) {
                    result = showEntityOnDiagram(entity, scope, inCenter);
                }
            }
            return result;
        }

        /// <summary>
        /// Shows model reference on any appropriate diagram. If the diagram is not opened - it's opened.
        /// </summary>
        /// <param name="reference">reference to show</param>
        /// <param name="inCenter">if true - scroll to shape center, if false - scroll to better fit</param>
        /// <returns>true if diaplayd was shown</returns>
        private bool showReferenceOnDiagram(Reference reference, bool inCenter) {
            // Opens the collection's diagram, and when the reference has a shape, scrolls to it
            // and selects it inside the diagram's execute call. Without a shape it retries with
            // the parent reference, so a nested element falls back to its nearest enclosing shape;
            // the walk ends with false at a null reference.
            if (reference == null) {
                return false;
            }
            bool result = false;
            ReferenceCollection coll = reference.getReferenceCollection();
            // A reference that is its own collection is not shown through this path.
            if (coll != null && (coll != reference)) {
                int colId = coll.getUniqueName().getID();
                IDiagramDrawing diagram = openDiagram(coll);
                IDiagramElement shape = diagram.getDiagramElement(reference.getUniqueName().getID());
                if (shape != null) {
                    IDiagramView vi = getDiagramView(colId);
                    diagram.execute(showAndSelect, shape, diagram, vi, inCenter);
                    result = true;
                } else {
                    result = showReferenceOnDiagram(reference.getParentReference(), inCenter);
                }
                return result;
            }
            return result;
        }

        /// <summary>
        /// The data order is fixed by the execute call in showReferenceOnDiagram: element, drawing,
        /// view, then the centering flag.
        /// </summary>
        private void showAndSelect(params object[] data) {
            IDiagramElement de = (IDiagramElement)data[0];
            IDiagramDrawing dr = (IDiagramDrawing)data[1];
            IDiagramView vi = (IDiagramView)data[2];
            bool inCenter = (bool)data[3];
            vi.scrollToShape(de, inCenter);
            // Scrolling comes before selection, and the selection is replaced by this single
            // element.
            dr.DiagramSelection.setSelection(de.Id);
        }

        /// <summary>
        /// Shows entity within scope (package, component or multigrammar diagram or project.
        /// </summary>
        /// <param name="entity">element to be shown</param>
        /// <param name="scope"></param>
        /// <param name="inCenter"></param>
        /// <returns>true if entity was shown</returns>
        private bool showEntityOnDiagram(Entity entity, Entity scope, bool inCenter) {
            // Only diagrams directly in the scope are searched. For an entity C inside package P
            // inside scope S, the loop first looks for a reference whose origin is C, then one for
            // P, and stops on reaching S or on the first successful show.
            bool result = false;
            Entity entityForScope = entity;

            ReferenceCollectionEnumeration refCollections = ((Container)scope).childReferenceCollections();
            // Walks up from the entity toward the scope, retrying at each level with the current
            // ancestor; the enumeration is reset for each pass.
            while (!result && entityForScope != null && entityForScope != scope) {
                refCollections.Reset();
                while (refCollections.hasMoreElements()) {
                    ReferenceCollection refColl = refCollections.next();
                    refColl.references();
                    Reference reference = refColl.FindReferenceForOrigin(entityForScope);
                    if (reference != null) {
                        result = showReferenceOnDiagram(reference, inCenter);
                        if (result) {
                            break;
                        }
                    }
                }
                // Moving to the parent is what ends the loop when nothing is found, once the scope
                // or a null parent is reached.
                entityForScope = entityForScope.getParent();
            }
            return result;
        }

        #region Config options handling

        /// <summary>
        /// Applies only the named options, run inside the diagram's execute call; a null diagram is
        /// skipped.
        /// </summary>
        internal void LoadConfigChanges(Diagram diagram, StringCollection names) {
            if (diagram != null) {
                diagram.execute(loadAndHandleConfigChanges, diagram, names);
            }
        }

        /// <summary>
        /// Reloads all options for the diagram inside its execute call; a null diagram is skipped.
        /// </summary>
        internal void ReloadConfigOptions(Diagram diagram) {
            if (diagram != null) {
                diagram.execute(reloadAndHandleConfigOptions, diagram);
            }
        }

        // Message data: 0. Diagram, 1. Names
        private void loadAndHandleConfigChanges(params object[] data) {
            // Any exception here ends the batch and is discarded; failures in single options are
            // already traced inside loadOption.
            try {
                Hashset options = new Hashset();

                Diagram diagram = data[0] as Diagram;

                IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetConfigForDiagram(diagram.DiagramReference.getUniqueName().getUin());
                StringCollection names = data[1] as StringCollection;
                // Names with no config item give null and are skipped by loadOption.
                foreach (string name in names) {
                    IDesignerConfigItem item = config.Items[name];
                    loadOption(diagram, item, options);
                }
                handleOptions(diagram, options);
            }
            catch {
            }
        }

        // Message data: 0. Diagram
        private void reloadAndHandleConfigOptions(params object[] data) {
            // Collects handlers while loading so each runs once after all options are set.
            Hashset options = new Hashset();

            Diagram diagram = data[0] as Diagram;
            loadConfigOptions(diagram, options);
            handleOptions(diagram, options);
        }

        /// <summary>
        /// A registered setter applies the option and brings its registered handler, which may be
        /// null; otherwise the diagram stores the value itself and the refresh handler is queued.
        /// Because handlers go into a set, three options without setters still refresh the diagram
        /// once.
        /// </summary>
        private void loadOption(Diagram diagram, IDesignerConfigItem item, Hashset handlers) {
            try {
                if (item != null) {
                    IDiagramOptionHandler h = null;
                    IDiagramOptionSetter setter = Registry.getOptionSetter(item.Name);
                    if (setter != null) {
                        setter.setOption(diagram, item.Name, item.Value);
                        h = Registry.getConfigOptionHandler(item.Name);
                    } else {
                        diagram.setOption(item.Name, item.Value);
                        h = RefreshDiagramHandler.Instance;
                    }
                    if (handlers != null && h != null) {
                        handlers.Add(h);
                    }
                }
            }
            catch (Exception e) {
                DebugMonitor.TraceException(this, e);
            }
        }

        /// <summary>
        /// Loads every item of the configuration for this diagram's uin; a failure stops the
        /// remaining items and is traced.
        /// </summary>
        private void loadConfigOptions(Diagram diagram, Hashset handlers) {
            try {
                IDesignerConfig config = TogetherConfigManagerAccess.Instance.GetConfigForDiagram(diagram.DiagramReference.getUniqueName().getUin());
                foreach (IDesignerConfigItem item in config) {
                    loadOption(diagram, item, handlers);
                }
            }
            catch (Exception e) {
                DebugMonitor.TraceException(this, e);
            }
        }

        /// <summary>
        /// Each handler runs in its own try, so one failing handler does not keep the rest from
        /// running.
        /// </summary>
        private void handleOptions(Diagram diagram, Hashset handlers) {
            System.Collections.IEnumerator handlersIterator = handlers.GetEnumerator();
            while (handlersIterator.MoveNext()) {
                try {
                    IDiagramOptionHandler handler = handlersIterator.Current as IDiagramOptionHandler;
                    handler.handle(diagram);
                }
                catch (Exception e) {
                    DebugMonitor.TraceException(this, e);
                }
            }
        }

        #endregion

        #region Diagram handlers

        /// <summary>
        /// Handlers run in registry order, each isolated; a null diagram runs none.
        /// </summary>
        internal void invokeDiagramHandles(Diagram diagram, DiagramState state) {
            if (diagram == null) {
                return;
            }
            foreach (IDiagramHandler diagramHandler in myRegistry.getDiagramHandlers()) {
                try {
                    diagramHandler.handle(diagram, state);
                }
                catch (Exception e) {
                    DebugMonitor.TraceException(this, e);
                }
            }
        }

        /// <summary>
        /// Skipped when the view or its diagram is null; otherwise each registered view handler
        /// runs in its own try.
        /// </summary>
        internal void invokeDiagramViewHandles(DiagramView diagramView, DiagramState state) {
            if (diagramView == null || diagramView.Diagram == null) {
                return;
            }
            foreach (IDiagramViewHandler diagramViewHandler in myRegistry.getDiagramViewHandlers()) {
                try {
                    diagramViewHandler.handle(diagramView, state);
                }
                catch (Exception e) {
                    DebugMonitor.TraceException(this, e);
                }
            }
        }

        #endregion

    }
}
