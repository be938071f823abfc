/*
 * Turns a note entity into an XMI 1.1 Comment on export and builds a Note entity on import. On
 * export, the constructor assigns a diagram-element ID, and writeXMI11Element writes the Comment
 * once per element. It puts the note text in a name attribute for Rose-specific export, or in a
 * ModelElement.name child otherwise. It then adds references to the elements found at the far end
 * of the note's child links, and a TEXT_ONLY tagged value. On import, setValue,
 * setEntityProperties and setProperties gather the text and the referenced IDs, and
 * getAnnotatedElement hands the ID list to the caller.
 */
namespace Elrevia.Together.XMIExchange.elements
{
    using System;
    using System.Collections;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.XMIExchange.util;

    /// <summary>
    /// Describes a comment element in the XMI format
    /// </summary>
    public class XMIComment : XMIElementImpl
    {
        /// <summary>
        /// XML tag for a comment.
        /// </summary>
        public const String COMMENT = "Comment";

        /// <summary>
        /// XML tag for a comment annotated element.
        /// </summary>
        public const String COMMENT_ANNOTATEDELEMENT = "Comment.annotatedElement";

        /// <summary>
        /// XML tag for annotated element.
        /// </summary>
        public const String ROSE_ANNOTATEDELEMENT = "annotatedElement";

        /// <summary>
        /// Value of comment.
        /// </summary>
        private String myText;

        /// <summary>
        /// Gets the r a t i o n a l c l a s s.
        /// </summary>
        /// <returns>RationalClass</returns>
        public override String getRegClass()
        {
            return "xmi:comment";
        }

        /// <summary>
        /// My ralted element.
        /// </summary>
        private ArrayList myRerenencedElement = new ArrayList(10);

        /***** PARSING metods *****/

        /// <summary>
        /// Initializes a new instance of the XMIComment class.
        /// </summary>
        public XMIComment()
        {
        }

        /***** EXPORT methods *****/

        /// <summary>
        /// Initializes a new instance of the XMIComment class.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        /// <param name="element">Element that has to be written as a XMI element.</param>
        /// <param name="diagram">Diagram to belong to.</param>
        public XMIComment(XMLWriter writer, Entity element, XMIDiagram diagram)
        : base(writer, element, diagram)
        {
            // Notes annotated by other comments get their IDs from getDiagramElementID as well, so
            // a reference written by another comment matches this xmi.id.
            this.myID = XMI11Export.getDiagramElementID(this.myElement);
            this.myName = XMIComment.COMMENT;
            this.writeTaggedValues();
        }

        /// <summary>
        /// Collects the annotated elements.
        /// </summary>
        /// <returns>The collected annotated elements.</returns>
        private IEnumerator collectAnnotatedElements()
        {
            // Each entry is an ID string, in the order the children are enumerated; the caller
            // turns these into annotatedElement references.
            ArrayList list = new ArrayList(10);
            EntityEnumeration children = this.myElement.childEntities();
            if (children.hasMoreElements())
            {
                while (children.hasMoreElements())
                {
                    Link child = children.next();

                    // A link with a null source is skipped entirely, without its destination being
                    // checked.
                    Entity element = (Entity)child.Source;
                    if (element != null)
                    {
                        // Whichever end is not this note is the annotated element; for example, a
                        // link from this note N to object O yields O.
                        if (element.Equals(this.myElement))
                        {
                            element = (Entity)child.Destination;
                            if (element == null)
                            {
                                continue;
                            }
                        }

                        String metaclass = element.getUniqueName().getMetaclass();
                        String aelement = null;
                        // The ID kind depends on the target's metaclass: model IDs for objects,
                        // nodes and state or activity elements, diagram-element IDs for notes and
                        // constraints, and element IDs for everything else.
                        if ("Object".Equals(metaclass) || "Node".Equals(metaclass) || "State".Equals(metaclass) || "Swimlane".Equals(metaclass) || "Start State".Equals(metaclass) || "End State".Equals(metaclass) || "Decision".Equals(metaclass) || "Activity".Equals(metaclass) || "Synchronization Bar".Equals(metaclass) || "History".Equals(metaclass))
                        {
                            aelement = XMI11Export.getModelID(element);
                        }
                        else if ("Note".Equals(metaclass) || "Constraint".Equals(metaclass))
                        {
                            aelement = XMI11Export.getDiagramElementID(element);
                        }
                        else
                        {
                            // Diagram element
                            aelement = XMI11Export.getElementID(element);
                        }

                        list.Add(aelement);
                    }
                }
            }

            return list.GetEnumerator();
        }

        /// <summary>
        /// Writes the XMI 1.1 element.
        /// </summary>
        public override void writeXMI11Element()
        {
            base.writeXMI11Element();
            // Guards against writing the same note twice when it is reached more than once during
            // export; registering it right after keeps later calls on this path.
            if (XMI11Export.isExported(this.myElement))
            {
                return;
            }

            XMI11Export.addExportedElement(this.myElement, this.myID);

            String text = this.myElement.getPropertyValue(XMIPropertySet.NOTE_TEXT);

            Diagnostic.print("Writing out " + this.myName + ", text = " + text + ", id = " + this.myID);

            this.myWriter.writeStartTag("UML", this.myName);
            this.myWriter.writeAttribute("xmi.id", this.myID);

            // XMI.1.1 is changes (version 1.3)
            this.myWriter.writeAttribute("visibility", this.visibilityValue());
            this.myWriter.writeAttribute("isSpecification", this.isSpecificationValue());

            this.writeStereotype();

            // Collected before the tag is closed, but the references are written only after the
            // name.
            IEnumerator annotatedElements = this.collectAnnotatedElements();

            if (XMI11Export.isRoseSpecificExport())
            {
                if (text != null)
                {
                    // must be single line
                    text = TextUtil.replace(text, "\r", string.Empty);
                    // Carriage returns are removed first, so a CRLF pair becomes one space:
                    // "a\r\nb" becomes "a b", which keeps the name attribute on a single line.
                    text = TextUtil.replace(text, "\n", " ");
                    this.myWriter.writeAttribute("name", text);
                }
                else
                {
                    // A note without text still gets an empty name attribute on the Rose path.
                    this.myWriter.writeAttribute("name", string.Empty);
                }

                this.myWriter.writeCloseBrasket();
            }
            else
            {
                // The tag is closed first here because the text goes into a child element as
                // CDATA, which keeps its line breaks.
                this.myWriter.writeCloseBrasket();
                this.myWriter.writeStartTag("UML", "ModelElement.name", true);
                if (text != null)
                {
                    this.myWriter.writeCDATA(text);
                }

                this.myWriter.writeEndTag("UML", "ModelElement.name");
            }

            // Priming MoveNext lets the annotatedElement wrapper be written only when there is at
            // least one reference; with no links it is omitted.
            bool annotated = annotatedElements.MoveNext();
            if (annotated)
            {
                this.myWriter.writeStartTag("UML", XMIComment.COMMENT_ANNOTATEDELEMENT, true);
                while (annotated)
                {
                    String aelement = (String)annotatedElements.Current;
                    // The enumerator is advanced before the current ID is written, so the loop
                    // condition already knows whether another reference follows.
                    annotated = annotatedElements.MoveNext();
                    // Unisys export uses the fully qualified tag name without the UML prefix; both
                    // branches write the same idref.
                    if (XMI11Export.isUnisysExport())
                    {
                        this.myWriter.writeStartTag("Foundation.Core.ModelElement");
                        this.myWriter.writeAttribute("xmi.idref", aelement);
                        this.myWriter.writeCloseBrasket(true);
                    }
                    else
                    {
                        this.myWriter.writeStartTag("UML", "ModelElement");
                        this.myWriter.writeAttribute("xmi.idref", aelement);
                        this.myWriter.writeCloseBrasket(true);
                    }
                }

                this.myWriter.writeEndTag("UML", XMIComment.COMMENT_ANNOTATEDELEMENT);
            }

            this.myWriter.writeEndTag("UML", this.myName);

            // The tagged value is queued on the export rather than written inline, and its value
            // is empty, so only its presence marks the note as text-only.
            bool textOnly = this.myElement.hasPropertyValue(XMIPropertySet.TEXT_ONLY, BooleanUtil.toPropertyValue(true));
            if (textOnly)
            {
                XMITaggedValue tag = new XMITaggedValue(this.myWriter, this.myID, XMIPropertySet.TEXT_ONLY, string.Empty);
                XMI11Export.addTaggedValue(tag);
            }  
        }

        /***** Rose import *****/

        /// <summary>
        /// Creates the RWI element.
        /// </summary>
        /// <param name="parent">The parent container.</param>
        /// <returns>Created element.</returns>
        public override Entity createRwiElement(Entity parent)
        {
            // A missing parent is a hard error here rather than a null result.
            if (parent == null)
            {
                throw new XMIException("xmi.import.error.cannot.create.null", "Note");
            }

            Diagnostic.print("Create Note in " + parent);
            this.myElement = XMIImportUtils.createChildThrow("Note", null, parent);

            return this.myElement;
        }

        /***** Setter methods ******/

        /// <summary>
        /// Sets the text.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public virtual void setText(String value)
        {
            if (value != null)
            {
                // Turns the escaped CRLF sequence back into a single newline before storing the
                // text; a null value leaves the property unset.
                value = TextUtil.replace(value, "&#x000d;&#x000a;", "\n");
                this.setPropertyThrow(XMIPropertySet.NOTE_TEXT, value);
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">Value to set.</param>
        public override void setValue(String value)
        {
            // Only stored here; setEntityProperties applies it later, after the Note entity
            // exists.
            this.myText = value;
        }

        /// <summary>
        /// Sets the entity properties.
        /// </summary>
        public override void setEntityProperties()
        {
            // Text from element content wins; otherwise the name attribute is used, which is where
            // Rose-specific export puts the text. For example, an empty content with name="Hello"
            // stores "Hello".
            if (this.myText != null && this.myText.Length > 0)
            {
                this.setText(this.myText);
            }
            else
            {
                this.myText = this.getAttributeValue("name");
                this.setText(this.myText);
            }

            // A single annotatedElement attribute adds one referenced ID; an empty attribute adds
            // nothing.
            String aelement = this.getAttributeValue(ROSE_ANNOTATEDELEMENT);
            if (aelement != null && aelement.Length != 0)
            {
                Diagnostic.print("Setting comment reference " + aelement);
                this.myRerenencedElement.Add(aelement);
            }
        }

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="attributes">Hashtable of attributes.</param>
        public override void setProperties(Hashtable attributes)
        {
            base.setProperties(attributes);
            // Any xmi.idref passed through setProperties is also added, so both routes fill the
            // same list and duplicates are not filtered.
            String value = (String)attributes["xmi.idref"];
            if (value != null)
            {
              this.myRerenencedElement.Add(value);
            }
        }

        /// <summary>
        /// Gets the annotated element.
        /// </summary>
        /// <returns>Annotated element.</returns>
        public virtual ArrayList getAnnotatedElement()
        {
            // Returns the live list, so changes made by the caller affect this comment's
            // references.
            return this.myRerenencedElement;
        }
    }
}
