/*
 * Declares SAX-style attribute access. By index it yields the URI, local name, qualified name,
 * type and value; by name it yields the index, type or value.
 */
namespace org.xml.sax;


public interface Attributes
{
   int getLength();
   string getURI(int index);
   string getLocalName(int index);
   string getQName(int index);
   string getType(int index);
   string getValue(int index);
   int getIndex(string uri, string localPart);
   int getIndex(string qName);
   string getType(string uri, string localName);
   string getType(string qName);
   string getValue(string uri, string localName);
   string getValue(string qName);
}
