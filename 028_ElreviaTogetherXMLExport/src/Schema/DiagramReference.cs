/*
 * Wraps a DiagramReference node: an element attribute, a metaclass, a shortcut flag, and child
 * references, links and properties. It derives from XMLNode directly rather than XMLEntity, so it
 * carries its own Link and Property accessors. Every add here appends, which leaves children in
 * the order they were added. Lookups by index count only children with the matching element name
 * and throw XMLException when the index is out of range.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using Elrevia.Together.XMLExport.Schema.Dom;
using System;

namespace Elrevia.Together.XMLExport.Schema
{

    public class DiagramReference : XMLNode
    {

        public DiagramReference() : base("DiagramReference")
        {
        }

        public DiagramReference(String elementName) : base(elementName)
        {
        }

        public DiagramReference(String ns, String elementName) : base(ns, elementName)
        {
        }

        /// <summary>
        /// Reads the "element" attribute. This public overload is separate from the protected
        /// getElement in XMLNode, which searches child nodes.
        /// </summary>
        public XSString getElement()
        {
            return new XSString(getAttribute("element"));
        }

        /// <summary>
        /// Writes the "element" attribute, not a child node, even though XMLNode has a protected
        /// setElement with other parameters.
        /// </summary>
        public void setElement(XSString value)
        {
            setAttribute("element", value.asString());
        }

        /// <summary>
        /// A missing attribute, or any text other than "true", reads as false.
        /// </summary>
        public XSBoolean getIsShortcut()
        {
            return new XSBoolean(getAttribute("isShortcut"));
        }

        public void setIsShortcut(XSBoolean value)
        {
            setAttribute("isShortcut", value.asString());
        }

        public DiagramReference getDiagramReferenceAt(int index)
        {
            return (DiagramReference)getElementAt(typeof(DiagramReference), null, "DiagramReference", index);
        }

        public int getDiagramReferenceCount()
        {
            return getElementsCount(null, "DiagramReference");
        }

        /// <summary>
        /// References can nest, since a reference may hold its own DiagramReference children.
        /// </summary>
        public void addDiagramReference(DiagramReference element)
        {
            this.addElement(element);
        }

        public void removeDiagramReferenceAt(int index)
        {
            removeElementAt(null, "DiagramReference", index);
        }

        public int getMaximumDiagramReferenceCount()
        {
            return int.MaxValue;
        }

        public Link getLinkAt(int index)
        {
            return (Link)getElementAt(typeof(Link), null, "Link", index);
        }

        public int getLinkCount()
        {
            return getElementsCount(null, "Link");
        }

        public void addLink(Link element)
        {
            this.addElement(element);
        }

        public void removeLinkAt(int index)
        {
            removeElementAt(null, "Link", index);
        }

        public int getMaximumLinkCount()
        {
            return int.MaxValue;
        }

        public Property getPropertyAt(int index)
        {
            return (Property)getElementAt(typeof(Property), null, "Property", index);
        }

        public int getPropertyCount()
        {
            return getElementsCount(null, "Property");
        }

        /// <summary>
        /// Appends the property; unlike XMLEntity.addProperty, nothing is placed ahead of Link
        /// children.
        /// </summary>
        public void addProperty(Property element)
        {
            this.addElement(element);
        }

        public void removePropertyAt(int index)
        {
            removeElementAt(null, "Property", index);
        }

        public int getMaximumPropertyCount()
        {
            return int.MaxValue;
        }

        public Schema.Types.ElementMetaclass getMetaclass()
        {
            return new Elrevia.Together.XMLExport.Schema.Types.ElementMetaclass(getAttribute("metaclass"));
        }

        public void setMetaclass(Schema.Types.ElementMetaclass value)
        {
            setAttribute("metaclass", value.asString());
        }
    }

}
