/*
 * Parses XML with a Xerces SAX parser and forwards events to a chain of XMLParserHandler objects.
 * On each start tag, the current handler and text buffer are pushed. The handler's startElement
 * then returns the child's handler, which for ownedMember, ownedOperation, ownedAttribute,
 * ownedParameter and uml-typed elements is chosen by xmi:type. On each end tag, the collected text
 * goes to the child handler, both stacks are popped, and the restored parent handler gets
 * endElement. Stub objects stand in for null, and SAX failures leave parse as
 * ThreadInterruptedException.
 */
using System;
using XMLParserHandler = Elrevia.Together.XMIExchange.handlers.XMLParserHandler;

namespace Elrevia.Together.XMIExchange.handlers {
	using System;
	using System.Collections;
	using System.Text;
	using System.Threading;
	using Attributes = org.xml.sax.Attributes;
	using InputSource = org.xml.sax.InputSource;
	using Locator = org.xml.sax.Locator;
	using SAXParseException = org.xml.sax.SAXParseException;
	using XMLReader = org.xml.sax.XMLReader;
	using DefaultHandler = org.xml.sax.helpers.DefaultHandler;

	using Model = Elrevia.Together.OpenAPI3.Model;
	using ModelElements = Elrevia.Together.OpenAPI3.Model.Elements;

	using Diagnostic = Elrevia.Together.XMIExchange.util.Diagnostic;
	using XMIException = Elrevia.Together.XMIExchange.util.XMIException;
	using XMIInterchangeMessages = Elrevia.Together.XMIExchange.util.XMIInterchangeMessages;

	using XMIProgressIndicator = Elrevia.Together.XMIExchange.util.XMIProgressIndicator;

	using XMIElement = Elrevia.Together.XMIExchange.elements.XMIElement;

	/// <summary> Drives a SAX parser and passes its events on to a stack of
	/// XMLParserHandler objects.
	/// </summary>
	public class XMLParser:org.xml.sax.helpers.DefaultHandler
	{
		// constants that introduce different parsing run completion state
		public const int OK = 0;
		public const int ERROR = 1;
		/// <summary>
		/// parse never changes ret, so it returns OK on every path that returns. These values
		/// differ from XMLParserError's WARNING, ERROR and FATAL codes.
		/// </summary>
		public const int IOEXCEPTION = 2;

		/// <summary> 
		///  some stub stuff to avoid null-checking
		/// </summary>
		public class XMLParserHandlerImpl : XMLParserHandler
		{
			public virtual XMLParserHandler startElement(System.String url, System.String localName, System.String qName)
			{
				// Returning itself means every descendant of an unhandled element is also handled
				// by the stub.
				return this;
			}
			
			public virtual void  setAttribute(System.String url, System.String localName, System.String value)
			{
			}

			public virtual void setAttrLIst(System.Collections.Hashtable table)
			{				
			}
			public virtual void  setValue(System.String value)
			{
			}
			
			public virtual void  endElement(System.String url, System.String localName, System.String qName)
			{
			}
			
			public virtual void  setErrorHandler(XMIErrorHandler errorHandler)
			{
			}
			
			public virtual XMLParserErrorHandler getErrorHandler()
			{
				return null;
			}
		}
		/// <summary>
		/// A shared sentinel: comparing against this instance means no text has been collected.
		/// characters swaps it for a fresh builder before appending, so it stays empty.
		/// </summary>
		private static System.Text.StringBuilder ourStubBuffer = new System.Text.StringBuilder();
		
		/// <summary>
		/// Replaces a null handler from startElement and an empty stack in endElement, so callbacks
		/// need no null checks.
		/// </summary>
		private static XMLParserHandler ourStubHandler = new XMLParserHandlerImpl();
		
		private long processedElementsCount;
		private org.xml.sax.XMLReader myParser;
		private XMLParserHandler myHandler;
		
		/// <summary>
		/// The two stacks move in step: each startElement pushes one handler and one buffer, and
		/// each endElement pops one of each.
		/// </summary>
		private System.Collections.ArrayList myHandlerStack;
		private System.Collections.ArrayList myBufferStack;
		
		private XMLParserErrorHandler myErrorHandler;
		
		private System.String myErrorMessage;
		private System.Text.StringBuilder myBuffer;
		private System.IO.IOException myIOException;
		private org.xml.sax.InputSource myInput;
		private bool myTrim;
		
		/// <summary> Constructs a SAX parser.</summary>
		public XMLParser()
		{
			setTrim(true);
		}
		
		/// <summary> Parse an XML document and pass its events on to the given handler.
		/// </summary>
		/// <param name="input">The input source of the document.
		/// </param>
		/// <param name="handler">The handler that receives the root element.
		/// </param>
		public virtual int parse(org.xml.sax.InputSource input, XMLParserHandler handler)
		{
			// If handler is null, nothing is parsed and OK is returned. Otherwise a new SAXParser
			// is made for each call, with this object as both its content handler and error
			// handler.
			int ret = OK;
			myInput = input;
			try
			{
				
				myErrorMessage = null;
				myIOException = null;
				
				myHandler = handler;
				if (myHandler != null)
				{
					myHandlerStack = new System.Collections.ArrayList();
					myBufferStack = new System.Collections.ArrayList();
					myBuffer = ourStubBuffer;
					myParser = new org.apache.xerces.parsers.SAXParser();
					myParser.setContentHandler(this);
					myParser.setErrorHandler(this);
					myParser.parse(input);
				}
			}
			catch (org.xml.sax.SAXException e)
			{
				myErrorMessage = e.Message;
				// A SAXException whose message is exactly "canceled" becomes a
				// ThreadInterruptedException with no message and is not logged.
				if ("canceled".Equals(myErrorMessage))
				{
					throw new ThreadInterruptedException();
				}
				else
				{
					/*SAXException was thrown because of a real problem - it should be 
					* reported to log 
					*/
					Diagnostic.printError(new XMIException("SAXException", myErrorMessage));
					// Any other SAX failure is logged and then also surfaces as
					// ThreadInterruptedException, carrying the localized CancelMessage text.
					throw new ThreadInterruptedException(XMIInterchangeMessages.getString("CancelMessage"));
				}
			}
			
			// Runs only when parse ends without an exception. After a throw, the state stays until
			// collapseParsing or the next parse.
			if (myHandlerStack != null)
			{
				myHandlerStack.Clear();
			}
			if (myBufferStack != null)
			{
				myBufferStack.Clear();
			}
			myHandlerStack = null;
			myBufferStack = null;
			myBuffer = null;
			myParser = null;
			
			return ret;
		}
        
		/// <summary> Allow an application to request trimming of whitespace in returned XMI
		/// names, values, etc.
		/// 
		/// <p>By default the parser object should trim the whitespace</p>
		/// </summary>
		/// <param name="trim">If true then the whitespace will be trimmed.
		/// </param>
		virtual public void setTrim(bool trim)
		{
			myTrim = trim;
		}

		virtual public System.String getErrorMessage()
		{
			return myErrorMessage;
		}

		virtual public System.IO.IOException getIOException()
		{
			return myIOException;
		}

		virtual public void  setErrorHandler(XMIErrorHandler handler)
		{
			myErrorHandler = handler;
		}
		
		// content callbacks
		
		public override void  startDocument()
		{
		}
        
		public override void  endDocument()
		{
		}
		
		public override void startElement(System.String uri, System.String localName, System.String qName, org.xml.sax.Attributes attributes)
		{
			int xmiLoadedSize = 0;
			int totalSize = 0;
			// fill progress bar
			try
			{
				xmiLoadedSize = Elrevia.Together.XMIExchange.util.XMIProgressIndicator.getProgress().getCurStepTotal();
				System.IO.Stream fis = myInput.getStreamReader().BaseStream;
				// Progress is set to the step total minus measureCount of the bytes still unread.
				// For example, a total of 100 and a count of 40 set it to 60. Any failure here is
				// logged, and parsing continues.
				totalSize = Elrevia.Together.XMIExchange.util.XMIProgressIndicator.getProgress().measureCount((int) (fis.Length-fis.Position));
				fis = null;
				Elrevia.Together.XMIExchange.util.XMIProgressIndicator.getProgress().setProgress(null, xmiLoadedSize - totalSize);
				// Pumps the Windows Forms message queue so the progress display can repaint during
				// the parse.
				System.Windows.Forms.Application.DoEvents();
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				Diagnostic.print("Exception while fill progress bar: " + e.Message + " total = " + xmiLoadedSize + " left = " + totalSize + " current = " + (xmiLoadedSize - totalSize));
			}
			// ---
			Diagnostic.print("Processing element " + qName);
			// Text collected before a child opens is kept only if it has a character other than
			// newline, carriage return or space. With trimming off, isValidBuffer is false, so
			// that text is always dropped.
			if (!isValidBuffer())
			{
				myBuffer = ourStubBuffer;
			}
			myBufferStack.Add(myBuffer);
			// The child starts with the stub buffer and the parent's handler is saved, so
			// endElement can restore both.
			myBuffer = ourStubBuffer;
			myHandlerStack.Add(myHandler);
			
			System.String type = attributes.getValue("xmi:type");
			if (qName.Equals("uml:Model"))
			{
				myHandler = myHandler.startElement(uri, localName, qName);
			}
			else if (localName.Equals("ownedMember") && type != null)
			{
				// For ownedMember with xmi:type, the handler sees the local name derived from the
				// type and the type as qName, not the element's own names.
				System.String hintName = Elrevia.Together.XMIExchange.util.XMI11Import.getLocalName(type);
				myHandler = myHandler.startElement(uri, hintName, type);
			}
			else if (localName.Equals("ownedOperation"))
			{
				if (type == null)
				{
					// ownedOperation, ownedAttribute and ownedParameter fall back to a default UML
					// type when xmi:type is absent.
					type = "uml:Operation";
				}
				System.String hintName = Elrevia.Together.XMIExchange.util.XMI11Import.getLocalName(type);
				myHandler = myHandler.startElement(uri, hintName, type);
			}
			else if (localName.Equals("ownedAttribute"))
			{
				if (type == null)
				{
					type = "uml:Attribute";
				}
				System.String hintName = Elrevia.Together.XMIExchange.util.XMI11Import.getLocalName(type);
				myHandler = myHandler.startElement(uri, hintName, type);
			}
			else if (localName.Equals("ownedParameter"))
			{
				if (type == null)
				{
					type = "uml:Parameter";
				}
				System.String hintName = Elrevia.Together.XMIExchange.util.XMI11Import.getLocalName(type);
				myHandler = myHandler.startElement(uri, hintName, type);
			}
			else if (qName != null && "uml".Equals(Elrevia.Together.XMIExchange.util.XMI11Import.getNamespace(type)))
			{
				System.String hintName = Elrevia.Together.XMIExchange.util.XMI11Import.getLocalName(type);
				myHandler = myHandler.startElement(uri, hintName, type);
			}
			else
			{
				myHandler = myHandler.startElement(uri, localName, qName);
			}
			
			if (myHandler == null)
			{
				// From here on, the stub absorbs this element and all of its children.
				myHandler = ourStubHandler;
			}
			
			if (myHandler != ourStubHandler)
			{
				int attrLen = attributes.getLength();
				System.Text.StringBuilder attributesText = new System.Text.StringBuilder("\tAttributes : ");
				for (int i = 0; i < attrLen; i++)
				{
					attributesText.Append(attributes.getLocalName(i) + " = '" + attributes.getValue(i) + "' ");
				}
				Diagnostic.print(attributesText.ToString());
				// Attributes are keyed by local name and leave out xmi:type, so a later attribute
				// with the same local name overwrites an earlier one. With no attributes,
				// setAttrLIst is not called. With only xmi:type, it gets an empty table.
				System.Collections.Hashtable table = null;
				if (attrLen > 0)
				{
					table = new System.Collections.Hashtable(attrLen);
				}
				for (int i = 0; i < attrLen; i++)
				{
					if (!"xmi:type".Equals(attributes.getQName(i)))
					{
						System.String attrName = attributes.getLocalName(i);
						System.String value = attributes.getValue(i);
						table[attrName] = value;
					}
				}

				if (table != null)
				{
					myHandler.setAttrLIst(table);
				}
			}
		}

		public override void  characters(char[] charArray, int start, int length)
		{
			// SAX may deliver one text run in several calls; each chunk is appended to the
			// element's own lazily created buffer.
			if (myBuffer == ourStubBuffer)
			{
				myBuffer = new System.Text.StringBuilder();
			}
			myBuffer.Append(charArray, start, length);
		}
		/// <summary>
		/// Returns true at the first character that is not newline, carriage return or space, so a
		/// tab counts as content. Returns false for an empty buffer.
		/// </summary>
		private bool isValidBuffer()
		{
			//this aims to check content of buffer on presence of non-space symbols
			if (myTrim)
			{
				int length = myBuffer.Length;
				for (int i = 0; i < length; i++)
				{
					switch (myBuffer[i])
					{
						
						case '\n': 
							continue;
						
						case '\r': 
							continue;
						
						case ' ': 
							continue;
						
						default: 
							return true;
						
					}
				}
			}
			return false;
		}
		
		public override void  endElement(System.String uri, System.String localName, System.String qName)
		{
			if (myBuffer != ourStubBuffer)
			{
				if (myTrim)
				{
					// Moves from forward and to backward past newlines, carriage returns and
					// spaces. For example, " ab\n" gives from 1 and to 2, so setValue receives
					// "ab".
					int from = 0, to = myBuffer.Length - 1;
					while (from <= to)
					{
						switch (myBuffer[from])
						{
							
							case '\n': 
								++from;
								continue;
							
							case '\r': 
								++from;
								continue;
							
							case ' ': 
								++from;
								continue;
							
							default: 
								break;
							
						}
						// The break under default leaves only the switch; this break ends the
						// scan.
						break;
					}
					while (from <= to)
					{
						switch (myBuffer[to])
						{
							
							case '\n': 
							case '\r': 
							case ' ': 
								--to;
								continue;
							
							default: 
								break;
							
						}
						break;
					}
					// Text made only of whitespace leaves from past to, so setValue is not called.
					if (from <= to)
					{
						myHandler.setValue(myBuffer.ToString().Substring(from, (to + 1) - from));
					}
				}
				else
				{
					myHandler.setValue(myBuffer.ToString());
				}
			}
			
			// The popped handler is the parent, and endElement goes to that parent rather than to
			// the handler that got the text.
			myHandler = (myHandlerStack.Count == 0) ? ourStubHandler : (XMLParserHandler) SupportClass.StackSupport.Pop(myHandlerStack);
			
			myBuffer = (myBufferStack.Count == 0) ? ourStubBuffer : (System.Text.StringBuilder) SupportClass.StackSupport.Pop(myBufferStack);
			myHandler.endElement(uri, localName, qName);
		}
		
		// error callbacks
		
		public override void  warning(org.xml.sax.SAXParseException exception)
		{
			checkError(XMLParserError.WARNING, exception);
		}
		
		public override void  error(org.xml.sax.SAXParseException exception)
		{
			checkError(XMLParserError.ERROR, exception);
		}
		
		public override void  fatalError(org.xml.sax.SAXParseException exception)
		{
			checkError(XMLParserError.FATAL, exception);
		}
		
		private void  checkError(int severity, org.xml.sax.SAXParseException saxe)
		{
			// An exception is rethrown only when an error handler is set and judges the error
			// critical. Without one, warnings, errors and fatal errors all return here silently.
			if (myErrorHandler != null)
			{
				if (myErrorHandler.isCritical(new XMLParserError(severity, saxe.Message, saxe.getLineNumber(), saxe.getColumnNumber())))
				{
					throw saxe;
				}
			}
		}
		
		/// <summary> Collapse the parsing process for any error - a fatal error,
		/// a non-recoverable error, etc.
		/// </summary>
		public virtual void  collapseParsing()
		{
			Diagnostic.print("Collapsing parsing");
			// Only releases the stacks, buffer and parser reference and makes no call on the
			// parser. It does nothing if no parse has set up the stacks.
			if (myHandlerStack != null)
			{
				while (myHandlerStack.Count != 0)
				{
					SupportClass.StackSupport.Pop(myHandlerStack);
				}
				myHandlerStack = null;
				myBufferStack = null;
				myBuffer = null;
				myParser = null;
				Diagnostic.print("Collapsing parsing done");
			}
		}

		public virtual long getElementsCount()
		{
			return processedElementsCount;
		}
	}

	/// <summary>
	/// Holds the severity, message, line and column from a SAXParseException. Its internal
	/// constructor is used by XMLParser.checkError.
	/// </summary>
	public class XMLParserError
	{
		public const int WARNING = 1;
		public const int ERROR = 2;
		public const int FATAL = 3;
		private int mySeverity;
		private System.String myMessage;
		private int myColumn;
		private int myLine;

		internal XMLParserError(int sev, System.String msg, int line, int col)
		{
			mySeverity = sev;
			myMessage = msg;
			myLine = line;
			myColumn = col;
		}

		public virtual int getSeverity()
		{
			return mySeverity;
		}

		public virtual System.String getMessage()
		{
			return myMessage;
		}

		public virtual int getColumn()
		{
			return myColumn;
		}

		public virtual int getLine()
		{
			return myLine;
		}
	}
}
