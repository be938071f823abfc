/*
 * Declares element creators with an integer priority, where createElement takes the parent first
 * and then the element.
 */
namespace Elrevia.Together.XMIExchange.Registry;

using elements;

public interface IXMIElementCreator
{
   int getPriority();
   void createElement(XMIElement parent, XMIElement element);
}
