/*
 * Creates the link inside the default class diagram reached from the parent, and returns null when
 * there is no such diagram or it has no design counterpart. A template whose DSElement holds a
 * diagram element reuses that element. Otherwise a new link of the registration class's first
 * metaclass is made in the diagram's storage. On that path a Package source is replaced by the
 * parent's diagram, and a Package destination by the package's own default diagram.
 * AfterCreateDSLink runs only when a descriptor was produced.
 */
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Create
{
	public class DependencyLinkCreatePerformer
		: DMCreateLinkPerformer
	{
		protected override UniqueNameDescriptor Create (Entity parent, string regClass, Entity template, Entity source,
		                                                Entity destination)
		{
			Entity diagram = ModelSearchHelper.FindDefaultClassDiagram (parent);
			if (diagram == null)
				return null;
			IDSDiagram dsDiagram = DMPerformerUtil.FindDSElement (diagram) as IDSDiagram;
			if (dsDiagram == null)
				return null;

			UniqueNameDescriptor res = null;
			IDSDiagramElement linkElement = null;
			object dsElement = template == null ? null : template.getObjectPropertyValue ("DSElement");
			// On this path the source and destination arguments are not used.
			if (dsElement is IDSDiagramElement) // load from model
			{
				linkElement = (IDSDiagramElement) dsElement;
				res = new DesignUniqueNameDescriptorAdapter (linkElement);
			}
			else
			{
				string lm = ModelAccess.getInstance ().getFirstMetaInfo (regClass).TheMetaclass;
				linkElement = ((IDSStorage) (object) dsDiagram).CreateLink (lm, dsDiagram);
                if ((source as Entity).getPropertyValue("$metaclass") == "Package")
                    source = diagram;
               if ((destination as Entity).getPropertyValue("$metaclass") == "Package")
                    destination = ModelSearchHelper.FindDefaultClassDiagram(destination);
				res = createUNDescriptor (linkElement, regClass, source, destination);
			}
			if (res != null)
				AfterCreateDSLink (linkElement);
			return res;
		}
	}
}
