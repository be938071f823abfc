/*
 * Wraps a Diagram node with name, metaclass and file attributes, plus DiagramReference children.
 * References are appended in call order. Properties go ahead of the first Hyperlink child rather
 * than ahead of the first Link, as XMLEntity does, so in a diagram Property children can come
 * after Link children.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using System;

namespace Elrevia.Together.XMLExport.Schema
{

    public class Diagram : XMLEntity
    {

        public Diagram() : base("Diagram")
        {
        }

        public Diagram(String elementName) : base(elementName)
        {
        }

        public Diagram(String ns, String elementName) : base(ns, elementName)
        {
        }

        public XSString getName()
        {
            return new XSString(getAttribute("name"));
        }

        public void setName(XSString value)
        {
            setAttribute("name", value.asString());
        }

        public Schema.Types.DiagramMetaclass getMetaclass()
        {
            return new Elrevia.Together.XMLExport.Schema.Types.DiagramMetaclass(getAttribute("metaclass"));
        }

        public void setMetaclass(Schema.Types.DiagramMetaclass value)
        {
            setAttribute("metaclass", value.asString());
        }


        /// <summary>
        /// The index counts DiagramReference children only; one past the last throws XMLException.
        /// </summary>
        public DiagramReference getDiagramReferenceAt(int index)
        {
            return (DiagramReference)getElementAt(typeof(DiagramReference), null, "DiagramReference", index);
        }

        public int getDiagramReferenceCount()
        {
            return getElementsCount(null, "DiagramReference");
        }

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

        /// <summary>
        /// With no Hyperlink child present, the property is appended at the end.
        /// </summary>
        public override void addProperty(Property element)
        {
            this.addElementBefore(element, null, "Hyperlink");
        }

        /// <summary>
        /// Stored under the attribute "file"; this class has no matching getter.
        /// </summary>
        public void setFilename(XSString value)
        {
            setAttribute("file", value.asString());
        }

    }

}
