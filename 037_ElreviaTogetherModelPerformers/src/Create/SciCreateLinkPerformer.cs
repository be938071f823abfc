/*
 * Abstract base for link creation that adds a check between source and destination on top of the
 * inherited create test, and binds each new link to the model through SciUtils.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public abstract class SciCreateLinkPerformer : BasicCreateLinkPerformer
    {
        protected override bool CanCreate(
            Entity parent, 
            string childMetaclass, 
            Entity template, 
            Entity source, 
            Entity destination)
        {
            bool canCreate = base.CanCreate(parent, childMetaclass, template, source, destination);
            // The extra check runs only when the base allows creation and a destination is given;
            // a null destination keeps the base result.
            if (canCreate && destination != null)
            {
                if (!SciUtils.canBeReference(source, destination))
                {
                    canCreate = false;
                }
            }
            
            return canCreate;
        }
        
        protected override void bindModelElement(Entity entity)
        {
            SciUtils.BindLinkWithModel(entity);
        }
    }
}
