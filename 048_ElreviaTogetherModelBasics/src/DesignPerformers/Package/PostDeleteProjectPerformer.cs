/*
 * When a project entity is deleted, stops watching the folder of its design package. Unlike the
 * package delete performer, it leaves the package itself in the model.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{   
    public class PostDeleteProjectPerformer : BasicPostDeletePerformer
    {
        protected override void PostDelete(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
        {
            IDSPackage ns = (IDSPackage) DesignModelAccess.Model.FindByUid(entity.getUniqueName().getUin());
            if (ns != null)
            {
                FolderWatcher.Instance.removeFolder(ns.Path);
            }
        }        
    }
}
