/*
 * Supplies the association-link template from the shared helper when an association link is
 * linked.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.ModelPerformers
{ 
    public class AssociationLinkPerformer : DMLinkPerformer
    {
        protected override Entity GetTemplate(Entity link)
        {
            return DMPerformerUtil.GetAssociationLinkTemplate(link);
        }
    }
}
