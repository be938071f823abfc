/*
 * Reloads a project entity by finding the design package that has the entity's unique name and
 * wrapping it in a design descriptor. It returns null when the model has no such package.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{    
    public class ProjectReloadPerformer : BasicReloadElementPerformer
    {
        protected override UniqueNameDescriptor Reload(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
        {          
            IDSPackage compartment = (IDSPackage) DesignModelAccess.Model.FindByUid(entity.getUniqueName().getUin());
            return (compartment != null) ? new DesignUniqueNameDescriptorAdapter(compartment) : null;
        }
    }
}
