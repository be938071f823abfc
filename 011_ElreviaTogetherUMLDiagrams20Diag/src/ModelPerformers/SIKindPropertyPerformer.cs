/*
 * Maps a state invariant's kind onto the model. The kind reads oclExpression when a Constraint
 * child exists, and statesRegions otherwise. Setting oclExpression replaces all links to states
 * and regions with a new constraint. Any other value removes the constraint. Each write clears the
 * cached constraint-related properties.
 */
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class SIKindPropertyPerformer : PropertiesPerformer
    {
        protected override string GetValue(Element element, string propName)
        {
            Entity modelEntity = ModelSearchHelper.GetEntity(element);

            Entity constraint = ModelSearchHelper.FindFirstChildEntityByMetaclass(modelEntity, "Constraint");

            // The kind is derived, not stored. Only the presence of a Constraint child decides it.
            if (null == constraint)
            {
                return "statesRegions";
            }
            return "oclExpression";
        }
        protected override bool CanSetValue(Element element, string sPropertyName, string propValue, Element template)
        {
            bool bCanSet = true;
            return bCanSet;
        }
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Entity modelEntity = ModelSearchHelper.GetEntity(element);
            // The comparison is exact and case-sensitive. Any value other than "oclExpression",
            // "OCLExpression" included, falls to the else branch and removes the constraint.
            if ("oclExpression".Equals(propValue))
            {
                // The two kinds exclude each other, so existing links to states or regions are
                // deleted before the constraint is created.
                IList linkToStateOrRegionsListModel = ModelSearchHelper.FindChildEntitiesByMetaclass(modelEntity, "SD20_StateInvariant_LinkToStateOrRegion", false);
                foreach (Entity linkToStateOrRegion in linkToStateOrRegionsListModel)
                {
                    linkToStateOrRegion.delete();
                }

                //adding a constraint that is not already existent
                Entity constraint = InteractionModelHelper.CreateConstraint(modelEntity);
                // The new constraint's $name is set to "constraintText" only when CreateConstraint
                // returns one.
                if (constraint != null)
                {
                    constraint.setPropertyValue("$name", "constraintText");
                }
            }
            else
            {
                InteractionModelHelper.DeleteStateInvariantConstraint(modelEntity);
            }

            (element as Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache).ClearPropertyCache("_constraint_language", true);
            (element as Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache).ClearPropertyCache("_constraint_text", true);
            (element as Elrevia.Together.OpenAPI3.Model.Extension.Cache.PropertyCache).ClearPropertyCache("constraintText", true);

            // No single property is the result of this write, so null is returned.
            return null;
        }

    }
}
