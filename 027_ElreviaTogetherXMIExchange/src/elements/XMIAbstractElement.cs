/*
 * Abstract base for XMI model elements, used both to write XMI and to import it into Entity
 * objects. For writing it keeps an XMLWriter and optional diagram. For reading it collects parsed
 * attributes in a Hashtable through setProperties. setEntityProperties then applies the name,
 * isAbstract and visibility attributes once to the Entity bound through setRwiElement. The
 * remaining helpers pass myParent or myElement to XMIImportUtils, so the parent and element must
 * be set before they are called.
 */
#region Imports

using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

#endregion

namespace Elrevia.Together.XMIExchange.elements {
    public abstract class XMIAbstractElement : XMIElement {
        #region XMI names

        // Tag and attribute names the elements write and read, after XMINames.
        protected internal const string UML_PREFIX = XMINames.NAMESPACE_UML;
        protected internal const string NAMESPACE_OWNEDELEMENT = XMINames.NAMESPACE_OWNEDELEMENT;
        protected internal const string MODELELEMENT = XMINames.MODELELEMENT;
        protected internal const string COMPOSITESTATE = "CompositeState";
        protected internal const string XMI_ID = XMINames.XMI_ID;
        protected internal const string XMI_IDREF = XMINames.XMI_IDREF;
        /// <summary>
        /// Same value as XMI_IDREF, so either name yields the same tag.
        /// </summary>
        protected internal const string XMI_ID_REF = XMINames.XMI_IDREF;
        protected internal const string XMI_NAME = XMINames.NAME;
        protected internal const string XMI_ICON = XMINames.ICON;
        protected internal const string XMI_BASECLASS = XMINames.BASECLASS;
        protected internal const string EXTENDED_ELEMENT = XMINames.EXTENDEDELEMENT;
        protected internal const string XMI_VISIB = XMINames.VISIBILITY;
        protected internal const string XMI_VISIB_PUBLIC = "public";
        protected internal const string XMI_VISIB_PROTECTED = "protected";
        protected internal const string XMI_VISIB_PRIVATE = "private";
        protected internal const string XMI_VISIB_PACKAGE = "package";
        protected internal const string XMI_SPECIF = XMINames.IS_SPECIFICATION;
        protected internal const string XMI_SPECIF_TRUE = "true";
        protected internal const string XMI_SPECIF_FALSE = "false";

        #endregion XMI names

        #region Protected Elements

        /// <summary>
        /// Set from the "name" attribute during setEntityProperties. ToString falls back to myID
        /// while this is null.
        /// </summary>
        protected internal string myName;
        protected internal XMLWriter myWriter;
        protected internal XMIDiagram myDiagram;
        protected internal string myID;
        protected internal string myTextValue;
        protected internal string myMultiplicity;
        protected internal string myVisibility;
        /// <summary>
        /// Owner passed to every createChild and canCreateChildEntity helper below, and the entity
        /// whose metaclass setVisibility checks.
        /// </summary>
        protected internal Entity myParent;
        /// <summary>
        /// Target of every set and add property wrapper and of setEntityProperties. It can be
        /// swapped for the entity returned by a rename.
        /// </summary>
        protected internal Entity myElement;
        /// <summary>
        /// Kept as the raw attribute string ("true" or "false"), not as a bool.
        /// </summary>
        protected internal string isAbstract;

        #endregion Protected Elements

        #region Private Elements

        /// <summary>
        /// The first table passed to setProperties is stored by reference. Later tables only add
        /// keys that are not already present.
        /// </summary>
        private Hashtable myAttributes;
        /// <summary>
        /// Makes setEntityProperties a one-shot.
        /// </summary>
        private bool isSet;

        #endregion Private Elements

        #region Methods

        public virtual Entity getParent() => myParent;

        public virtual void setParent(Entity parent) => myParent = parent;
        public virtual Entity getRwiElement() => myElement;
        public virtual string getName() => myName;
        public virtual string getTextValue() => myTextValue;
        public virtual XMIDiagram getDiagram() => myDiagram;
        public virtual string getMultiplicity() => myMultiplicity;
        public virtual string getVisiblity() => myVisibility;
        /// <summary>
        /// Returns no metaclass at this level.
        /// </summary>
        public virtual string getMetaclass() => null;
        public virtual string getXMIID() => myID;
        public virtual void setRwiElement(Entity entity) => myElement = entity;
        public override string ToString() => $"XMIElement {(myName == null ? myID : myName)}";
        public abstract void writeXMI11Element();
        public abstract string getRegClass();

        protected internal XMIAbstractElement() {
            // nop
        }

        public XMIAbstractElement(XMLWriter writer) => myWriter = writer;

        public XMIAbstractElement(XMLWriter writer, XMIDiagram diagram) {
            myWriter = writer;
            myDiagram = diagram;
        }

        public virtual Entity createRwiElement(Entity parent) => parent;

        public virtual void setValue(string value) => myTextValue = value;

        /// <summary>
        /// First call: stores the table and then reads xmi.id. Later calls merge in only the
        /// missing keys and return early, so their xmi.id is never read. Example: a first call with
        /// {name:A} and a second with {name:B, visibility:private} leaves name=A and adds
        /// visibility=private.
        /// </summary>
        public virtual void setProperties(Hashtable attributes) {
            if (myAttributes == null)
                myAttributes = attributes;
            else {
                IEnumerator enumerator = attributes.Keys.GetEnumerator();
                while (enumerator.MoveNext()) {
                    string attrName = (string)enumerator.Current;
                    if (!myAttributes.ContainsKey(attrName))
                        myAttributes[attrName] = attributes[attrName];
                }
                return;
            }
            // The Hashtable indexer yields null both for a missing key and for a key stored with a
            // null value. The ContainsKey check below separates the two and reports only the
            // second.
            string id = (string)attributes["xmi.id"];
            if (id != null) {
                // An ID already set, for example through setId, is kept. Only a null or empty myID
                // is filled in.
                if (myID == null || myID.Length == 0)
                    myID = id;
            } else if (attributes.ContainsKey("xmi.id"))
                Diagnostic.printError(
                    new XMIException(
                        "xmi.import.error.incorrect.attribute.value.in", "xmi.id", id, myID));            
        }

        /// <summary>
        /// Returns null when no attributes were ever set or the key is absent.
        /// </summary>
        public virtual string getAttributeValue(string attributeName) => (string)myAttributes?[attributeName];
        public virtual bool isPresentedAttribute(string name) => myAttributes != null && myAttributes.ContainsKey(name);

        /// <summary>
        /// Does nothing until both setRwiElement and setProperties have been called. isSet is
        /// raised before any work, so a failure part-way through is never retried.
        /// </summary>
        public virtual void setEntityProperties() {
            if (isSet || myElement == null || myAttributes == null)
                return;
            isSet = true;

            try {
                string value = getAttributeValue("name");
                // An empty name is skipped, as is a missing one.
                if (value?.Length > 0) {
                    myName = value;
                    Entity oldElement = myElement;
                    // The renamer may return a different entity. When it does,
                    // XMIImportUtils.replace swaps the old entity for the new one, and myElement
                    // now refers to the new one.
                    myElement = setRwiName(myElement, myName);

                    if (oldElement != myElement)
                        XMIImportUtils.replace(oldElement, myElement);
                }
                value = getAttributeValue("isAbstract");
                if (value != null)
                    setAbstract(myElement, value);

                value = getAttributeValue("visibility");
                if (value != null)
                    setVisibility(myElement, value);
            } catch (XMIException xe) {
                throw xe;
            } catch (CancelException ce) {
                throw ce;
            } catch (Exception e) {
                Diagnostic.printError(new XMIException("xmi.import.error.unknown1", e.Message));
            }
        }

        public virtual string getId() => myID;
        public virtual void setId(string id) => myID = id;

        /// <summary>
        /// Casts the renamer's result back to Entity.
        /// </summary>
        protected internal static Entity setRwiName(Entity element, string name) => (Entity)Renamer.setName(element, name);

        /// <summary>
        /// Records the value before applying it. The static overload throws if myElement is still
        /// null.
        /// </summary>
        protected internal virtual void setVisibility(string value) {
            myVisibility = value;
            setVisibility(myElement, myVisibility);
        }

        /// <summary>
        /// Throws when the element or value is null. A failed set is never thrown: it only produces
        /// a diagnostic, which says "ignored" when the parent's metaclass is Interface, the element
        /// is an enum value, or its metaclass is Class.
        /// </summary>
        protected internal static void setVisibility(Entity element, string value) {
            if (element == null || value == null)
                throw new XMIException("xmi.import.error.cannot.set.visibility");

            string propertyValue = value;
            // Outside design mode, "package" is written as "internal". Other values pass through
            // unchanged.
            if (!InterchangeUtils.isDESIGN() && "package".Equals(value))
                propertyValue = "internal"; // i.e. friendly

            // A successful set ends here. The checks below only pick which message to print.
            if (XMIImportUtils.setPropertySilent(element, XMIPropertySet.VISIBILTY, propertyValue))
                return;

            if ("Interface".Equals(element.getParent().getUniqueName().getMetaclass())) {
                Diagnostic.print("Set property visibility=" + value
                    + " for element " + element + " ignored");
                return;
            }
            if ("rc:EnumValue".Equals(element.getMetaInfo().TheRegistrationClass)) {
                Diagnostic.print("Set property visibility=" + value
                    + " for element " + element + " ignored");
                return;
            }
            if ("Class".Equals(element.getMetaInfo().TheMetaclass)) {
                Diagnostic.print("Set property visibility=" + value
                    + " for element " + element + " ignored");
                return;
            }

            Diagnostic.print("Cannot set property visibility=" + value
                + " for element " + element);
        }

        protected internal virtual void setAbstract(string value) {
            isAbstract = value;
            setAbstract(myElement, isAbstract);
        }

        /// <summary>
        /// Only "true" writes the ABSTRACT property. "false" leaves the element untouched. Any
        /// other value, null included, throws. For example, "yes" raises the
        /// incorrect-attribute-value error.
        /// </summary>
        protected internal static void setAbstract(Entity element, string value) {
            if (element == null)
                throw new XMIException("xmi.import.error.cannot.set.property.null", XMIPropertySet.ABSTRACT);

            if ("true".Equals(value))
                XMIImportUtils.setPropertySilent(
                    element, XMIPropertySet.ABSTRACT, BooleanUtil.toPropertyValue(true));
            else if (!"false".Equals(value))
                throw new XMIException("xmi.import.error.incorrect.attribute.value", "isAbstract", value);
        }

        /// <summary>
        /// Empty hook for subclasses that resolve xmi.idref references.
        /// </summary>
        public virtual void setReference(string idref) {
            // nop
        }

        /// <summary>
        /// Empty in this class. The single-string overload below is the one that stores
        /// myMultiplicity.
        /// </summary>
        public virtual void setMultiplicity(string lower, string upper) {
            // nop
        }

        public virtual void setMultiplicity(string cardinality) => myMultiplicity = cardinality;

        /// <summary>
        /// Emits a comment naming both ends, such as "From Class A to Interface B". It silently
        /// does nothing without a writer or when either end is null.
        /// </summary>
        protected internal virtual void writeElementComments(Entity element1, Entity element2) {
            if (myWriter == null || element1 == null || element2 == null)
                return;
            // The names come from each entity's NAME property, not from myName.
            string mc1 = element1.getUniqueName().getMetaclass();
            string name1 = element1.getPropertyValue(XMIPropertySet.NAME);
            string mc2 = element2.getUniqueName().getMetaclass();
            string name2 = element2.getPropertyValue(XMIPropertySet.NAME);
            string comments = "From " + mc1 + " " + name1 + " to " + mc2 + " " + name2;
            myWriter.writeComments(comments);
        }

        // utility methods
        public virtual bool canCreateChildEntity(string metaclass, Entity template)
             => XMIImportUtils.canCreateChildEntity(metaclass, template, myParent);

        /// <summary>
        /// Like the other create helpers, this passes myParent as the owner, so setParent must be
        /// called first.
        /// </summary>
        public virtual Entity createChildLog(string metaclass, Entity template)
             => XMIImportUtils.createChildLog(metaclass, template, myParent);

        public virtual Entity createChildSilent(string metaclass, Entity template)
             => XMIImportUtils.createChildSilent(metaclass, template, myParent);

        public virtual Entity createChildThrow(string metaclass, Entity template)
             => XMIImportUtils.createChildThrow(metaclass, template, myParent);

        /// <summary>
        /// Like the other set and add wrappers, this acts on myElement, so setRwiElement must be
        /// called first.
        /// </summary>
        public virtual bool setPropertySilent(string propertyName, string propertyValue)
             => XMIImportUtils.setPropertySilent(myElement, propertyName, propertyValue);

        public virtual bool setPropertyLog(string propertyName, string propertyValue)
             => XMIImportUtils.setPropertyLog(myElement, propertyName, propertyValue);

        public virtual bool setPropertyThrow(string propertyName, string propertyValue)
             => XMIImportUtils.setPropertyThrow(myElement, propertyName, propertyValue);
        
        public virtual bool addPropertySilent(string propertyName, string propertyValue)
            => XMIImportUtils.addPropertySilent(myElement, propertyName, propertyValue);

        public virtual bool addPropertyLog(string propertyName, string propertyValue)
            => XMIImportUtils.addPropertyLog(myElement, propertyName, propertyValue);

        public virtual bool addPropertyThrow(string propertyName, string propertyValue)
             => XMIImportUtils.addPropertyThrow(myElement, propertyName, propertyValue);

        #endregion Methods
    }
}
