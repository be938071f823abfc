/*
 * Creates a namespace under a parent namespace and then stamps the matching design-model package
 * with the entity's ID. CreateUNDescriptor reads $name from the template, adds the namespace
 * through AddNewNamespace and returns its descriptor. It returns null if the parent is not a
 * namespace or the add fails. bindModelElement runs the base binding first and then looks up the
 * package by the entity's UIN.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DesignModel;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateNamespacePerformer : SciCreateNodePerformer
    {
        protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parent, Entity template)
        {
            UniqueNameDescriptor uniqueName = null;
            SciNamespace parentNamespace = parent as SciNamespace;
            string name = getTemplateElementProperty(template, "$name", true);
            if (parentNamespace != null) {
                SciNamespace newNamespace = Basics.SciUtils.AddNewNamespace(parentNamespace, name);
                if (newNamespace != null) {
                    afterCreateSciElement(newNamespace, template);
                    uniqueName = Basics.SciUtils.CreateUNDescriptor(newNamespace);
                }
            }
            return uniqueName;
        }
        
        /// <summary>
        /// The body is empty, so the call in CreateUNDescriptor does none of the base post-creation
        /// work for namespaces.
        /// </summary>
        protected override void afterCreateSciElement(SciElement element, Entity template) {
        }

        protected override void bindModelElement(Entity entity)
        {
            base.bindModelElement(entity);
            
            // Copies the ID from the entity's unique name onto the package found under its UIN.
            IDSPackage dsPackage = DesignModelAccess.Model.FindByUid(entity.getUniqueName().getUin()) as IDSPackage;
            dsPackage.Id = entity.getUniqueName().getID();
        }

        protected override SciElementKind GetElementKind(Entity template)
        {
            return SciElementKind.NAMESPACE;
        }
    }
}
