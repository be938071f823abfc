/*
 * Creates a new design package under the parent's design package when a package node is created,
 * and binds the committed entity to it the same way the auxiliary performer does.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.ModelBasics.BasicPerformers;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    /// <summary>
    /// Creates new package (puts in ModelElementMap).
    /// </summary>
    public class CreatePackageMainPerformer : BasicCreateNodePerformer
    {
        protected override UniqueNameDescriptor Create(Entity parent, string regClass, Entity template)
        {
            DesignUniqueNameDescriptorAdapter nResult = null;

            string nMetaClass = ModelAccess.getInstance().getFirstMetaInfo(regClass).TheMetaclass;

            //get DS parent elementy
            IDSPackage nParentDS =
                DesignModelAccess.Model.FindByUid(parent.getUniqueName().getUin()) as IDSPackage;
            if (parent != null)
            {
                string nNewUin = null;
                string nProject = nParentDS.Project;
                // The requested name comes from the template's $name property.
                string nNewName = getTemplateElementProperty(template, "$name");

                if (nNewName != null)
                {
                    string nDsPackageDirectory = System.IO.Path.Combine(nParentDS.Path, nNewName);

                    // If a file or folder with that name already exists in the parent package
                    // folder, the name is dropped and CreatePackage receives null. For example, a
                    // parent at src asking for Util while src/Util exists gets a null name.
                    if (System.IO.File.Exists(nDsPackageDirectory) || System.IO.Directory.Exists(nDsPackageDirectory))
                    {
                        nNewName = null;
                    }
                }

                bool nIsLibrary = parent.hasProperty("$libraryImport");
                //create new Package with proper root and add it to map
                IDSPackage nPack = DesignModelAccess.Model.CreatePackage(nParentDS, nNewName, nNewUin, nProject,
                                                                         nIsLibrary);
                nResult = new DesignUniqueNameDescriptorAdapter(nPack, nMetaClass, null, null);
            }
            return nResult;
        }

        /// <summary>
        /// Stores the entity's map id on the design package, which FolderWatcher checks to tell
        /// bound packages from unbound ones, then registers the folder path.
        /// </summary>
        protected override void bindModelElement(Entity entity)
        {
            IDSPackage nDS = (IDSPackage) DesignModelAccess.Model.FindByUid(entity.getUniqueName().getUin());
            nDS.Id = entity.getUniqueName().getID();

            FolderWatcher.Instance.addFolder(nDS.Path, entity);
        }
    }
}
