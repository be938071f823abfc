using System;
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Core.Notify
{
  /// <summary>
  /// Routes notifications to listeners per event category; each listener is keyed by its Id, so one
  /// Id can hold only one listener per category.
  /// </summary>
  public class NotificationDispatcher : INotificationDispatcher
  {
    /// <summary>
    /// Holds the registered objects per group of events. 
    /// </summary>
    private Dictionary<EVENT_CATEGORY, Dictionary<String, INotificationListener>> m_Categories = new Dictionary<EVENT_CATEGORY, Dictionary<String, INotificationListener>>();

    /// <summary>
    /// Subscribes an interested object to a specific group of events.  
    /// </summary>
    /// <param name="Category">The group of events that the object is interested in</param>
    /// <param name="Listener">The object</param>
    public void SubscribeToCategory(EVENT_CATEGORY Category, INotificationListener Listener)
    {
      Dictionary<String, INotificationListener> m_CategoryListeners;   
   
      // If the group it doesn't exist yet, it creates it
      if (m_Categories.ContainsKey(Category) == false)
      {
        m_CategoryListeners = new Dictionary<String, INotificationListener>();
        m_CategoryListeners.Add(Listener.Id, Listener);
        m_Categories[Category] = m_CategoryListeners;
      }
      else
      {
        // Otherwise, it just adds the object to the list for that group if necessary
        m_CategoryListeners = m_Categories[Category];
        if (m_CategoryListeners.ContainsKey(Listener.Id) == false)
        {
          m_CategoryListeners.Add(Listener.Id, Listener);
        }
      }
    }

    /// <summary>
    /// Unsubscribes an object from a specified group
    /// </summary>
    /// <param name="Category">The group of events from which the object has to unsubscribe</param>
    /// <param name="Listener">The object</param>
    public void UnsubscribeToCategory(EVENT_CATEGORY Category, INotificationListener Listener)
    {
      UnsubscribeToCategory(Category, Listener.Id);
    }

    /// <summary>
    /// Unsubscribes an object from a specified group
    /// </summary>
    /// <param name="Category">The group of events from which the object has to unsubscribe</param>
    /// <param name="Id">The identifier of the INotificationListener</param>
    public void UnsubscribeToCategory(EVENT_CATEGORY Category, String Id)
    {
      Dictionary<String, INotificationListener> m_CategoryListeners;

      // If the group it doesn't exist yet, it does nothing
      if (m_Categories.ContainsKey(Category) == true)
      {
        m_CategoryListeners = m_Categories[Category];
        m_CategoryListeners.Remove(Id);
      }
    }

    /// <summary>
    /// Sends a new notification to all the interested objects 
    /// </summary>
    /// <param name="Args">contains the event data that is to be sent to the objects</param>
    public void SendNotification(NotificationEventArgs Args)
    {
      Dictionary<String, INotificationListener> mDictionaryCopy;
    
      if (m_Categories.ContainsKey(Args.Category) == true)
      {
        INotificationListener NotificationListenerObj;
        // Listeners are notified from a copy, so a listener may subscribe or unsubscribe during
        // Notify without breaking the loop.
        mDictionaryCopy = new Dictionary<string, INotificationListener>(m_Categories[Args.Category]);

        // loop through each subscribed object and send the notification to it
        foreach (KeyValuePair<String, INotificationListener> pair in mDictionaryCopy)
        {
          NotificationListenerObj = pair.Value;
			// An exception from one listener is logged and the rest still get the notification.
			try
			{
				NotificationListenerObj.Notify(Args);
			}
			catch (Exception ex)
			{
              DebugAssert.Exception(ex);
              GlobalLog.Instance.TraceException("Notification", this, ex, 
                                                "Exception was thrown from NotificationListener {0} when handling message {1}", 
                                                new object[] { NotificationListenerObj, Args });
			}
        }

        mDictionaryCopy.Clear();
      }
    }
  }
}
