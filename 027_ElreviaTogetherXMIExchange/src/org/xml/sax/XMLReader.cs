/*
 * Declares a SAX-style reader: set the content and error handlers, then call parse with an
 * InputSource.
 */
namespace org.xml.sax;

using org.xml.sax.helpers;

public interface XMLReader
{
    void setContentHandler(DefaultHandler handler);
    DefaultHandler getContentHandler();
    void setErrorHandler(DefaultHandler handler);
    DefaultHandler getErrorHandler();
    void parse(InputSource input);
}
