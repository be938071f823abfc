/*
 * Focus events: 0, the default, is focus gained and 1 is focus lost, each with two aliases.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum WINDOW_EVENTS{
  WINDOW_GotFocus = 0,
  WINDOW_LostFocus = 1,
  FocusGot = WINDOW_GotFocus,
  WINDOW_EVENT_GOT_FOCUS = WINDOW_GotFocus,
  FocusLost = WINDOW_LostFocus,
  WINDOW_EVENT_LOST_FOCUS = WINDOW_LostFocus,
 }
}
