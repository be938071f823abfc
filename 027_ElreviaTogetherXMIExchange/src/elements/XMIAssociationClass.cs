/*
 * Exports association classes to XMI 1.1 and rebuilds them in the model on import. On export, a
 * constructor fixes the element ID and writes tagged values. writeXMI11Element then writes the
 * class header, the namespace and generalization references and the members, and inside
 * Association.connection it writes the ends. If a link was given, the ends are a client and a
 * supplier taken from that link; otherwise they come from the AssociationEnd children of the
 * class's connector. On import, setAssociationEnd and setAttributeID collect ends and attribute
 * IDs, createRwiElement creates the model element, and createEndLinks then uses both to add one
 * model end per resolvable end to the connector found or made by findConnector. convert instead
 * copies the collected ends into a plain XMIAssociation.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;
using static Elrevia.Together.OpenAPI3.SCI.SciHelperAccess;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
    /**
    * An association class is used to describe relationships between other classes.
	* In UML2.0 metamodel there is no association class notion.
    */
    public class XMIAssociationClass : XMIClass
    {
        /// <summary>
        /// Used as the element tag name written on export, and passed to the base class by the
        /// import constructor.
        /// </summary>
        public static readonly string ASSOCIATION_CLASS = "AssociationClass";

        /// <summary>
        /// Ends collected on import through setAssociationEnd; it stays null until the first call,
        /// and createEndLinks does nothing while it is null.
        /// </summary>
        private SupportClass.HashSetSupport myEnds = null;

        /// <summary>
        /// Link whose source and destination become the two ends on export; when it is null, the
        /// ends are read from the class's connector instead.
        /// </summary>
        private Entity myAssociation = null;

        /// <summary>mapping AssociationEnd to AttributeID </summary>
        private System.Collections.Hashtable myAttributes = null;

        /// <summary>constructor for import </summary>
        public XMIAssociationClass()
            : base(ASSOCIATION_CLASS)
        {
            // Metaclass that createRwiElement asks the model to create from its template.
            myMetaclass = "AssociationClass";
        }

        /// <summary>constructor for export </summary>
        public XMIAssociationClass(XMLWriter writer, Entity associationClass, XMIDiagram diagram)
            : base(writer, associationClass, diagram)
        {
            // The ID is fixed here and reused as the owner ID of every association end and as the
            // value recorded by addExportedElement.
            myID = XMI11Export.getElementID(myElement);
            writeTaggedValues();
            // Sets the name that writeXMI11Element uses for both its start tag and its end tag.
            myName = ASSOCIATION_CLASS;
            // With no link, writeAssociationEnds takes the N-ary path through the connector.
            myAssociation = null;
        }

        /// <summary>constructor for export </summary>
        public XMIAssociationClass(XMLWriter writer, Entity _class, Entity link, XMIDiagram diagram)
            : base(writer, _class, diagram)
        {
            myID = XMI11Export.getElementID(myElement);
            writeTaggedValues();
            myName = ASSOCIATION_CLASS;
            // Keeping the link makes writeAssociationEnds write exactly two ends, client and
            // supplier, taken from the link's source and destination.
            myAssociation = link;
        }

        /// <summary>get Rose UML export class </summary>
        public override string getRegClass()
        {
            return "xmi:association_class";
        }

        /// <summary>write element to XMI1.1 UML content </summary>
        public override void writeXMI11Element()
        {
            // Three early returns follow: elements that fail the Rose compatibility check,
            // elements whose FILE property ends in ".exe", and elements already exported produce
            // no output.
            Diagnostic.print("Writing Class " + myElement.getPropertyValue(XMIPropertySet.NAME));
            if (!isRoseCompatible())
            {
                return;
            }
            string file = myElement.getPropertyValue(XMIPropertySet.FILE);
            if (file != null && file.EndsWith(".exe"))
            {
                return;
            }

            if (XMI11Export.isExported(myElement))
            {
                return;
            }
            // Registering before any output means that a nested write reaching this element again
            // sees it as exported and stops, so the class is written once.
            XMI11Export.addExportedElement(myElement, myID);
            writeClassType();
            myWriter.writeStartTag("UML", myName);
            myWriter.writeAttribute("xmi.id", myID);
            string cName = myElement.getPropertyValue(XMIPropertySet.NAME);
            myWriter.writeAttribute("name", cName, true);
            myWriter.writeAttribute("visibility", visibilityValue());
            myWriter.writeAttribute("isSpecification", isSpecificationValue());
            myWriter.writeAttribute("isAbstract", isAbstractValue(), true);

            // tagged values are exported for partners only, not FOR Rose!!!
            if (XMI11Export.isTCCSpecificExport() && "true".Equals(isAbstractValue()))
            {
                // The abstract flag is then carried twice, as an attribute and as a tagged value.
                XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.ABSTRACT);
            }


            // SEALED is compared with the property form of true, so a sealed class is written as
            // frozen and any other value writes no changeability.
            if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue(XMIPropertySet.SEALED)))
            {
                myWriter.writeAttribute("changeability", "frozen");
            }
            // isActive is written only when the tag name equals CLASS, so not while it holds
            // ASSOCIATION_CLASS.
            if (CLASS.Equals(myName)) {
                myWriter.writeAttribute("isActive", isActiveValue());
            }
            // Only the classifier scope is written; any other owner scope leaves the attribute
            // out.
            if ("classifier".Equals(ownerScopeValue())) {
                myWriter.writeAttribute("ownerScope", ownerScopeValue());
            }
            string ns = myElement.getPropertyValue(XMIPropertySet.NAMESPACE);
            // A null or empty NAMESPACE property writes no namespace attribute.
            if (ns != null && ns.Length > 0)
            {
                myWriter.writeAttribute("namespace", ns);
            }
            writeStereotype();
            // Closes the start tag, so everything written from here on is nested content of the
            // association class.
            myWriter.writeCloseBrasket();
            // write name space reference
            // write any parent information for a package based element
            string parentRef = XMI11Export.findParentID(myElement);
            // A null or empty parent ID means there is no ModelElement.namespace block.
            if (parentRef != null && parentRef.Length > 0)
            {
                myWriter.writeStartTag("UML", "ModelElement.namespace", true);
                myWriter.writeStartTag("Foundation.Core.Namespace");
                myWriter.writeAttribute("xmi.idref", parentRef);
                myWriter.writeCloseBrasket(true);
                myWriter.writeEndTag("UML", "ModelElement.namespace");
            }
            // write any 'extends' reference
            string extendedClassName = myElement.getPropertyValue(XMIPropertySet.EXTENDS);
            Entity extendedClass = null;
            // EXTENDS holds a fully qualified name that is resolved relative to this element; if
            // it is absent or cannot be resolved, no generalization is written.
            if (extendedClassName != null)
            {
                extendedClass = InterchangeUtils.findElementByFQN(extendedClassName, myElement);
            }
            if (extendedClass != null)
            {
                string xmiExtRef = XMI11Export.getElementID(extendedClass);
                myWriter.writeStartTag("UML", "GeneralizableElement.generalization", true);
                // Unisys output writes the extended class's ID as the xmi.id of a
                // Foundation.Core.Generalization, while other output writes it as an xmi.idref on
                // UML:Generalization.
                if (XMI11Export.isUnisysExport())
                {
                    myWriter.writeStartTag("Foundation.Core.Generalization");
                    myWriter.writeAttribute("xmi.id", xmiExtRef);
                    myWriter.writeCloseBrasket(true);
                }
                else
                {
                    myWriter.writeStartTag("UML", "Generalization");
                    myWriter.writeAttribute("xmi.idref", xmiExtRef);
                    myWriter.writeCloseBrasket(true);
                }
                myWriter.writeEndTag("UML", "GeneralizableElement.generalization");
            }

            // write elements - class members (all types of children!)
            IEnumerator membersIterator = writeXMI11Content();

            // write supplier for association
            myWriter.writeStartTag("UML", "Association.connection", true);
            // The ends must sit inside Association.connection, which is written after the members
            // so that the class content comes first.
            writeAssociationEnds();
            myWriter.writeEndTag("UML", "Association.connection");

            XMI11Export.addExportedElement(myElement, myID);

            // The tag name is set again before closing, so that the end tag matches the
            // UML:AssociationClass start tag.
            myName = ASSOCIATION_CLASS;
            myWriter.writeEndTag("UML", myName);
            // The enumerator from writeXMI11Content is consumed only after the end tag, so
            // whatever it yields is written after the association class rather than inside it.
            writeUpLevelElements(membersIterator);
        }

        private void writeAssociationEnds()
        {
            // The link temporarily replaces myElement so that addStereotype and the end writers
            // work on the link; myElement is restored afterwards.
            if (myAssociation != null)
            {
                Entity saveElement = myElement;
                myElement = myAssociation;
                writeAssociationSingle();
                myElement = saveElement;
            }
            else
            {
                writeAssociationNARY();
            }
        }

        /// <summary>
        /// Writes one supplier end for each AssociationEnd child of the first connector aspect that
        /// has a destination, then records that aspect as exported.
        /// </summary>
        private void writeAssociationNARY()
        {
            Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = myElement.childEntities();
            while (children.hasMoreElements())
            {
                Entity linkUN = children.next();

                // A connector aspect whose destination is null is skipped, and the search goes on
                // with the next child.
                if ("AssociationClassConnectorAspect".Equals(linkUN.getUniqueName().getMetaclass()))
                {
                    Entity myConn = (Entity)linkUN.Destination;
                    if (myConn != null)
                    {
                        Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration links = myConn.childEntities();
                        while (links.hasMoreElements())
                        {
                            Entity linkEnd = links.next();
                            string linkEndMetaclass = linkEnd.getUniqueName().getMetaclass();
                            // Only AssociationEnd children of the connector whose destination is
                            // set produce an end.
                            if (linkEnd != null && "AssociationEnd".Equals(linkEndMetaclass))
                            {
                                Entity linkEndDest = (Entity)linkEnd.Destination;
                                if (linkEndDest != null)
                                {
                                    string attributeRef = null;
                                    string attributeName = linkEnd.getPropertyValue(XMIPropertySet.NAME);
                                    // For example, an end named "owner" is matched by NAME against
                                    // this class's Attribute children. The first attribute named
                                    // "owner" supplies attributeRef, and if none matches the end
                                    // is written with a null reference.
                                    if (attributeName != null)
                                    {
                                        Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration attributes = myElement.childEntities();
                                        while (attributes.hasMoreElements())
                                        {
                                            Entity child = attributes.next();
                                            if ("Attribute".Equals(child.getUniqueName().getMetaclass())
                                                    && attributeName.Equals(child.getPropertyValue(XMIPropertySet.NAME)))
                                            {
                                                attributeRef = XMI11Export.findElementID(child);
                                                break;
                                            }
                                        }
                                    }
                                    string endDestMetaclass = linkEndDest.getUniqueName().getMetaclass();
                                    if ("Attribute".Equals(endDestMetaclass))
                                    {
                                        linkEndDest = linkEndDest.getParent();
                                    }
                                    // Each end is written in the supplier role and owned by this
                                    // association class's ID.
                                    XMIAssociationEnd associationEnd = new XMIAssociationEnd(myWriter, linkEnd, myDiagram, "supplier", myID, attributeRef);
                                    associationEnd.writeXMI11Element();
                                }
                            }
                        }
                        // The connector aspect is recorded under the association class's ID, and
                        // the break stops after the first connector with a destination, so any
                        // further connector aspects are not read.
                        XMI11Export.addExportedElement(linkUN, myID);
                        break;
                    }
                }
            }
        }

        private void writeAssociationSingle()
        {
            myElement = myAssociation;
            Link link = myElement;

            // The link's source becomes the client end and its destination becomes the supplier
            // end.
            Entity client = (Entity)link.Source;
            Entity supplier = (Entity)link.Destination;
            string attributeClientRef = null;
            if (client != null)
            {
                string clientMeta = client.getUniqueName().getMetaclass();
                // An end attached to an attribute is moved to the class that owns the attribute.
                // The attribute's ID is kept only on the client side, where it becomes the client
                // end's reference.
                if ("Attribute".Equals(clientMeta))
                {
                    attributeClientRef = XMI11Export.findElementID(client);
                    client = client.getParent();
                }
            }
            if (supplier != null)
            {
                string supplierMeta = supplier.getUniqueName().getMetaclass();
                if ("Attribute".Equals(supplierMeta))
                {
                    supplier = supplier.getParent();
                }
            }
            // If either participant is outside the project, no ends are emitted.
            if (!InterchangeUtils.isInProject(client) || !InterchangeUtils.isInProject(supplier))
            {
                return;
            }
            // Both participants must also pass the Rose compatibility check, or no ends are
            // written.
            if (!isRoseCompatible(client) || !isRoseCompatible(supplier))
            {
                return;
            }
            // The association class's tag closed long before, so the link's stereotype is only
            // queued here; with the extensions it names this association class as extended.
            addStereotype();
            // The client end, with its attribute reference, is written before the supplier end,
            // which has none; both take their data from the link now held in myElement.
            XMIAssociationEnd start = new XMIAssociationEnd(myWriter, myElement, myDiagram, "client", myID, attributeClientRef);
            start.writeXMI11Element();
            XMIAssociationEnd end = new XMIAssociationEnd(myWriter, myElement, myDiagram, "supplier", myID, null);
            end.writeXMI11Element();
        }

        public virtual void setAssociationEnd(XMIAssociationEnd assotiationEnd)
        {
            // The set is created on first use, so myEnds stays null for an association class that
            // never receives an end.
            if (myEnds == null)
            {
                myEnds = new SupportClass.HashSetSupport();
            }
            myEnds.Add(assotiationEnd);
        }

        /**
        * Create the RWI element to this association class.
        * <p>
        * Created in this reader: AssociationClass.
        *
        * @param parent the parent to create the new association class in
        * @return the created element.
        */
        public override Entity createRwiElement(Entity parent)
        {
            Entity result;
            string name;
            try {
                name = myName;
                Diagnostic.print("XMIAssociationClass.createRwiElement " + name + " on " + parent + " " +
                        parent.GetType().Name);
                // The parent is kept in myParent, and the template comes from the parent's model.
                myParent = parent;

                if (parent == null)
                {
                    throw new XMIException("xmi.import.error.cannot.create.null", name);
                }

                // create template
                myElement = myParent.getModel().createEntityTemplate();

                // try to create the class
                setPropertySilent(XMIPropertySet.NAME, name);
                // The name was placed on the template before this call, so the child created from
                // it carries that name. A null result is only logged and returned to the caller.
                myElement = createChildThrow(myMetaclass, myElement);
                if (myElement != null)
                {
                    Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '"
                            + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
                } else
                {
                    Diagnostic.print("Failed to create RwiElement");
                }
                result = myElement;
            }
            catch (XMIException exc)
            {
                // An XMIException passes through unchanged; any other exception is logged and
                // wrapped in an XMIException carrying the name and the original message.
                throw exc;
            }
            catch (System.Exception e)
            {
                Diagnostic.printError(e);
                throw new XMIException("xmi.import.error.cannot.create.exc", myName, e.Message);
            }
            return result;
        }

        /**
        * Returns true if AssociationClass is N-ary.
        * <p>
        * If only two ends are specified AssociationClass is binary in other case AssociationClass is
        * considered as N-ary.
        *
        * @return true if AssociationClass is N-ary.
        */
        public virtual bool isNary()
        {
            // Counts the collected ends: exactly two means binary, so both one end and three ends
            // give true.
            return (myEnds.Count != 2);
        }

        /**
        * Sets attributeID-> AssociationEnd mapping.
        *
        * @param end - separate AssociationEnd
        * @param value - ID of attribute
        *
        */
        public virtual void setAttributeID(XMIAssociationEnd end, string value)
        {
            if (myAttributes == null)
            {
                myAttributes = new System.Collections.Hashtable();
            }
            // The first ID given for an end is kept, and a later call for the same end is ignored.
            if (!myAttributes.ContainsKey(end))
            {
                myAttributes[end] = value;
            }
        }

        /**
        * Converts AssociationClass to Association.
        * <p>
        * Copies the association ends and their attribute IDs into a new Association.
        *
        * @return participants.
        */
        public virtual XMIAssociation convert()
        {
            // Each collected end is handed to a new XMIAssociation together with its mapped
            // attribute ID, if it has one.
            XMIAssociation result = null;
            try
            {
                result = new XMIAssociation();
                IEnumerator ends = myEnds.GetEnumerator();
                while (ends.MoveNext())
                {
                    XMIAssociationEnd end = (XMIAssociationEnd)ends.Current;
                    result.setAssociationEnd(end);
                    if (myAttributes != null)
                    {
                        string value = (string)myAttributes[end];
                        // An end with no mapped ID adds no attribute ID to the result.
                        if (value != null)
                        {
                            result.setAttributeID(value);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // The exception is logged, not thrown. The association built so far is returned,
                // and the result is null only if its construction failed.
                Diagnostic.print("Error at convertation of AssociationClass to Association :" + e.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns the destination of the class's first connector aspect child. If there is none,
        /// or its destination is null, it creates a link aspect and a connector to it and returns
        /// the new aspect.
        /// </summary>
        public static Entity findConnector(Entity associationClass)
        {
            Entity result = null;
            try
            {
                Diagnostic.print("try to search association connector");
                Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration children = associationClass.childEntities();
                while (children.hasMoreElements())
                {
                    Entity linkUN = children.next();
                    if ("AssociationClassConnectorAspect".Equals(linkUN.getUniqueName().getMetaclass()))
                    {
                        result = (Entity)linkUN.Destination;
                        Diagnostic.print("Connector found :" + result);
                        break;
                    }
                }

                if (result == null)
                {
                    Diagnostic.print("Connector not found. Create connector manually.");

                    // The link aspect is created beside the association class, under its parent,
                    // and is then joined to it by a connector aspect child whose source is the
                    // class and whose destination is the new aspect.
                    Entity parent = associationClass.getParent();
                    result = XMIImportUtils.createChildThrow("AssociationClassLinkAspect", null, parent);
                    Entity link = associationClass.getModel().createEntityTemplate();
                    string source = associationClass.getUniqueName().getID().ToString();
                    string destination = result.getUniqueName().getID().ToString();
                    XMIImportUtils.setPropertySilent(link, "Source", source);
                    XMIImportUtils.setPropertySilent(link, "Destination", destination);
                    link = XMIImportUtils.createChildThrow("AssociationClassConnectorAspect", link, associationClass);
                    // If the connector cannot be created, this is only logged and the new link
                    // aspect is still returned.
                    if (link == null)
                    {
                        Diagnostic.print("Some errors occurs while try to create connector manually");
                    }
                }

            }
            catch (System.Exception e)
            {
                // The exception is logged, and whatever was found or created so far is returned,
                // which may be null.
                Diagnostic.print("exception while try to find or create association connector" + e.Message);
            }
            return result;
        }

        /**
        * Creates AssociationEnd linking AssociationEnd childs of AssociationClass to
        * appropriate RWI elements.
        *
        */
        public virtual void createEndLinks()
        {
            // myElement is set by createRwiElement, so this must run after it and after the ends
            // were collected; otherwise it returns without doing anything.
            if (myEnds == null || myElement == null)
            {
                return;
            }
            // Despite its name, this variable holds the connector, and every end is created as a
            // child of it.
            Entity associationClass = findConnector(myElement);
            if (associationClass == null) {
                // Refresh and check again (maybe there are more than one AC)
                ModelAccess.getInstance().updateEntity(myElement);
                associationClass = findConnector(myElement);
            }
            if (associationClass == null) {
                throw new XMIException("xmi.import.error.cannot.create", "AssociationEnd");
            }

            IEnumerator ends = myEnds.GetEnumerator();
            while (ends.MoveNext()) {
                XMIAssociationEnd end = (XMIAssociationEnd)ends.Current;
                // Ends whose reference cannot be resolved to a model element are skipped without
                // error.
                Entity classifier = XMIImportUtils.getRwiElement(end.getReference());
                if (classifier != null) {
                    Entity endRwi = null;
                    // The link template runs from the connector, as source, to the end's
                    // classifier, as destination.
                    Entity link = associationClass.getModel().createEntityTemplate();
                    string source = associationClass.getUniqueName().getID().ToString();
                    XMIImportUtils.setPropertySilent(link, "Source", source);
                    string destination = classifier.getUniqueName().getID().ToString();
                    XMIImportUtils.setPropertySilent(link, "Destination", destination);
                    if (myAttributes != null)
                    {
                        string attrId = (string)myAttributes[end];
                        if (attrId != null)
                        {
                            Entity attr = XMIImportUtils.getRwiElement(attrId);
                            // When the end has a mapped attribute whose SCI element is found, the
                            // link carries that element as SciElement.
                            object attrSCI = SciHelper.FindSciElement(attr);
                            if (attrSCI != null)
                            {
                                link.setObjectPropertyValue("SciElement", attrSCI);
                            }
                        }
                    }
                    // Design mode creates the end as AssociationEnd and other modes create it as
                    // rc:association_end; in both cases it is created only when the model allows
                    // that child.
                    if (InterchangeUtils.isDESIGN()) {
                        if (XMIImportUtils.canCreateChildEntity("AssociationEnd", link, associationClass)) {
                            endRwi = XMIImportUtils.createChildLog("AssociationEnd", link, associationClass);
                        }
                    } else // RC. Used for back compatibility.
                    {
                        if (XMIImportUtils.canCreateChildEntity("rc:association_end", link, associationClass)) {
                            endRwi = XMIImportUtils.createChildLog("rc:association_end", link, associationClass);
                        }
                    }
                    // The new model element is bound to the parsed end, and role, qualifier and
                    // multiplicity are copied only when they are non-null.
                    if (endRwi != null) {
                        end.setRwiElement(endRwi);
                        string role = end.getRole();
                        if (role != null) {
                            XMIImportUtils.setPropertyLog(endRwi, XMIPropertySet.ROLE, role);
                        }
                        string qualifier = end.getQualifier();
                        if (qualifier != null) {
                            XMIImportUtils.setPropertyLog(endRwi, XMIPropertySet.QUALIFIER, qualifier);
                        }
                        string mult = end.getMultiplicity();
                        if (mult != null) {
                            XMIImportUtils.setPropertyLog(endRwi, XMIPropertySet.MULTIPLICITY, mult);
                        }
                    }
                }
            }
        }
    }
}
