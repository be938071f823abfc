/*
 * Declares a collector that gathers Entity elements, reports its count and emptiness, and has a
 * write method taking an XMLWriter.
 */
namespace Elrevia.Together.XMIExchange.util;

using Elrevia.Together.OpenAPI3.Model.Elements;

public interface ElementCollector
{
   void addElement(Entity element);
   bool isEmpty();
   void write(XMLWriter writer);
   int getCount();
}
