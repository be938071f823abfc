namespace Elrevia.Together.OpenAPI3.Notify{
/// <summary>
/// Receives notifications and exposes the Id that the dispatcher can use to unsubscribe it.
/// </summary>
public interface INotificationListener{
 string Id { get; }
 void Notify(NotificationEventArgs Args);
}
}
