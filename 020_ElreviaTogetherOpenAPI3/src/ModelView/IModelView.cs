/*
 * Exposes the IModelViewTree that belongs to a model view.
 */
namespace Elrevia.Together.OpenAPI3.ModelView{
public interface IModelView{
 IModelViewTree ModelViewTree{get;}
}
}
