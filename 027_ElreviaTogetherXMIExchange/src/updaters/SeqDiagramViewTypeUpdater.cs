/*
 * Makes a diagram's interaction view type match its diagram type. Sequence diagrams get "Sequence"
 * and collaboration diagrams get "Collaboration", while all other types are untouched.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using PropertyMap=Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
using XMIPropertySet=Elrevia.Together.XMIExchange.util.XMIPropertySet;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Assigns the correct Interaction View Type value in sequence and collaboration diagrams.
	public class SeqDiagramViewTypeUpdater:XMIElementUpdaterBase
	{
		
		public SeqDiagramViewTypeUpdater():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			XMIElement diag = (XMIDiagram) element;
			System.String type = ((XMIDiagram) diag).getDiagramType();
			// The diagram must already have a model entity, because its current view type is read
			// here before any check on the type.
			System.String viewtype = ((XMIAbstractElement) diag).getRwiElement().getPropertyValue(XMIPropertySet.INTERACTION_VIEWTYPE);
			if ("SequenceDiagram".Equals(type))
			{
				// The value is written only when it differs, and through the silent setter.
				if (!"Sequence".Equals(viewtype))
				{
					XMIImportUtils.setPropertySilent(diag.getRwiElement(), XMIPropertySet.INTERACTION_VIEWTYPE, "Sequence");
				}
			}
			else
				if ("CollaborationDiagram".Equals(type))
				{
					if (!"Collaboration".Equals(viewtype))
					{
						XMIImportUtils.setPropertySilent(diag.getRwiElement(), XMIPropertySet.INTERACTION_VIEWTYPE, "Collaboration");
					}
				}
		}
	}
}
