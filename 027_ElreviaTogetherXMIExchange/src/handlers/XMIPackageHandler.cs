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

        /// <summary>
        /// The package is created once its attributes are read, before its children, so it is
        /// created under its own name: a Delphi package created under the default name and renamed
        /// afterwards shared its unit with the next package created under that default name. No
        /// creator names it (an element with a tool element is left out of creation): it takes its
        /// visibility here.
        /// </summary>
        public override void setAttrLIst(Hashtable table)
        {
            base.setAttrLIst(table);
            myRwiElement = myXMIElement.createRwiElement(myRwiElement);
            myXMIElement.setEntityProperties();
        }
    }
}
