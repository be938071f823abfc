/*
 * Guards and carries out deletion of a mounting region together with the interaction frame it is
 * tied to. CanDelete refuses to remove a region that is the only one left on a live frame, unless
 * the region carries the delete_mounting_region_anyway or dont_delete_frame flag. Delete then
 * either deletes the whole frame, when this region is its sole region, or takes this region's
 * mounting link out of the frame's incoming links. Both paths end in the base deletion of the
 * region itself.
 */
using System.Collections;
using System.Collections.Generic;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    public class MountingRegionDeletePerformer : IMDeletePerformer
    {
        protected override bool CanDelete(Entity mountingRegion)
        {
            // Either flag lets the region go without checking its frame; only when neither is set
            // is the frame consulted.
            if (mountingRegion.getObjectPropertyValue("delete_mounting_region_anyway") == null &&
                mountingRegion.getObjectPropertyValue("dont_delete_frame") == null)
            {

                Entity objFrame = InteractionModelHelper.GetFrameForMountingRegion(mountingRegion);
                if (objFrame != null && !objFrame.isDeleted())
                {
                    //we try to delete the whole interaction frame
                    IList mountingRegionsForFrame = InteractionModelHelper.GetAllMountingRegionsForFrame(objFrame);
                    // A frame whose single mounting region is this one would be left with none, so
                    // deletion is refused here. With two or more regions, the base rule decides.
                    if (mountingRegionsForFrame.Count == 1 && mountingRegionsForFrame[0] as Entity == mountingRegion)
                    {
                        return false;
                    }
                }
            }
            return base.CanDelete(mountingRegion);
        }

        protected override bool Delete(Entity mountingRegion)
        {
            // Unlike CanDelete, only dont_delete_frame is checked here. A region flagged
            // delete_mounting_region_anyway still takes its frame with it.
            if (mountingRegion.getObjectPropertyValue("dont_delete_frame") == null)
            {
                Entity objFrame = InteractionModelHelper.GetFrameForMountingRegion(mountingRegion);
                if (objFrame != null)
                {
                    //we try to delete the whole interaction frame
                    IList mountingRegionsForFrame = InteractionModelHelper.GetAllMountingRegionsForFrame(objFrame);
                    if (mountingRegionsForFrame.Count == 1 && 
                        mountingRegionsForFrame[0] as Entity == mountingRegion &&
                        !objFrame.isDeleted())
                    {
                        // The frame is marked before its own deletion runs. The region is then
                        // removed by the base call at the end of this method, not by the frame
                        // deletion.
                        objFrame.setObjectPropertyValue("dont_delete_mounting_region", true);
                        objFrame.delete();
                    }
                    else
                    {
                        // The frame still has other regions, so it stays. Only this region's
                        // SD20_Int_MountingLink child is removed from the list returned for the
                        // frame's incoming mounting links.
                        IList objList = InteractionModelHelper.GetIncomingMountingLinksForFrame(objFrame);
                        Entity link = ModelSearchHelper.FindFirstChildEntityByMetaclass(mountingRegion, "SD20_Int_MountingLink");
                        objList.Remove(link);
                    }
                }
            }

            return base.Delete(mountingRegion);
        }
    }
}
