/*
 * On auxiliary reload, builds a design-model descriptor for an entity by finding the package that
 * has the primary descriptor's unique name.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    public class ProjectAuxReloadPerformer : BasicAuxiliaryReloadElementPerformer
    {
        protected override UniqueNameDescriptor Reload(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity,
				UniqueNameDescriptor primaryDescriptor)
        {	
        	if (primaryDescriptor is DesignUniqueNameDescriptorAdapter){	// no need for reload
        		return null;
        	}
        
            IDSPackage package = (IDSPackage) DesignModelAccess.Model.FindByUid(primaryDescriptor.getUin());
            // Null is returned both when the primary descriptor is already a design descriptor and
            // when no package has that unique name.
            return (package != null) ? new DesignUniqueNameDescriptorAdapter(package) : null;
        }
    }
}
