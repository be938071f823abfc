/*
 * Writes a Comments element to the XMI 1.1 output for a model entity, naming it after the entity's
 * destination. The constructor fixes the ID and writes tagged values up front. writeXMI11Element
 * then emits one self-closed UML:Comments tag carrying the id, name, visibility, specification
 * flag and stereotype.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIComments : XMIElementImpl
	{				
		public const string COMMENTS = "Comments"; 

		public override string getRegClass()
		{
			return "xmi:comments";
		}

		public XMIComments(XMLWriter writer,Entity element):base(writer,element)
		{
			myName = COMMENTS;
			myID = XMI11Export.getDiagramElementID(myElement);
			writeTaggedValues();
		}

		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			// The name combines the destination's own string form with its NAME property, giving
			// "Connected to <destination> : <name>".
			String text = "Connected to "+myElement.Destination+" : "+
				myElement.Destination.getPropertyValue(XMIPropertySet.NAME);

			Diagnostic.print("Writing out "+ 
				myName+", name = "+text+", id = "+myID);

			myWriter.writeStartTag("UML",myName);
			myWriter.writeAttribute("xmi.id",myID);

			myWriter.writeAttribute("name",text,true);

			myWriter.writeAttribute("visibility",visibilityValue());
			myWriter.writeAttribute("isSpecification",isSpecificationValue());

			writeStereotype();

			myWriter.writeCloseBrasket(true);
		}

	}
}
