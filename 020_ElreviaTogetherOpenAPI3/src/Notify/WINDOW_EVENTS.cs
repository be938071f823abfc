namespace Elrevia.Together.OpenAPI3.Notify{
 /// <summary>
 /// Window focus events, numbered from 0.
 /// </summary>
 public enum WINDOW_EVENTS{
  WINDOW_GotFocus = 0,
  WINDOW_LostFocus = 1
 }
}
