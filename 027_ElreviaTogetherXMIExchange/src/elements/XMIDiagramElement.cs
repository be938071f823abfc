/*
 * Carries one diagram element between the modeling API and XMI 1.1 in both directions. On export,
 * a constructor ties the object to a model entity, its diagram and the id of the entity it shows.
 * writeXMI11Element then reads the diagram Reference and writes a DiagramElement tag with
 * geometry, an optional shortcut, a style string built by makeStyle and a nested subject idref. On
 * import, setProperties fills geometry, style, dlook, shortcut and idref from parsed attributes.
 * setDiagram later resolves the idref, finds or creates a Reference on the diagram through
 * createReference, and applies the stored geometry and style. makeStyle and setStyle2 are the two
 * halves of one style text: the keys written by one are the keys read by the other.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.XMIExchange.elements
{
    public class XMIDiagramElement : XMIElementImpl
    {
        /// <summary>
        /// Attribute and tag names shared by export and import: setProperties reads GEOMETRY,
        /// STYLE, DLOOK, SHORTCUT and SUBJECT, and writeXMI11Element writes GEOMETRY, STYLE and
        /// SHORTCUT.
        /// </summary>
        public const string DIAGRAMELEMENT = "DiagramElement";
        public const string PRESENTATIONELEMENT_SUBJECT = "PresentationElement.subject";
        public const string GEOMETRY = "geometry";
        public const string SHORTCUT = "shortcut";
        public const string SUBJECT = "subject";
        public const string STYLE = "style";
        public const string DLOOK = "dlook";

        /// <summary>
        /// Style key parts: makeStyle joins them into keys such as FillColor.Blue, and
        /// getColorFromStyle rebuilds the same keys when reading.
        /// </summary>
        public const string FILL_COLOR = "FillColor";
        public const string LINE_COLOR = "LineColor";
        public const string BLUE = "Blue";
        public const string GREEN = "Green";
        public const string RED = "Red";

        /// <summary>
        /// The trailing comma is part of the search key, so getItemFromStyle reads the value that
        /// follows it: in "SyncItem, Horizontal=0," that value is "0".
        /// </summary>
        public const string FORKJOIN_SYNCITEM = "SyncItem,";

        /// <summary>
        /// Id of the model element this diagram element presents; it is written as xmi.idref under
        /// the subject tag and resolved again by setDiagram on import.
        /// </summary>
        private string myIdref;
        private string myGeometry;
        private string myStyle;
        /// <summary>
        /// When true, writeXMI11Element keeps myGeometry as it is instead of recomputing it from
        /// the reference positions; the export constructors set it to false.
        /// </summary>
        private bool myGeometryIsDefault;
        private Entity myRwiDiagram;
        private Reference myReference;

        private string myDlook;
        /// <summary>
        /// myShortcut is true only when the imported shortcut attribute equals
        /// BooleanUtil.toString(true), while myShortcutPresent records that the attribute was there
        /// at all; createReference marks a new top-level reference as a shortcut only when both are
        /// true.
        /// </summary>
        private bool myShortcut;
        private bool myShortcutPresent;

        public override string getRegClass()
        {
            return XMIElementRegClass.DIAGRAMELEMENT;
        }

        public XMIDiagramElement()
        {
        }

        /// <summary>
        /// Only sets the target diagram; both shortcut flags are reset to false.
        /// </summary>
        public XMIDiagramElement(Entity rwiDiagram)
        {
            myRwiDiagram = rwiDiagram;
            myShortcut = false;
            myShortcutPresent = false;
        }


        /// <summary>
        /// Export constructor: the tag name is fixed to DiagramElement and the id comes from
        /// getDiagramElementID, which getId also calls instead of returning myID.
        /// </summary>
        public XMIDiagramElement(util.XMLWriter writer, Entity element, Entity rwiDiagram, string idref)
            : base(writer, element)
        {
            myIdref = idref;
            myRwiDiagram = rwiDiagram;

            myName = DIAGRAMELEMENT;
            myID = util.XMI11Export.getDiagramElementID(this);
            myGeometryIsDefault = false;
        }


        /// <summary>
        /// Same as the constructor above, plus the diagram Reference that writeXMI11Element needs;
        /// without a reference that method writes nothing.
        /// </summary>
        public XMIDiagramElement(util.XMLWriter writer, Entity element, Entity rwiDiagram,
            string idref, Reference reference)
            : base(writer, element)
        {
            myIdref = idref;
            myRwiDiagram = rwiDiagram;

            myName = DIAGRAMELEMENT;
            myID = util.XMI11Export.getDiagramElementID(this);
            myGeometryIsDefault = false;
            myReference = reference;
        }

        public virtual Reference getReference()
        {
            return myReference;
        }

        public virtual Entity getElement()
        {
            return myElement;
        } 


        public virtual string getIdref()
        {
            return myIdref;
        }

        public virtual string getStyle()
        {
            return myStyle;
        }

        public virtual string getGeometry()
        {
            return myGeometry;
        }

        /// <summary>
        /// Writes nothing when there is no reference, or when isRoseSpecificExport is on and
        /// isReferenceRoseCompatible rejects the reference. Because myStyle is a field, a style
        /// already set by setProperties or by an earlier call is written instead of a fresh one.
        /// </summary>
        public override void writeXMI11Element()
        {
            if(myReference == null)
            {
                return;
            }
            if (util.XMI11Export.isRoseSpecificExport() && 
                !util.XMI11Export.isReferenceRoseCompatible(myReference))
            {
                return;
            }
            // metaclass here is the metaclass of the reference's entity and decides which style
            // rules apply below.
            Entity entity = myReference.getEntity();
            String metaclass = entity.getUniqueName().getMetaclass();
            if (!myGeometryIsDefault && myReference != null)
            {
                myGeometry = XMIDiagram.convertPositions(myReference, myRwiDiagram);
            }

            myWriter.writeStartTag("UML", myName);
            myWriter.writeAttribute("xmi.id", myID);
            // Geometry is written only when the object was built with a model element as well as a
            // geometry.
            if (myGeometry != null && myElement != null)
            {
                myWriter.writeAttribute(GEOMETRY, myGeometry, true);
            }
            // With isTCCSpecificExport on, the shortcut attribute is always written: true when the
            // reference's SHORTCUT property is "True" in any letter case, and false otherwise,
            // including when the property is missing.
            if (util.XMI11Export.isTCCSpecificExport())
            {
                String shortcut = myReference.getPropertyValue(util.XMIPropertySet.SHORTCUT);
                util.Diagnostic.print("Shortcut = " + shortcut);
                if ("True".Equals(shortcut, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    myWriter.writeAttribute(SHORTCUT, BooleanUtil.toString(true));
                } else 
                {
                    myWriter.writeAttribute(SHORTCUT, BooleanUtil.toString(false));
                }
            }
            // Message links get a fixed style that carries their sequence number, defaulting to 1:
            // an empty MSG_SEQNUMBER gives "Message, SQN= 1,". Since myStyle is then set,
            // makeStyle is skipped below.
            if ("Message Link".Equals(metaclass))
            {
                String val = myReference.getPropertyValue(util.XMIPropertySet.MSG_SEQNUMBER);
                if (val == null || val.Length == 0)
                {
                    val = "1";
                }
                myStyle = "Message, SQN= " + val + ",";
                bool tcc = util.XMI11Export.isTCCSpecificExport();
            }
            if (myStyle == null)
            {
                myStyle = makeStyle(myReference);
            }
            if (myStyle != null)
            {
                // With isRoseSpecificExport on, association, include and extend links get an
                // "Association:" prefix and notes get a "Note:" prefix; in any other metaclass or
                // mode the style is written unchanged.
                if ("Association Link".Equals(metaclass)
                    || "Includes Link".Equals(metaclass)
                    || "Extends Link".Equals(metaclass))
                {
                    if (util.XMI11Export.isRoseSpecificExport())
                    {
                        myStyle = "Association:" + myStyle;
                    }
                } else if ("Note".Equals(metaclass) && util.XMI11Export.isRoseSpecificExport())
                {
                    myStyle = "Note:" + myStyle;
                }

                myWriter.writeAttribute(STYLE, myStyle);
            }
            writeStereotype();
            // Closes the opening tag after its attributes and stereotype, then nests the subject
            // reference to myIdref.
            myWriter.writeCloseBrasket();
            myWriter.writeStartTag("UML", PRESENTATIONELEMENT_SUBJECT, true);
            myWriter.writeStartTag("Foundation.Core.ModelElement");
            myWriter.writeAttribute("xmi.idref", myIdref);
            myWriter.writeCloseBrasket(true);
            // metaclass is reused here for the model element's own metaclass, only to build the
            // comment text of metaclass and name.
            if (myElement != null)
            {
                string name = myElement.getPropertyValue(util.XMIPropertySet.NAME);
                metaclass = myElement.getUniqueName().getMetaclass();
                myWriter.writeComments(metaclass + " " + name, false);
            }
            myWriter.writeEndTag("UML", PRESENTATIONELEMENT_SUBJECT);
            myWriter.writeEndTag("UML", myName);
        }

        /// <summary>
        /// Turns a message link's positions into tagged values on the message. sendingInstant is
        /// the second value of MSG_POINTS, and processingDuration is the fourth value of the
        /// destination's BOUNDS: for example, bounds "10,20,30,40" and points "5,60" give 40 and
        /// 60. minProcessingDuration repeats processingDuration only when the destination has
        /// USER_SIZE set to true.
        /// </summary>
        private void writeMessageLinkGeometry()
        {
            util.Diagnostic.print(
                "writing message link sequence geometry for message link reference = " + myID
                + " element = " + myIdref);
            try
            {
                Entity messageEntity = myReference.getEntity();
                Element connectedElement = myReference.Destination;
                String bounds = connectedElement.getPropertyValue(util.XMIPropertySet.BOUNDS);
                String messageGeometry = myReference.getPropertyValue(util.XMIPropertySet.MSG_POINTS);
                char[] comma = { ',' };
                String[] boundsVals = bounds.Split(comma);
                String[] messageGeometryVals = messageGeometry.Split(comma);
                String sendingInstant = messageGeometryVals[1];
                String processingDuration = boundsVals[3];
                String minProcessingDuration = null;
                if (connectedElement.hasPropertyValue(
                    util.XMIPropertySet.USER_SIZE, BooleanUtil.toPropertyValue(true)))
                {
                    minProcessingDuration = processingDuration;
                }
                String messageId 
                    = util.XMI11Export.findElementID(messageEntity);
                // Non-atomic messages also get a transmission duration, registered under two tag
                // names with the same value.
                if (messageEntity.hasPropertyValue(util.XMIPropertySet.MSG_NONATOMIC, 
                        BooleanUtil.toPropertyValue(true)))
                {
                    XMITaggedValue transDurTag = new XMITaggedValue(
                            myWriter, messageId, "transmissionDuration", "15");
                        util.XMI11Export.addTaggedValue(transDurTag);
                    /* To support backward compatibility with Rose 98/TCC/TWSE */
                    XMITaggedValue earlierTransDurTag = new XMITaggedValue(
                            myWriter, messageId, "transmDuration", "15");
                        util.XMI11Export.addTaggedValue(earlierTransDurTag);
                }
                XMITaggedValue procDurTag = new XMITaggedValue(
                    myWriter, messageId, "processingDuration", processingDuration);
                util.XMI11Export.addTaggedValue(procDurTag);
                XMITaggedValue sendingInstantTag = new XMITaggedValue(
                    myWriter, messageId, "sendingInstant", sendingInstant);
                util.XMI11Export.addTaggedValue(sendingInstantTag);
                if(minProcessingDuration != null)
                {
                    XMITaggedValue minProcDurTag = new XMITaggedValue(
                        myWriter, messageId, "minProcessingDuration", minProcessingDuration);
                    util.XMI11Export.addTaggedValue(minProcDurTag);
                }
            } catch (System.Exception e)
            {
                util.Diagnostic.printError(e);
            }
            util.Diagnostic.print("end of write message geometry");
        }

        public override string getId()
        {
            return util.XMI11Export.getDiagramElementID(this);
        }

        public override void setEntityProperties()
        {
            base.setEntityProperties();
        }

        /// <summary>
        /// Only attributes that are present overwrite the fields, so absent ones keep their earlier
        /// values.
        /// </summary>
        public override void setProperties(System.Collections.Hashtable attributes)
        {
            base.setProperties(attributes);
            string value = (string)attributes[GEOMETRY];
            if (value != null)
            {
                myGeometry = value;
            }
            value = (string)attributes[STYLE];
            if (value != null)
            {
                myStyle = value;
            }
            value = (string)attributes[DLOOK];
            if (value != null)
            {
                myDlook = value;
            }
            // The shortcut check here is exact and case-sensitive, unlike the case-insensitive
            // check on export.
            value = (string)attributes[SHORTCUT];
            if (value != null)
            {
                myShortcutPresent = true;
                if (BooleanUtil.toString(true).Equals(value))
                {
                    myShortcut = true;
                }
            }
            value = (string)attributes["xmi.idref"];
            if (value != null)
            {
                myIdref = value;
            }
            // subject is read after xmi.idref, so when both are present subject wins.
            value = (string)attributes[SUBJECT];
            if (value != null)
            {
                myIdref = value;
            }
        }

        public override void setReference(string idref)
        {
            myIdref = idref;
        }

        /// <summary>
        /// Collects the ancestors that lie between the element and the first Project or Model
        /// ancestor, nearest first. Package ancestors and any ReferenceCollection are left out. For
        /// a class in a package directly under the model the list is empty; for an element inside a
        /// non-package parent A, the list is [A].
        /// </summary>
        public static System.Collections.IList makeListOfParents(Entity element)
        {
            System.Collections.ArrayList parentList = new System.Collections.ArrayList();
            Element elementParent = element.getParent();
            string tag = elementParent == null ? null : elementParent.getUniqueName().getMetaclass();

            while (elementParent != null && (!"Project".Equals(tag) &&
                       !"Model".Equals(tag)))
            {
                if (!XMIElementCategories.PACKAGE.Equals(tag) &&
                    !(elementParent is ReferenceCollection))
                {
                    parentList.Add(elementParent);
                }
                elementParent = elementParent.getParent();
                tag = elementParent == null ? null : elementParent.getUniqueName().getMetaclass();
            }
            return parentList;
        }

        /// <summary>
        /// Returns the existing reference to the element anywhere in the diagram's reference tree,
        /// or else tries to create one. An element with no counted parents is added at the
        /// diagram's top level. An element with parents gets a reference only inside an Interaction
        /// Container: with one parent it is added at the top level, and with more, the parent's
        /// reference is created first by recursion and the new one is nested under it. Every other
        /// case, and any VetoException, leaves the result null.
        /// </summary>
        public virtual Reference createReference(ReferenceCollection diagram, Entity element)
        {
            util.Diagnostic.print("--- createReference(" + diagram.getUniqueName().getName()
                + ", " + element.getUniqueName().getName() + ")");
            System.Collections.IList parentsOfElement = makeListOfParents(element);
            Reference reference = findReference(diagram.references(), element);
            util.Diagnostic.print("--> findReference1 = " + reference);
            if (reference == null)
            {
                util.Diagnostic.print("--> reference==null, parentsOfElement.size==" + parentsOfElement.Count);
                if (parentsOfElement.Count == 0)
                {
                    Reference referenceTemplate = null;
                    referenceTemplate = element.getModel().createReferenceTemplate();

                    // The template is marked as a shortcut when the imported attribute said so, or
                    // when the element is not the default diagram and isElementAlreadyCreated
                    // reports it.
                    if (myShortcutPresent && myShortcut)
                    {
                        util.Diagnostic.print("This is shortcut from TWSE");
                        util.XMIImportUtils.setPropertySilent(referenceTemplate,
                          util.XMIPropertySet.SHORTCUT, BooleanUtil.toPropertyValue(true));
                    }
                    if (!util.InterchangeUtils.isDefaultDiagram(element))
                    {
                        if (element is ReferenceCollection)
                        {
                            util.Diagnostic.print("Shortcut to DIAGRAM");
                        }
                        if (util.XMI11Import.isElementAlreadyCreated(element))
                        {
                            util.Diagnostic.print("This is shortcut!");
                            util.XMIImportUtils.setPropertySilent(referenceTemplate,
                              util.XMIPropertySet.SHORTCUT, BooleanUtil.toPropertyValue(true));
                        }
                    }
                    try
                    {
                        util.Diagnostic.print("--> try to Add reference " + element);
                        reference = diagram.addReference(element, referenceTemplate);
                    } catch (VetoException veto)
                    {
                        util.Diagnostic.printMessage("xmi.import.error.cannot.create.element.veto",
                            veto.Message);
                    }
                    util.Diagnostic.print("--> addReference = " + reference + " to element "
                        + element);
                } else if (util.InterchangeUtils.findParentElement(element,
                    "Interaction Container") != null)
                {
                    if (parentsOfElement.Count == 1)
                    {
                        try
                        {
                            reference = diagram.addReference(element, element.getModel()
                                .createReferenceTemplate());
                        } catch (VetoException veto)
                        {
                            util.Diagnostic.printMessage("xmi.import.error.cannot.create.element.veto",
                                veto.Message);
                        }
                    } else if (parentsOfElement.Count > 1)
                    {
                        Reference parentReference = createReference(diagram, element.getParent());
                        Reference referenceTemplate = null;
                        // Elements whose meta category is Category_Link get no nested reference;
                        // only the log message is printed.
                        if ("Category_Link".Equals(element.getMetaInfo().TheMetaCategory))
                        {
                            util.Diagnostic.print(
                                "!!! MESSAGE REFERENCE REQUESTED !!!");
                        } else if (parentReference != null)
                        {
                            referenceTemplate = element.getModel().createReferenceTemplate();
                            try
                            {
                                reference = parentReference.addReference(element, referenceTemplate);
                            } catch (VetoException veto)
                            {
                                util.Diagnostic.printMessage("xmi.import.error.cannot.create.element.veto",
                                    veto.Message);
                            }
                        }
                    }
                }
            }
            // Only references whose SHORTCUT property has the false value register the element
            // through addCreatedElementReference.
            if (reference != null && reference.hasPropertyValue(
                util.XMIPropertySet.SHORTCUT, BooleanUtil.toPropertyValue(false)))
            {
                util.XMI11Import.addCreatedElementReference(element);
            }
            return reference;
        }

        public static Reference findReference(ReferenceEnumeration references, Entity element)
        {
            util.Diagnostic.print("Search for reference to element " + element);
            return findReferenceRecursive(references, element, "");
        }

        /// <summary>
        /// Depth-first search. Each reference is checked, and if it points to another entity, its
        /// child references are searched before moving on; the first match stops both loops.
        /// References with a null entity are skipped together with their children. level only
        /// widens the indentation of the log lines.
        /// </summary>
        public static Reference findReferenceRecursive(ReferenceEnumeration references,
            Entity element, string level)
        {
            util.Diagnostic.print(">> " + level + "Search for reference to : " +
                element.getUniqueName().getName());
            Reference result = null;
            while (references.hasMoreElements() && result == null)
            {
                Reference reference = references.next();
                util.Diagnostic.print(">> " + level + " reference=" +
                    reference.getUniqueName());
                Entity entity = reference.getEntity();
                if (entity != null)
                {
                    util.Diagnostic.print(">> " + level + " Found reference to : " +
                        entity.getUniqueName().getName());
                    if (entity == element)
                    {
                        result = reference;
                    } else
                    {
                        result = findReferenceRecursive(reference.references(), element, level + "   ");
                    }
                }
            }
            util.Diagnostic.print(">> " + level + "Result of search: " + result);
            return result;
        }

        /// <summary>
        /// Stores the diagram and continues with pass fixed at 2, so the pass argument given here
        /// has no effect on the result.
        /// </summary>
        public virtual Reference setDiagram(Entity diagram, string idref, int pass)
        {
            myRwiDiagram = diagram;
            return setDiagram(idref, 2);
        }

        /// <summary>
        /// Resolves idref to a model element, falling back to the parent of the XMI element
        /// registered under that id. It then finds or creates the element's reference on the stored
        /// diagram and applies the imported geometry and style. Returns null when the diagram or
        /// idref is missing, nothing resolves, the element is a Message Link or no reference could
        /// be made; pass 1 and other passes return null in the same cases.
        /// </summary>
        public virtual Reference setDiagram(string idref, int pass)
        {
            if (myRwiDiagram == null || idref == null)
            {
                return null;
            }
            Entity element = util.XMIImportUtils.getRwiElement(idref);
            if (element == null)
            {
                // The cast requires any element registered under the id to be an XMIElementImpl.
                XMIElementImpl xmiElement = (XMIElementImpl)util.XMIImportUtils.getXMIElement(idref);
                if (xmiElement != null)
                {
                    element = xmiElement.getParent();
                }
            }
            if (element == null && pass == 1)
            {
                return null;
            }
            if (element == null)
            {
                return null;
            }
            String elementMetaclass = element.getUniqueName().getMetaclass();
            if("Message Link".Equals(elementMetaclass)) // we do not have message link to write
            {
                return null;
            }
            Reference reference = null;
            // The cast requires the stored diagram to be a ReferenceCollection.
            reference = createReference((ReferenceCollection)myRwiDiagram, element);
            if (reference == null && pass == 1)
            {
                return null;
            }
            if (reference == null)
            {
                util.Diagnostic.print("!!! NULL REFERENCE for element " + element +
                    " in diagram " + this + " !!!");
                return null;
            }
            setViewProperties(reference, myGeometry, myStyle, myDlook);
            // An association class also needs its connector on the diagram: an existing connector
            // reference is reused, or one is added when canAddReference allows it, and it is then
            // moved to match the class reference.
            if ("AssociationClass".Equals(elementMetaclass))
            {
                Entity connector = XMIAssociationClass.findConnector(element);
                if (connector != null)
                {
                    Reference conReference =
                        ((ReferenceCollection)myRwiDiagram).FindReferenceForOrigin(connector);
                    if(conReference == null)
                    {
                        try
                        {
                            if (((ReferenceCollection)myRwiDiagram).canAddReference(connector, null))
                            {
                                conReference = ((ReferenceCollection)myRwiDiagram).addReference(connector, null);
                            }
                        } catch (VetoException veto)
                        {
                            util.Diagnostic.printMessage("xmi.import.error.cannot.create.element.veto",
                                veto.Message);
                        }
                    }
                    if (conReference != null)
                    {
                        XMIDiagram.moveAssociationClassConnector(conReference, reference);
                    }
                }
            }
            return reference;
        }

        /// <summary>
        /// A null or empty geometry or style leaves the reference's positions or colors as they
        /// are.
        /// </summary>
        public static void setViewProperties(Reference reference, string geometry,
            string style, string dlook)
        {
            if (reference != null)
            {
                if (geometry != null && geometry.Length != 0)
                {
                    XMIDiagram.restorePositions(geometry, reference);
                }
                if (style != null && style.Length != 0)
                {
                    setStyle2(reference, style);
                }
            }
        }

        /// <summary>
        /// Returns the trimmed text between the first '=' and the next ',' that follow the last
        /// occurrence of findStr, or null if findStr, '=' or a following ',' is missing. Example:
        /// for "FillColor.Green" in "...FillColor.Green= 34,FillColor.Red..." the rest begins "=
        /// 34,", so '=' is at 0, ',' is at 4 and the result is "34".
        /// </summary>
        private static string getItemFromStyle(string findStr, string style)
        {
            string str = null;
            int index = style.LastIndexOf(findStr);
            if (index > -1)
            {
                string value = style.Substring(index + findStr.Length);
                int eqIndex = value.IndexOf('=');
                if (eqIndex > -1)
                {
                    int comIndex = value.IndexOf(",");
                    if (comIndex > -1)
                    {
                        str = value.Substring(eqIndex + 1, comIndex - (eqIndex + 1)).Trim();
                    }
                }
            }
            return str;
        }

        private static string getColorFromStyle(string type, string color, string style)
        {
            // Keys are built as type.color, for example FillColor.Red, matching what makeStyle
            // writes.
            string findStr = type + "." + color;
            return getItemFromStyle(findStr, style);
        }

        /// <summary>
        /// Reads fill and line colors from the style and stores each one as "r,g,b" in BG_COLOR or
        /// FG_COLOR. A color is set only when all three of its channels are found. For a style made
        /// from BG_COLOR "10,20,30", this restores "10,20,30".
        /// </summary>
        private static void setStyle2(Reference reference, string style)
        {
            string str;

            if ("Synchronization Bar".Equals(reference.getUniqueName().getMetaclass()))
            {
                str = getItemFromStyle(FORKJOIN_SYNCITEM, style);
                // A SyncItem value of 0 marks the bar as vertical. makeStyle writes Horizontal=1
                // for bars that are not vertical, so both directions read the same style key.
                if (str != null && str.Equals("0"))
                { 
                    util.XMIImportUtils.setPropertySilent(reference.getEntity(), 
                        "$orientation", XMIState.VERTICAL);
                }
            }
            
            string red1 = getColorFromStyle(FILL_COLOR, RED, style);
            string green1 = getColorFromStyle(FILL_COLOR, GREEN, style);
            string blue1 = getColorFromStyle(FILL_COLOR, BLUE, style);

            string red2 = getColorFromStyle(LINE_COLOR, RED, style);
            string green2 = getColorFromStyle(LINE_COLOR, GREEN, style);
            string blue2 = getColorFromStyle(LINE_COLOR, BLUE, style);

            string colors;
            if (red1 != null && green1 != null && blue1 != null)
            {
                colors = red1 + "," + green1 + "," + blue1;
                util.XMIImportUtils.setPropertySilent(reference,
                    util.XMIPropertySet.BG_COLOR, colors);
            }
            if (red2 != null && green2 != null && blue2 != null)
            {
                colors = red2 + "," + green2 + "," + blue2;
                util.XMIImportUtils.setPropertySilent(reference,
                    util.XMIPropertySet.FG_COLOR, colors);
            }
        }


        /// <summary>
        /// Builds the export style from the reference's BG_COLOR (fill) and FG_COLOR (line), each
        /// read as up to three comma tokens in red, green, blue order. Missing channels keep the
        /// defaults, 255 for fill and 0 for line, and tokens past the third are ignored. BG_COLOR
        /// "10,20,30" yields a style starting "FillColor.Blue= 30,FillColor.Green=
        /// 20,FillColor.Red= 10,". The font settings are fixed text.
        /// </summary>
        private static string makeStyle(Reference reference)
        {
            string red1 = "255";
            string green1 = "255";
            string blue1 = "255";
            string red2 = "0";
            string green2 = "0";
            string blue2 = "0";

            string fgColor = reference.getPropertyValue(util.XMIPropertySet.FG_COLOR);
            string bgColor = reference.getPropertyValue(util.XMIPropertySet.BG_COLOR);

            int i = 0;
            SupportClass.Tokenizer st = null;
            // Each while loop runs at most once because of the break at its end, so it acts as a
            // null check.
            while (bgColor != null)
            {
                st = new SupportClass.Tokenizer(bgColor, ",");
                while (st.HasMoreTokens())
                {
                    string id = st.NextToken();
                    switch (i)
                    {
                        case 0:
                            red1 = id;
                            break;
                        case 1:
                            green1 = id;
                            break;
                        case 2:
                            blue1 = id;
                            break;

                    }
                    i++;
                }
                break;
            }
            i = 0;
            while (fgColor != null)
            {
                st = new SupportClass.Tokenizer(fgColor, ",");
                while (st.HasMoreTokens())
                {
                    string ig = st.NextToken();
                    switch (i)
                    {
                        case 0:
                            red2 = ig;
                            break;
                        case 1:
                            green2 = ig;
                            break;
                        case 2:
                            blue2 = ig;
                            break;

                    }
                    i++;
                }
                break;
            }
            string metaclass = reference.getUniqueName().getMetaclass();
            string syncitem = null;
            // Synchronization bars get a SyncItem prefix: Horizontal=0 when $orientation is
            // VERTICAL, and Horizontal=1 otherwise, including when the property is unset.
            if ("Synchronization Bar".Equals(metaclass))
            {
                string orientation
                    = reference.getEntity().getPropertyValue("$orientation");
                if (orientation != null && XMIState.VERTICAL.Equals(orientation))
                {
                    syncitem = FORKJOIN_SYNCITEM + " Horizontal=0,";
                } else
                {
                    syncitem = FORKJOIN_SYNCITEM + " Horizontal=1,";
                }
            }
            string style = FILL_COLOR + "." + BLUE + "= " + blue1 +
                "," + FILL_COLOR + "." + GREEN + "= " + green1 +
                "," + FILL_COLOR + "." + RED + "= " + red1 + ",FillColor.Transparent=1" +
                ",Font.Blue= 0,Font.Green= 0,Font.Red= 0,Font.FaceName=Arial,Font.Size= 10" +
                ",Font.Bold=0,Font.Italic=0,Font.Strikethrough=0,Font.Underline=0" +
                "," + LINE_COLOR + "." + BLUE + "= " + blue2 +
                "," + LINE_COLOR + "." + GREEN + "= " + green2 +
                "," + LINE_COLOR + "." + RED + "= " + red2 + ",";
            if (syncitem != null)
            {
                return syncitem + style;
            } else
            {
                return style;
            }
        }
    }
}
