/*
 * Creates a default diagram for a model element. The diagram takes its name from the parent's
 * "$name" property. Its auto source id is set from the parent's unique-name ID, and it is marked
 * with "$defaultDiagram".
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Create
{
	public class CreateDefaultDiagramPerformer : CreateRefCollectionPerformer
	{
		protected override string generateDiagramName(Entity parent, string metaclass, Entity template)
		{
			// The parent must be a PropertyMap. The metaclass and template arguments are not used.
			return ((PropertyMap)parent).getPropertyValue ("$name");
		}

		protected override void AfterCreateDSDiagram(Entity parent, IDSDiagram dsDiagram, DesignUniqueNameDescriptorAdapter descriptor)
		{
			// Here the parent must also be an Element.
			descriptor.setAutoSourceId(((Element)parent).getUniqueName().getID());
			// bool.ToString gives "True", so that string is what the property stores.
			dsDiagram.setProperty ("$defaultDiagram", true.ToString ());
		}
	}
}
