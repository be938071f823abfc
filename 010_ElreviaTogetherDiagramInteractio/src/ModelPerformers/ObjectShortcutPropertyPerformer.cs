/*
 * Computes the "$imported" property for an object reference. An object whose parent is not an
 * "Interaction Container" reports "True". Inside a container, the value is null when that
 * container is the one belonging to the reference's collection; otherwise it comes from the base
 * shortcut performer.
 */
using System;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Get imported property of interaction container
    /// </summary>
    public class ObjectShortcutPropertyPerformer : ShortcutPropertyPerformer
    {
        public ObjectShortcutPropertyPerformer() : 
            base("$imported")
        {
        }
        
        protected override string GetValue(Element element, string propName)
        {
            Entity entity = ModelSearchHelper.GetEntity(element);

            string parentRC = entity.getParent().getMetaInfo().TheRegistrationClass;
            if (!"Interaction Container".Equals(parentRC))
            {
                return bool.TrueString;
            }
            else
            {
                ReferenceCollection refCollection = (element as Reference).getReferenceCollection();
                // Casting both sides to object compares identity, not any overloaded equality.
                return (object)InteractionModelUtil.GetInteractionContainerSafe(refCollection) == (object)entity.getParent() ? null : base.GetValue(element, propName);
            }
        }
    }
}
