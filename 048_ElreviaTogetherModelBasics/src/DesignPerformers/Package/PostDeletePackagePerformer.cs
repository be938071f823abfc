/*
 * When a package entity is deleted, stops watching its design package's folder and then deletes
 * that package; an entity with no design package is ignored.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    public class PostDeletePackagePerformer : BasicPostDeletePerformer
    {
        
		protected override void PostDelete(Elrevia.Together.OpenAPI3.Model.Elements.Entity entity)
        {
            IDSPackage ns = (IDSPackage) DesignModelAccess.Model.FindByUid(entity.getUniqueName().getUin());
            if (ns != null)
            {
                // The watch is removed before Delete, while ns.Path is read from the package that
                // still exists.
                FolderWatcher.Instance.removeFolder(ns.Path);
                ns.Delete();
            }
        }
    }
}
