/*
 * Wraps a DesignElement node whose metaclass, name and shortcut flag are attributes, and whose
 * children are further design elements and classifiers. Nested DesignElement children can be
 * counted, fetched by position and removed. Unlike the XMLEntity lists, both add methods simply
 * append, so children keep the order of the calls.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using System;

namespace Elrevia.Together.XMLExport.Schema
{

    public class DesignElement : XMLEntity
    {

        public DesignElement() : base("DesignElement")
        {
        }

        public DesignElement(String elementName) : base(elementName)
        {
        }

        public DesignElement(String ns, String elementName) : base(ns, elementName)
        {
        }

        public Schema.Types.ElementMetaclass getMetaclass()
        {
            return new Elrevia.Together.XMLExport.Schema.Types.ElementMetaclass(getAttribute("metaclass"));
        }

        public void setMetaclass(Schema.Types.ElementMetaclass value)
        {
            setAttribute("metaclass", value.asString());
        }

        public XSString getName()
        {
            return new XSString(getAttribute("name"));
        }

        public void setName(XSString value)
        {
            setAttribute("name", value.asString());
        }

        /// <summary>
        /// Reads false when the attribute is missing or holds anything but "true".
        /// </summary>
        public XSBoolean getIsShortcut()
        {
            return new XSBoolean(getAttribute("isShortcut"));
        }

        public void setIsShortcut(XSBoolean value)
        {
            setAttribute("isShortcut", value.asString());
        }




        public DesignElement getDesignElementAt(int index)
        {
            return (DesignElement)getElementAt(typeof(DesignElement), null, "DesignElement", index);
        }

        public int getDesignElementCount()
        {
            return getElementsCount(null, "DesignElement");
        }

        public void addDesignElement(DesignElement element)
        {
            this.addElement(element);
        }

        /// <summary>
        /// Classifiers are appended as children too. The DesignElement count and index methods skip
        /// them, because those methods match by element name.
        /// </summary>
        public void addClassifier(Classifier element)
        {
            this.addElement(element);
        }

        /// <summary>
        /// Throws XMLException when the index is not below the DesignElement count.
        /// </summary>
        public void removeDesignElementAt(int index)
        {
            removeElementAt(null, "DesignElement", index);
        }

        public int getMaximumDesignElementCount()
        {
            return int.MaxValue;
        }

    }

}
