/*
 * Nine distinct values, 1 to 9, are named once each, and the remaining names are aliases. Because
 * the values are equal, a handler cannot tell AFTER_SAVE from MODEL_ModelChanged, for example.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum MODEL_EVENTS{
  MODEL_ModelChanged = 1,
  RequestTotalUpdate = 2,
  RequestExternalUpdate = 3,
  PersistenceInitialized = 4,
  PersistenceDisposed = 5,
  InitializePersistence = 6,
  DisposePersistence = 7,
  CommandStarted = 8,
  CommandFinished = 9,
  /// <summary>
  /// The aliases start here, and none of them adds a new number.
  /// </summary>
  MODEL_CONTENT_CHANGED = MODEL_ModelChanged,
  MODEL_CHANGED = MODEL_ModelChanged,
  ELEMENTS_MODIFIED = MODEL_ModelChanged,
  AFTER_SAVE = MODEL_ModelChanged,
  TOTAL_UPDATE = RequestTotalUpdate,
  DELIVER_CHANGES = RequestTotalUpdate,
  MetamodelInitialized = PersistenceInitialized,
  AFTER_LOAD = PersistenceInitialized,
  CLOSE_FILE = PersistenceDisposed,
  CLOSE_ALL_MODEL_EVT = PersistenceDisposed,
  InitializeMetamodel = InitializePersistence,
  NEW_FILE = InitializePersistence,
  BEFORE_CLOSE = DisposePersistence,
  MODEL_START_TRANSACTION = CommandStarted,
  MODEL_END_TRANSACTION = CommandFinished,
 }
}
