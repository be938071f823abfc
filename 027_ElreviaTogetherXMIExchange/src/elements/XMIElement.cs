/*
 * Declares an XMI element that takes a text value and a Hashtable of attributes, creates or holds
 * an Entity under a parent Entity, and exposes getXMIID and getRegClass strings.
 */
namespace Elrevia.Together.XMIExchange.elements;

using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;

public interface XMIElement
{
   void writeXMI11Element();
   Entity createRwiElement(Entity parent);
   
   void setValue(string value);
   void setProperties(Hashtable attributes);
   void setEntityProperties();
   
   Entity getRwiElement();
   void setRwiElement(Entity entity);
   string getXMIID();
   
   string getRegClass();
}
