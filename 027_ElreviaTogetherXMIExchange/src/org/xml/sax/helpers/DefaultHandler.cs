using System;

namespace org.xml.sax.helpers {

  using System;
  using Attributes = org.xml.sax.Attributes;
  using Locator = org.xml.sax.Locator;
  using SAXParseException = org.xml.sax.SAXParseException;
  using XMLReader = org.xml.sax.XMLReader;

/// <summary> Default handler for SAX2 events.
  /// 
  /// <p>This class is available as a convenience base class for SAX2
  /// applications: it provides default implementations for the
  /// content and error callbacks.</p>
  /// 
  /// <p>You can subclass this class and override only the methods you
  /// are interested in, and your remaining methods will do nothing.</p>
  /// 
  /// <p>Note that parser writers are allowed to set <em>any</em> the
  /// handlers to null after a document has been parsed, in order to
  /// release memory -- so handlers should never assume that the values
  /// set in {@link org.xml.sax.XMLReader#setContentHandler setContentHandler},
  /// {@link org.xml.sax.XMLReader#setErrorHandler setErrorHandler},
  /// and so forth are still non-null after a parse has ended.</p>
  /// 
  /// </summary>
  /// <since> SAX 2.0 
  /// </since>
  /// <seealso cref="org.xml.sax.XMLReader">
  /// </seealso>
  /// <seealso cref="org.xml.sax.ContentHandler">
  /// </seealso>
  /// <seealso cref="org.xml.sax.ErrorHandler">
  /// </seealso>
  public class DefaultHandler
  {
    
    
    // Default implementation for ContentHandler.
    
    /// <summary> Receive notification of the beginning of a document.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method in a subclass to take specific actions at the beginning
    /// of a document (such as allocating the root node of a tree or
    /// creating an output file).</p>
    /// 
    /// </summary>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception. 
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#startDocument">
    /// </seealso>
    public virtual void  startDocument()
    {
    }
    
    /// <summary> Receive notification of the end of a document.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method in a subclass to take specific actions at the end of
    /// a document (such as finalising a tree or closing an output
    /// file).</p>
    /// 
    /// </summary>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception. 
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#endDocument">
    /// </seealso>
    public virtual void  endDocument()
    {
    }
    
    /// <summary> Begin the scope of a prefix-URI Namespace mapping.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method in a subclass to take specific actions at the beginning
    /// of a prefix mapping.</p>
    /// 
    /// </summary>
    /// <param name="prefix">The Namespace prefix being declared.
    /// </param>
    /// <param name="uri">The Namespace URI mapped to the prefix.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any exception, possibly wrapping
    /// another exception.  
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#startPrefixMapping">
    /// </seealso>
    public virtual void  startPrefixMapping(System.String prefix, System.String uri)
    {
    }
    
    /// <summary> End the scope of a prefix-URI Namespace mapping.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method in a subclass to take specific actions at the end of
    /// a prefix mapping.</p>
    /// 
    /// </summary>
    /// <param name="prefix">The prefix that was being mapping.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any exception, possibly wrapping
    /// another exception.  
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#endPrefixMapping">
    /// </seealso>
    public virtual void  endPrefixMapping(System.String prefix)
    {
    }
    
    /// <summary> Receive notification of the beginning of an element.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method in a subclass to take specific actions at the start of
    /// each element (such as allocating a new tree node or writing
    /// output to a file).</p>
    /// 
    /// </summary>
    /// <param name="uri">The Namespace URI, or the empty string if the
    /// element has no Namespace URI or if Namespace
    /// processing is not being performed.
    /// </param>
    /// <param name="localName">The local name (without prefix), or the
    /// empty string if Namespace processing is not being
    /// performed.
    /// </param>
    /// <param name="qName">The qualified name (with prefix), or the
    /// empty string if qualified names are not available.
    /// </param>
    /// <param name="attributes">The attributes attached to the element.  If
    /// there are no attributes, it shall be an empty
    /// Attributes object.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception.
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#startElement">
    /// </seealso>
    public virtual void  startElement(System.String uri, System.String localName, System.String qName, Attributes attributes)
    {
    }
    
    /// <summary> Receive notification of the end of an element.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method in a subclass to take specific actions at the end of
    /// each element (such as finalising a tree node or writing
    /// output to a file).</p>
    /// 
    /// </summary>
    /// <param name="uri">The Namespace URI, or the empty string if the
    /// element has no Namespace URI or if Namespace
    /// processing is not being performed.
    /// </param>
    /// <param name="localName">The local name (without prefix), or the
    /// empty string if Namespace processing is not being
    /// performed.
    /// </param>
    /// <param name="qName">The qualified name (with prefix), or the
    /// empty string if qualified names are not available.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception.
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#endElement">
    /// </seealso>
    public virtual void  endElement(System.String uri, System.String localName, System.String qName)
    {
    }
    
    /// <summary> Receive notification of character data inside an element.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method to take specific actions for each chunk of character data
    /// (such as adding the data to a node or buffer, or printing it to
    /// a file).</p>
    /// 
    /// </summary>
    /// <param name="ch">The characters.
    /// </param>
    /// <param name="start">The start position in the character array.
    /// </param>
    /// <param name="length">The number of characters to use from the
    /// character array.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception.
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#characters">
    /// </seealso>
    public virtual void  characters(char[] ch, int start, int length)
    {
    }
    
    /// <summary> Receive notification of ignorable whitespace in element content.
    /// 
    /// <p>By default, do nothing.  Application writers may override this
    /// method to take specific actions for each chunk of ignorable
    /// whitespace (such as adding data to a node or buffer, or printing
    /// it to a file).</p>
    /// 
    /// </summary>
    /// <param name="ch">The whitespace characters.
    /// </param>
    /// <param name="start">The start position in the character array.
    /// </param>
    /// <param name="length">The number of characters to use from the
    /// character array.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception.
    /// </exception>
    /// <seealso cref="org.xml.sax.ContentHandler#ignorableWhitespace">
    /// </seealso>
    public virtual void  ignorableWhitespace(char[] ch, int start, int length)
    {
    }
    
    // Default implementation for ErrorHandler.
    
    /// <summary> Receive notification of a parser warning.
    /// 
    /// <p>The default implementation does nothing.  Application writers
    /// may override this method in a subclass to take specific actions
    /// for each warning, such as inserting the message in a log file or
    /// printing it to the console.</p>
    /// 
    /// </summary>
    /// <param name="e">The warning information encoded as an exception.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception.
    /// </exception>
    /// <seealso cref="org.xml.sax.ErrorHandler#warning">
    /// </seealso>
    /// <seealso cref="org.xml.sax.SAXParseException">
    /// </seealso>
    public virtual void  warning(SAXParseException e)
    {
    }
    
    /// <summary> Receive notification of a recoverable parser error.
    /// 
    /// <p>The default implementation does nothing.  Application writers
    /// may override this method in a subclass to take specific actions
    /// for each error, such as inserting the message in a log file or
    /// printing it to the console.</p>
    /// 
    /// </summary>
    /// <param name="e">The warning information encoded as an exception.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception.
    /// </exception>
    /// <seealso cref="org.xml.sax.ErrorHandler#warning">
    /// </seealso>
    /// <seealso cref="org.xml.sax.SAXParseException">
    /// </seealso>
    public virtual void  error(SAXParseException e)
    {
    }
    
    /// <summary> Report a fatal XML parsing error.
    /// 
    /// <p>The default implementation throws a SAXParseException.
    /// Application writers may override this method in a subclass if
    /// they need to take specific actions for each fatal error (such as
    /// collecting all of the errors into a single report): in any case,
    /// the application must stop all regular processing when this
    /// method is invoked, since the document is no longer reliable, and
    /// the parser may no longer report parsing events.</p>
    /// 
    /// </summary>
    /// <param name="e">The error information encoded as an exception.
    /// </param>
    /// <exception cref="org.xml.sax.SAXException">
    /// Any SAX exception, possibly
    /// wrapping another exception.
    /// </exception>
    /// <seealso cref="org.xml.sax.ErrorHandler#fatalError">
    /// </seealso>
    /// <seealso cref="org.xml.sax.SAXParseException">
    /// </seealso>
    public virtual void  fatalError(SAXParseException e)
    {
      // Rethrowing ends the parse; subclasses that override this must still stop regular
      // processing.
      throw e;
    }
  }
}
