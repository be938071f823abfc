/*
 * Reads a model element's attributes and name text, keeps only the fields it can map, and passes
 * them to the XMI element as properties.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMIModelElementHandler : XMIHandler
    {
        public override void setAttrLIst(Hashtable table)
        {
            /* ModelElement.visibility is a child-element and renamed to visibility */
            System.String visibility = (System.String)table["ModelElement.visibility"];
            /* ModelElement.isSpecification is a child-element and renamed to isSpecification */
            System.String isSpecification = (System.String)table["ModelElement.isSpecification"];

            // The caller's table is emptied and refilled, so only visibility and isSpecification
            // survive. For example, {ModelElement.visibility: public, plus any other key} becomes
            // {visibility: public}.
            table.Clear();
            if (visibility != null)
                table["visibility"] = visibility;
            if (isSpecification != null)
                table["isSpecification"] = isSpecification;
            // When neither key was present, no properties are set at all.
            if (table.Count != 0)
                myXMIElement.setProperties(table);
        }

        private System.String myElementName;
        protected internal override void init(Entity parent, XMIElement xmiElement)
        {
            base.init(parent, xmiElement);
            // The handled tag decides in setValue whether text is taken as the element's name.
            myElementName = getHandledTag();
        }

        public override void setValue(System.String value)
        {
            if ("ModelElement.name".Equals(myElementName))
            {
                Hashtable hash = new Hashtable();
                hash["name"] = value;
                myXMIElement.setProperties(hash);
            }
        }
    }
}
