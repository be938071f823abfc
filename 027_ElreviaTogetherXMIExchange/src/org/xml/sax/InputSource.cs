/*
 * Wraps the StreamReader a parser reads from. The reader is given through the constructor or set
 * later, and it may be null.
 */
namespace org.xml.sax;
using System.IO;

public class InputSource
{

   public InputSource()
   {
   }

   public InputSource(StreamReader inputStream)
   {
      setStreamReader(inputStream);
   }

   public void setStreamReader(StreamReader streamReader)
   {
      this.streamReader = streamReader;
   }
   
   public StreamReader getStreamReader()
   {
      return streamReader;
   }

   private StreamReader streamReader;
}
