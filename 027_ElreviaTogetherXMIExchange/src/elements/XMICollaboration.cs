namespace Elrevia.Together.XMIExchange.elements
{
    using System;
    using System.Collections;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.XMIExchange.util;

    /// <summary>
    /// Describes a collaboration element in the XMI format.
    /// </summary>
    public class XMICollaboration : XMIAbstractElement
    {
        /// <summary>
        /// XML tag for a collaboration.
        /// </summary>
        public const String COLLABORATION = "Collaboration";

        /// <summary>
        /// XML tag for a collaboration interaction.
        /// </summary>
        public const String COLLABORATION_INTERACTION = "Collaboration.interaction";

        /// <summary>
        /// Collection of classifier roles.
        /// </summary>
        private XMIElementCollector ourClassifierRoleCollector;

        /// <summary>
        /// Collection of association roles.
        /// </summary>
        private XMIElementCollector ourAssociationRoleCollector;

        /// <summary>
        /// Collection of Actions.
        /// </summary>
        private XMIElementCollector ourActionCollector;

        /// <summary>
        /// Collection of messages.
        /// </summary>
        private XMIElementCollector ourMessageCollector;

        /// <summary>
        /// Hashtable of interactions.
        /// </summary>
        private Hashtable myInteractions;

        /// <summary>
        /// ArrayList of interactions.
        /// </summary>
        private ArrayList myInteractions2;

        /// <summary>
        /// Gets the r a t i o n a l c l a s s.
        /// </summary>
        /// <returns>RationalClass</returns>
        public override String getRegClass()
        {
            return "xmi:collaboration";
        }

        /***** PARSING methods *****/

        /// <summary>
        /// Initializes a new instance of the XMICollaboration class.
        /// </summary>
        public XMICollaboration()
        {
        }

        /***** EXPORT methods *****/

        /// <summary>
        /// Initializes a new instance of the XMICollaboration class.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        public XMICollaboration(XMLWriter writer)
        : base(writer)
        {
            this.myName = XMICollaboration.COLLABORATION;
            this.myID = XMI11Export.getElementID(this);
            this.myInteractions = new Hashtable();

            this.myInteractions2 = new ArrayList(10);
            // Classifier roles, association roles and actions use a collector built with true;
            // messages use the default collector.
            this.ourClassifierRoleCollector = new XMIElementCollector(true);
            this.ourAssociationRoleCollector = new XMIElementCollector(true);
            this.ourMessageCollector = new XMIElementCollector();
            this.ourActionCollector = new XMIElementCollector(true);
        }

        /// <summary>
        /// Writes the XMI 1.1 element.
        /// </summary>
        public override void writeXMI11Element()
        {
           Diagnostic.print("Writing out Collaboration");
           // With no classifier roles, nothing at all is written, and that includes the actions.
           if (this.ourClassifierRoleCollector.isEmpty())
           {
              return;
           }

            this.myWriter.writeStartTag("UML", this.myName);
            this.myWriter.writeAttribute("xmi.id", this.myID);

            // The collaboration always takes the fixed name "Collaboration", not a name from the
            // model.
            String name = XMICollaboration.COLLABORATION;
            this.myWriter.writeAttribute("name", name, true);

            this.myWriter.writeAttribute("visibility", "public");
            this.myWriter.writeAttribute("isSpecification", "false");
            this.myWriter.writeAttribute("isAbstract", "false");

            this.myWriter.writeCloseBrasket();

            this.writeXMI11Content();

            this.myWriter.writeEndTag("UML", this.myName);

            // write actions
            this.ourActionCollector.write(this.myWriter);
        }

        /// <summary>
        /// Creates the interaction.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        /// <param name="diagram">Diagram.</param>
        /// <returns>Unique id of interaction.</returns>
        public virtual String createInteraction(XMLWriter writer, XMIDiagram diagram)
        {
            Entity physicalDiagram = diagram.getPhysicalDiagram();
            if (physicalDiagram != null)
            {
                XMIInteraction interaction = new XMIInteraction(writer, diagram);
                // Keying on the physical diagram keeps one interaction per diagram; a second call
                // for the same diagram replaces the first, and the id returned earlier no longer
                // matches a written element.
                this.myInteractions[physicalDiagram] = interaction;
                return interaction.getId();
            }

            // Returns null when the diagram has no physical diagram, and then nothing is
            // registered.
            return null;
        }

        /// <summary>
        /// Creates the interaction.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        /// <returns>Id of interaction.</returns>
        public virtual String createInteraction(XMLWriter writer)
        {
            XMIInteraction interaction = new XMIInteraction(writer);
            this.myInteractions2.Add(interaction);
            return interaction.getId();
        }

        /// <summary>
        /// Adds the classifierRole.
        /// </summary>
        /// <param name="xmiClassifierRole">XMI classifier role.</param>
        public virtual void addClassifierRole(XMIClassifierRole xmiClassifierRole)
        {
            this.ourClassifierRoleCollector.addXMIElement(xmiClassifierRole);
        }

        /// <summary>
        /// Adds the associationRole.
        /// </summary>
        /// <param name="xmiAssociationRole">XMI association role.</param>
        public virtual void addAssociationRole(XMIAssociationRole xmiAssociationRole)
        {
            this.ourAssociationRoleCollector.addXMIElement(xmiAssociationRole);
        }

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <param name="xmiAction">XMI action.</param>
        public virtual void addAction(XMIAction xmiAction)
        {
            this.ourActionCollector.addXMIElement(xmiAction);
        }

        /// <summary>
        /// Adds the message.
        /// </summary>
        /// <param name="xmiMessage">XMI message.</param>
        public virtual void addMessage(XMIMessage xmiMessage)
        {
            this.ourMessageCollector.addXMIElement(xmiMessage);
        }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <returns>collection of messages.</returns>
        public virtual ElementCollector getMessages()
        {
            return this.ourMessageCollector;
        }

        /// <summary>
        /// Writes the XM i11 content.
        /// </summary>
        protected internal virtual void writeXMI11Content()
        {
            this.myWriter.writeStartTag("UML", "Namespace.ownedElement", true);
            this.ourClassifierRoleCollector.write(this.myWriter);
            this.ourAssociationRoleCollector.write(this.myWriter);

            this.myWriter.writeEndTag("UML", "Namespace.ownedElement");

            this.myWriter.writeStartTag("UML", XMICollaboration.COLLABORATION_INTERACTION, true);

            // Interactions keyed by diagram come first, in Hashtable order, which is not stable;
            // interactions with no diagram follow in the order they were added.
            System.Collections.IEnumerator keyIterator = this.myInteractions.Keys.GetEnumerator();
            while (keyIterator.MoveNext())
            {
                object key = keyIterator.Current;
                XMIInteraction interaction = (XMIInteraction)this.myInteractions[key];
                if (interaction != null)
                {
                    interaction.writeXMI11Element();
                }
            }

            System.Collections.IEnumerator iterator = this.myInteractions2.GetEnumerator();
            while (iterator.MoveNext())
            {
                XMIInteraction interaction = (XMIInteraction)iterator.Current;
                if (interaction != null)
                {
                    interaction.writeXMI11Element();
                }
            }

            this.myWriter.writeEndTag("UML", XMICollaboration.COLLABORATION_INTERACTION);
        }
    }
}
