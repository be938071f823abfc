/*
 * Base class for schema elements that carry template parameters, properties, links and hyperlinks
 * as children. Each add puts its child ahead of the first child of a named kind, or at the end
 * when there is none. Template parameters go before properties, properties before links, links
 * before hyperlinks, and hyperlinks are appended. The virtual property and hyperlink methods let
 * subclasses such as Diagram and Classifier use other anchors.
 */
using Elrevia.Together.XMLExport.Schema.Dom;
using System;

namespace Elrevia.Together.XMLExport.Schema
{

    public class XMLEntity : XMLNode
    {

        public XMLEntity()
        {
        }

        public XMLEntity(String name) : base(name)
        {
        }

        public XMLEntity(String ns, String elementName) : base(ns, elementName)
        {
        }


        /// <summary>
        /// The index counts Property children only; past the last one an XMLException is thrown.
        /// </summary>
        public virtual Property getPropertyAt(int index)
        {
            return (Property)getElementAt(typeof(Property), null, "Property", index);
        }

        public virtual int getPropertyCount()
        {
            return getElementsCount(null, "Property");
        }

        /// <summary>
        /// Virtual so that subclasses can choose another anchor; Diagram uses Hyperlink instead of
        /// Link.
        /// </summary>
        public virtual void addProperty(Property element)
        {
            this.addElementBefore(element, null, "Link");
        }

        public virtual void removePropertyAt(int index)
        {
            removeElementAt(null, "Property", index);
        }

        /// <summary>
        /// Returns int.MaxValue, so the number of properties has no cap.
        /// </summary>
        public virtual int getMaximumPropertyCount()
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
            this.addElementBefore(element, null, "Hyperlink");
        }

        public void removeLinkAt(int index)
        {
            removeElementAt(null, "Link", index);
        }

        public int getMaximumLinkCount()
        {
            return int.MaxValue;
        }

        public virtual Hyperlink getHyperlinkAt(int index)
        {
            return (Hyperlink)getElementAt(typeof(Hyperlink), null, "Hyperlink", index);
        }

        /// <summary>
        /// Classifier overrides this to keep hyperlinks ahead of Uses children.
        /// </summary>
        public virtual void addHyperlink(Hyperlink element)
        {
            this.addElement(element);
        }

        public int getHyperlinkCount()
        {
            return getElementsCount(null, "Hyperlink");
        }


        public void addTemplateParameter(TemplateParameter param)
        {
            this.addElementBefore(param, null, "Property");
        }

        public TemplateParameter getTemplateParameterAt(int index)
        {
            return (TemplateParameter)getElementAt(typeof(TemplateParameter), null, "TemplateParameter", index);
        }

        public int getTemplateParametersCount()
        {
            return getElementsCount(null, "TemplateParameter");
        }

        public void removeTemplateParameterAt(int index)
        {
            removeElementAt(null, "TemplateParameter", index);
        }

        public int getMaximumTemplateParameterCount()
        {
            return int.MaxValue;
        }

    }

}
