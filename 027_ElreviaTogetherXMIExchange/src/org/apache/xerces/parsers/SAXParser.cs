/*
 * Drives an XmlTextReader over an InputSource's StreamReader and turns its nodes into SAX-style
 * callbacks on a DefaultHandler. The callbacks cover document start and end, prefix mappings,
 * element start and end, character data and ignorable whitespace. Callers set the handlers and
 * then call parse; without a content handler the document is still read, but no callbacks fire.
 * Reader errors surface as a thrown SAXParseException, while errorHandler receives only non-fatal
 * reports.
 */
namespace org.apache.xerces.parsers;

using org.xml.sax;
using org.xml.sax.helpers;
using System;
using System.Collections;
using System.Text;
using System.Xml;

public class SAXParser : org.xml.sax.XMLReader
{

   public SAXParser()
   {
   }
   
   public void setContentHandler(DefaultHandler contentHandler)
   {
      this.contentHandler = contentHandler;
   }
   
   public DefaultHandler getContentHandler()
   {
      return contentHandler;
   }

   public void setErrorHandler(DefaultHandler errorHandler)
   {
      this.errorHandler = errorHandler;
   }
   
   public DefaultHandler getErrorHandler()
   {
      return errorHandler;
   }
   
   
   public void parse(InputSource input)
   {
      this.input = input;
      if (input == null)
      {
            throw new SAXException("InputSource cannot be null");
      }
      // A missing reader or a base stream that cannot be read raises SAXException before any
      // reading starts.
      if ((input.getStreamReader() == null) ||
          (input.getStreamReader().BaseStream.CanRead == false))
      {
          throw new SAXException("Read operation on stream not allowed");
      }
          
      parse();
   }

   private void parse()
   {
        bool firstElement = true;
      
        try
        {
            reader = new XmlTextReader(input.getStreamReader());
            // With a null resolver the reader does not fetch external entities or DTDs that the
            // document references.
            reader.XmlResolver = null;
            
            if (contentHandler != null)
                contentHandler.startDocument();
                
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // The emptiness flag and the names are read before the attribute loop,
                        // because MoveToAttribute moves the reader onto the attribute nodes.
                        bool isEmpty = reader.IsEmptyElement;
                        ArrayList attList = new ArrayList();
                        
                        string nameSpaceURI = reader.NamespaceURI;
                        string localName = reader.LocalName;
                        string qName = reader.Name;
                        
                        if (reader.HasAttributes)
                        {
                            for (int i = 0; i < reader.AttributeCount; i++)
                            {
                                reader.MoveToAttribute(i);
                                
                                // Only prefixed declarations on the first element become prefix
                                // mappings; for xmlns:UML the prefix passed is UML. A plain xmlns,
                                // and any declaration on a later element, is passed as an ordinary
                                // attribute.
                                if (firstElement && reader.Name.StartsWith("xmlns:"))
                                {
                                    if (contentHandler != null)
                                    {
                                        contentHandler.startPrefixMapping(reader.LocalName, reader.Value);
                                    }
                                }
                                else
                                {
                                    // Each attribute adds five entries in the order AttributesImpl
                                    // reads them: an empty URI, the local name, the qualified
                                    // name, the fixed type CDATA and the value.
                                    attList.Add("");
                                    attList.Add(reader.LocalName);
                                    attList.Add(reader.Name);
                                    attList.Add("CDATA");
                                    attList.Add(reader.Value);
                                }
                            }
                        }
                        if (contentHandler != null)
                        {
                           contentHandler.startElement(
                                 nameSpaceURI, 
                                 localName, 
                                 qName,
                                 new AttributesImpl(attList));
                        }

                        // XmlTextReader gives no EndElement node for an element such as <a/>, so
                        // endElement is raised here right after startElement.
                        if (isEmpty && contentHandler != null)
                           contentHandler.endElement(nameSpaceURI, localName, qName);
                        
                        firstElement = false;
                        break;
                    case XmlNodeType.EndElement:
                        string nameSpaceURI1 = reader.NamespaceURI;
                        string localName1 = reader.LocalName;
                        string qName1 = reader.Name;
                        
                        if (contentHandler != null)
                           contentHandler.endElement(nameSpaceURI1, localName1, qName1);
                        
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        // Each text or CDATA node is copied into a new array and passed whole in a
                        // single characters call starting at offset 0.
                        int length = reader.Value.Length;
                        char[] c = new char[length];
                        reader.Value.CopyTo(0, c, 0, length);
                        
                        if (contentHandler != null)
                            contentHandler.characters(c, 0, length);
                            
                        break;
                    case XmlNodeType.Attribute:
                        handleError("Attribute not expected here", reader.LineNumber, reader.LinePosition);
                        break;
                    case XmlNodeType.SignificantWhitespace:
                        int length1 = reader.Value.Length;
                        char[] characters1 = new char[length1];
                        reader.Value.CopyTo(0, characters1, 0, length1);
                        
                        if (contentHandler != null)
                            contentHandler.characters(characters1, 0, length1);
                            
                        break;
                    case XmlNodeType.Whitespace:
                        // Reuses length and c from the Text case, since the switch shares one
                        // scope. Insignificant whitespace goes to ignorableWhitespace instead of
                        // characters.
                        length = reader.Value.Length;
                        c = new char[length];
                        reader.Value.CopyTo(0, c, 0, length);
                        
                        if (contentHandler != null)
                            contentHandler.ignorableWhitespace(c, 0, length);
                            
                        break;
                    // Comments, processing instructions and any other node types match no case and
                    // are dropped.
                    case XmlNodeType.EndEntity:
                        break;
                    case XmlNodeType.XmlDeclaration:
                        break;
                }
            }
            
            if (contentHandler != null)
                contentHandler.endDocument();
        }
        catch (XmlException xmle)
        {
            // Only XmlException is converted, keeping its line and position. Exceptions thrown by
            // handler callbacks propagate unchanged, and in both cases endDocument is not called.
            throw new SAXParseException(xmle.Message, new LocatorImpl(xmle.LineNumber, xmle.LinePosition));
        }
   }
   
   /// <summary>
   /// Reports a non-fatal error at the given row and column without throwing. Without an error
   /// handler the report is dropped.
   /// </summary>
   private void handleError(String msg, int row, int col)
   {
       Locator locator = new LocatorImpl(row, col);
       
       if (errorHandler != null)
           errorHandler.error(new SAXParseException(msg, locator));
   }
   
   private DefaultHandler contentHandler;
   private DefaultHandler errorHandler;
   private InputSource input;
   private System.Xml.XmlTextReader reader;
   private StringBuilder sb;
}
