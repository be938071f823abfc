/*
 * Carries a package's unique-name change into the design model. The package found under the old
 * unique name is renamed to the entity's current $name. Its folder is unwatched before the rename
 * and watched again afterwards at the package's current path. A change of an origin unique name on
 * a reference needs no action.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.InternalAPI.Util;


namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{    
    public class PostPackageUinChangePerformer : BasicPostUniqueNameChangePerformer
    {
        protected override void PostUniqueNameChanged(Elrevia.Together.OpenAPI3.Model.Elements.Entity ns, string newPuin, string oldPuin)
        {
            IDSPackage package = (IDSPackage) DesignModelAccess.Model.FindByUid(oldPuin);
            if (package != null)
            {
                FolderWatcher.Instance.removeFolder(package.Path);
				// PreparePackageForRename runs after the old watch is removed and before the name
				// changes, the same order that PackageNamePropertyPerformer.SetValue uses.
				DesignModelAccess.Model.PreparePackageForRename(package.Id);
                package.setProperty("$name", ns.getPropertyValue("$name"));
                FolderWatcher.Instance.addFolder(package.Path, ns);
            }
        }

        protected override void PostOriginUniqueNameChanged(Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, string newOriginEntityUin)
        {
        }
    }
}
