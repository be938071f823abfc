/*
 * Keeps the application-wide undo and redo stacks and builds undo units from file changes.
 * ExecuteUndoableCommand asks every registered provider to start recording, runs the command
 * inside a model batch, collects each provider's new, deleted and modified files into per-file
 * histories and pushes one UndoUnit onto the undo stack. While the command runs, model-change
 * notifications mark the diagrams it touched, which become extra undo contexts for the unit.
 * Project removal and project-group closing drop histories and prune the stacks. File contents are
 * written to and read back from a private temporary file through WriteText and ReadText.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Undo;
using Model = Elrevia.Together.OpenAPI3.Model;
using Commands = Elrevia.Together.OpenAPI3.Commands;
using OpenApiNotify = Elrevia.Together.OpenAPI3.Notify;
using OpenApiIDECore = Elrevia.Together.OpenAPI3.IDECore;
using OpenApiUndo = Elrevia.Together.OpenAPI3.Undo;
using InternalUndo = Elrevia.Together.InternalAPI.Undo;
using System.Collections.Generic;

namespace Elrevia.Together.Core.Undo {

	#region Class UndoService

	public class UndoService : IUndoService, OpenApiNotify.INotificationListener
	{
		#region Events
		private UndoEventHandler OnUndoStartingEvent;
		private UndoEventHandler OnUndoFinishedEvent;
		#endregion

		/// <summary>
		/// Orders providers by ascending Priority, so StartSavingChanges is called on lower
		/// priorities first.
		/// </summary>
		private class UndoProviderComparer : IComparer 
		{
			public int Compare(object x, object y) 
			{
				IUndoProvider p1 = (IUndoProvider) x;
				IUndoProvider p2 = (IUndoProvider) y;
				return p1.Priority.CompareTo(p2.Priority);
			}
		}
		#region Constructor, Destructor Methods

		/// <summary>
		/// The temp file is opened here; if it cannot be created, myFs stays null and WriteText and
		/// ReadText fail on it.
		/// </summary>
		public UndoService()
		{
			// subsribe to Model change notification
			OpenApiNotify.NotificationDispatcher.Instance.SubscribeToCategory(OpenApiNotify.EVENT_CATEGORY.MODEL_CHANGE_EVENTS, this);
			// to notifications for project removal
			OpenApiNotify.NotificationDispatcher.Instance.SubscribeToCategory(OpenApiNotify.EVENT_CATEGORY.PROJECT_EVENTS, this);
			FileStream fs = GetTempFile();
			if (fs != null)
			{
				myFs = new BufferedStream(fs);
				myTempFileName = fs.Name;	
			}			
		}

		/// <summary>
		/// Errors while closing or deleting, including a stream that was never opened, are ignored
		/// so finalization cannot throw.
		/// </summary>
		~UndoService()
		{
			try
			{
				myFs.Flush();
				myFs.Close();
			}
			catch
			{
			}

			try
			{
				File.Delete(myTempFileName);
			}
			catch
			{
			}
		}
		#endregion

		#region IUndoService Members
		/// <summary>
		/// Re-sorts after each addition, so the list stays in priority order regardless of
		/// registration order.
		/// </summary>
		public void AddUndoProvider(IUndoProvider undoProvider)
		{
			myUndoProviders.Add(undoProvider);
			myUndoProviders.Sort(new UndoProviderComparer());
		}

		public void RemoveUndoProvider(IUndoProvider undoProvider)
		{
			myUndoProviders.Remove(undoProvider);
		}
		#endregion

		/// <summary>
		/// Managers are cached per context in a Hashtable, so contexts equal by Equals and
		/// GetHashCode share one manager.
		/// </summary>
		public IUndoManager GetUndoManager(OpenApiUndo.IUndoContext context)
		{
			IUndoManager mgr = myUndoManagers[context] as IUndoManager;
			if (mgr == null)
			{
				mgr = new UndoManager(this, context);
				myUndoManagers[context] = mgr;
			}
			return mgr;
		}

		/// <summary>
		/// Execute a undoable command and create a valid undoable task out of it
		/// </summary>
		/// <param name="command">the IUndoableComnmand to execute</param>
		/// <returns> the task newly created </returns>
		public IUndoUnit ExecuteUndoableCommand(Elrevia.Together.OpenAPI3.Commands.IUndoableCommand command)
		{
			// Each provider gets a fresh change set that stays in myProvidersChanges until the
			// unit is built below.
			myProvidersChanges.Clear();
			foreach (IUndoProvider undoProvider in myUndoProviders)
			{
				myProvidersChanges[undoProvider] = undoProvider.StartSavingChanges();
			}
			myAffectedDiagrams.Clear();

			// While this flag is set, Notify turns model-change events into affected diagrams;
			// events outside a command are ignored.
			IsCommandBeingExecuted = true;
			try
			{
				BeforeExecute(command);
				Model.Elements.ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new Elrevia.Together.OpenAPI3.Model.Utils.Batch.ModelBatch(ExecuteCommand),
					new object[]{command});
				AfterExecute(command);
			}
			catch(Exception ex)
			{
                // A failing command is only traced; the flag is still reset and a unit is built
                // from whatever changes were recorded.
                InternalAPI.Diagnostics.DebugMonitor.TraceException(this, ex);				
			}
			IsCommandBeingExecuted = false;

			foreach (DictionaryEntry entry in myProvidersChanges)
			{
				IUndoProvider provider = entry.Key as IUndoProvider;
				IFileChanges changes = entry.Value as IFileChanges;
				provider.FinishSavingChanges(changes);
			}

			// CreateUndoableUnit can return null when no file changed or no context applies; then
			// nothing is pushed but the change sets are still cleared.
			UndoUnit unit =
				CreateUndoableUnit(command.Description, command.GetUndoContexts());
			if (unit != null) 
			{
				UndoStack.Add(unit);
			}
			foreach (IFileChanges value in myProvidersChanges.Values)
			{
				value.Clear();
			}
			return unit;			
		}
		#region IUndoService Members

		public void DiscardUndoUnitsForProject(OpenApiIDECore.Project.IIdeProject project)
		{
			FixupRemovedProject(project);
		}
		#endregion

		#region Helper methods

		private UndoUnit CreateUndoableUnit(string description, OpenApiUndo.IUndoContext[] initialContexts)
		{
			UndoUnit unit = null;
			IFileState[] states = CollectFileStates();
			OpenApiUndo.IUndoContext[] contexts = CollectUndoContexts(initialContexts);
			// determine affected histories
			Hashset histories = new Hashset();
			foreach (FileState state in states) 
			{
				histories.Add(state.History);
			}
			// discard overridden undo steps
			Hashset units = new Hashset();			
			// A new change invalidates every redo unit sharing a file history with it, directly or
			// through another discarded unit.
			CollectDiscardedUnitsFromRedoStack(histories, units);
			foreach (UndoUnit u in units) 
			{
				myRedoStack.Remove(u);
			}
			// create unit if states have been collected and contexts are available
			if (states.Length > 0 && contexts.Length > 0) {
				unit = new UndoUnit(this, contexts, states, description);
			}
			return unit;
		}

		private IFileState[] CollectFileStates()
		{
			ArrayList states = new ArrayList();
			foreach (DictionaryEntry entry in myProvidersChanges)
			{
				IUndoProvider undoProvider = entry.Key as IUndoProvider;
				IFileChanges changes = entry.Value as IFileChanges;

				CollectFileStates(undoProvider, changes, states);
			}
			return (IFileState[])states.ToArray(typeof(IFileState));
		}

		/// <summary>
		/// Each history starts with the file's state before the first recorded change, so undoing
		/// the oldest unit has a state to return to. For deletions that is an existing file with
		/// the provider's original content, or null for directories, followed by a non-existing
		/// state.
		/// </summary>
		private void CollectFileStates(IUndoProvider undoProvider, IFileChanges delta, ArrayList fileStates) 
		{			
			// process deleted
			foreach (IFileProxy fp in delta.GetDeletedFiles())
			{
				IFileHistory history = GetFileHistory(fp);
				if (history.Count == 0) 
				{
					string originalContent = null;
					if (!fp.IsDirectory)
					{
						originalContent = undoProvider.GetOriginalContentForFile(fp.FilePath);
					}
					history.AddState(true, originalContent);
				}
				IFileState state = history.AddState(false, null);
				fileStates.Add(state);				
			}

			// process new
			foreach (IFileProxy fp in delta.GetNewFiles())
			{
				// A new file gets a non-existing initial state only if its history is empty; the
				// recorded state then holds its current content.
				IFileHistory history = GetFileHistory(fp);
				if (history.Count == 0) 
				{					
					history.AddState(false, null);
				}
                // take a shortcut here. We know that a new file does
				// not exist in the undo service history, thus it can not be
				// in the changes..				
				string newContent = fp.IsDirectory ? null : fp.GetContent();
				IFileState state = history.AddState(true, newContent); 
				fileStates.Add(state);
			}

			// process modified
			foreach (IFileProxy fp in delta.GetModifiedFiles())
			{
				if (fp.IsDirectory) 
				{
					continue; // don't handle changes to directories
				}
				IFileHistory history = GetFileHistory(fp);
				string newContent = fp.GetContent();
				// On first sight of a modified file, the original content becomes the base state
				// and a new state is recorded only when the new content is non-null and differs,
				// so an unchanged save adds nothing to the unit.
				if (history.Count == 0) 
				{
					string originalContent = undoProvider.GetOriginalContentForFile(fp.FilePath);
					history.AddState(true, originalContent); // make sure the file exists
					if (newContent != null && !newContent.Equals(originalContent))
					{
						IFileState newState = history.AddState(true, newContent);
						fileStates.Add(newState);
					}
				} 
				else 
				{
					IFileState state = history.AddState(true, newContent);
					fileStates.Add(state);					
				}
			}
		}

		/// <summary>
		/// Merges the command's own contexts with one per diagram touched during execution, and
		/// always adds the model view context.
		/// </summary>
		private OpenApiUndo.IUndoContext[] CollectUndoContexts(OpenApiUndo.IUndoContext[] initialContexts) 
		{						
			Hashset contexts = new Hashset(initialContexts);			
			foreach (Model.Elements.ReferenceCollection rc in myAffectedDiagrams) 
			{
				contexts.Add(Elrevia.Together.InternalAPI.Util.Undo.UndoContext.CreateContextForDiagram(rc));
			}
			contexts.Add(Elrevia.Together.InternalAPI.Util.Undo.UndoContext.ModelViewContext);

			OpenApiUndo.IUndoContext[] res = new OpenApiUndo.IUndoContext[contexts.Count];
			contexts.CopyTo(res, 0);
			return res;
		}

		/// <summary>
		/// Restarts the scan after each discarded unit because its histories widen the set.
		/// Example: redo stack bottom to top [A(x,y), B(y,z)] and a command touching x: B is passed
		/// over, A matches and adds y, and the rescan then catches B through y.
		/// </summary>
		private void CollectDiscardedUnitsFromRedoStack(Hashset histories, Hashset units) 
		{
			for (int i = myRedoStack.Count - 1; i >= 0; i--)
			{
				UndoUnit unit = myRedoStack[i] as UndoUnit;
				if (!units.Contains(unit)) 
				{
					Hashset unitHistories = new Hashset();
					foreach (FileState state in unit.GetFileStates()) 
					{
						unitHistories.Add(state.History);
					}
					if (Hashset.Intersect(histories, unitHistories).Count > 0) 
					{
						histories.AddRange(unitHistories);
						units.Add(unit);
						CollectDiscardedUnitsFromRedoStack(histories, units); // if one is inserted, check again
					} 
				}
			}
		}

		#endregion

		#region Properties

		internal ArrayList UndoStack 
		{
			get { return myUndoStack; }
		}

		internal ArrayList RedoStack 
		{
			get { return myRedoStack; }
		}

		#endregion

		#region File History

		/// <summary>
		/// Histories are keyed by file path; a history is filed under a project only when
		/// GetProjectNameForFile finds one, so project removal cannot reach other histories.
		/// </summary>
		private IFileHistory GetFileHistory(IFileProxy proxy) 
		{
			IFileHistory history = myHistories[proxy.FilePath] as IFileHistory;
			if (history == null) 
			{
				history = new FileHistory(proxy, this);
				myHistories[proxy.FilePath] = history;
				string name = GetProjectNameForFile(proxy.FilePath);
				if (name != null)
				{
					myProjects2Histories.addValue(name, history);
				}
			}
			return history;
		}

		/// <summary>
		/// After the history is deleted, both stacks lose every unit that now reports IsDeleted.
		/// </summary>
		internal void DisposeHistory(string path) 
		{
			IFileHistory history = myHistories[path] as IFileHistory;
			//remove history only if exists
			if(history != null)
			{
				myHistories.Remove(path);
				history.Delete();
			}
            myProjects2Histories.removeValues(history);
			ClearStack(myUndoStack);
			ClearStack(myRedoStack);
		}
		#endregion

		private void FixupRemovedProject(OpenApiIDECore.Project.IIdeProject project) 
		{
			foreach (IFileHistory history in myProjects2Histories.getValueCollection(project.Name))
			{
				myHistories.Remove(history.FilePath);
				history.Delete();
			}			
			myProjects2Histories.removeKey(project.Name);
			ClearStack(myUndoStack);
			ClearStack(myRedoStack);
		}

		/// <summary>
		/// Iterates a clone because removing from the list being enumerated would throw.
		/// </summary>
		private void ClearStack(ArrayList stack) 
		{
			ArrayList copy = stack.Clone() as ArrayList;
			foreach (UndoUnit unit in copy) 
			{
				if (unit.IsDeleted())
				{
					stack.Remove(unit);
				}
			}
		}

		/// <summary>
		/// Drops all state at once for a closed project group, without deleting any history or
		/// checking IsDeleted.
		/// </summary>
		private void Clear() 
		{
			myProjects2Histories.Clear();
			myHistories.Clear();
			myUndoStack.Clear();
			myRedoStack.Clear();
			myAffectedDiagrams.Clear();
			myProvidersChanges.Clear();
		}

		/// <summary>
		/// Batch callback: data[0] is the command passed by ExecuteUndoableCommand; anything else
		/// is ignored and null is returned.
		/// </summary>
		private object ExecuteCommand(params object[] data)
		{
			Elrevia.Together.OpenAPI3.Commands.IUndoableCommand command = data[0] as Elrevia.Together.OpenAPI3.Commands.IUndoableCommand;
			if (command != null)
			{
				command.Execute();
			}
			return null;
		}

		/// <summary>
		/// Returns the first project whose folder is a string prefix of the path, in enumerator
		/// order, or null when none matches.
		/// </summary>
		private string GetProjectNameForFile(string fileName) 
		{
			string name = null;
			OpenApiIDECore.Project.IIdeProjectEnumerator enumerator = OpenApiIDECore.IdeCoreAccess.ProjectManager.SupportedGroup.ProjectEnumerator;

			while(enumerator.MoveNext())
			{
				OpenApiIDECore.Project.IIdeProject project = enumerator.CurrentProject;
				if( fileName.StartsWith(project.Folder) ) 
				{
					name = project.Name;
					break;
				}
			}
			return name;
		}

		#region INotificationListener Members
		
		public void Notify(OpenApiNotify.NotificationEventArgs Args)
		{
			switch (Args.Category)
			{
				case OpenApiNotify.EVENT_CATEGORY.MODEL_CHANGE_EVENTS:
					if (!IsCommandBeingExecuted)
					{
						return;
					}
					ProcessDelta();
					break;
				// Of the project events only ProjectRemoved and ProjectGroupClosed have an effect.
				case OpenApiNotify.EVENT_CATEGORY.PROJECT_EVENTS: // react only to the project removal event
					OpenApiNotify.SUPPORT_EVENTS projectEvent = (OpenApiNotify.SUPPORT_EVENTS)Args.Message;
					switch (projectEvent)
					{
						case OpenApiNotify.SUPPORT_EVENTS.ProjectRemoved:
							OpenApiNotify.SupportEventInfo remEvInf = Args.Info as OpenApiNotify.SupportEventInfo;
							OpenApiIDECore.Project.IIdeProject proj = remEvInf.Project;
							FixupRemovedProject(proj);
							break;
						case OpenApiNotify.SUPPORT_EVENTS.ProjectGroupClosed: //all model in all projects were removed
							Clear();
							break;
						default:
							break;
					}
					break;
				default:
					break;
			}
		}
		#endregion

		#region INotificationHandler Members

		/// <summary>
		/// Returns the fixed toStringMessage text, not a per-instance identifier.
		/// </summary>
		public string Id
		{
			get
			{
				return ToString() ;
			}
		}

		#endregion
		#region Processing model delta for only ReferenceCollection

		/// <summary>
		/// Reads the model delta and records diagrams changed by the running command. Modified
		/// reference collections that are also new or deleted are dropped from the modified set, so
		/// each id is handled by at most one of the two passes below.
		/// </summary>
		private void ProcessDelta() 
		{
			Model.Elements.ModelDelta delta = Model.Elements.ModelAccess.getInstance().getModelDelta();
			Hashset newElements = new Hashset();
			Hashset deletedReferenceCollections = new Hashset();
			Hashset modifiedReferenceCollections = new Hashset();
			Model.Enums.IIdEnumerator newElementEnumerator = delta.getNewElements();
			while(newElementEnumerator.MoveNext())
			{
                int entityID = newElementEnumerator.CurrentId;
				newElements.Add(entityID);
			}

			Model.Enums.IIdEnumerator deletedEnumerator = delta.getDeletedReferenceCollections();
			while(deletedEnumerator.MoveNext())
			{
                int entityID = deletedEnumerator.CurrentId;
				deletedReferenceCollections.Add(entityID);
			}

			Model.Enums.IIdEnumerator modifiedEnumerator = delta.getModifiedReferenceCollections();
			while(modifiedEnumerator.MoveNext())
			{
                int entityID = modifiedEnumerator.CurrentId;
                if (!newElements.Contains(entityID)) // no reason to examine a new diagram
                {
                    if (!deletedReferenceCollections.Contains(entityID)) 
                    {
                        modifiedReferenceCollections.Add(entityID);
                    }
                }
			}
			ProcessModifiedDiagrams(modifiedReferenceCollections);
			ProcessDeletedDiagrams(deletedReferenceCollections);
		}

        /// <summary>
        /// For a deleted collection still found in the model, the diagram containing its parent
        /// entity is recorded instead; ids no longer found are skipped.
        /// </summary>
        private void ProcessDeletedDiagrams(ICollection ids)
        {
            foreach (int id in ids)
            {
                Model.Elements.ReferenceCollection rc = Model.Elements.ModelAccess.getInstance().findElement(id) as Model.Elements.ReferenceCollection;
                if (rc != null)
                {
                    Model.Elements.Entity parent = rc.getParent() as Model.Elements.Entity;                  
                    Model.Elements.ReferenceCollection diaparent = Model.Utils.ModelSearchHelper.FindDiagramForEntity(parent) as Model.Elements.ReferenceCollection;
                    myAffectedDiagrams.Add(diaparent);
                }
            }
        }

        private void ProcessModifiedDiagrams(ICollection ids)
        {
            foreach (int id in ids)
            {
                Model.Elements.ReferenceCollection rc = Model.Elements.ModelAccess.getInstance().findElement(id) as Model.Elements.ReferenceCollection;
                myAffectedDiagrams.Add(rc);
            }
        }

		#endregion
		private static string toStringMessage = "UndoService.ToString(): If you want to see File Histories of UndoService uncomment ToString()";
		#region Fields
		private ArrayList myUndoStack = new ArrayList();
		private ArrayList myRedoStack = new ArrayList();
		private Hashtable myUndoManagers = new Hashtable();
		private ArrayList myUndoProviders = new ArrayList();
		/// <summary>
		/// Maps each provider to the IFileChanges returned by its StartSavingChanges for the
		/// command in progress.
		/// </summary>
		private Hashtable myProvidersChanges = new Hashtable();
		private Hashtable myHistories = new Hashtable();
		private bool myExecutingFlag;

		/// <summary>
		/// Filled by ProcessDelta during a command and turned into diagram contexts by
		/// CollectUndoContexts.
		/// </summary>
		private Hashset myAffectedDiagrams = new Hashset();

		/// <summary>
		/// Project name to histories, used by FixupRemovedProject to delete a project's histories
		/// together.
		/// </summary>
		private MultivalueHashtable myProjects2Histories = new MultivalueHashtable();

		private BufferedStream myFs;
		private string myTempFileName;
		#endregion

		#region Helper Properties

		protected bool IsCommandBeingExecuted
		{
			get { return myExecutingFlag; }
			set { myExecutingFlag = value; }
		}

		public override string ToString()
		{
			return toStringMessage;
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// Overridable hooks that run inside the try block right before and after the model batch;
		/// an exception from either is traced like one from the command.
		/// </summary>
		protected virtual void BeforeExecute(Elrevia.Together.OpenAPI3.Commands.IUndoableCommand command) { }

		protected virtual void AfterExecute(Elrevia.Together.OpenAPI3.Commands.IUndoableCommand command) { }

		internal void FireUndoStarting()
		{
			if (OnUndoStartingEvent != null)
			{
				OnUndoStartingEvent(this);
			}		
		}

		internal void FireUndoFinished()
		{
			if (OnUndoFinishedEvent != null)
			{
				OnUndoFinishedEvent(this);
			}		
		}


		#endregion
		#region TempFile Methods

		/// <summary>
		/// Picks the directory from TEMP, then TMP, then the current directory. The name is "tmp"
		/// plus the tick count in hex, raised until no file of that name exists; for tick 0x1a2b
		/// the first candidate is tmp1a2b.tgs.
		/// </summary>
		private FileStream GetTempFile()
		{
			string tmpdir = Environment.GetEnvironmentVariable("temp");
			if (tmpdir == null || tmpdir.Trim().Length == 0)
			{
				tmpdir = Environment.GetEnvironmentVariable("tmp");
			}
			if (tmpdir == null || tmpdir.Trim().Length == 0)
			{
				tmpdir = Environment.CurrentDirectory;
			}

			int tc = Environment.TickCount;
			string prefix = "tmp";
			string suffix = ".tgs";
			string tmpfile = null;

			do 
			{
				tmpfile = tmpdir + Path.DirectorySeparatorChar + prefix + Convert.ToString(tc++,16);
			} while (File.Exists(tmpfile));

			FileStream fs = null;
			int cnt = 0;
			string tmp_name = tmpfile + suffix;
			// Up to 30 attempts: the plain name first, then tmp1a2b_1.tgs through tmp1a2b_29.tgs;
			// null is returned if all fail.
			while (fs == null && cnt < 30) 
			{
				try 
				{
                    // DeleteOnClose removes the file when the stream is closed.
                    fs = File.Create(tmp_name, 4096, FileOptions.DeleteOnClose);
				} 
				catch (Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
				}
				cnt++;
				tmp_name = tmpfile + "_" + cnt + suffix;
			}
			return fs;
		}

		/// <summary>
		/// Appends the UTF-8 bytes of text at the end of the file and reports where they start and
		/// how many bytes were written; "héllo" gives length 6. On failure both outputs are -1 and
		/// false is returned.
		/// </summary>
		internal bool WriteText(string text, out int length, out long offset)
		{
			bool res = false;
			// Locking on the stream keeps a seek and the following write or read together when
			// callers run concurrently.
			lock (myFs)
			{
				try
				{
					myFs.Seek(0, SeekOrigin.End);
					byte[] data = Encoding.UTF8.GetBytes(text);
					offset = myFs.Position;
					myFs.Write(data, 0, data.Length);
					length = data.Length;
					res = true;
				}
				catch (Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
					length = -1;
					offset = -1;
				}
			}
			return res;
		}

		/// <summary>
		/// Expects an offset and byte length from WriteText; on failure the error is traced and
		/// null is returned.
		/// </summary>
		internal string ReadText(long offset, int length)
		{
			string text = null;
			lock (myFs) 
			{
				try
				{
					myFs.Seek(offset, SeekOrigin.Begin);
					byte[] data = new byte[length];
					myFs.Read(data, 0, length);
					char[] chars = Encoding.UTF8.GetChars(data, 0, length);
					text = new string(chars);					
				}
				catch (Exception ex)
				{
					DebugMonitor.TraceException(this, ex);
				}
			}
			return text;
		}

		#endregion

		#region IUndoService Members

		/// <summary>
		/// Explicit accessors store handlers in the private delegate that FireUndoStarting invokes;
		/// FireUndoFinished works the same way with OnUndoFinished.
		/// </summary>
		public event UndoEventHandler OnUndoStarting
		{
			add
			{
				OnUndoStartingEvent += value;
			}
			remove
			{
				OnUndoStartingEvent -= value;
			}
		}


		#endregion

		#region IUndoService Members

		public event UndoEventHandler OnUndoFinished
		{
			add
			{
				OnUndoFinishedEvent += value;
			}
			remove
			{
				OnUndoFinishedEvent -= value;
			}
		}

		#endregion
    }
    #endregion

}
