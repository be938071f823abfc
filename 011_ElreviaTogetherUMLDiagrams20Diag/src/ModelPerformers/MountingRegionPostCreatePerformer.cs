/*
 * Runs after a mounting region is created and links it to a frame. It acts only when the creation
 * template carries call_post_create_performer, in which case it reads the frame from
 * frame_to_be_linked; MountingRegionPastePerformer sets both when it spreads regions onto other
 * lifelines.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    public class MountingRegionPostCreatePerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicPostCreatePerformer
    {
        public MountingRegionPostCreatePerformer()
            : base()
        {

        }
        protected override void PostCreate(Entity parent, Entity child, Entity template)
        {
            // Without the flag, including when template is null, creation finishes with no
            // linking.
            if ((template != null) && (template.getObjectPropertyValue("call_post_create_performer") != null))
            {
                Entity frame = template.getObjectPropertyValue("frame_to_be_linked") as Entity;
                InteractionModelHelper.LinkMountingRegionToFrame(frame, child);
                
            }
        }
    }
}
