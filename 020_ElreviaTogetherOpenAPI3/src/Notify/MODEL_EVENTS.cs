namespace Elrevia.Together.OpenAPI3.Notify{
 /// <summary>
 /// Covers model changes, update requests, persistence lifecycle and command boundaries.
 /// </summary>
 public enum MODEL_EVENTS{
  MODEL_ModelChanged = 1,
  RequestTotalUpdate = 2,
  RequestExternalUpdate = 3,
  PersistenceInitialized = 4,
  PersistenceDisposed = 5,
  InitializePersistence = 6,
  DisposePersistence = 7,
  CommandStarted = 8,
  CommandFinished = 9
 }
}
