/*
 * A double-click delegate that identifies the element only by its integer id.
 */
namespace Elrevia.Together.OpenAPI3.ModelView{
public delegate void ElementDoubleClickHandler(int elementId);
}
