/*
 * Handles the $name property of a design package. CanSetValue accepts a new name only when it is
 * non-blank, passes the base check, is a valid namespace name, and the package found by ID agrees
 * to it. SetValue then renames that package: it unwatches the folder, prepares the model, sets the
 * property and watches the folder again.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    public class PackageNamePropertyPerformer : PropertyPerformer
    {
        internal PackageNamePropertyPerformer() : base("$name")
        {
        }
    
        protected override bool CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
           
            bool result = false;
            // A null or whitespace-only name leaves result false, and the base check runs only for
            // names with visible characters.
            if (propValue != null && propValue.Trim().Length > 0)
            {
                result = base.CanSetValue(element, propName, propValue, template);
            }
            // The namespace-name test is applied in every case, so it can only turn a true result
            // to false.
            result &= DMPerformerUtil.isValidNamespaceName(propValue);
            if (result)
            {
                // The package is looked up by ID here, as SetValue does, so both find the same
                // package.
                Elrevia.Together.DesignModel.DSModel.IDSPackage ns = DesignModelAccess.Model.FindById(element.getUniqueName().getID()) as IDSPackage;
                result = ns != null && ns.CanSetName(propValue);
            }
            return result;
        }

        protected override Elrevia.Together.OpenAPI3.Model.Elements.Property SetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            if (propValue != null)
            {
                // Trimming matches the Trim in CanSetValue, so " Pkg " is stored as "Pkg".
                propValue = propValue.Trim();
            }
            Elrevia.Together.DesignModel.DSModel.IDSPackage ns = DesignModelAccess.Model.FindById(element.getUniqueName().getID()) as IDSPackage;
            if (ns != null)
            {
                // ns.Path is read again after the name is set, so the watch is dropped under the
                // old path and re-added under whatever path the renamed package now has.
                FolderWatcher.Instance.removeFolder(ns.Path);
	            DesignModelAccess.Model.PreparePackageForRename(ns.Id);
                ns.setProperty(propName, propValue);
                FolderWatcher.Instance.addFolder(ns.Path, (Elrevia.Together.OpenAPI3.Model.Elements.Entity)element);
            }
            // The adapter carries the trimmed value even when no package was found and nothing was
            // renamed.
            return new Elrevia.Together.OpenAPI3.Model.Utils.Properties.PropertyAdapter(propName, propValue, element);
        }
    }
}
