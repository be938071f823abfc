/*
 * Shows and edits the states and regions a state invariant refers to, kept as
 * SD20_StateInvariant_LinkToStateOrRegion child links plus plain text stored by the base
 * performer. GetValue merges the linked entities with that text. SetValue parses the entered
 * string, keeps links that still apply, deletes the rest and creates the missing ones. Edits are
 * allowed only while the invariant has no constraint.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    class SIStatesRegionsPropertyPerformer : PropertiesPerformer
    {
        protected override string GetValue(Element element, string propName)
        {
            Entity stateInvariant = ModelSearchHelper.GetEntity(element);
            String statesRegionsString = null;
            IList linkedStatesRegions = GetLinkedStatesRegions(stateInvariant);
            String plainString = base.GetValue(element, propName);
            if (plainString != null)
            {
                // Surrounding spaces and single quotes are stripped from the stored text before
                // merging; for example " 'idle' " becomes idle.
                plainString = plainString.Trim(' ', '\'');
            }
            statesRegionsString = StateInvariantStatesRegionsHelper.GetStatesRegionsPropertyString(linkedStatesRegions, plainString);
            return statesRegionsString;
        }
        protected override bool CanSetValue(Element element, string sPropertyName, string propValue, Element template)
        {
            Entity stateInvariant = ModelSearchHelper.GetEntity(element);

            // An invariant with a constraint is an expression, not a list of states, so the list
            // is read-only until the constraint is gone.
            bool bCanChange = InteractionModelHelper.GetStateInvariantConstraint(stateInvariant) == null;
            return bCanChange;
        }

        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Entity stateInvariant = ModelSearchHelper.GetEntity(element);

            string plainText = null;

            // Names that parse to model entities come back in the list. Leftover text comes back
            // through plainText and is stored by the base call at the end.
            IList statesRegions = StateInvariantStatesRegionsHelper.ParseStatesRegions(stateInvariant, propValue, ref plainText);

            //add only not added states/regions
            IList linkToStateOrRegionList = ModelSearchHelper.FindChildEntitiesByMetaclass(stateInvariant, "SD20_StateInvariant_LinkToStateOrRegion", false);
            IList linkedStatesRegions = GetLinkedStatesRegions(stateInvariant);
            // The loop walks the parsed list backwards, so RemoveAt does not shift entries not yet
            // visited.
            for (int iStateRegionIndex = statesRegions.Count - 1; iStateRegionIndex >= 0; --iStateRegionIndex)
            {
                Entity stateRegion = statesRegions[iStateRegionIndex] as Entity;
                // An entity that is already linked needs no new link. It is dropped from the
                // parsed list, and its first matching link is dropped from the link list so that
                // link escapes deletion below. For example, with links to A and B and new input B,
                // C: B's link is kept, A's link is deleted, and a link to C is created.
                if (linkedStatesRegions.Contains(stateRegion))
                {
                    statesRegions.RemoveAt(iStateRegionIndex);
                    // The link that already points to this element is taken out of the list, so it is kept.
                    for (int iLink = 0; iLink < linkToStateOrRegionList.Count; ++iLink)
                    {
                        if (object.Equals((linkToStateOrRegionList[iLink] as Entity).Destination, stateRegion))
                        {
                            linkToStateOrRegionList.RemoveAt(iLink);
                            break;
                        }
                    }
                }
            }

            //delete all previous links
            foreach (Entity linkModel in linkToStateOrRegionList)
            {
                linkModel.delete();
            }
            // Only entities that had no link before reach this point, so no duplicate links are
            // created.
            if (statesRegions.Count > 0)
            {


                //add all links
                foreach (Entity stateOrRegion in statesRegions)
                {
                    Entity templLinkModel = TemplateHelper.CreateTemplateForLink(stateInvariant, stateOrRegion);
                    (stateInvariant as Container).createChildEntity("SD20_StateInvariant_LinkToStateOrRegion", templLinkModel);
                }
            }
            return base.SetValue(element, propName, plainText, template);
        }

        /// <summary>
        /// Collects the Destination of each SD20_StateInvariant_LinkToStateOrRegion found under the
        /// state invariant. The result is empty when there are none.
        /// </summary>
        private IList GetLinkedStatesRegions(Entity stateInvariant)
        {
            IList linkedStatesRegions = new System.Collections.ArrayList();
            IList linkToStateOrRegionList = ModelSearchHelper.FindChildEntitiesByMetaclass(stateInvariant, "SD20_StateInvariant_LinkToStateOrRegion", false);
            foreach (Entity linkModel in linkToStateOrRegionList)
            {
                linkedStatesRegions.Add(linkModel.Destination);
            }
            return linkedStatesRegions;
        }
    }
}
