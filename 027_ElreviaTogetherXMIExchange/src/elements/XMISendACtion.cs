/*
 * Writes a send action in XMI 1.1 during export, optionally carrying a signal. The event-name
 * constructor builds an XMISignal only for a non-null, non-empty name. writeXMI11Content appends
 * that signal after the base action content inside a SendAction.signal wrapper; without a signal
 * nothing extra is written.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	using System;
	using XMLWriter = Elrevia.Together.XMIExchange.util.XMLWriter;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using XMIException = Elrevia.Together.XMIExchange.util.XMIException;
	using Diagnostic = Elrevia.Together.XMIExchange.util.Diagnostic;
	using InterchangeUtils = Elrevia.Together.XMIExchange.util.InterchangeUtils;
	using XMIImportUtils = Elrevia.Together.XMIExchange.util.XMIImportUtils;
	using XMI11Export = Elrevia.Together.XMIExchange.util.XMI11Export;
	
	
	public class XMISendAction:XMIAction
	{
		public const System.String SENDACTION_SIGNAL = SENDACTION + ".signal";
		public const System.String SENDACTION = "SendAction";
		
		private XMISignal myXMISignal;
		
		public override System.String getRegClass()
		{
			return "xmi:send_action";
		}
		
		public XMISendAction():base()
		{
			
		}
		
		public XMISendAction(XMLWriter writer, System.String eventName):base()
		{
			
			myWriter = writer;
			myName = SENDACTION;
			init();
			
			if (eventName != null && eventName.Length != 0)
			{
				myXMISignal = new XMISignal(myWriter, eventName);
			}
		}
		
		override protected internal void  writeXMI11Content()
		{
			base.writeXMI11Content();
			if (myXMISignal != null)
			{
				
				// The wrapper is opened and closed around the signal's single self-closing tag.
				myWriter.writeStartTag(UML_PREFIX, SENDACTION_SIGNAL, true);
				
				myXMISignal.writeXMI11Element();
				
				//close signal tag ...
				myWriter.writeEndTag(UML_PREFIX, SENDACTION_SIGNAL);
			}
		}
	}
}
