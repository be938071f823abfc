/*
 * After a package entity is created under a parent, makes sure the design model has a matching
 * package and gives it the entity's numeric ID. Nothing happens when the parent has no design
 * package.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    public class PostCreatePackagePerformer : Elrevia.Together.ModelBasics.BasicPerformers.BasicPostCreatePerformer
    {        
        
        protected override void PostCreate(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent, Elrevia.Together.OpenAPI3.Model.Elements.Entity child, Elrevia.Together.OpenAPI3.Model.Elements.Entity template)
        {
            string parentUin =  parent.getUniqueName().getUin();
            string childUin =  child.getUniqueName().getUin();
            IDSPackage parentPackage = (IDSPackage) DesignModelAccess.Model.FindByUid(parentUin);
            
            if (parentPackage != null)
            {
                IDSPackage childPackage = (IDSPackage) DesignModelAccess.Model.FindByUid(childUin);
                // A missing child package is created under the parent package, in the parent's
                // project, and named from the child's $name. It is flagged as a library import
                // when the parent has the $libraryImport property.
                if  (childPackage == null)
                {   
                    string project = parentPackage.Project;
                    string newName = child.getPropertyValue("$name"); 
                    bool libs = parent.hasProperty("$libraryImport");
                    childPackage = DesignModelAccess.Model.CreatePackage(parentPackage, newName, childUin, project, libs);
                }
                // The ID is set whether the package was just created or already existed, so later
                // lookups by ID find it.
                childPackage.Id = child.getUniqueName().getID();
            }
        }   
}
}
