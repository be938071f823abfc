/*
 * Base for message panes. Each instance subscribes to project-support notifications in its
 * constructor and removes itself from MessagePaneManager when its project is closed. OnClose
 * unsubscribes under the same listener Id. Subclasses supply the title, content, toolbar, tooltip,
 * project, Id prefix and pane type.
 */
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
using Elrevia.Together.OpenAPI3.Notify;
using VFS;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.Refactoring.Manager.Util {
	abstract class MessagePaneBase
		:
		IMessagePane,
		INotificationListener
	{
		/// <summary>
		/// Shared by all panes; each instance takes the next value the first time its Id is read.
		/// </summary>
		static int lastÒotificationListenerId;

				
		public MessagePaneBase() {
			RegisterListeners();
		}

		//*** implementation INotificationListener ***************************
		int NotificationListenerId = -1;
		string INotificationListener.Id {
			get {
				// The number is assigned on first read and then kept, so subscribe and unsubscribe
				// see the same Id; for example, the first pane to ask gets IdPrefix followed by 0.
				if (this.NotificationListenerId==-1) {
					this.NotificationListenerId=lastÒotificationListenerId++;
				}
				return this.IdPrefix + this.NotificationListenerId;
			}
		}
		void  INotificationListener.Notify(NotificationEventArgs Args) {
			if (EVENT_CATEGORY.PROJECT_SUPPORT==Args.Category) {
				switch ((SUPPORT_EVENTS)Args.Message) {
					// The pane closes only when the closed entity's project has the same name as
					// this pane's project. Any exception is swallowed, including the one raised
					// when Info is not a SupportEventInfo.
					case SUPPORT_EVENTS.PLATFORM_ENTITY_CLOSED :
						SupportEventInfo EventInfo = Args.Info as SupportEventInfo;
						try {
							IIdeProject Project = EventInfo.Project;
							if (Project!=null) {
								SciProject CurrentProject = this.SciProject;
								if (CurrentProject!=null && CurrentProject.Name==Project.Name) {
									MessagePaneManager.Instance.RemovePane(this,this.PaneType);
								}
							}
						} catch (System.Exception) {
						}
						break;
					// Closing any project removes the pane, whatever project it shows.
					case SUPPORT_EVENTS.PROJECT_CLOSED :
						MessagePaneManager.Instance.RemovePane(this,this.PaneType);
						break;
				}
			}
		}

		//*** implementation IMessagePane ***************************
		public abstract string Title { get; }
		public abstract string ToolTip { get; }
		public abstract System.Windows.Forms.Control Content { get; }
		public abstract System.Windows.Forms.ToolBar ToolBar { get; }

		//*** IMessagePane derived class callbacks. *************
		/// <summary>Close pane</summary>
		public virtual void OnClose() {
			// Subclasses that override OnClose must call this, as HierarchyViewer does, or the
			// pane stays subscribed.
			UnRegisterListeners();
		}
		
		//*** rest ****************************************************
		protected abstract SciProject SciProject { get; }
		protected abstract string IdPrefix { get; }
		protected abstract IMessagePaneType PaneType { get; }

			
			
		private void RegisterListeners(){
			NotificationDispatcher.Instance.SubscribeToCategory(
				EVENT_CATEGORY.PROJECT_SUPPORT,this);
		}
		private void UnRegisterListeners(){
			NotificationDispatcher.Instance
				.UnsubscribeToCategory(EVENT_CATEGORY.PROJECT_SUPPORT,
				((INotificationListener)this).Id);
		}
	
	}

}
