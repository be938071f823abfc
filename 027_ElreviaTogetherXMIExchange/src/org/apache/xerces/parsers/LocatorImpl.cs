/*
 * Holds a line and column pair, set once by the constructor, used to attach a position to parse
 * errors.
 */
namespace org.apache.xerces.parsers;

public class LocatorImpl
   : org.xml.sax.Locator
{
   public LocatorImpl(int lineNumber, int columnNumber)
   {
      this.lineNumber = lineNumber;
      this.columnNumber = columnNumber;
   }
   
   public int getLineNumber()
   {
      return lineNumber;
   }

   public int getColumnNumber()
   {
      return columnNumber;
   }

   private int lineNumber;
   private int columnNumber;
}
