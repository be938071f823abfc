/*
 * Supplies the children of an interaction diagram's reference collection. It lists the direct
 * children of the interaction container resolved from the collection, not the collection's own
 * children. When no container is found it returns an empty enumeration.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using System.Collections;

namespace Elrevia.Together.DiagramInteraction.Update
{
    internal class InteractionRCUpdater : ReferenceCollectionUpdater
    {
        public override EntityEnumeration getChildReferenceEntities(ReferenceCollection refColl)
        {
            ArrayList children = new ArrayList();
            Entity container = InteractionModelUtil.GetInteractionContainerSafe(refColl);
            if (container != null)
            {
                EntityEnumeration containerChildren = container.childEntities();
                while (containerChildren.hasMoreElements())
                {
                    children.Add(containerChildren.next());
                }
            }
            return EnumerationConverter.CreateEntityEnumeration(children);
        }
    }
}
