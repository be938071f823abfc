/*
 * Exception for SAX failures that carries either a message or a wrapped exception. getMessage
 * falls back to the wrapped exception's message when Message is null.
 */
namespace org.xml.sax;

using System;

public class SAXException
   : Exception
{

   public SAXException(string message)
      : base(message)
   {
      exception = null;
   }

   public SAXException(Exception e)
   {
      exception = e;
   }

   public string getMessage()
   {
      string message = this.Message;
      
      if ((message == null) && (exception != null))
      {
         return exception.Message;
      }
      
      return message;
   }

   private Exception exception;
}
