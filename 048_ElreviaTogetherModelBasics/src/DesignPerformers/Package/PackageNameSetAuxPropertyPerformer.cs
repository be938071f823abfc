/*
 * Auxiliary variant of the package rename. The only check is that the package found by the
 * element's ID accepts the name. SetValueAux renames that package between removing and re-adding
 * its folder watch. Unlike PackageNamePropertyPerformer, it neither trims the value nor calls
 * PreparePackageForRename, and it returns null.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    public class PackageNameSetAuxPropertyPerformer : BasicPropertySetAuxPerformer
    {

        protected override bool CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            bool result = false;
            Elrevia.Together.DesignModel.DSModel.IDSPackage ns = DesignModelAccess.Model.FindById(element.getUniqueName().getID()) as IDSPackage;
            if (ns != null)
            {
                // When no package has the ID, the name is refused; blank or untrimmed names reach
                // CanSetName unchanged.
                result = ns.CanSetName(propValue);
            }
            return result;
        }

        protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValueAux(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            Elrevia.Together.DesignModel.DSModel.IDSPackage ns = DesignModelAccess.Model.FindById(element.getUniqueName().getID()) as IDSPackage;
            if (ns != null)
            {
                // The folder is unwatched under the old path and watched again under ns.Path as
                // read after the property is set.
                FolderWatcher.Instance.removeFolder(ns.Path);
                ns.setProperty(propName, propValue);
                FolderWatcher.Instance.addFolder(ns.Path, (Elrevia.Together.OpenAPI3.Model.Elements.Entity)element);
            }
            return null;
        }
    }
}
