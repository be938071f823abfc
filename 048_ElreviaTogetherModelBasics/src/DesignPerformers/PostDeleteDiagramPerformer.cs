/*
 * After a diagram entity is deleted, looks up the design diagram by the entity's numeric ID and
 * calls setDirty(false, true) on it. Nothing happens if no diagram is found.
 */
using Elrevia.SCI;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    public class PostDeleteDiagramPerformer : BasicPostDeletePerformer
    {
        protected override void PostDelete(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
        {
            // The as cast yields null for elements that are not diagrams, so those are ignored.
            IDSDiagram diag = (DesignModelAccess.Model.FindById(entity.getUniqueName().getID()) as IDSDiagram);
            if (diag != null)
            {
                diag.setDirty(false, true);
            }
        }
    }
}
