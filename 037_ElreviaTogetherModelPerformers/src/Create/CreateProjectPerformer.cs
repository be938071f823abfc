/*
 * Builds the descriptor for a project from the SciProject stored in the template's "SciElement"
 * object property. It returns null when that property is missing or not a project. CanCreate
 * accepts every request, and binding goes straight to BindNodeWithModel without calling the base
 * binding.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.SCI;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateProjectPerformer : BasicCreateNodePerformer
    {
        protected override UniqueNameDescriptor Create(Entity parent, string childMetaclass, Entity template)
        {
            UniqueNameDescriptor uniqueName = null;
            SciProject sciProject = template.getObjectPropertyValue ("SciElement") as SciProject;
            if (sciProject != null) {
                uniqueName = Basics.SciUinDescriptorAdapter.CreateProjectUNDescriptor(sciProject);
            }
            return uniqueName;
        }
        
        protected override bool CanCreate(Entity parent, string childMetaclass, Entity template)
        {
            return true;
        }

        protected override void bindModelElement(Entity entity)
        {
            Basics.SciUtils.BindNodeWithModel(entity);
        }
    }
}
