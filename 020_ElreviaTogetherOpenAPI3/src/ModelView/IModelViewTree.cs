/*
 * Adds editing of a node by id, optionally through an EditNodeHandler.
 */
namespace Elrevia.Together.OpenAPI3.ModelView{
public interface IModelViewTree: IModelElementTree, IModelTree{
 void EditNode(int id);
 void EditNode(int id, EditNodeHandler editNodeHandler);
}
}
