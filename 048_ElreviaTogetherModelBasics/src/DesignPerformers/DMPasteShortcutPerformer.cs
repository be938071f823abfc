/*
 * Pastes shortcuts, which are references carrying an $imported property, into a container that
 * must be a ReferenceCollection. CanPaste requires a non-null, non-empty element array and stops
 * at the first element that CanPasteElement rejects. Paste computes one base point for the whole
 * selection, then creates a shortcut for each element through PasteElement. Each new shortcut
 * takes its properties from the element's own reference and is then positioned. FindReference and
 * IsShortcut supply the reference lookup and the shortcut test used by both paths.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;

using Elrevia.Together.OpenAPI3.Model;
using Enums = Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

using Elrevia.Together.DesignModel.DSModel;
using System.Drawing;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class DMPasteShortcutPerformer : BasicPasteShortcutPerformer
    {
        protected override bool CanPaste(Element[] elements, Entity container, bool copying, Entity template)
        {
            bool result = false;
            if (elements != null && container != null)
            {
                if (elements.Length > 0)
                {
                    result = true; 
                    for (int i = 0; (i < elements.Length && result != false); i++)
                    {
                        result = CanPasteElement(elements[i], container, copying, template);
                    }
                }
            }

            return result;
        }

        protected override bool Paste(Element[] elements, Entity container, bool copying, Entity template)
        {
            bool result = false;
            if (elements != null && container != null)
            {
                if (elements.Length > 0)
                {
                    // Calculate base point
                    Point basePoint = DMPerformerUtil.CalculateBasePoint(elements);

                    result = true;
                    for (int index = 0; (index < elements.Length && result != false); index++)
                    {
                        Reference reference = PasteElement(elements[index], container, copying);
                        // A null reference skips positioning; a lone element is placed from the
                        // template alone, several elements also use the base point.
                        if (reference != null)
                        {
                            // Set appropriate location
                            if (elements.Length == 1) 
                                DMPerformerUtil.SetElementLocation(reference, template);
                            else 
                                DMPerformerUtil.SetElementLocation(reference, template, basePoint);
                        }
                    }
                }
            }

            return result;
        }

        private Reference PasteElement(Element element, Entity container, bool copying)
        {
            Reference result = null;

            if (element != null)
            {
                Entity src = ModelSearchHelper.GetEntity(element);
                // A container that is not a ReferenceCollection yields null, so nothing is added.
                ReferenceCollection col = container as ReferenceCollection;
                if (col != null && src != null)
                {
                    result = DMPerformerUtil.AddShortcut(col, src);
                    if (result != null)
                    {
                        // Properties come from the element itself when it is a Reference,
                        // otherwise from the first non-imported reference originating at the
                        // entity.
                        Reference reference = this.FindReference(element);
                        DMPerformerUtil.CopyShortcutProperies(result, reference, true);
                    }
                }
            }

            return result;
        }

        protected virtual bool CanPasteElement(Element element, Entity container, bool copying, Entity aTemplate)
        {
            bool retval = false;
            if (element != null)
            {
                Entity entity = ModelSearchHelper.GetEntity(element);
                if (entity == null)
                {
                    return false;
                }

                MetaInfo metaInfo = entity.getMetaInfo();
                string entityKind = entity.getUniqueName().getMetaclass();
                Entity parent = entity.getParent();
                string parentKind = parent.getUniqueName().getMetaclass();
                // An entity cannot be pasted as a shortcut into itself.
                if (container.Equals(entity))
                {
                    return false;
                }
                // Diagrams marked as default diagrams are never accepted.
                if (metaInfo.TheMetaCategory == "Category_Diagram" && entity.hasProperty("$defaultDiagram"))
                {
                    return false;
                }
                // Only nodes and diagrams can pass; any other category leaves retval false.
                if (metaInfo.TheMetaCategory == "Category_Node" ||
                    metaInfo.TheMetaCategory == "Category_Diagram")
                {
                    // Accepted when the parent is a Project, Package, Interaction Container or
                    // SD20_Interaction, or when the entity itself is SD20_Interaction or a class
                    // or interface kind. For example, a Class nested in another class passes by
                    // its own kind, while an unlisted kind under a Package passes by its parent.
                    if (parentKind != "Project" && parentKind != "Package" && 
                        parentKind != "Interaction Container" && parentKind != "SD20_Interaction" && 
                        entityKind != "SD20_Interaction" && 
                        entityKind != "Class" && entityKind != "Class20" && entityKind != "Interface" && entityKind != "Interface20")
                    {
                        return false;
                    }

                    // Moving an element that is not already a shortcut is refused.
                    if (copying || this.IsShortcut(element))
                    {
                        Reference aReference = aTemplate as Reference;
                        if (aReference == null)
                        {
                            aReference = ModelAccess.getInstance().createReferenceTemplate();
                        }
                        // A passed-in template gets $imported set on that same object, and a fresh
                        // template is created when none is given. This makes canAddReference judge
                        // an imported reference.
                        aReference.setPropertyValue("$imported", bool.TrueString);

                        ReferenceCollection referenceCollection = container as ReferenceCollection;
                        if (referenceCollection != null && entity != null)
                        {
                            retval = referenceCollection.canAddReference(entity, aReference);
                        }
                    }
                }
            }
            return retval;
        }

        private Reference FindReference(Element element)
        {
            Reference result = element as Reference;
            if (result == null)
            {
                Entity entity = element as Entity;
                Enums.ReferenceEnumeration referenceEnum = ModelSearchHelper.GetReferencesByOrigin(entity);
                while (referenceEnum.hasMoreElements())
                {
                    Reference reference = referenceEnum.next();
                    // Imported references are skipped, so the first reference without $imported
                    // counts as the original.
                    if (reference.hasProperty("$imported") == false)
                    {
                        result = reference;
                        break;
                    }
                }
            }
            return result;
        }

        protected bool IsShortcut(Element element)
        {
            bool result = false;
            // Any Reference with an $imported property counts as a shortcut, whatever the
            // property's value.
            if (element is Reference)
            {
                result = element.hasProperty("$imported");
            }
            return result;
        }
    }
}
