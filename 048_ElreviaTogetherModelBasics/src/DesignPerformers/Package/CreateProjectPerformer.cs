/*
 * Supplies the design package that stands for a project node. With no primary descriptor it can
 * only reuse a package passed in the template's DSElement property. With a primary descriptor it
 * finds or creates a root package whose uin comes from that descriptor. bindModelElement copies
 * the map id and registers the folder, as the package performers do.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.ModelBasics.BasicPerformers;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    /// <summary>
    /// Used "behind the scene" for every create model element accusation.
    /// </summary>
    public class CreateProjectPerformer : BasicAuxiliaryCreateNodePerformer
    {
        protected override UniqueNameDescriptor CreateAuxiliary(Entity parent, string childMetaclass, Entity template, UniqueNameDescriptor primaryDescriptor)
        {
            DesignUniqueNameDescriptorAdapter nResult = null;

            // When there is neither a primary descriptor nor a DSElement package in the template,
            // the method returns null.
            if (primaryDescriptor == null)
            {
                if (template != null)
                {
                    IDSPackage nProject = template.getObjectPropertyValue("DSElement") as IDSPackage;
                    if (nProject != null)
                    {
                        nResult = new DesignUniqueNameDescriptorAdapter(nProject,
                                "Project",
                                nProject.Project, null);
                    }
                }
            }
            else
            {
                //create new DS package unless already registered
                IDSPackage nPackage = (IDSPackage) DesignModelAccess.Model.FindByUid(primaryDescriptor.getUin());
                if (nPackage == null)
                {
                    // A descriptor whose language is msil marks the project as a library.
                    bool nIsLibrary = primaryDescriptor.getLanguage() == "msil";
                    //create new Package with proper root and add it to map
                    nPackage = DesignModelAccess.Model.CreatePackage(null, primaryDescriptor.getName(),
                        primaryDescriptor.getUin(), primaryDescriptor.getName(), nIsLibrary);
                }

                //create Descriptor object
                nResult = new DesignUniqueNameDescriptorAdapter(nPackage,
                        "Project", primaryDescriptor.getName(), null);
            }
            return nResult;
        }

        protected override void bindModelElement(Entity entity)
        {
            IDSPackage nDS = (IDSPackage) DesignModelAccess.Model.FindByUid(entity.getUniqueName().getUin());
            nDS.Id = entity.getUniqueName().getID();

            FolderWatcher.Instance.addFolder(nDS.Path, entity);
        }
    }
}
