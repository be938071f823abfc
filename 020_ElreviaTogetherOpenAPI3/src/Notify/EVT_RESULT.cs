/*
 * Result codes -1, 0 and 1; the enum default, 0, is Evt_StopEventProcessing.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum EVT_RESULT{
  Evt_ProcessingFailed = -1,
  Evt_StopEventProcessing = 0,
  Evt_ForwardEvent = 1
 }
}
