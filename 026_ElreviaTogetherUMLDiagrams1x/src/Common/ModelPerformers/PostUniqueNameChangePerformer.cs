/*
 * Keeps design-diagram figures in step with model renames. On an entity rename, figures that used
 * the old name get the new origin, their child figures are re-synced from their model references,
 * DSUtils replaces the remaining references, and dependants are refreshed. On a reference origin
 * change, the matching design element is pointed at the new origin entity.
 */
using Elrevia.Together.DesignModel.DSModel;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;
using Elrevia.Together.InternalAPI.Util.Persistence;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
///     Implementation of the IPostUniqueNameChangePerformer interface.
///     It refreshes depended elements if need.
/// </summary>
internal class PostUniqueNameChangePerformer : BasicPostUniqueNameChangePerformer
{
    /// <summary>
    ///     For internal use only.
    /// </summary>
    protected override void PostUniqueNameChanged(Entity element, string newPuin, string oldPuin)
    {
        // References are replaced first, so dependants refresh against figures that already point
        // at newPuin.
        ReplaceReferences(element, newPuin, oldPuin);
        PerformerUtils.RefreshDepedantElements(element);
    }

    /// <summary>
    ///     For internal use only.
    /// </summary>
    protected override void PostOriginUniqueNameChanged(Reference reference, string newOriginEntityUin)
    {
        IDSElement dsRef = DesignModelAccess.Model.FindById(((Element)reference).getUniqueName().getID());
        Entity originEntity = ModelAccess.getInstance().findElement(newOriginEntityUin) as Entity;
        // A reference collection carrying "$defaultDiagram" is not used as the origin; its
        // parent's unique name is used instead.
        if (originEntity is ReferenceCollection && ((PropertyMap)originEntity).hasProperty("$defaultDiagram"))
        {
            newOriginEntityUin = ((Element)((Element)originEntity).getParent()).getUniqueName().getUin();
        }

        if (dsRef != null)
        {
            string originEntityUid = UinHelper.getUid(newOriginEntityUin);
            // The origin is written only when it differs from the stored one.
            if (originEntityUid != dsRef.OriginUid)
            {
                // With no "referenced_property", the origin is the bare uid; otherwise a
                // property-reference name is built from the property and the full new origin name.
                string propertyName = ((PropertyMap)reference).getPropertyValue("referenced_property");
                if (propertyName == null)
                {
                    dsRef.OriginUid = originEntityUid;
                }
                else
                {
                    dsRef.OriginUid =
                        UniqueNameUtil.buildPropertyReferencePUIN(propertyName, newOriginEntityUin, false);
                }
            }
        }
    }

    private void ReplaceReferences(Entity element, string newPuin, string oldPuin)
    {
        var dsReferences = new System.Collections.ArrayList();
        var referencePuids = DesignModelAccess.Model.FindReferencesByOrigin(oldPuin);
        foreach (string uid in referencePuids)
        {
            // Uids that do not resolve to a diagram element are skipped.
            if (DesignModelAccess.Model.FindByUid(uid) is IDSDiagramElement r)
            {
                dsReferences.Add(r);
            }
        }

        foreach (IDSDiagramElement referenceFigure in dsReferences)
        {
            if (referenceFigure is null)
            {
                continue;
            }

            referenceFigure.OriginUid = newPuin;
            traverseChildRefs(referenceFigure);
        }

        DSUtils.ReplaceReferences(oldPuin, newPuin);
    }

    /// <summary>
    /// Depth-first: each child's own children are handled before the child itself. Each child's
    /// origin becomes the uid of the entity its model reference points at. A child with no matching
    /// reference or entity keeps its origin.
    /// </summary>
    private void traverseChildRefs(IDSDiagramElement dsRef)
    {
        var dsChildRefs = dsRef.GetChildElements();
        foreach (IDSDiagramElement dsChildRef in dsChildRefs)
        {
            traverseChildRefs(dsChildRef);

            var childRef = ModelAccess.getInstance().findElement(dsChildRef.Id) as Reference;
            if (childRef != null)
            {
                var childEntity = childRef.getEntity();
                if (childEntity != null)
                {
                    dsChildRef.OriginUid = UinHelper.getUid(childEntity.getUniqueName().getUin());
                }
            }
        }
    }
}
