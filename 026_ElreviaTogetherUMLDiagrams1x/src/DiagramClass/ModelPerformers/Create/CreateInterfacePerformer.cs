/*
 * Binds the new node, then sets mod__interface to "True" on its design element when one is found;
 * this is the name and value that IsInterface tests. Template properties are applied afterward.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	internal class CreateInterfacePerformer
		: DMCreateNodePerformer
	{
        protected override void BeforeCommit(Entity newEntity, Entity template)
        {
            bindModelElement(newEntity);
            IDSElement dsElement = DMPerformerUtil.FindDSElement(newEntity as Element);
            if (dsElement != null)
                dsElement.setProperty("mod__interface", System.Boolean.TrueString);
            setPropertiesFromTemplate(newEntity, template); 
        }
    }
}
