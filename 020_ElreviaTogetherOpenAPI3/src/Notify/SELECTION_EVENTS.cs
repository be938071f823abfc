/*
 * Three selection events, 0 to 2; CHANGED aliases OnSelectedModified, not OnSelectionChange.
 */
namespace Elrevia.Together.OpenAPI3.Notify{
 public enum SELECTION_EVENTS{
  OnContextChange = 0,
  OnSelectionChange = 1,
  OnSelectedModified = 2,
  CONTEXT_CHANGED = OnContextChange,
  SELECTION_CHANGED = OnSelectionChange,
  CHANGED = OnSelectedModified,
 }
}
