/*
 * Adds a line and column to SAXException, copied from the Locator at construction. Both stay -1
 * when the locator is null.
 */
namespace org.xml.sax;

public class SAXParseException
   : SAXException
{

   public SAXParseException(string message, Locator locator)
      : base(message)
   {
      if (locator != null)
      {
         lineNumber = locator.getLineNumber();
         columnNumber = locator.getColumnNumber();
      }
   }
   
   public int getLineNumber()
   {
      return lineNumber;
   }
   
   public int getColumnNumber()
   {
      return columnNumber;
   }
   
   private int lineNumber = -1;
   private int columnNumber = -1;
}
