using System.Collections;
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

        /// <summary>
        /// The package exists before its attributes are read, so no creator names it (an element
        /// with a tool element is left out of creation): it takes its name and visibility here.
        /// </summary>
        public override void setAttrLIst(Hashtable table)
        {
            base.setAttrLIst(table);
            myXMIElement.setEntityProperties();
        }
    }
}
