/*
 * A subscription hub keyed by EVENT_CATEGORY. A listener is removed either by instance or by its
 * Id string, and SendNotification publishes the event arguments.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
public interface INotificationDispatcher{
 void SubscribeToCategory(EVENT_CATEGORY Category, INotificationListener Listener);
 void UnsubscribeToCategory(EVENT_CATEGORY Category, INotificationListener Listener);
 void UnsubscribeToCategory(EVENT_CATEGORY Category , string Id);
 void SendNotification(NotificationEventArgs Args);
}
}
