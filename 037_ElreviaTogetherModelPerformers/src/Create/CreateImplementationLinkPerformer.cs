/*
 * Checks and performs creation of an inheritance link from a class to another code element. Class
 * and abstract-class targets go into the extends list, and interface targets go into the
 * implements list. CanCreate and Create both pass the requested metaclass through
 * AdjustRegistrationClass with the source and destination before using it. Create resolves the
 * parent to a SciClass and the destination to a code element, then builds a new inheritance
 * through the parent's factory and pastes it. It returns a descriptor labelled for the list used,
 * or null when any step fails.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateImplementationLinkPerformer : SciCreateLinkPerformer
    {
        /// <summary>
        /// Starts from the base answer and can only narrow it. When the destination's meta type is
        /// mt:Interface, creation is refused if a generalization link from parent to destination
        /// already exists or CanCreateInheritance rejects the source and destination. Other meta
        /// types keep the base result.
        /// </summary>
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            childMetaclass = Basics.SciUtils.InheritanceLink.AdjustRegistrationClass(source, destination, childMetaclass);
            bool canCreate = base.CanCreate(parent, childMetaclass, template, source, destination);
            if (canCreate && (destination != null))
            {
                MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(destination);
                if ("mt:Interface" == metaInfo.TheMetaType) {
                    canCreate = !Basics.SciUtils.IsGeneralizationLinkExists(parent, destination) && Basics.SciUtils.CanCreateInheritance(source, destination);
                }
            }
            return canCreate;
        }

        protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            childMetaclass = Basics.SciUtils.InheritanceLink.AdjustRegistrationClass(source, destination, childMetaclass);
            SciClass parentElement = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
            if (parentElement == null) {
                return null;
            }

            // The destination must resolve to a code element, which becomes the type the new
            // inheritance refers to.
            SciElement link = Basics.SciUtils.FindCodeElement(destination);
            if (link == null) {
                return null;
            }

            UniqueNameDescriptor uniqueNameDescriptor = null;
            SciInheritance newInheritance = Basics.SciUtils.GetSciFactory(parentElement).NewInheritance();
            if ((newInheritance == null) || (! newInheritance.CanSetReferencedElement(link))) {
                return null;
            }

            // A non-blank $name from the template is written as reference text instead of binding
            // directly to the element. For example, a name of "   " trims to empty and falls back
            // to setting ReferencedElement.
            string textualName = null;
            if (template != null) {
                textualName = getTemplateElementProperty(template, "$name");
            }

            if ((textualName != null) && (textualName.Trim() != String.Empty)) {
                newInheritance.ReferenceText = textualName;
            } else {
                newInheritance.ReferencedElement = link;
            }
            
            // Elements of any other kind fall through with uniqueNameDescriptor still null. When
            // the template supplied text, ReferencedElement is also set on the object that Paste
            // returns.
            if ((link.Kind == SciElementKind.CLASS) || (link.Kind == SciElementKind.ABSTRACT_CLASS)) {
                if (parentElement.ExtendsList.CanPaste(newInheritance, null)) {
                    newInheritance = parentElement.ExtendsList.Paste(newInheritance, null) as SciInheritance;
                    if ((textualName != null) && (textualName.Trim() != String.Empty)) {
                        newInheritance.ReferencedElement = link;
                    }
                    uniqueNameDescriptor = Basics.SciUinDescriptorAdapter.CreateLinkUNDescriptor("Generalization Link", newInheritance);
                }
            } else if (link.Kind == SciElementKind.INTERFACE) {
                if (parentElement.ImplementsList.CanPaste(newInheritance, null)) {
                    newInheritance = parentElement.ImplementsList.Paste(newInheritance, null) as SciInheritance;
                    if ((textualName != null) && (textualName.Trim() != String.Empty)) {
                        newInheritance.ReferencedElement = link;
                    }
                    uniqueNameDescriptor = Basics.SciUinDescriptorAdapter.CreateLinkUNDescriptor("Implementation Link", newInheritance);
                }
            }
            return uniqueNameDescriptor;
        }
    }

}
