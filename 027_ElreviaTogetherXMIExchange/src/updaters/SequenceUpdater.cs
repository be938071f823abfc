/*
 * For each element placed on a sequence or collaboration diagram, looks up the element it refers
 * to. A classifier role is given the diagram's ID as its interaction, while a message has an empty
 * reference recorded through XMI11Import.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using XMIAbstractElement=Elrevia.Together.XMIExchange.elements.XMIAbstractElement;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Adds each XMIMessage and XMIClassifierRole to his Parent Sequence Diagram or Collaboration.
	public class SequenceUpdater:XMIElementUpdaterBase
	{
		
		public SequenceUpdater():base()
		{
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			XMIDiagramElement child = (XMIDiagramElement) element;
			XMIDiagram diag = (XMIDiagram) parent;
			// Children of any other diagram type are ignored.
			if ("SequenceDiagram".Equals(diag.getDiagramType()) || "CollaborationDiagram".Equals(diag.getDiagramType()))
			{
				XMIElement childElem = XMIImportUtils.getXMIElement(child.getIdref());
				if (childElem.getRegClass().Equals("xmi:classifier_role"))
				{
					((XMIClassifierRole) childElem).setInteraction(diag.getId());
				}
				else
					if (childElem.getRegClass().Equals("xmi:message"))
					{
						System.String xmiIdref = child.getIdref();
						// The message is recorded by the diagram element and its idref and is not
						// resolved any further here.
						XMI11Import.addEmptyReference(child, xmiIdref);
					}
			}
		}
	}
}
