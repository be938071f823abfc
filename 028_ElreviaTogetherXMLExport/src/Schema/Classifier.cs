/*
 * Wraps a Classifier element of the export tree. Its scalar fields (name, type, visibility, and
 * the static and imported flags) live as attributes. The getters build a new value object from the
 * current attribute text on each call, and the setters overwrite that text. Nested classifiers,
 * Extends and Implements generalizations, fields, methods, hyperlinks, uses and parameters are
 * child elements, counted and fetched by name and position through XMLNode. Most add methods place
 * their child before the first existing child of another named kind, or at the end when there is
 * none.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using System;

namespace Elrevia.Together.XMLExport.Schema
{

    public class Classifier : XMLEntity
    {

        public Classifier() : base("Classifier")
        {
        }

        public Classifier(String elementName) : base(elementName)
        {
        }

        public Classifier(String ns, String elementName) : base(ns, elementName)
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

        public Schema.Types.ClassifierType getType()
        {
            return new Elrevia.Together.XMLExport.Schema.Types.ClassifierType(getAttribute("type"));
        }

        public void setType(Schema.Types.ClassifierType value)
        {
            setAttribute("type", value.asString());
        }

        public Schema.Types.Visibility getVisibility()
        {
            return new Elrevia.Together.XMLExport.Schema.Types.Visibility(getAttribute("visibility"));
        }

        public void setVisibility(Schema.Types.Visibility value)
        {
            setAttribute("visibility", value.asString());
        }

        /// <summary>
        /// A missing attribute, or any text other than "true", reads as false.
        /// </summary>
        public XSBoolean getIsStatic()
        {
            return new XSBoolean(getAttribute("isStatic"));
        }

        public void setIsStatic(XSBoolean value)
        {
            setAttribute("isStatic", value.asString());
        }

        public XSBoolean getIsImported()
        {
            return new XSBoolean(getAttribute("isImported"));
        }

        public void setIsImported(XSBoolean value)
        {
            setAttribute("isImported", value.asString());
        }

        /// <summary>
        /// The index counts only Classifier children, not all children; past the last one XMLNode
        /// throws an XMLException.
        /// </summary>
        public Classifier getClassifierAt(int index)
        {
            return (Classifier)getElementAt(typeof(Classifier), null, "Classifier", index);
        }

        public int getClassifierCount()
        {
            return getElementsCount(null, "Classifier");
        }

        public void addClassifier(Classifier element)
        {
            // Inner classifiers go ahead of the first Extends child, so with children Extends,
            // Field a new Classifier lands first.
            addElementBefore(element, null, "Extends");
        }

        public void removeClassifierAt(int index)
        {
            removeElementAt(null, "Classifier", index);
        }

        /// <summary>
        /// Each getMaximum...Count method here returns int.MaxValue, so no kind of child has a cap.
        /// </summary>
        public int getMaximumClassifierCount()
        {
            return int.MaxValue;
        }

        public Generalization getExtendsAt(int index)
        {
            return (Generalization)getElementAt(typeof(Generalization), null, "Extends", index);
        }

        public int getExtendsCount()
        {
            return getElementsCount(null, "Extends");
        }

        public void addExtends(Generalization element)
        {
            // Extends children go ahead of the first Implements child. Implements and Uses have no
            // anchor and are always appended at the end.
            addElementBefore(element, null, "Implements");
        }

        public void removeExtendsAt(int index)
        {
            removeElementAt(null, "Extends", index);
        }

        public int getMaximumExtendsCount()
        {
            return int.MaxValue;
        }

        public Generalization getImplementsAt(int index)
        {
            return (Generalization)getElementAt(typeof(Generalization), null, "Implements", index);
        }

        public int getImplementsCount()
        {
            return getElementsCount(null, "Implements");
        }

        public void addImplements(Generalization element)
        {
            addElement(element);
        }

        public void removeImplementsAt(int index)
        {
            removeElementAt(null, "Implements", index);
        }

        public int getMaximumImplementsCount()
        {
            return int.MaxValue;
        }

        public Field getFieldAt(int index)
        {
            return (Field)getElementAt(typeof(Field), null, "Field", index);
        }

        public int getFieldCount()
        {
            return getElementsCount(null, "Field");
        }

        public void addField(Field element)
        {
            // Fields go before the first Method child; with no Method present they are appended.
            addElementBefore(element, null, "Method");
        }

        public void removeFieldAt(int index)
        {
            removeElementAt(null, "Field", index);
        }

        public int getMaximumFieldCount()
        {
            return int.MaxValue;
        }

        public Method getMethodAt(int index)
        {
            return (Method)getElementAt(typeof(Method), null, "Method", index);
        }

        public int getMethodCount()
        {
            return getElementsCount(null, "Method");
        }

        public void addMethod(Method element)
        {
            // Methods go before the first Link child, or at the end when no Link exists.
            addElementBefore(element, null, "Link");
        }

        public void removeMethodAt(int index)
        {
            removeElementAt(null, "Method", index);
        }

        public int getMaximumMethodCount()
        {
            return int.MaxValue;
        }


        /// <summary>
        /// Overrides the XMLEntity version, which appends, so that hyperlinks are kept ahead of
        /// Uses children.
        /// </summary>
        public override void addHyperlink(Hyperlink element)
        {
            addElementBefore(element, null, "Uses");
        }

        public void addUses(Uses element)
        {
            addElement(element);
        }

        public TypedElement getParameterAt(int index)
        {
            return (TypedElement)getElementAt(typeof(TypedElement), null, "Parameter", index);
        }

        public int getParameterCount()
        {
            return getElementsCount(null, "Parameter");
        }

        public void addParameter(TypedElement element)
        {
            // Parameters go before the first Property child, as template parameters do in
            // XMLEntity.
            addElementBefore(element, null, "Property");
        }

        public void removeParameterAt(int index)
        {
            removeElementAt(null, "Parameter", index);
        }

        public int getMaximumParameterCount()
        {
            return int.MaxValue;
        }

        /// <summary>
        /// Returns null when no ReturnType child exists.
        /// </summary>
        public TypedElement getReturnType()
        {
            return (TypedElement)getElement(typeof(TypedElement), null, "ReturnType");
        }

        /// <summary>
        /// setElement matches by the passed element's own name, so getReturnType only finds the
        /// element when that name is ReturnType. If such a child already exists, only its text is
        /// replaced and the passed element is not inserted.
        /// </summary>
        public void setReturnType(TypedElement element, String value)
        {
            setElement(element, value);
        }

        public void setReturnType(TypedElement element)
        {
            setElement(element, null);
        }

        /// <summary>
        /// isSubroutine has only a setter in this class, and it is written as "true" or "false".
        /// </summary>
        public void setIsSubroutine(XSBoolean value)
        {
            setAttribute("isSubroutine", value.asString());
        }



    }

}
