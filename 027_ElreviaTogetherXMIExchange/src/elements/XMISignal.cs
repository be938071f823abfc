/*
 * Represents a UML signal for XMI 1.1 exchange. When exporting, both writing constructors take an
 * ID from XMI11Export and, in the special export mode, also register the signal with it;
 * writeXMI11Element then emits one self-closing Signal tag. When importing, setProperties takes
 * the name attribute and forwards it as the send clause of the transition currently being read.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	
	using System;
	using System.Collections;
	using XMLWriter = Elrevia.Together.XMIExchange.util.XMLWriter;
	using Diagnostic = Elrevia.Together.XMIExchange.util.Diagnostic;
	using XMI11Export = Elrevia.Together.XMIExchange.util.XMI11Export;
	using XMI11Import = Elrevia.Together.XMIExchange.util.XMI11Import;
	
	public class XMISignal:XMIAbstractElement
	{
		public const System.String SIGNAL = "Signal";
		
		private System.String mySignalName;
		public override System.String getRegClass()
		{
			return "xmi:signal";
		}
		
		public XMISignal():base()
		{
			Diagnostic.print("New XMISignal");
			myName = SIGNAL;
			mySignalName = "";
		}
		public XMISignal(XMLWriter writer, XMIDiagram diagram, System.String name):base(writer)
		{
			myName = SIGNAL;
			myDiagram = diagram;
			mySignalName = name;
			// The ID comes from XMI11Export before registration, so a registered signal already
			// carries it.
			myID = XMI11Export.getModelID(this);
			if (XMI11Export.isUnisysExport())
			{
				XMI11Export.addSignal(this);
			}
		}
		public XMISignal(XMLWriter writer, System.String name):base(writer)
		{
			myName = SIGNAL;
			mySignalName = name;
			myID = XMI11Export.getModelID(this);
			if (XMI11Export.isUnisysExport())
			{
				XMI11Export.addSignal(this);
			}
		}
		
		public override void  writeXMI11Element()
		{
			Diagnostic.print("Writing out " + myName + ", name = " + mySignalName + ", id = " + myID);
			myWriter.writeStartTag(UML_PREFIX, myName);
			myWriter.writeAttribute(XMI_ID, myID);
			myWriter.writeAttribute(XMI_NAME, mySignalName, true);
			myWriter.writeAttribute(XMI_VISIB, XMI_VISIB_PUBLIC);
			myWriter.writeAttribute(XMI_SPECIF, XMI_SPECIF_FALSE);
			myWriter.writeCloseBrasket(true);
		}
		
		public override void  setProperties(System.Collections.Hashtable attributes)
		{
			base.setProperties(attributes);
			System.String name = (System.String) attributes[XMI_NAME];
			if (name != null)
			{
				mySignalName = name;
				// Without a current transition the name is only stored on the signal.
				XMITransition transition = XMI11Import.getCurrentTransition();
				if (transition != null)
					transition.setSendClause(mySignalName);
			}
		}
	}
}
