/*
 * An id-based selection: query count and membership, add one id or a whole IIdCollection, set one
 * id, remove one id, or clear.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.ModelView{
public interface IModelTreeSelection{
 IIdCollection SelectedElementIds { get; }
 int SelectedCount { get; }
 void ClearSelection();
 bool IsSelected(int elementId);
 void AddSelection(int elementId);
 void SetSelection(int elementId);
 void AddSelection(IIdCollection toSelectList);
 void RemoveSelection(int elementId);
}
}
