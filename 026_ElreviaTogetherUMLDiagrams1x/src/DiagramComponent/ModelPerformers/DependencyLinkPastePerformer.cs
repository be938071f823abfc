/*
 * Supplies the dependency-link template from the shared helper when a dependency link is pasted.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{ 
    public class DependencyLinkPastePerformer : DMPasteLinkPerformer
    {
        protected override Entity GetTemplate(Element element, Entity template)
        {
            return DMPerformerUtil.GetDependencyLinkTemplate(element);
        }
    }
}
