/*
 * Creates or reuses the design package behind an auxiliary package node and ties the committed
 * entity back to it. CreateAuxiliary takes the name and uin from the primary descriptor when there
 * is one, and otherwise only a name from the template's element properties. It creates a package
 * only when no package with that uin exists. bindModelElement then copies the entity's map id into
 * the design package and registers the package folder with FolderWatcher.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using Elrevia.Together.DesignModel.DSModel;
    using Elrevia.Together.InternalAPI.Util.Persistence;
    using Elrevia.Together.ModelBasics.BasicPerformers;
    using Elrevia.Together.OpenAPI3.Model.Elements;

    /// <summary>
    /// Used "behind the scene" for every create model element accusation.
    /// </summary>
    public class CreatePackageAuxPerformer : BasicAuxiliaryCreateNodePerformer
    {
        protected override UniqueNameDescriptor CreateAuxiliary(Entity parent, string regClass, Entity template,
                                                        UniqueNameDescriptor primaryDescriptor)
        {
            DesignUniqueNameDescriptorAdapter nResult = null;
            // The descriptor gets the metaclass of the first meta info registered for regClass.
            string nChildMetaClass = ModelAccess.getInstance().getFirstMetaInfo(regClass).TheMetaclass;
            //get DS parent elementy
            IDSPackage nParentDS =
                DesignModelAccess.Model.FindByUid(parent.getUniqueName().getUin()) as IDSPackage;
            if (parent != null)
            {
                string nName = null;
                string nUin = null;

                if (primaryDescriptor != null)
                {
                    nName = primaryDescriptor.getName();
                    nUin = primaryDescriptor.getUin();
                }
                else if (template != null)
                {
                    System.Collections.Hashtable nTemplateDict =
                        template.getObjectPropertyValue("ElementProperties") as System.Collections.Hashtable;
                    if (nTemplateDict != null)
                    {
                        // Without a primary descriptor there is no uin, so the lookup below is
                        // skipped and a new package is always created.
                        nName = nTemplateDict["$name"] as string;
                    }
                }

                string nQName = null;
                IDSPackage nPack = null;
                if (nUin != null)
                {
                    // Only the out value is kept. FolderWatcher reads this same out value as the
                    // project name, and here it is passed in the argument slot that other callers
                    // of CreatePackage fill with a project name.
                    UniqueNameUtil.convertUin2Qualified(nUin, out nQName);
                    nPack = (IDSPackage) DesignModelAccess.Model.FindByUid(nUin);
                }
                if (nPack == null)
                {
                    // A parent that carries a $libraryImport property makes the new package a
                    // library package.
                    bool nIsLibrary = parent.hasProperty("$libraryImport");
                    //create new Package with proper root and add it to map
                    nPack = DesignModelAccess.Model.CreatePackage(nParentDS, nName, nUin, nQName,
                                                                  nIsLibrary);
                }

                //create Descriptor object
                nResult = new DesignUniqueNameDescriptorAdapter(nPack, nChildMetaClass, nName, null);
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
