/*
 * A tree backing model keyed by element id. Nodes are added, updated and removed by id, roots are
 * managed through their own calls, and visibility is tested per Element.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
namespace Elrevia.Together.OpenAPI3.ModelView{
 public interface ITreeModel{
  IModelTreeNode GetNode(int elementId);
  void AddNode(int elementId);
  void RemoveNode(int elementId);
  void UpdateNode(int elementId);
  void ClearRoots();
  void AddRoot(int root);
  void RemoveRoot(int root);
  IIdCollection GetRootElementIds();
  bool IsElementVisible(Elrevia.Together.OpenAPI3.Model.Elements.Element element);
 }
}
