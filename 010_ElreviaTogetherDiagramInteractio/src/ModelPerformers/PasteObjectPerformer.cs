/*
 * Redirects objects pasted onto an "Interaction Diagram" into that diagram's interaction
 * container. Pastes straight into an "Interaction Container" keep that container, and any other
 * target is left to the base node performer. The standardPaste field is raised only around base
 * calls made for a standard paste, and ProcessChildNodes and ProcessChildLinks read it to decide
 * how much of the object's subtree comes along. Non-standard copies also have their "@Constructed"
 * and "@Destructed" values cleared.
 */
using System;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Class for copying Object
    /// </summary>
    public class PasteObjectPerformer : DMPasteNodePerformer
    {
        /// <summary>
        /// True only while a standard-paste base Copy or Move is running; it is reset right after
        /// the base call returns.
        /// </summary>
        private bool standardPaste = false;

        #region Copy
        protected override Element Copy(Element element, Entity container, IClipboardBuffer buffer, Entity template)
        {
            Entity copyContainer;
            string containerID = container.getUniqueName().getMetaclass();
            if ("Interaction Diagram".Equals(containerID))
            {
                copyContainer = InteractionModelUtil.GetInteractionContainerSafe(container as ReferenceCollection);
                // If the diagram has no interaction container, nothing is copied and null is
                // returned.
                if (copyContainer == null)  return null;
            }
            else if ("Interaction Container".Equals(containerID))
            {
                copyContainer = container;
            }
            else
            {
                return base.Copy(element, container, buffer, template);
            }

            Element e;
            if (InteractionModelUtil.IsStandardPaste(template))
            {
                standardPaste = true;
                e = base.Copy(element, copyContainer, buffer, template);
                standardPaste = false;
                
                return e;
            }
            else
            {
                Element elem = base.Copy(element, copyContainer, buffer, template);
                
                Entity entity = ModelSearchHelper.GetEntity(elem);
                try
                {
                    // Cleared on the non-standard copy; a VetoException leaves the copy as it is.
                    entity.setPropertyValue("@Constructed", null);
                    entity.setPropertyValue("@Destructed", null);
                }
                catch (VetoException)
                { }
                
                return elem;
            }
        }
        #endregion //Copy

        #region Move
        protected override UniqueNameDescriptor Move(Element element, ref Entity container, Entity template)
        {
            Entity copyContainer;

            string metaclass = container.getUniqueName().getMetaclass();
            if ("Interaction Diagram".Equals(metaclass))
            { 
                if (InteractionModelUtil.IsStandardPaste(template))
                {
                    // A standard paste uses the container the template carries under
                    // "new_interaction_container" instead of the diagram's own.
                    copyContainer = template.getObjectPropertyValue("new_interaction_container") as Entity;
                }
                else
                {
                    copyContainer = InteractionModelUtil.GetInteractionContainerSafe(container as ReferenceCollection);
                }
                // Without a container the move is abandoned and null is returned.
                if (copyContainer == null)  return null;
            }
            else if ("Interaction Container".Equals(metaclass))
            {
                copyContainer = container;
            }
            else
            {
                return base.Move(element, ref container , template);
            }
            
            if (InteractionModelUtil.IsStandardPaste(template))
            {
                standardPaste = true;
                UniqueNameDescriptor uin = base.Move(element, ref copyContainer, template);
                standardPaste = false;
                
                return uin;
            }
            else
            {
                return base.Move(element, ref copyContainer, template);
            }
        }
        #endregion //Move

        /// <summary>
        /// Child nodes are processed only during a standard paste, and then only if the base
        /// agrees. Pastes into other containers reach the base with standardPaste false, so
        /// whenever the base calls these overrides there, child nodes are skipped too.
        /// </summary>
        protected override bool ProcessChildNodes(Entity objParent, Entity objChild)
        {
            return standardPaste && base.ProcessChildNodes(objParent, objChild);
        }

        protected override bool ProcessChildLinks(Entity objParent, Entity objChild)
        {
            if (standardPaste)
            {
                return base.ProcessChildLinks(objParent, objChild);
            }

            // Outside a standard paste, every child link except a "Message Link" is kept; message
            // links are dropped.
            string metaclass = objChild.getUniqueName().getMetaclass();
            if ("Message Link".Equals(metaclass))
            {
                return false;
            }
            
            return true;
        }
    }
}
