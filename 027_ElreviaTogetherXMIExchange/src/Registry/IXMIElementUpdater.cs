/*
 * Declares element updaters whose update takes the element first and then its parent, and whose
 * getPriority returns a string.
 */
namespace Elrevia.Together.XMIExchange.Registry;

using elements;

public interface IXMIElementUpdater
{
   void update(XMIElement element, XMIElement parent);
   string getPriority();
}
