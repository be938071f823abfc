/*
 * Exposes the language of a state invariant's constraint as a property of the invariant. Reads and
 * writes always use the constraint's @language property, whatever property name is asked for. Each
 * read also records the constraint ID against the state invariant ID in DependencyCache.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class SIConstraintLanguagePropertyPerformer : PropertiesPerformer
    {
        protected override string GetValue(Element element, string propName)
        {
            Entity stateInvariant = ModelSearchHelper.GetEntity(element);
            Entity constraintModel = InteractionModelHelper.GetStateInvariantConstraint(stateInvariant);
            // The constraint ID is stored with the state invariant ID on every read. Repeated
            // reads put the same pair again.
            DependencyCache.Instance.Put(constraintModel.getUniqueName().getID(), stateInvariant.getUniqueName().getID());
            return constraintModel.getPropertyValue("@language");
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Entity stateInvariant = ModelSearchHelper.GetEntity(element);
            Entity constraintModel = InteractionModelHelper.GetStateInvariantConstraint(stateInvariant);
            return constraintModel.setPropertyValue("@language", propValue);
        }
    }
}
