/*
 * A visitor callback that receives one model Element through visit.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.OpenAPI3.Model.Utils{
public interface IElementVisitor{
 void visit (Element element);
}
}
