/*
 * Implements SAX attribute access over a flat string array that holds five entries per attribute:
 * namespace URI, local name, qualified name, type and value. The array is filled only by the
 * constructor, and every other member just reads it.
 */
namespace org.apache.xerces.parsers;

using System;
using System.Collections;

public class AttributesImpl
   : org.xml.sax.Attributes
{
   public AttributesImpl(ArrayList propertiesList)
   {
      // Only whole groups of five count, so a list of 12 items gives 2 attributes and the last 2
      // items are dropped. Every copied item must be a string, because copying into a string[]
      // throws otherwise.
      length = propertiesList.Count / 5;
      
      list = new string[length * 5];
      
      propertiesList.CopyTo(0, list, 0, 5 * length);
   }

   public int getLength()
   {
      return length;
   }

   public string getURI(int index)
   {
      // An index outside 0 to length-1 gives null rather than an exception, and every index getter
      // below behaves the same way.
      if ((index >= 0) && (index < length))
         return list[index * 5 + 0];
      else
         return null;
   }

   public string getLocalName(int index)
   {
      if ((index >= 0) && (index < length))
         return list[index * 5 + 1];
      else
         return null;
   }

   public string getQName(int index)
   {
      if ((index >= 0) && (index < length))
         return list[index * 5 + 2];
      else
         return null;
   }

   public string getType(int index)
   {
      if ((index >= 0) && (index < length))
         return list[index * 5 + 3];
      else
         return null;
   }

   public string getValue(int index)
   {
      if ((index >= 0) && (index < length))
         return list[index * 5 + 4];
      else
         return null;
   }

   public int getIndex(string uri, string localName)
   {
      // A linear search that returns the first match, or -1 when nothing matches. SAXParser stores
      // an empty URI for every attribute, so for its attributes only an empty uri argument can
      // match.
      for (int i = 0; i < length; i++)
         if (list[i * 5].Equals(uri) && list[i * 5 + 1].Equals(localName))
            return i;

      return -1;
   }

   public int getIndex(string qName)
   {
      for (int i = 0; i < length; i++)
         if (list[i * 5 + 2].Equals(qName))
            return i;

      return -1;
   }

   public string getType(string uri, string localName)
   {
      for (int i = 0; i < length; i++)
         if (list[i * 5].Equals(uri) && list[i * 5 + 1].Equals(localName))
            return list[i * 5 + 3];

      return null;
   }

   public string getType(string qName)
   {
      for (int i = 0; i < length; i++)
         if (list[i * 5 + 2].Equals(qName))
            return list[i * 5 + 3];
      
      return null;
   }

   public string getValue(string uri, string localName)
   {
      for (int i = 0; i < length; i++)
         if (list[i * 5].Equals(uri) && list[i * 5 + 1].Equals(localName))
            return list[i * 5 + 4];
      
      return null;
   }

   public string getValue(string qName)
   {
      for (int i = 0; i < length; i++)
         if (list[i * 5 + 2].Equals(qName))
            return list[i * 5 + 4];
      
      return null;
   }

   /// <summary>
   /// Attribute i occupies list[5*i] through list[5*i+4].
   /// </summary>
   private string[] list;
   private int length;
}
