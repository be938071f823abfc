/*
 * Manages IDE windows that host message panes, one window per pane type Guid, created lazily on
 * first use through the injected provider and tracked in a Hashtable together with the template
 * control they contain. Panes whose type Guid matches the refactoring constant bypass this table
 * for add, remove and activate; those calls go to the static QUAVABEXRefactoringPane instead. The
 * constructor subscribes to solution notifications, and on solution close every tracked container
 * is emptied while its window and table entry are kept. The constructor also registers the
 * instance as the shared manager.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;
using Elrevia.Together.OpenAPI3.Notify;

namespace Elrevia.Studio.Together.Impl.MessagePane
{
    public class MessagePaneManagerImpl : MessagePaneManager, IMessagePaneManager, INotificationListener
    {

        /// <summary>
        /// Subscribing first and then setting the static instance means the object is reachable
        /// from the dispatcher and the static reference as soon as construction ends, with
        /// m_Provider already assigned before any later AddPane needs it.
        /// </summary>
        public MessagePaneManagerImpl(IMessagePaneProvider Provider)
        {
            NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SOLUTION, this);
            this.m_Provider = Provider;
            // set the static reference to the message pane manager
            SetInstance(this);
        }

        /// <summary>
        /// Creates a container window with an empty caption for the given type if none exists,
        /// without adding any pane to it. A later AddPane for the same Guid reuses this window and
        /// keeps its empty caption.
        /// </summary>
        public void CreateEmptyPane(Guid PaneTypeId)
        {
            // Hashtable's indexer returns null for a missing key, so a null here means no window
            // has been created for this pane type yet.
            PaneInfo oPaneInfo = m_MessagePanes[PaneTypeId] as PaneInfo;
            if (oPaneInfo == null) 
            {
                MessagePaneTemplate oMessagePane = new MessagePaneTemplate(PaneTypeId);
                WindowWrapper oWindow = m_Provider.CreateMessagePanesContainer(System.String.Empty, PaneTypeId, oMessagePane);
                oPaneInfo = new PaneInfo(oWindow, oMessagePane);
                m_MessagePanes.Add(PaneTypeId, oPaneInfo);
                oMessagePane.Close += new EventHandler(control_Close);
            }
        }

        public void AddPane(IMessagePane Pane, IMessagePaneType PaneType)
        {
            // Compared against the string form of the Guid, so refactoring panes are never stored
            // in m_MessagePanes and never get a container window here.
            if (PaneType.Guid.ToString().Equals(REFACTORING_GUID))
            {
                QUAVABEXRefactoringPane.Add(Pane);
                return;
            }

            PaneInfo oPaneInfo = m_MessagePanes[PaneType.Guid] as PaneInfo;
            if (oPaneInfo == null) 
            {
                MessagePaneTemplate oMessagePane = new MessagePaneTemplate(PaneType.Guid);
                WindowWrapper oWindow = m_Provider.CreateMessagePanesContainer(PaneType.Name, PaneType.Guid, oMessagePane);
                oPaneInfo = new PaneInfo(oWindow, oMessagePane);
                m_MessagePanes.Add(PaneType.Guid, oPaneInfo);
                oMessagePane.Close += new EventHandler(control_Close);
            }
            // The pane is added to the (possibly new) template, then the hosting window is
            // activated so the newly added pane becomes visible.
            oPaneInfo.ChildControl.AddPane(Pane);
            oPaneInfo.Form.Activate();
        }

        public void RemovePane(IMessagePane Pane, IMessagePaneType PaneType)
        {
            if (PaneType.Guid.ToString().Equals(REFACTORING_GUID))
            {
                QUAVABEXRefactoringPane.Remove(Pane);
                return;
            }

            PaneInfo oPaneInfo = m_MessagePanes[PaneType.Guid] as PaneInfo;
            if (oPaneInfo != null) 
            {
                oPaneInfo.ChildControl.RemovePane(Pane);
            }
        }

        public void ActivatePane(IMessagePane Pane, IMessagePaneType PaneType)
        {
            if (PaneType.Guid.ToString().Equals(REFACTORING_GUID))
            {
                QUAVABEXRefactoringPane.Activate(Pane);
                return;
            }

            PaneInfo oPaneInfo = m_MessagePanes[PaneType.Guid] as PaneInfo;
            if (oPaneInfo != null) 
            {
                // A null Pane is allowed: it skips selecting a tab and only brings the container
                // window to the front.
                if (Pane != null)
                    oPaneInfo.ChildControl.ActivatePane(Pane);
                oPaneInfo.Form.Activate();
            }
        }

        /// <summary>
        /// Returns -1 when no container exists for the type, which callers can tell apart from 0
        /// for an existing but empty container.
        /// </summary>
        public int GetSize(IMessagePaneType PaneType)
        {
            PaneInfo oPaneInfo = m_MessagePanes[PaneType.Guid] as PaneInfo;
            if (oPaneInfo == null)
                return -1;
            else
                return oPaneInfo.ChildControl.PaneCount;
        }

        public IMessagePane GetPane(IMessagePaneType PaneType, int PaneIndex)
        {
            PaneInfo oPaneInfo = m_MessagePanes[PaneType.Guid] as PaneInfo;
            if (oPaneInfo != null)
                return oPaneInfo.ChildControl.GetPane(PaneIndex);
            else
                return null;
        }

        public void Refresh(IMessagePaneType PaneType)
        {
            PaneInfo oPaneInfo = m_MessagePanes[PaneType.Guid] as PaneInfo;
            if (oPaneInfo != null)
                oPaneInfo.ChildControl.RefreshPanes();
        }

        public void Notify(NotificationEventArgs Args)
        {
            // Only SOLUTION_CLOSE is handled. Panes are removed from every container, but the
            // windows and table entries stay, so later AddPane calls reuse the same windows.
            if (EVENT_CATEGORY.SOLUTION == Args.Category)
            {
                if (SOLUTION_EVENTS.SOLUTION_CLOSE == (SOLUTION_EVENTS)Args.Message)
                {
                    System.Collections.IDictionaryEnumerator oEnumerator = m_MessagePanes.GetEnumerator();
                    while (oEnumerator.MoveNext())
                    {
                        PaneInfo oPaneInfo = oEnumerator.Value as PaneInfo;
                        if (oPaneInfo != null)
                            oPaneInfo.ChildControl.RemoveAllPanes();
                    }
                }
            }
        }

		    /// <summary>
		    /// The identifier is whatever ToString yields for this object.
		    /// </summary>
		    public String Id 
		    {
			    get 
			    {
				    return this.ToString();
			    }

		    }

        /// <summary>
        /// Looks up the table entry keyed by the sender; when one is found, its window is closed
        /// and the entry dropped, so the next AddPane for that key would build a new container.
        /// </summary>
        private void control_Close(object sender, EventArgs e)
        {
          MessagePaneManagerImpl.PaneInfo oPaneInfo = m_MessagePanes[sender] as MessagePaneManagerImpl.PaneInfo;
          if (oPaneInfo != null)
          {
            oPaneInfo.Form.Close();
            m_MessagePanes.Remove(sender);
          }
        }

        // Member variables
        private readonly IMessagePaneProvider m_Provider;
        /// <summary>
        /// Maps a pane type Guid to its PaneInfo; entries are added only in CreateEmptyPane and
        /// AddPane.
        /// </summary>
        private Hashtable m_MessagePanes = new Hashtable();

        /// <summary>
        /// Pairs the IDE window wrapper with the template control hosted inside it, so both can be
        /// reached from one table lookup.
        /// </summary>
        private class PaneInfo
        {
            public PaneInfo(WindowWrapper form, MessagePaneTemplate ChildControl)
            {
                _form = form;
                m_ChildControl = ChildControl;
            }

            public WindowWrapper Form
            {
                get
                {
                    return _form;
                }
            }

            public MessagePaneTemplate ChildControl
            {
                get
                {
                    return m_ChildControl;
                }
            }

            private WindowWrapper _form;
            private MessagePaneTemplate m_ChildControl;
        }

        private const string REFACTORING_GUID = "b84899e8-c3da-4c19-8e40-6746a2c56fa4";
    }
}
