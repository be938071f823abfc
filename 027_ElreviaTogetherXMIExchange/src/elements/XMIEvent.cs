using System;
using System.Collections;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// Title:        XMIEvent
	/// Description:  Representation of a UML Event
	/// </summary>
	public class XMIEvent : XMIAbstractElement
	{
		// constants
		public const string EVENT = "Event";
		public const string TIMEEVENT = "TimeEvent";
		public const string CALLEVENT = "CallEvent";
		public const string SIGNALEVENT = "SignalEvent";
		public const string CHANGEEVENT = "ChangeEven";
		public const string EVENT_PARAMETER = "Event.parameter";
		public const string SIGNALEVENT_SIGNAL = "SignalEvent.signal";
		// members
		private string myEventName;
		private string myParameter;
		private string mySignalID;

		/// <summary>
		/// Tell what element of XMI this element represents.
		/// </summary>
		/// <returns>string representing the XMI element</returns>
		public override string getRegClass()
		{
			return "xmi:event";
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="name">string</param>
		public XMIEvent(string name)
		{
			myName = name;
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		/// <param name="diagram">XMIDiagram</param>
		/// <param name="name">string</param>
		public XMIEvent(XMLWriter writer, XMIDiagram diagram, string name) : base(writer)
		{
			// Every event built by this constructor is written as a SignalEvent, whatever name is
			// given, so writeXMI11Element always emits the signal sub-tag for it.
			myName = SIGNALEVENT;
			myDiagram = diagram;
			myEventName = name;
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		/// <param name="type">string</param>
		/// <param name="name">string</param>
		public XMIEvent(XMLWriter writer, string type, string name) : base(writer)
		{
			// The type argument is not used; the element name is always SignalEvent.
			myName = SIGNALEVENT;
			myEventName = name;
			// The ID is taken before the event is registered with the exporter, so the registered
			// event already carries its model ID.
			myID = XMI11Export.getModelID(this);
			XMI11Export.addEvent(this);
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// It is done this way for minimal change when implementing XMIEvent
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		/// <param name="type">string</param>
		/// <param name="name">string</param>
		/// <param name="parameter">string</param>
		public XMIEvent(XMLWriter writer, string type, string name, string parameter) : base(writer)
		{
			// As in the two-argument constructor, type is not used and the element is always a
			// SignalEvent.
			myName = SIGNALEVENT;
			myEventName = name;
			// A non-null parameter makes writeXMI11Element add an Event.parameter block with one
			// "in" parameter of type String.
			myParameter = parameter;
			myID = XMI11Export.getModelID(this);
			XMI11Export.addEvent(this);
		}

		/// <summary>
		/// Write this element in XMI 1.1 format as follows:
		/// &lt;UML:Event xmi.id="00114131-0000-0000-C000-000000000046" name= "MyEvent"&gt;
		/// </summary>
		public override void writeXMI11Element()
		{
			myWriter.writeStartTag( "UML", myName );
			myWriter.writeAttribute("xmi.id", myID );
			myWriter.writeAttribute("name", myEventName, true );

			// UML 1.1 Tag visibility
			myWriter.writeAttribute("visibility", "public");
			myWriter.writeAttribute("isSpecification", "false");

			// The start tag is left open because the signal and parameter blocks are written as
			// children before the end tag.
			myWriter.writeCloseBrasket();

			// This is only true when myName is SIGNALEVENT, as the export constructors set it; an
			// event built by name alone gets no signal block unless that name matches.
			if ( SIGNALEVENT.Equals( myName ) )
			{
				XMISignal signal = new XMISignal(myWriter, myDiagram, myEventName );
				myWriter.writeStartTag( "UML", SIGNALEVENT_SIGNAL, true );
				// For this export style the signal is only referenced by ID, and that ID is the
				// event's own model ID, not a separate signal ID.
				if (XMI11Export.isUnisysExport())
				{
					myWriter.writeStartTag( "Behavioral_Elements.Common_Behavior.Signal" );
					myWriter.writeAttribute("xmi.idref", XMI11Export.getModelID(this) );
					myWriter.writeCloseBrasket(true);
				} else {
					signal.writeXMI11Element();
				}
			    myWriter.writeEndTag( "UML", SIGNALEVENT_SIGNAL );
			}
			if (myParameter != null)
			{
				myWriter.writeStartTag("UML", EVENT_PARAMETER, true);
				new XMIParameter(myWriter, myParameter, "String", "in").writeXMI11Element();
				myWriter.writeEndTag("UML", EVENT_PARAMETER);
			}

			myWriter.writeEndTag( "UML", myName );
		}

		/// <summary>
		/// Read from attributes hash table
		/// </summary>
		/// <param name="attributes">Hashtable</param>
		public override void setProperties(Hashtable attributes)
		{
			base.setProperties(attributes);
			string value = (string)attributes["name"];
			if (value != null)
				myEventName = value;
			// An idref met inside this tag is taken as the signal reference and replaces any
			// earlier one.
			value = (string)attributes["xmi.idref"];
			if (value != null)
				mySignalID = value;
		}
		public override string getName()
		{
			return myEventName;
		}
		public virtual string getArgument()
		{
			return myParameter;
		}
		public virtual void setArgument(string arg)
		{
			myParameter = arg;
		}

		/// <summary>
		/// Sets the referenced signal.
		/// The signal id is expected to be the complete XMI.id of the event.
		/// </summary>
		/// <param name="idref">string</param>
		public override void setReference(string idref)
		{
			mySignalID = idref;
		}
	}
}
