/*
 * Filters which child references are shown on a design diagram. Each reference's origin element is
 * looked up by OriginUid. Origins whose $metaclass is "Activation" or "Conditional Block" are
 * hidden. Every other reference is kept, including ones whose origin or metaclass cannot be found.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class InteractionRCChildReferencesPerformer : ChildReferencesPerformer
    {
        /// <summary>
        /// 過濾出在Design下不需要的ChildReferences
        /// </summary>
        protected override bool approveChildReference(IDSDiagramElement dsReference, Reference parent, ReferenceCollection refColl)
        {
            // If the lookup fails or the result is not an IDSDiagramElement, the reference is
            // approved.
            IDSElement dsOrigin = DesignModelAccess.Model.FindByUid(dsReference.OriginUid) as IDSDiagramElement;
            if (dsOrigin != null)
            {
                string metaClass = dsOrigin.getProperty("$metaclass");
                if (metaClass != null)
                {
                    if (metaClass == "Activation" ||        //由Message依附在Object上，不需要再顯示
                    metaClass == "Conditional Block")        //拆解的條件式，不需要再顯示
                        return false;
                }
            }

            return true;
        }
    }
}
