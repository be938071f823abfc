/*
 * Runs one numbered pass of the XMI 1.1 import as a ModelBatchProcessor callback. Pass 1 parses
 * the input with the given parser and root handler, then calls XMI11Import.PostCreateElements.
 * Passes 2 to 4 call CreateElements and PostCreateElements with the pass number as a string. Any
 * other number only prints a message. Errors are returned as the result object rather than thrown,
 * and null means the pass finished.
 */
using System;
namespace Elrevia.Together.XMIExchange.util
{
	using ModelBatchProcessor = Elrevia.Together.OpenAPI3.Model.Utils.Batch.ModelBatchProcessor;
	using Elrevia.Together.XMIExchange.handlers;
	
	public class XMIImportProcessor : ModelBatchProcessor
	{
		private int m_Pass;
		private XMLParser m_Parser;
		private org.xml.sax.InputSource m_Input;
		private XMIHandler m_Handler;
		
		public XMIImportProcessor(int pass, XMLParser parser, org.xml.sax.InputSource stream, XMIHandler root)
		{
			m_Pass = pass;
			m_Parser = parser;
			m_Input = stream;
			m_Handler = root;
		}
		
		/// <summary> Callback method of the ModelBatchProcessor interface.</summary>
		public virtual System.Object Process(System.Object[] data)
		{
			Diagnostic.print("");
			Diagnostic.print(" ---- BATCH #" + m_Pass);
			Diagnostic.print("");
			try
			{
				System.String passString = System.Convert.ToString(m_Pass);
				switch (m_Pass)
				{
					
					case 1: 
						m_Parser.parse(m_Input, m_Handler);
						XMI11Import.PostCreateElements();
						break;
					
					case 2: 
						XMI11Import.CreateElements(passString);
						XMI11Import.PostCreateElements(passString);
						break;
					
					case 3: 
						XMI11Import.CreateElements(passString);
						XMI11Import.PostCreateElements(passString);
						break;
					
					case 4: 
						XMI11Import.CreateElements(passString);
						XMI11Import.PostCreateElements(passString);
						break;
					
					default: 
						Diagnostic.print("!!! unexpected pass number");
						break;

							
				}
				
			}
			catch (System.Threading.ThreadInterruptedException e)
			{
				// An interruption or an XMIException is handed back unchanged as the result.
				return e;
			}
			catch (XMIException e)
			{
				return e;
			}
			catch (System.Exception e)
			{
				// Every other exception, a CancelException included, becomes a new
				// ThreadInterruptedException. Only errors that are not cancellations are printed
				// first.
				if (!(e is CancelException))
					Diagnostic.printError(new XMIException("xmi.import.error.unknown1", e.Message));
				// 'cancel' exception
				return new System.Threading.ThreadInterruptedException();
			}
			return null;
		}
	}
}
