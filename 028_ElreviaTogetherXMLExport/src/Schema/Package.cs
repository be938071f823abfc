/*
 * Package wraps an XML element and manages its children by element name: nested Package,
 * Classifier, DesignElement, Diagram and TemplateInstantiation nodes, plus the name and isImported
 * attributes. Each child kind has a get-at-index, count, add and remove-at-index method, and each
 * passes a null first argument and the child's element name to the base node helpers, so counts
 * and indexes run per kind, not over all children. The add methods for packages, classifiers and
 * design elements name the next kind as an anchor (Package before Classifier, Classifier before
 * DesignElement, DesignElement before Diagram), while diagrams and instantiations go through plain
 * addElement.
 */
using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    public class Package : Elrevia.Together.XMLExport.Schema.XMLEntity
    {
        /// <summary>
        /// The parameterless form names the element "Package"; subclasses such as Model pass their
        /// own name through the string constructor instead.
        /// </summary>
        public Package() : base("Package")
        {
        }
        public Package(System.String elementName) : base(elementName)
        {
        }
        public Package(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /**
     * Gets the value of <code>name</code> attribute of Package
     */
        public XSString getName()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("name"));
        }

        /**
     * Setter for <code>name</code> attribute of Package
     */
        public void setName(XSString value)
        {
            setAttribute("name", value.asString());
        }

        /**
     * Gets the value of <code>isImported</code> attribute of Package
     */
        public XSBoolean getIsImported()
        {
            return new XSBoolean(getAttribute("isImported"));
        }

        /**
     * Setter for <code>isImported</code> attribute of Package
     */
        public void setIsImported(XSBoolean value)
        {
            setAttribute("isImported", value.asString());
        }
        /// <summary>
        /// Looks up the index-th child named "Package"; the typeof argument and the cast both name
        /// Package, so the result comes back typed as a nested package.
        /// </summary>
        public Package getPackageAt(System.Int32 index)
        {
            return (Elrevia.Together.XMLExport.Schema.Package)getElementAt(typeof(Elrevia.Together.XMLExport.Schema.Package), null, "Package", index);
        }
        /**
     * Returns the count of <code>Package</code> element
     */
        public int getPackageCount()
        {
            return getElementsCount(null, "Package");
        }

        /**
     * Add <code>Package</code> element
     */
        public void addPackage(Package element)
        {
            // The third argument names the child kind the new element is placed before, here
            // "Classifier", so sub-packages go ahead of classifiers.
            addElementBefore(element, null, "Classifier");
        }

        /**
     * Remove <code>Package</code> element at <code>index</code>
     */
        public void removePackageAt(int index)
        {
            removeElementAt(null, "Package", index);
        }

        /**
     *    @return the maximum occurrence of <code>Package</code> element
     */
        public int getMaximumPackageCount()
        {
            // Int32.MaxValue stands for an unbounded number of Package children; every getMaximum
            // method in this class returns this same value.
            return System.Int32.MaxValue;
        }
        public Classifier getClassifierAt(System.Int32 index)
        {
            return (Elrevia.Together.XMLExport.Schema.Classifier)getElementAt(typeof(Elrevia.Together.XMLExport.Schema.Classifier), null, "Classifier", index);
        }
        /**
     * Returns the count of <code>Classifier</code> element
     */
        public int getClassifierCount()
        {
            return getElementsCount(null, "Classifier");
        }

        /**
     * Add <code>Classifier</code> element
     */
        public void addClassifier(Classifier element)
        {
            // Classifiers are placed before the "DesignElement" children, the next kind in the
            // ordering.
            addElementBefore(element, null, "DesignElement");
        }

        /**
     * Remove <code>Classifier</code> element at <code>index</code>
     */
        public void removeClassifierAt(int index)
        {
            removeElementAt(null, "Classifier", index);
        }

        /**
     *    @return the maximum occurrence of <code>Classifier</code> element
     */
        public int getMaximumClassifierCount()
        {
            return System.Int32.MaxValue;
        }
        public DesignElement getDesignElementAt(System.Int32 index)
        {
            return (Elrevia.Together.XMLExport.Schema.DesignElement)getElementAt(typeof(Elrevia.Together.XMLExport.Schema.DesignElement), null, "DesignElement", index);
        }
        /**
     * Returns the count of <code>DesignElement</code> element
     */
        public int getDesignElementCount()
        {
            return getElementsCount(null, "DesignElement");
        }

        /**
     * Add <code>DesignElement</code> element
     */
        public void addDesignElement(DesignElement element)
        {
            // Design elements are placed before "Diagram" children, the last kind that serves as
            // an anchor.
            addElementBefore(element, null, "Diagram");
        }

        /**
     * Remove <code>DesignElement</code> element at <code>index</code>
     */
        public void removeDesignElementAt(int index)
        {
            removeElementAt(null, "DesignElement", index);
        }

        /**
     *    @return the maximum occurrence of <code>DesignElement</code> element
     */
        public int getMaximumDesignElementCount()
        {
            return System.Int32.MaxValue;
        }
        public Diagram getDiagramAt(System.Int32 index)
        {
            return (Elrevia.Together.XMLExport.Schema.Diagram)getElementAt(typeof(Elrevia.Together.XMLExport.Schema.Diagram), null, "Diagram", index);
        }
        /**
     * Returns the count of <code>Diagram</code> element
     */
        public int getDiagramCount()
        {
            return getElementsCount(null, "Diagram");
        }
        /**
     * Add <code>Diagram</code> element
     */
        public void addDiagram(Diagram element)
        {

            // The trace line is written only when the diagram and both names are non-null; the
            // addElement call below runs whether or not this check passes.
            if (element != null && element.getName() != null && getName() != null)
            {
                Tracer.info("Adding diagram " + element.getName().getValue() + " to Package "
                + getName().getValue(), this);
            }

            addElement(element);
        }

        /**
     * Remove <code>Diagram</code> element at <code>index</code>
     */
        public void removeDiagramAt(int index)
        {
            removeElementAt(null, "Diagram", index);
        }

        /**
     *    @return the maximum occurrence of <code>Diagram</code> element
     */
        public int getMaximumDiagramCount()
        {
            return System.Int32.MaxValue;
        }
        /// <summary>
        /// Skips the add when a TemplateInstantiation with the same id string is already a child,
        /// so the id acts as a uniqueness key; for example, if an instantiation with id "T1"
        /// exists, adding another "T1" returns without change, while "T2" is added.
        /// </summary>
        public void addInstantiation(TemplateInstantiation element)
        {
            int count = getInstantiationsCount();
            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    TemplateInstantiation existent = getInstantiationAt(i);
                    // String.Equals here is ordinal and case-sensitive on the asString forms of
                    // both ids, so "t1" and "T1" count as different instantiations.
                    if (existent.getId().asString().Equals(element.getId().asString()))
                    {
                        return;
                    }
                }
            }
            addElement(element);
        }
        public Elrevia.Together.XMLExport.Schema.TemplateInstantiation getInstantiationAt(System.Int32 index)
        {
            return (Elrevia.Together.XMLExport.Schema.TemplateInstantiation)getElementAt(typeof(Elrevia.Together.XMLExport.Schema.TemplateInstantiation), null, "TemplateInstantiation", index);
        }
        /// <summary>
        /// Counts only children named "TemplateInstantiation"; addInstantiation uses this count as
        /// the bound of its duplicate scan.
        /// </summary>
        public System.Int32 getInstantiationsCount()
        {
            return getElementsCount(null, "TemplateInstantiation");
        }
        public void removeInstantiationAt(System.Int32 index)
        {
            removeElementAt(null, "TemplateInstantiation", index);
        }
        public System.Int32 getMaximumInstantiationsCount()
        {
            return System.Int32.MaxValue;
        }
    }
}
