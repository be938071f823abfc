namespace Elrevia.Together.Core.Project
{
	using System;
	using System.IO;
	using System.Collections.Specialized;
	using System.Threading;

	using VFS;
	using Elrevia.Studio.ToolsAPI;

	using Elrevia.Together.OpenAPI3.Commands;

	using Elrevia.Together.Core.Project;

	using Elrevia.Together.OpenAPI3.IDECore.Project;

	using Elrevia.Together.InternalAPI.IDEInterop;
	using Elrevia.Together.InternalAPI.Diagnostics;
	using Elrevia.Together.InternalAPI.Undo;

	using Elrevia.Together.OpenAPI3.Notify;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Resources;
	using Elrevia.Together.OpenAPI3.Undo;

	using Elrevia.Together.OpenAPI3.ServiceProvider;
	using Elrevia.SCI;
	using Elrevia.SCI.Impl;

	/// <summary>
	/// Tracks two groups of projects: every project in the open solution, and the subset that has
	/// modeling support. Model and window notifications reach it through the dispatcher
	/// subscriptions made in the constructor.
	/// </summary>
	public class ProjectManager : IIdeProjectManager, IIdeClientService, INotificationListener
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Elrevia.Together.Core.Project.ProjectManager"/> class.
		/// </summary>
		public ProjectManager()
		{
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.ModelEvents, this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.WindowEvents, this);
		}

		/// <summary>
		/// Removes the subscriptions made in the constructor; without this the dispatcher keeps
		/// delivering model and window events to a disposed manager.
		/// </summary>
		public void Dispose()
		{
			NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.ModelEvents, this);
			NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.WindowEvents, this);
		}

		#region INotificationListener Members
		/// <summary>
		/// Notify
		/// </summary>
		/// <param name="Args">The NotificationEventArgs to set</param>
		public void Notify(NotificationEventArgs Args)
		{
			EVENT_CATEGORY category = Args.Category;
			if (EVENT_CATEGORY.ModelEvents == category)
				switch ((MODEL_EVENTS)Args.Message)
				{
					// While the metamodel is being initialized, CommandStarted stays true, so
					// SynchronizeExternalChanges and ExecuteSynchronizationCommand skip their work
					// until MetamodelInitialized clears it.
					case MODEL_EVENTS.InitializeMetamodel:
						CommandStarted = true;
						break;

					case MODEL_EVENTS.MetamodelInitialized:
						CommandStarted = false;
						break;
				}
		}
		#endregion

		#region IIdeProjectManager Members
		/// <summary>
		/// Gets the ide group.
		/// </summary>
		/// <value>The ide group.</value>
		public IIdeProjectGroup IdeGroup
		{
			get { return Ide_Group; }
		}

		/// <summary>
		/// Gets the supported group.
		/// </summary>
		/// <value>The supported group.</value>
		public IIdeProjectGroup SupportedGroup
		{
			get { return Supported_Group; }
		}

		/// <summary>
		/// Determines whether the specified project name is supported.
		/// </summary>
		/// <param name="projectName">Name of the project.</param>
		/// <returns>
		/// 	<c>true</c> if the specified project name is supported; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSupported(string projectName)
		{
			// Returns false rather than throwing when the supported group is null.
			return (SupportedGroup != null && SupportedGroup.ContainsProject(projectName));
		}

		/// <summary>
		/// Gets the project group path.
		/// </summary>
		/// <value>The project group path.</value>
		public string ProjectGroupPath
		{
			get { return IdeService.Instance.GetSolutionFolder(); }
		}

		/// <summary>
		/// Gets the model support path.
		/// </summary>
		/// <returns></returns>
		public string GetLibrariesModelSupportFolderPath()
		{
			return Path.Combine(IdeService.Instance.GetSolutionFolder(), "LibrarySupport");
		}

		/// <summary>
		/// Gets the library support folder path.
		/// </summary>
		/// <param name="libName">Name of the lib.</param>
		/// <returns></returns>
		public string GetLibrarySupportFolderPath(string libName)
		{
			return Path.Combine(GetLibrariesModelSupportFolderPath(), libName);
		}

		/// <summary>
		/// Solutions the opened.
		/// </summary>
		public void SolutionOpened()
		{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Solution, SOLUTION_EVENTS.SolutionOpened, null));
		}

		/// <summary>
		/// Solutions the closing.
		/// </summary>
		public void SolutionClosing()
		{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Solution, SOLUTION_EVENTS.SolutionClosing, null));
		}

		/// <summary>
		/// Solutions the closed.
		/// </summary>
		public void SolutionClosed()
		{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Solution, SOLUTION_EVENTS.SolutionClosed, null));
		}

		/// <summary>
		/// Projects the added.
		/// </summary>
		/// <param name="project">The project.</param>
		public void ProjectAdded(IIdeProject project)
		{
			Ide_Group.AddProject(project);
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Solution, SOLUTION_EVENTS.ProjectAdded, new SolutionProjectEventInfo(project, project.Name)));
		}

		/// <summary>
		/// Projects the removed.
		/// </summary>
		/// <param name="project">The project.</param>
		public void ProjectRemoved(IIdeProject project)
		{
			Ide_Group.RemoveProject(project);
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Solution, SOLUTION_EVENTS.ProjectRemoved, new SolutionProjectEventInfo(project, project.Name)));
		}

		/// <summary>
		/// Projects the renamed.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="oldFileName">Old name of the file.</param>
		public void ProjectRenamed(IIdeProject project, string oldFileName)
		{
			string oldName = Path.GetFileNameWithoutExtension(oldFileName);

			// GetFileNameWithoutExtension returns an empty string for a name that ends in a
			// separator, so in that case the raw old name is used for the lookup.
			if (oldName == string.Empty)
				oldName = oldFileName;
			IIdeProject prj = this.IdeGroup.GetProject(oldName);

			// The renamed project must be the one still registered under the old name. Otherwise
			// it is treated as newly added, and no rename events are sent.
			if (project == prj)
			{
				Ide_Group.RenameProject(oldName, project);
				if (IsSupported(oldName))
				{
					// Notifications stay off while the supported group is renamed, so no external
					// synchronization runs against a half-renamed group. Switching them back on
					// runs one synchronization. The flag is set to true afterwards, not restored
					// to its earlier value.
					EnableNotifications(false);

					try
					{
					Supported_Group.RenameProject(oldName, project);
                    NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.SupportRenamed, new ProjectEventInfo(project, project.Name, project.Name, project.FullName, oldName, oldFileName)));
					}
					finally
					{
					
					EnableNotifications(true);
					}
				}
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Solution, SOLUTION_EVENTS.ProjectRenamed, new SolutionProjectEventInfo(project, project.Name, oldFileName)));
			}
			else
			{
				// it means that a new project is added to the solution but has the wrong name from the beginning. there was need to find the old model support
				this.ProjectAdded(project);
			}
		}
		#endregion

		#region Support Methods - ProjectSupport
		/// <summary>
		/// Adds the project support.
		/// </summary>
		/// <param name="project">The project.</param>
		public void AddProjectSupport(IIdeProject project)
		{
			// Do not add a project twice and do not add a project which is already on the list
			if (project == null || IsSupported(project.Name) || myBeingAddedProjects.Contains(project.FullName))
				return;
			
			// The finally block removes the full-name entry even when the product refuses support
			// or a handler throws. Without it the project could never be added again.
			try
			{
				// The add runs under the model's monitor, the same lock taken by
				// SynchronizeExternalChanges and ExecuteSynchronizationCommand, so neither can run
				// in the middle of an add.
				SciModel model = SciModelAccess.Model;
				lock(model)
				{
					// add to the list of projects being added
					myBeingAddedProjects[project.FullName] = null;
	
					// Ask the targeted product if it needs support
					if (! IdeService.Instance.SolutionSpecific.CanBeSupportAdded(project))
						return;
	
					// if this is the first project to be added to the support, call the notification of product solution  manager.
					if (SupportedGroup.ProjectCount == 0)
					{
						// Only the first supported project triggers solution-wide setup and
						// persistence initialization. RemoveProjectSupport undoes this when the
						// count falls back to zero.
						IdeService.Instance.SolutionSpecific.OnAddSupport();
						NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.SupportAdded, null));
						AddModelSupport();
					}
	
					// The caller's notify state is saved and restored, not forced to true, so a
					// batch in UpdateProjectsSupport keeps notifications off across several adds.
					bool notifyEnabled = NotifyEnabled;
					EnableNotifications(false);
	
					SupportEventInfo eventInfo = new SupportEventInfo(project);
					try
					{
					// An the project to the supported list
					CreateSupportFolder(project);
					Supported_Group.AddProject(project);
	
					NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.BeforeProjectSupportAdded, eventInfo));
					// BeforeProjectSupportAdded is sent while notifications are off.
					// ProjectSupportAdded is sent after they are restored, so listeners see the
					// finished state.
					IdeService.Instance.SolutionSpecific.OnAddProjectSupport(project);
					}
					finally
					{
					
					EnableNotifications(notifyEnabled);
					}
					// Inform core product about the new project
					NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.ProjectSupportAdded, eventInfo));
				}
			} finally {
				// remove from the list of projects being added
				myBeingAddedProjects.Remove(project.FullName);
			}
		}

		/// <summary>
		/// Removes the project support.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <param name="markAsRemoved">if set to <c>true</c> [mark as removed].</param>
		public void RemoveProjectSupport(IIdeProject project, bool markAsRemoved)
		{
			// Has no effect for a project that is not supported. A null project throws here.
			if (!this.SupportedGroup.ContainsProject(project.Name))
				return;

			bool notifyEnabled = NotifyEnabled;
			EnableNotifications(false);

			// The second argument is the opposite of markAsRemoved.
			SupportEventInfo eventInfo = new SupportEventInfo(project, !markAsRemoved);
			try
			{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.BeforeProjectSupportRemoved, eventInfo));

			IdeService.Instance.SolutionSpecific.OnRemoveProjectSupport(project, markAsRemoved);

			this.Supported_Group.RemoveProject(project);

			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.ProjectSupportRemoved, eventInfo));
			}
			finally
			{

			EnableNotifications(notifyEnabled);
			}

			// When the last supported project is removed, persistence is disposed and the cached
			// synchronization command is dropped. The next first add sets both up again.
			if (SupportedGroup.ProjectCount == 0)
			{
				RemoveModelSupport();
				myFireChangeEventCommand = null;
				// Its listeners read the last project from the event.
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.SupportRemoved, eventInfo));
				IdeService.Instance.SolutionSpecific.OnRemoveSupport();
			}
		}

		/// <summary>
		/// Reloads the project.
		/// </summary>
		/// <param name="project">The project.</param>
		public void ReloadProject(IIdeProject project)
		{
			// The project is given a chance to prepare before its support is removed and added
			// again. Passing false presumably asks for an existing SCI project without creating
			// one, since null is handled.
			SciProjectExt sciProject = (SciProjectExt)project.GetSciProject(false);
			if (sciProject != null)
				sciProject.PrepareForReload();

			ProjectManagerAccess.Instance.RemoveProjectSupport(project, true);
			ProjectManagerAccess.Instance.AddProjectSupport(project);
		}

		/// <summary>
		/// Referenceses the added.
		/// </summary>
		/// <param name="reference">The reference.</param>
		public void ReferenceAdded(PlatformReference reference, ReferenceHandler OnReferenceAdded)
		{
			// For an added reference, the handler runs before model synchronization and the
			// notification. For a removed reference, the notification comes first, so listeners
			// still see the reference.
			OnReferenceAdded(reference);
			SynchronizeExternalChanges();
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.ReferenceAdded, reference.Name));
		}

		/// <summary>
		/// Referenceses the removed.
		/// </summary>
		/// <param name="reference">The reference.</param>
		public void ReferenceRemoved(PlatformReference reference, ReferenceHandler OnReferenceRemoved)
		{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ProjectSupport, SUPPORT_EVENTS.ReferenceRemoved, reference.Name));
			OnReferenceRemoved(reference);
			SynchronizeExternalChanges();
		}

		/// <summary>
		/// Projects the item added.
		/// </summary>
		/// <param name="nativeProjectItem">The native project item.</param>
		/// <param name="projectName">Name of the project.</param>
		/// <param name="itemName">Name of the item.</param>
		/// <param name="itemFileName">Name of the item file.</param>
		public void ProjectItemAdded(object nativeProjectItem, string projectName, string itemName, string itemFileName)
		{
			// Exceptions from listeners are traced and swallowed, so one failing listener cannot
			// break the IDE's item event.
			try
			{
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Project, PROJECT_EVENTS.ItemAdded, new ProjectEventInfo(nativeProjectItem, projectName, itemName, itemFileName, null, null)));
			}
			catch(Exception exception)
			{
				DebugMonitor.TraceException(this, exception);
			}
		}

		/// <summary>
		/// Projects the item removed.
		/// </summary>
		/// <param name="nativeProjectItem">The native project item.</param>
		/// <param name="projectName">Name of the project.</param>
		/// <param name="itemName">Name of the item.</param>
		/// <param name="itemFileName">Name of the item file.</param>
		public void ProjectItemRemoved(object nativeProjectItem, string projectName, string itemName, string itemFileName)
		{
			try
			{
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Project, PROJECT_EVENTS.ItemRemoved, new ProjectEventInfo(nativeProjectItem, projectName, itemName, itemFileName, null, null)));
			}
			catch(Exception exception)
			{
				DebugMonitor.TraceException(this, exception);
			}

			// Synchronization runs outside the try block, so it still happens when a listener
			// threw.
			SynchronizeExternalChanges();
		}

		/// <summary>
		/// Projects the item renamed.
		/// </summary>
		/// <param name="nativeProjectItem">The native project item.</param>
		/// <param name="projectName">Name of the project.</param>
		/// <param name="itemName">Name of the item.</param>
		/// <param name="itemFileName">Name of the item file.</param>
		/// <param name="oldItemName">Old name of the item.</param>
		public void ProjectItemRenamed(object nativeProjectItem, string projectName, string itemName, string itemFileName, string oldItemName)
		{
			try
			{
				NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Project, PROJECT_EVENTS.ItemRenamed, new ProjectEventInfo(nativeProjectItem, projectName, itemName, itemFileName, oldItemName, null)));
			}
			catch(Exception exception)
			{
				DebugMonitor.TraceException(this, exception);
			}

			SynchronizeExternalChanges();
		}

		/// <summary>
		/// Updates the projects support.
		/// </summary>
		/// <param name="projectNamesToSupport">The project names to support.</param>
		public void UpdateProjectsSupport(StringCollection projectNamesToSupport)
		{
			// computes a list of projects to be added to the support and one of those to be removed
			
			// projects to be added to the support
			System.Collections.ArrayList addSupport = new System.Collections.ArrayList();
			// projects to be removed from the support
			System.Collections.ArrayList removeSupport = new System.Collections.ArrayList();
			
			// The diff is taken against IDE projects only. Names in projectNamesToSupport that
			// match no open project are ignored. Adds run before removes.
			foreach(IIdeProject project in Ide_Group.Projects)
			{
				string projName = project.Name;
				if (SupportedGroup.ContainsProject(projName))
				{
					// if this is not the supported project any more
					if (!projectNamesToSupport.Contains(projName))
						removeSupport.Add(project);
				}
				else if (projectNamesToSupport.Contains(projName))
					addSupport.Add(project);
			}

			// Notifications are forced on at the end even if they were off on entry. Each inner
			// add restores its saved state, so they stay off for the whole batch.
			EnableNotifications(false);
			// actually add and remove support
			try
			{

			// add projects
			foreach (IIdeProject p in addSupport)
				AddProjectSupport(p);

			// remove projects
			foreach (IIdeProject p in removeSupport)
				RemoveProjectSupport(p, true);
			}
			finally
			{

			EnableNotifications(true);
			}
		}

		#endregion

		#region Support Methods - WindowSupport
		/// <summary>
		/// Windows the focus got, calling <see cref="ExecuteSynchronizationCommand"/> to refresh the model from the libraries
		/// </summary>
		/// <param name="docFile">The doc file.</param>
		public void WindowFocusGot(string docFile)
		{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Window, WINDOW_EVENTS.FocusGot, new WindowEventInfo(docFile)));
			// The synchronization command runs only once a model instance exists.
			if (ModelAccess.getInstance() != null)
				this.ExecuteSynchronizationCommand();
		}

		/// <summary>
		/// Windows the focus lost.
		/// </summary>
		/// <param name="docFile">The doc file.</param>
		public void WindowFocusLost(string docFile)
		{
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.Window, WINDOW_EVENTS.FocusLost, new WindowEventInfo(docFile)));
		}
		#endregion

		#region Support Methods - Support
		/// <summary>
		/// We need to refresh the libraries from the source files to avoid locking of libraries
		/// </summary>
		private void ExecuteSynchronizationCommand()
		{
			// The command is created lazily, and only while at least one project is supported. It
			// is then reused for each focus change until support drops to zero.
			if (NotifyEnabled && !CommandStarted)
			{
				SciModel model = SciModelAccess.Model;
				lock(model)
				{
					if (myFireChangeEventCommand == null)
					{
						if (this.SupportedGroup.ProjectCount > 0)
							myFireChangeEventCommand = new FireChangeEventCommand();
					}

					if (myFireChangeEventCommand != null)
						UndoService.ExecuteUndoableCommand(myFireChangeEventCommand);
				}
			}

		}

		/// <summary>
		/// Adds the model support.
		/// </summary>
		private void AddModelSupport()
		{
			DebugMonitor.Trace(this, "Add Model Support : SendNotification BEFORE MODEL_EVENTS.InitializePersistence");
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.InitializePersistence, null));
			DebugMonitor.Trace(this, "Add Model Support : SendNotification AFTER MODEL_EVENTS.InitializePersistence,  BEFORE MODEL_EVENTS.PersistenceInitialized");
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.PersistenceInitialized, null));
			DebugMonitor.Trace(this, "Add Model Support : AFTER SendNotification MODEL_EVENTS.PersistenceInitialized");
		}

		/// <summary>
		/// Removes the model support.
		/// </summary>
		private void RemoveModelSupport()
		{
			DebugMonitor.Trace(this, "Remove Model Support : SendNotification BEFORE MODEL_EVENTS.DisposePersistence");
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.DisposePersistence, null));
			NotificationDispatcher.Instance.SendNotification(new NotificationEventArgs(EVENT_CATEGORY.ModelEvents, MODEL_EVENTS.PersistenceDisposed, null));
			DebugMonitor.Trace(this, "Remove Model Support : SendNotification AFTER MODEL_EVENTS.PersistenceDisposed");

			// Clears the flag in case MetamodelInitialized never arrived, which would otherwise
			// block synchronization permanently.
			CommandStarted = false;
		}

		/// <summary>
		/// Creates the support folder.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <returns></returns>
		private string CreateSupportFolder(IIdeProject project)
		{
			string supportPath = project.ModelSupportPath;
			try
			{
				if (! Directory.Exists(supportPath))
					Directory.CreateDirectory(supportPath);
			}
			catch (Exception exception)
			{
				// A null return means the folder could not be created. AddProjectSupport ignores
				// the result and goes on adding support.
				supportPath = null;
				DebugMonitor.TraceException(this, exception);
			}

			return supportPath;
		}

		/// <summary>
		/// Excludes the support folder from source control.
		/// </summary>
		/// <param name="project">The project.</param>
		/// <returns></returns>
		private bool ExcludeSupportFolder(IIdeProject project)
		{
			// Returns true when ExcludeFolder throws, so failure is reported the same as success.
			bool exclude = true;
			try
			{
				string supportPath = project.ModelSupportPath;

				exclude = project.ExcludeFolder(supportPath);
			}
			catch(Exception exception)
			{
				DebugMonitor.TraceException(this, exception);
			}

			return exclude;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a value indicating whether [notify enabled].
		/// </summary>
		/// <value><c>true</c> if [notify enabled]; otherwise, <c>false</c>.</value>
		private bool NotifyEnabled
		{
			get { return myNotifyEnabled; }
			set { myNotifyEnabled = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [command started].
		/// </summary>
		/// <value><c>true</c> if [command started]; otherwise, <c>false</c>.</value>
		private bool CommandStarted
		{
			get { return myCommandStarted; }
			set { myCommandStarted = value; }
		}

		#endregion

		#region Support Creators
		/// <summary>
		/// Creates the supported group.
		/// </summary>
		/// <returns></returns>
		private ProjectGroup CreateSupportedGroup()
		{
			return new ProjectGroup();
		}

		/// <summary>
		/// Creates the ide group.
		/// </summary>
		/// <returns></returns>
		private ProjectGroup CreateIdeGroup()
		{
			return new ProjectGroup();
		}
		#endregion

		#region Support Accessors, private variables, etc

		private ProjectGroup Ide_Group
		{
			get
			{
				if (mySolution == null)
					mySolution = CreateIdeGroup();
				return mySolution;
			}
		}

		private ProjectGroup Supported_Group
		{
			get
			{
				if (myTgGroup == null)
					myTgGroup = CreateSupportedGroup();
				return myTgGroup;
			}
		}

		private IUndoService UndoService
		{
			get
			{
				if (myUndoService == null)
					myUndoService = ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService;

				return myUndoService;
			}
		}

		/// <summary>
		/// needed to update the model if the libraries were modified externally
		/// </summary>
		private class FireChangeEventCommand : IUndoableCommand
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="Elrevia.Together.Core.Project.ProjectManager.FireChangeEventCommand"/> class.
			/// </summary>
			internal FireChangeEventCommand()
			{}

			#region IUndoableCommand Members

			private string myDescription = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CoreResourceProvider().GetString("Command.Synchronization.Description");

			/// <summary>
			/// Gets the description.
			/// </summary>
			/// <value>Description.</value>
			public string Description
			{
				get { return myDescription; }
			}

			/// <summary>
			/// Gets the undo contexts.
			/// </summary>
			/// <returns></returns>
			public IUndoContext[] GetUndoContexts()
			{
				return EMPTY_UNDOCONTEXTS;
			}

			/// <summary>
			/// Executes this instance.
			/// </summary>
			public void Execute()
			{
				ModelAccess.getInstance().synchronizeExternalChanges();
			}
			#endregion

			private static IUndoContext[] EMPTY_UNDOCONTEXTS = new IUndoContext[0];
		}

		/// <summary>
		/// Synchronizes loaded nodes
		/// </summary>
		private void SynchronizeExternalChanges()
		{
			SciModel sciModel = SciModelAccess.Model;
			lock(sciModel)
			{
				if (NotifyEnabled && !CommandStarted)
				{
					Model model = ModelAccess.getInstance();
					if (model != null)
					{
						// The model's own Lock/Release pair is taken on top of the monitor. If
						// synchronizeExternalChanges throws, Release still runs.
						SciModelAccess.Model.Lock();
						try
						{
							model.synchronizeExternalChanges();
						}
						finally
						{
							SciModelAccess.Model.Release();
						}
					}
				}
			}
		}

		/// <summary>
		/// Set the notifications.
		/// </summary>
		/// <param name="enable">Value to be setted.</param>
		private void EnableNotifications(bool enable)
		{
			NotifyEnabled = enable;
			// Every toggle, including a switch to false, attempts a synchronization. With false
			// the call does nothing, because NotifyEnabled is checked first.
			SynchronizeExternalChanges();
		}

		private bool myCommandStarted;
		private IUndoableCommand myFireChangeEventCommand;

		private ProjectGroup myTgGroup;
		private ProjectGroup mySolution;
		private IUndoService myUndoService;
		/// <summary>
		/// Starts enabled, so synchronization can run before the first explicit toggle.
		/// </summary>
		private bool myNotifyEnabled = true;
		#endregion

		#region IIdeClientService Members

		/// <summary>
		/// The unique identifier of this service, usually the fully qualified class name.
		/// </summary>
		public string Id
		{
			get { return this.GetType().FullName; }
		}

		#endregion

		/// <summary>
		/// Only the keys are used; the values are always null.
		/// </summary>
		private readonly System.Collections.Hashtable myBeingAddedProjects = new System.Collections.Hashtable();
	}
}
