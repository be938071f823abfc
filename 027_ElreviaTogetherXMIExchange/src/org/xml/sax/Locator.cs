/*
 * Declares read access to a line and column position.
 */
namespace org.xml.sax;


public interface Locator
{
   int getLineNumber();
   int getColumnNumber();
}
