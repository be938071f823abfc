/*
 * Collects the entities a lifeline reference carries. These are its direct children that
 * LinkHelper treats as links, followed by the SD20_Message entities that the search helper finds
 * under the lifeline.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.ModelBasics.BasicUpdaters;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.Update{
    public class LifelineReferenceUpdater : NodeReferenceUpdater{

        public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl) {
            Entity originNode = reference.getEntity();
            ArrayList resEntities = new ArrayList();

            EntityEnumeration entities = originNode.childEntities();
            while (entities.hasMoreElements()) {
                Entity entity = entities.next();
                bool isLink = LinkHelper.IsLink(entity);
                if (isLink) {
                    resEntities.Add(entity);
                }
            }

            // messages may come from model with unattached state...
            resEntities.AddRange(ModelSearchHelper.FindChildEntitiesByMetaclass(originNode, "SD20_Message", true, false));

            return EnumerationConverter.CreateEntityEnumeration(resEntities);
		}

    }
}
