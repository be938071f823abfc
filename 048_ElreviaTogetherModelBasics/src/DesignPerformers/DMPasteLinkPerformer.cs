/*
 * Pastes links between model containers, either by creating a copy or by moving the existing link.
 * Copy first has DMPerformerUtil resolve the new source and target ids against the target
 * container and the clipboard buffer. It then builds a template, creates a child entity of the
 * source link's registration class, and records the old-to-new id pair in the buffer. After
 * copying the main properties, it copies each non-link child and queues child links in the buffer
 * as outgoing links. Move relocates a Link and re-points its diagram element's source at the new
 * container.
 */
using System;
using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.Model;
using Enums = Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.DesignModel.DSModel;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;

using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class DMPasteLinkPerformer : BasicPasteLinkPerformer
    {
        protected override Element Copy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
        {
            Entity result = null;
            
            // Copy returns null unless the element resolves to an entity that LinkHelper treats as
            // a link.
            Entity src = this.GetEntity(element);
            if (src != null && LinkHelper.IsLink(src))
            {
                // Get registration class
                string kind = src.getPropertyValue("$registrationClass");

                // Get source / target
                int sourceId = -1, targetId = -1;
                int containerId = container.getUniqueName().getID();
                // Both ids start at -1 and are filled by ref, so a participant the helper does not
                // resolve is looked up as -1.
                DMPerformerUtil.ResolveLinkParticipants(src, containerId, ref sourceId, ref targetId, buffer);
                Entity source = ModelAccess.getInstance().findElement(sourceId) as Entity;
                Entity target = ModelAccess.getInstance().findElement(targetId) as Entity;

                // Create template & link
                Entity linkTemplate = this.GetTemplate(element, template);
                TemplateHelper.CreateTemplateForLink(ref linkTemplate, source, target);
                result = container.createChildEntity(kind, linkTemplate);
                // A null result skips the buffer mapping and the copying of properties and
                // children.
                if (result != null)
                {
                    // Save created link in buffer
                    buffer.setCreatedId(src.getUniqueName().getID(), result.getUniqueName().getID());

                    // Copy link properties
                    DMPerformerUtil.CopyMainProperies(result, src);

                    // Copy children of link
                    Enums.EntityEnumeration eEnum = src.childEntities();
                    while (eEnum.hasMoreElements())
                    {
                        Entity child = eEnum.next();
                        // Nested links are not copied here; only their ids are handed to the
                        // buffer as outgoing links.
                        if (LinkHelper.IsLink(child))
                        {
                            buffer.addOutgoingLink(child.getUniqueName().getID());
                        }
                        else
                        {
                            // A VetoException from one child is swallowed, so the remaining
                            // children are still copied and the new link is kept.
                            try
                            {
                                ModelAccess.getInstance().getCopyHelper().CopyTo(child, result, buffer, template);
                            }
                            catch (VetoException){}
                        }
                    }
                }
            }

            return result;
        }

        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
        {
            UniqueNameDescriptor result = null;

            // Elements that are not a Link are not moved, and Move returns null.
            Link reference = element as Link;
            if (reference != null)
            {
                result = DMPerformerUtil.MoveElement(element, container, template);
                IDSDiagramElement ds = DMPerformerUtil.FindDSElement(element) as IDSDiagramElement;
                if (ds != null)
                {
                    // The container's UIN is converted to a uid and becomes the diagram element's
                    // source, so the diagram side follows the moved link.
                    ds.setSource(UinHelper.getUid(container.getUniqueName().getUin()));
                }
            }
            
            return result;
        }
    }
}
