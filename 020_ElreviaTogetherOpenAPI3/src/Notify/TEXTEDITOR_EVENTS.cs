/*
 * A single text editor event, LineChanged, with value 1; 0 has no name.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum TEXTEDITOR_EVENTS{
  LineChanged = 1
 }
}
