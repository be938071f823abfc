/*
 * Tracks which selection context is active and relays its selection to the rest of the program as
 * SELECTION notifications. Contexts register here and raise activation events, and the manager
 * moves its SelectionChanged subscription to the newly active one. It falls back to a built-in
 * default context. Model change notifications are filtered against the current selection, so only
 * selected elements that changed are reported. When modeling is licensed, Init runs at
 * construction and again on a SUPPORT INIT or SOLUTION OPEN notification, resetting the active
 * context and the registered contexts.
 */
using System.Collections;
using Elrevia.Together.CoreResources;
using Elrevia.Together.InternalAPI.License;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.Selection;

namespace Elrevia.Together.Core.Selection
{
	internal class SelectionManager : ISelectionManager, INotificationListener
	{
		/// <summary>
		/// Fallback context used after Init and after the active context is unregistered. Enabling
		/// and disabling it do nothing, and it serves its own id collection as the selection.
		/// </summary>
		internal class DefaultSelectionContext : AbstractSelectionContext, ISelection
		{
			private IIdCollection	myIdCollection=new IdCollection();

			internal DefaultSelectionContext()
			{
			}

			public override ISelection Selection => this;

			public override void EnableSelection()
			{
			}

			public override void DisableSelection()
			{
			}

			public IIdCollection SelectedElementIds => myIdCollection;
		}

		#region Data members

		/// <summary>
		/// Cleared when the active context reports deactivation and set again on any activation;
		/// ActiveContextSelection returns null while it is false.
		/// </summary>
		private bool myActiveContextEnabled;
		private ISelectionContext myActiveContext;
		/// <summary>
		/// Used as a set of registered contexts; every value stored is null.
		/// </summary>
		private Hashtable myRegistredContexts;
		private SelectionChangeHandler mySelectionChangeHandler;
		private ContextActivateHandler myContextActivatedHandler;
		private ContextActivateHandler myContextDeactivatedHandler;
		private ISelectionContext myDefaultContext=new DefaultSelectionContext();

		#endregion

		#region Selection Managedr implementation

		public SelectionManager()
		{
			// Without the modeling license, Init does not run and no subscription is made.
			if(LicenseManagerAccess.LicenseManager.IsModelingEnabled())
			{
				Init();
				Elrevia.Together.OpenAPI3.Notify.NotificationDispatcher.Instance.SubscribeToCategory ( EVENT_CATEGORY.SUPPORT, this );
				NotificationDispatcher.Instance.SubscribeToCategory ( EVENT_CATEGORY.SOLUTION, this );
				NotificationDispatcher.Instance.SubscribeToCategory ( EVENT_CATEGORY.MODEL, this );
			}
		}

		public ISelection Selection
		{
			get
			{
				ISelection	selection=null;
				if(ActiveContext!=null)
				{
					selection=ActiveContext.Selection;
				}
				return selection;
			}
		}

		public ISelection ActiveContextSelection
		{
			get
			{
				// Null whenever there is no active context or the active one has been deactivated.
				return myActiveContextEnabled ? Selection : null;
			}
		}

		public void registerContext ( ISelectionContext context )
		{
			// Null and already registered contexts are ignored, so the handlers are attached once
			// per context.
			if ( context!=null && !myRegistredContexts.Contains ( context ) )
			{
				myRegistredContexts.Add ( context, null );
				context.ContextActivated += myContextActivatedHandler;
				context.ContextDeactivated += myContextDeactivatedHandler;
			}
		}

		public void unregisterContext ( ISelectionContext context )
		{
			if ( context!=null && myRegistredContexts.Contains ( context ) )
			{
				context.ContextActivated -= myContextActivatedHandler;
				context.ContextDeactivated -= myContextDeactivatedHandler;
				// Clears the enabled flag first when the context being removed is the active one.
				OnContextDeactivated ( context );
				myRegistredContexts.Remove ( context );
				// An active context that goes (its diagram closed) leaves the default context standing in,
				// so its selection is no longer reported and the selection listeners are told.
				if ( ReferenceEquals ( ActiveContext, context ) )
					OnContextActivated ( myDefaultContext );
			}
		}

		#endregion

		#region Notification Listener implementation

		public void Notify ( Elrevia.Together.OpenAPI3.Notify.NotificationEventArgs Args )
		{
			switch ( Args.Category )
			{
				// The constructor subscribes to MODEL events, so this branch runs on every
				// model change.
				case EVENT_CATEGORY.MODEL:
				{
					IIdCollection delta=null;
					ModelDelta mDelta=ModelAccess.getInstance().getModelDelta();
					if(Selection==null)
					{
						return;
					}
					// A total update reports the whole current selection as modified.
					if ( mDelta.isTotalUpdateRequired() )
					{
						delta=Selection.SelectedElementIds;
					}
					else
					{
						// Otherwise only the changed ids that are also selected are kept:
						// selection {3, 7} and changed elements {7, 9} give {7}.
						IIdCollection SelectedElements=Selection.SelectedElementIds;
						Hashtable FilteredIdsTable=new Hashtable();
						IIdEnumerator enumerator=mDelta.getChangedElements();
						while ( enumerator.MoveNext() )
						{
							int id=enumerator.CurrentId;
							if ( SelectedElements.Contains ( id ) )
							{
								FilteredIdsTable.Add ( id, null );
							}
						}
						delta=new IdCollection ( FilteredIdsTable );
					}
					// No notification goes out when no selected element changed.
					if ( ( delta!=null )&&( delta.Count>0 ) )
					{
						SendSelectedModifiedNotification ( delta );
					}
				}
				break;
				case EVENT_CATEGORY.SUPPORT:
				{
						if ( ( SUPPORT_EVENTS ) Args.Message == SUPPORT_EVENTS.INIT )
						{
							Init();
						}
				}
				break;
				case EVENT_CATEGORY.SOLUTION:
				{
					if ( ( SOLUTION_EVENTS ) Args.Message == SOLUTION_EVENTS.OPEN )
					{
						Init();
					}
				}
				break;
			}
		}

		public string Id => GetType().FullName;

		#endregion

		void Init()
		{
			// The previous active context is disabled and unhooked before it is replaced, so it
			// stops feeding selection changes.
			if ( ActiveContext!=null )
			{
				ActiveContext.DisableSelection();
				ActiveContext.SelectionChanged-=mySelectionChangeHandler;
			}
			ActiveContext = myDefaultContext;
			// The registry and the handler delegates are recreated, so contexts registered before
			// this call are no longer tracked.
			myRegistredContexts=new Hashtable();
			mySelectionChangeHandler=new SelectionChangeHandler ( OnSelectionChanged );
			myContextActivatedHandler=new ContextActivateHandler ( OnContextActivated );
			myContextDeactivatedHandler=new ContextActivateHandler ( OnContextDeactivated );
		}

		private void OnSelectionChanged ( ISelectionContext context, IIdCollection SelectedDelta )
		{
			SendSelectionChangedNotification ( SelectedDelta );
		}

		private void OnContextActivated ( ISelectionContext context )
		{
			// The flag is set even when the context is already active, which re-enables a context
			// that was deactivated and then activated again.
			myActiveContextEnabled = true;
			if ( ( context==null )||context.Equals ( ActiveContext ) )
			{
				return;
			}
			if ( ActiveContext!=null )
			{
				ActiveContext.DisableSelection();
				ActiveContext.SelectionChanged-=mySelectionChangeHandler;
			}
			ActiveContext=context;
			ActiveContext.EnableSelection();
			ActiveContext.SelectionChanged+=mySelectionChangeHandler;
			// A null delta is sent when the active context switches.
			SendSelectionChangedNotification ( null );
		}

		private void OnContextDeactivated ( ISelectionContext context )
		{
			// Only the active context matters here. It stays active and is only reported as
			// disabled.
			if ( ReferenceEquals ( ActiveContext, context ) )
			{
				myActiveContextEnabled = false;
			}
		}

		void SendSelectedModifiedNotification ( IIdCollection modified )
		{
			// CHANGED carries the selected ids modified in the model, while SELECTION_CHANGED
			// below carries the delta reported by the active context.
			NotificationDispatcher.Instance.SendNotification ( new NotificationEventArgs ( EVENT_CATEGORY.SELECTION,
				SELECTION_EVENTS.CHANGED, new SelectionEventInfo ( modified ) ) );
		}

		void SendSelectionChangedNotification ( IIdCollection delta )
		{
			if ( delta!=null )
			{
				IIdEnumerator enumerator=delta.IdEnumerator;
				if ( enumerator!=null && enumerator.MoveNext() )
				{
					int id=enumerator.CurrentId;
				}
			}
			NotificationDispatcher.Instance.SendNotification ( new NotificationEventArgs ( EVENT_CATEGORY.SELECTION,
				SELECTION_EVENTS.SELECTION_CHANGED, new SelectionEventInfo ( delta ) ) );
		}

		void SendContextChangedNotification()
		{
			NotificationDispatcher.Instance.SendNotification ( new NotificationEventArgs ( EVENT_CATEGORY.SELECTION,
				SELECTION_EVENTS.CONTEXT_CHANGED, null ) );
		}

		private ISelectionContext ActiveContext
		{
			get => myActiveContext;
			set => myActiveContext = value;
		}
	}
}
