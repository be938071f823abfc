/*
 * Declares a parser event handler that receives element starts and ends, text values and attribute
 * tables. Because startElement returns an XMLParserHandler, the handler it returns may differ from
 * the receiver.
 */
namespace Elrevia.Together.XMIExchange.handlers;

using System;
using System.Collections;

public interface XMLParserHandler
{
   XMLParserHandler startElement(
         String uri, 
         String localName, 
         String qName);
      
   void endElement(
         String uri, 
         String localName, 
         String qName);
         
   void setValue(String value);

   void setAttrLIst(Hashtable list);

   XMLParserErrorHandler getErrorHandler();
}
