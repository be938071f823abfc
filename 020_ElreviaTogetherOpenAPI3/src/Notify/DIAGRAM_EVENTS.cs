/*
 * Four diagram events; SELECTED_SHAPE_SIGNATURES is an alias of DIAGRAM_SelectionChanged, value 3.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum DIAGRAM_EVENTS{
  DIAGRAM_DiagramOpened = 1,
  DIAGRAM_DiagramClosed = 2,
  DIAGRAM_SelectionChanged = 3,
  DIAGRAM_ContentChanged = 4,
  SELECTED_SHAPE_SIGNATURES = DIAGRAM_SelectionChanged,
 }
}
