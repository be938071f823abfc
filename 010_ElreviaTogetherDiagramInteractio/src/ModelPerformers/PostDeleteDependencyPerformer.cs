/*
 * After an entity is deleted, removes its design-model element, found by the uid taken from the
 * entity's uin, when one exists. It then rebinds the messages under the entity's former parent.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class PostDeleteDependencyPerformer : BasicPostDeletePerformer
    {
        protected override void PostDelete(Entity entity)
        {
            IDSElement dme = DesignModelAccess.Model.FindByUid(DSUtils.UinHelper.getUid(entity.getUniqueName().getUin()));
            if (dme != null)
			{
				dme.Delete();
			}
			ActionUtil.RebindMessages(entity.getParent());
        }
    }
}
