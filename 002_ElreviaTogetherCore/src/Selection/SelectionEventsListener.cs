/*
 * Subscribes itself to SELECTION notifications when constructed, then ignores every message in
 * Notify. Cleanup unsubscribes from that category by Id, which is the listener's full type name.
 */
using Elrevia.Together.OpenAPI3.Notify;

namespace Elrevia.Together.Core.Selection
{
	/// <summary>
	/// Заменял SelectionEventsListener.notifyEvent
	/// </summary>
	internal class SelectionEventsListener : INotificationListener
	{
		public SelectionEventsListener()
		{
			Elrevia.Together.OpenAPI3.Notify.NotificationDispatcher.Instance.SubscribeToCategory (EVENT_CATEGORY.SELECTION, this );
		}

		void Cleanup()
		{
			Elrevia.Together.OpenAPI3.Notify.NotificationDispatcher.Instance.UnsubscribeToCategory (EVENT_CATEGORY.SELECTION, Id );
		}

		public void Notify ( Elrevia.Together.OpenAPI3.Notify.NotificationEventArgs Args )
		{
		}

		public string Id => GetType().FullName;
	}
}
