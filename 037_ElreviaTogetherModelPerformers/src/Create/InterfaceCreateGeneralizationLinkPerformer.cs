/*
 * Checks and performs creation of a generalization link from a class to another code element by
 * pasting a new inheritance into the class's extends list. CanCreate runs an extra trial only when
 * the destination's meta type is mt:Interface or mt:Typedef. That trial builds an inheritance from
 * the project factory and asks whether the extends list would accept it, without pasting. Create
 * clears existing inheritances first when IsMultipleInheritenceAllowed returns false, then builds,
 * fills and pastes the new one. The hook returns true here, so nothing is deleted unless a
 * subclass overrides it.
 */
using System.Collections;
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class InterfaceCreateGeneralizationLinkPerformer : SciCreateLinkPerformer
    {
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            childMetaclass = Basics.SciUtils.InheritanceLink.AdjustRegistrationClass(source, destination, childMetaclass);
            bool canCreate = base.CanCreate(parent, childMetaclass, template, source, destination);
            if (canCreate && (destination != null))
            {
                MetaInfo metaInfo = ModelAccess.getInstance().getMetaInfo(destination);
                // For any other meta type the base answer stands unchanged.
                if ("mt:Interface" == metaInfo.TheMetaType || "mt:Typedef" == metaInfo.TheMetaType) {
                    // A parent that does not resolve to a class cannot be linked.
                    SciClass srcClass = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
                    SciElement includedInterface = Basics.SciUtils.FindCodeElement(destination);
                    if (srcClass == null || includedInterface == null) {
                        return false;
                    }
                    SciInheritance newInheritance = srcClass.Project.GetFactory().NewInheritance();
                    // If the factory returns null or the element cannot be referenced, canCreate
                    // keeps the base result rather than becoming false.
                    if ((newInheritance != null) && (newInheritance.CanSetReferencedElement(includedInterface))) {
                        // Any non-null $name, even a blank one, is used as reference text here,
                        // whereas the implementation-link performer falls back to the element for
                        // blank names.
                        string textualName = getTemplateElementProperty(template, "$name");
                        if (textualName != null) {
                            newInheritance.ReferenceText = textualName;
                        } else {
                            newInheritance.ReferencedElement = includedInterface;
                        }
                        canCreate = srcClass.ExtendsList.CanPaste(newInheritance, null);
                    }
                }
            }
            return canCreate;
        }

        protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
        {
            childMetaclass = Basics.SciUtils.InheritanceLink.AdjustRegistrationClass(source, destination, childMetaclass);
            SciClass srcClass = SciHelperAccess.SciHelper.FindSciElement(parent) as SciClass;
            if (srcClass == null) {
                return null;
            }

            SciElement destClass = Basics.SciUtils.FindCodeElement(destination);
            if (destClass == null) {
                return null;
            }

            string textualName = getTemplateElementProperty(template, "$name");

            UniqueNameDescriptor uniqueNameDescriptor = null;
            // Existing inheritances are copied into a separate list and deleted afterwards, so the
            // extends list is not changed while its enumerator is still walking it. The deletion
            // happens before the new inheritance is built, and nothing below restores it if the
            // paste is refused.
            if (! IsMultipleInheritenceAllowed(srcClass, destClass)) {
                ArrayList inheritenceToDelete = new ArrayList();
                IEnumerator inheritenceEnumerator = srcClass.ExtendsList.Inheritences.GetEnumerator();
                while (inheritenceEnumerator.MoveNext()) {
                    SciInheritance inheritence = inheritenceEnumerator.Current as SciInheritance;
                    if ((inheritence != null)) {
                        inheritenceToDelete.Add(inheritence);
                    }
                }
                foreach (SciInheritance inheritence in inheritenceToDelete) {
                    inheritence.Delete();
                }
            }
            
            SciInheritance newInheritance = srcClass.Project.GetFactory().NewInheritance();
            if ((newInheritance != null) && (newInheritance.CanSetReferencedElement(destClass))) {
                if (textualName != null) {
                    newInheritance.ReferenceText = textualName;
                } else {
                    newInheritance.ReferencedElement = destClass;
                }
                
                if (srcClass.ExtendsList.CanPaste(newInheritance, null)) {
                    newInheritance = srcClass.ExtendsList.Paste(newInheritance, null) as SciInheritance;
                    uniqueNameDescriptor = Basics.SciUinDescriptorAdapter.CreateLinkUNDescriptor("Generalization Link", newInheritance);
                }
            }
            return uniqueNameDescriptor;
        }
        
        /// <summary>
        /// Returning true makes Create keep existing inheritances. An override returning false
        /// makes Create empty the extends list before adding the new link.
        /// </summary>
        protected virtual bool IsMultipleInheritenceAllowed(SciClass srcClass, SciElement destClass)
        {
            return true;
        }

    }

}
