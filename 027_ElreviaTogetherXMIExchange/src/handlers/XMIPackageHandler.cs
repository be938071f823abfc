using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    /// <summary>
    /// Builds a package and creates its tool element at once, so nested elements have a parent to
    /// attach to.
    /// </summary>
    public class XMIPackageHandler : SimpleHandler
    {
        protected internal override XMIElement createXMIElement()
        {
            added = false;
            return new XMIPackage();
        }

        protected internal override void init(Entity parent, XMIElement xmiElement)
        {
            base.init(parent, xmiElement);
            myRwiElement = myXMIElement.createRwiElement(parent);
        }
    }
}
