/*
 * Finishes the paste-move of an object's dependency link. It first notes the object's old parent,
 * then lets the base performer move the link. It then deletes every other live "Dependency Link"
 * child of the target container that ActionUtil.CheckInstantiatesLink accepts, leaving only the
 * moved link in place. Messages are then unlinked on both the old parent and the new container and
 * rebound in the container. GetTemplate always swaps in a dependency-link template.
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;
namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{	
    class ObjectDependencyLinkPastePerformer : DMPasteLinkPerformer
    {
        public ObjectDependencyLinkPastePerformer()
            : base()
        {
        }
		
        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
        {
			// Read before base.Move so it still names the parent the link is leaving.
			Entity parent=ModelSearchHelper.GetEntity(element).getParent() ;
            UniqueNameDescriptor uin = base.Move(element, ref container, template);
			EntityEnumeration children = container.children();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (child.isDeleted())
					continue;
				// The moved link itself is matched by uin and kept.
				if (child.getUniqueName().getUin()==uin.getUin())
					continue;
				if ("Dependency Link".Equals(child.getUniqueName().getMetaclass()) && ActionUtil.CheckInstantiatesLink(child))
				{					
					child.delete();					
				}
			}
			ActionUtil.UnlinkMessagesForObject(parent,false,false);
			ActionUtil.UnlinkMessagesForObject(container,false,false);
			ActionUtil.RebindMessages(container);
			return uin;
        }
		
        protected override Entity GetTemplate(Element element, Entity template)
        {
            return DMPerformerUtil.GetDependencyLinkTemplate(element);
        }
    }
}
