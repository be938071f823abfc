/*
 * Writes a UML Interaction element to the XMI output, with its messages nested inside. Messages
 * come from the diagram when one is given. With no diagram they come from the export's current
 * collaboration. The diagram-based and diagram-less constructors get an id from the export, and
 * the parent-only constructor sets only the parent.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.XMIExchange;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	/**
	 * XMI element exports an Interaction and its messages.
	 *
	 */
	public class XMIInteraction : XMIAbstractElement
	{
		public const string INTERACTION = "Interaction";
		public const string INTERACTION_MESSAGE = "Interaction.message";


		public override string getRegClass()
		{
			return "xmi:interaction";
		}

		/// <summary>
		/// Sets no writer, name or id.
		/// </summary>
		public XMIInteraction(Entity parent)
		{
			myParent = parent;
		} 		//Constructor

		public XMIInteraction(XMLWriter writer, XMIDiagram diagram) : base(writer, diagram)
		{
			myName = INTERACTION;
			myID = XMI11Export.getModelID(this);

		}


		/**
		* Constructor
		* Sets diagram to null.
		* This constructor used when only attached elements are exported.
		*/
		public XMIInteraction(XMLWriter writer) : base(writer, null)
		{
			myName = INTERACTION;
			myID = XMI11Export.getModelID(this);
		}


		/**
		* writes interaction into XML.
		*/
		public override void writeXMI11Element()
		{

			// The diagram name is appended with no separator, so a diagram "Main" gives "{Logical
			// View}Main".
			String elementName = "{Logical View}";
			if (myDiagram != null)
				elementName = elementName + myDiagram.getDiagramName();
			Diagnostic.print("Writing out " + myName + ", name = " +
												elementName + ", id = " + myID);

			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", elementName,true);
			myWriter.writeAttribute("visibility", "public");
			myWriter.writeAttribute("isSpecification", "false");
			// The start tag is closed before the nested content is written.
			myWriter.writeCloseBrasket();
			writeXMI11Content();
			myWriter.writeEndTag("UML", myName);
		}	//end of writeXMI11Element()

		public virtual void writeXMI11Content()
		{
			// With no diagram, the message wrapper is written even when it would be empty. With a
			// diagram, it is skipped when there are no messages.
			if (myDiagram == null)//component model
			{
				myWriter.writeStartTag("UML", INTERACTION_MESSAGE, true);
				XMI11Export.getCurrentCollaboration().getMessages().write(myWriter);
        myWriter.writeEndTag("UML", INTERACTION_MESSAGE);
			}
			else if (!myDiagram.getMessages().isEmpty())
			{
				myWriter.writeStartTag("UML", INTERACTION_MESSAGE, true);
				myDiagram.getMessages().write(myWriter);
        myWriter.writeEndTag("UML", INTERACTION_MESSAGE);
			}
		}
	}
}
