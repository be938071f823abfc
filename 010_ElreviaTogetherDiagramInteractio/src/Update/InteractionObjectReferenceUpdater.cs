/*
 * Decides how interaction objects are parented and which of their children appear in a diagram. An
 * object directly under an Interaction Container is parented to the reference collection itself,
 * but only when that container is the one the collection resolves to. Objects elsewhere use the
 * base rules. Which children are chosen depends on @ViewType. A Sequence view keeps every direct
 * child except Dependency Links; other views keep direct links and recursively gather Message
 * Links from nested non-link elements.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using System.Collections;

namespace Elrevia.Together.DiagramInteraction.Update
{
    public class InteractionObjectReferenceUpdater
        : NodeReferenceUpdater
    {
        public override Entity getParentReferenceEntity(Entity origin, ReferenceCollection refColl)
        {
            Entity parent = origin.getParent();
            string parentType = parent.getUniqueName().getMetaclass();
            // Objects that are not directly inside an Interaction Container go to the base
            // updater.
            if (!"Interaction Container".Equals(parentType))
            {
                return base.getParentReferenceEntity(origin, refColl);
            }

            Entity container = InteractionModelUtil.GetInteractionContainerSafe(refColl);
            // If the container is null or belongs to another collection, the object gets no
            // parent.
            if (container != null && parent == container)
            {
                return refColl;
            }
            return null;
        }

        public override bool isValidParentReference(Entity origin, ReferenceCollection refColl, Reference parentRef, Reference template)
        {
            // handle not when dialog for Interaction Diagram is opened
            if ("Interaction Diagram".Equals((refColl.getUniqueName()).getMetaclass()) &&
                refColl == parentRef &&
                InteractionModelUtil.GetInteractionContainerSafe(refColl) == origin.getParent())
            {
                // Reached only when an Interaction Diagram collection is proposed as the parent
                // and its container is the object's direct parent. This matches the parent picked
                // in getParentReferenceEntity.
                return true;
            }

            return base.isValidParentReference(origin, refColl, parentRef, template);
        }

        public override EntityEnumeration getChildReferenceEntities(Reference reference, ReferenceCollection refColl)
        {
            string viewType = refColl.getPropertyValue("@ViewType");
            Entity parent = reference.getEntity();

            ArrayList validChildren = new ArrayList();
            EntityEnumeration children = parent.childEntities();
            while (children.hasMoreElements())
            {
                Entity child = children.next();
                // Whether a direct child is a link decides which branch applies to it.
                bool isLink = LinkHelper.IsLink(child);
                // In the sequence view all non-link children are kept, and all links except
                // Dependency Links.
                if ("Sequence" == viewType)
                {
                    // only Dependency Links can be excluded
                    if (isLink)
                    {
                        if ("Dependency Link" != child.getUniqueName().getMetaclass())
                        {
                            validChildren.Add(child);
                        }
                    }
                    else
                    {
                        validChildren.Add(child);
                    }
                }
                else
                {
                    // collect all links but only collect message links from local objects
                    if (isLink)
                    {
                        validChildren.Add(child);
                    }
                    else
                    {
                        // A non-link child is not added itself; only the Message Links found
                        // beneath it are.
                        collectMessageLinks(child, validChildren);
                    }
                }
            }
            return EnumerationConverter.CreateEntityEnumeration(validChildren);
        }

        /// <summary>
        /// Depth-first search that appends Message Links to validChildren. A deleted child is
        /// skipped and not searched. A Message Link is added but not searched further, and any
        /// other link is neither added nor searched.
        /// </summary>
        private void collectMessageLinks(Entity parent, IList validChildren)
        {
            EntityEnumeration children = parent.childEntities();

            while (children.hasMoreElements())
            {
                Entity child = children.next();
                if (child.isDeleted())
                {
                    continue;
                }
                string metaclass = child.getUniqueName().getMetaclass();
                if ("Message Link" == metaclass)
                {
                    validChildren.Add(child);
                }
                else
                {
                    if (!LinkHelper.IsLink(child))
                    {
                        collectMessageLinks(child, validChildren);
                    }
                }
            }//while
        }
    }
}
