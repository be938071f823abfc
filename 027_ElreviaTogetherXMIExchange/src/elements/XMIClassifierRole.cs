namespace Elrevia.Together.XMIExchange.elements
{
    using System;
    using System.Collections;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.XMIExchange.util;

    /// <summary>
    /// Describes a collaboration role in the XMI format
    /// </summary>
    public class XMIClassifierRole : XMIElementImpl
    {
        /// <summary>
        /// XML tag for a classifierRole.
        /// </summary>
        public const String CLASSIFIERROLE = "ClassifierRole";
        /// <summary>
        /// XML tag for a classifierrole multiplicity.
        /// </summary>
        public const String CLASSIFIERROLE_MULTIPLICITY = "ClassifierRole.multiplicity";

        /// <summary>
        /// XML tag for a classifierRole base.
        /// </summary>
        public const String CLASSIFIERROLE_BASE = "ClassifierRole.base";

        /// <summary>
        /// XML tag for a classifierRole message.
        /// </summary>
        public const String CLASSIFIERROLE_MESSAGE = "ClassifierRole.message";

        /// <summary>
        /// Value of our_baseClass unique id.
        /// </summary>
        private String baseClassID;

        /// <summary>
        /// The base class.
        /// </summary>
        private Entity baseClass;

        /// <summary>
        /// Messages of collaboration role.
        /// </summary>
        private ArrayList myMessages;

        /// <summary>
        /// Base of collaboration role.
        /// </summary>
        private String myBase;

        /// <summary>
        /// Can reference messages.
        /// </summary>
        private Boolean myBaseAllowed;

        /// <summary>
        /// Can reference classifier role.
        /// </summary>
        private Boolean myMessageAllowed;

        /// <summary>
        /// Dependency towards base class.
        /// </summary>
        private ArrayList myDependencyToBaseClass;

        /// <summary>
        /// Dependencies.
        /// </summary>
        private ArrayList myDependencies;

        /// <summary>
        /// Diagram.
        /// </summary>
        private ReferenceCollection myCurrentDiagram;

        /// <summary>
        /// Gets the r a t i o n a l c l a s s.
        /// </summary>
        /// <returns>RationalClass</returns>
        public override String getRegClass()
        {
            return "xmi:classifier_role";
        }

        /// <summary>
        /// Value of sequence.
        /// </summary>
        private String mySeqdiagram = "";

        /// <summary>
        /// Whether to write a close tag.
        /// </summary>
        private Boolean myNeedCloseTag = true;

        /***** PARSING metods ******/

        /// <summary>
        /// Initializes a new instance of the XMIClassifierRole class.
        /// </summary>
        public XMIClassifierRole()
        {
          // Parser-side instance: both reference flags start off, so setReference and addMessage
          // ignore input until a caller opens them with allowReference or allowMessage.
          this.myMessages = new ArrayList(10);
          this.myBaseAllowed = false;
          this.myMessageAllowed = false;
        }

        /***** EXPORT methods *****/

        /// <summary>
        /// Initializes a new instance of the XMIClassifierRole class.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        /// <param name="element">Element to create XMI for.</param>
        /// <param name="diagram">Where it should belong to.</param>
        public XMIClassifierRole(XMLWriter writer, Entity element, XMIDiagram diagram)
        : base(writer, element, diagram)
        {
            Diagnostic.print("XMIClassifierRole " + diagram);
            this.myName = XMIClassifierRole.CLASSIFIERROLE;
            this.myID = XMI11Export.getModelID(myElement);
            this.myCurrentDiagram = XMI11Export.getCurrentDiagram();
            this.myDependencyToBaseClass = new ArrayList();
            this.myDependencies = new ArrayList(10);
            // Persistence and tagged values are written here, at construction, before the element
            // body; registering with XMI11Export and clearing needwrite leaves the body to be
            // written later through writeXMI11Element.
            this.writePersistence();
            this.writeTaggedValues();
            XMI11Export.addClassifierRole(this);
            this.needwrite = false;
        }

        /// <summary>
        /// Gets the metaclass.
        /// </summary>
        /// <returns>Metaclass of object.</returns>
        public override String getMetaclass()
        {
            return "Object";
        }

        /// <summary>
        /// Writes the XMI 1.1 element.
        /// </summary>
        public override void writeXMI11Element()
        {
            base.writeXMI11Element();
            // For any export that is not Rose-compatible, only the base class output is produced
            // and the role body is skipped.
            if (!this.isRoseCompatible())
            {
                // currently only Rose is sopported
                return;
            }

            // One model object can be reached from several diagrams; the exported-element registry
            // makes sure it is written once, and registration happens before any output so a
            // recursive visit also stops here.
            if (XMI11Export.isExported(this.myElement))
            {
                return;
            }

            XMI11Export.addExportedElement(this.myElement, this.myID);

            String name = this.myElement.getPropertyValue(XMIPropertySet.NAME);

            Diagnostic.print("Writing out " + this.myName + ", name = " + name + ", id = " + this.myID);

            this.myWriter.writeStartTag("UML", this.myName);
            this.myWriter.writeAttribute("xmi.id", this.myID);
            this.myWriter.writeAttribute("name", name, true);

            this.myWriter.writeAttribute("visibility", this.visibilityValue());
            this.myWriter.writeAttribute("isSpecification", this.isSpecificationValue());
            this.myWriter.writeAttribute("isAbstract", this.isAbstractValue(), true);

            String active = this.isActiveValue();
            // Active is carried as a tagged value only for TCC-specific exports and only when it
            // is true; false produces nothing.
            if (XMI11Export.isTCCSpecificExport() && "true".Equals(active))
            {
                XMI11Export.addTaggedValue(new XMITaggedValue(this.myWriter, this.myID, XMIPropertySet.ACTIVE, active));
            }

            // findInstantiatedClass also fills myDependencyToBaseClass, which writeXMI11Content
            // reads later, so it has to run before the content is written.
            this.baseClass = null;
            this.baseClass = this.findInstantiatedClass();
            Diagnostic.print("Instantiated Class " + this.baseClass);

            this.baseClassID = null;
            if (this.baseClass != null)
            {
                // A base class outside the project is registered as out of scope so that the idref
                // written below still resolves to an element in the file.
                if (!InterchangeUtils.isInProject(this.baseClass))
                {
                    XMI11Export.addOutOfScopeElement(this.baseClass, XMI11Export.getElementID(this.baseClass));
                }

                this.baseClassID = XMI11Export.getElementID(this.baseClass);
            }
            else if (XMI11Export.isRoseSpecificExport())
            {
                // With no base class, a Rose-specific export points at a dummy class; other
                // exports leave baseClassID null and write the idref with no value.
                this.baseClassID = XMI11Export.addDummyClass();
            }

            // The stereotype attribute is written here, while the ClassifierRole tag is still open, and it
            // depends on baseClass and baseClassID having been set just above.
            this.writeStereotype();

            this.myWriter.writeCloseBrasket();

            this.myWriter.writeStartTag("UML", XMIClassifierRole.CLASSIFIERROLE_MULTIPLICITY, true);
            XMIMultiplicity multiplicity = null;
            // Multiplicity is "1..*" only for a Rose-specific export with the multiple-instance
            // property set; every other case writes "1", so multiplicity is always emitted.
            if (XMI11Export.isRoseSpecificExport() && BooleanUtil.toPropertyValue(true).Equals(this.myElement.getPropertyValue(XMIPropertySet.MULTIPLE_INSTANCE)))
            {
                multiplicity = new XMIMultiplicity(this.myWriter, "1..*");
            }
            else
            {
                multiplicity = new XMIMultiplicity(this.myWriter, "1");
            }

            multiplicity.writeXMI11Element();
            this.myWriter.writeEndTag("UML", XMIClassifierRole.CLASSIFIERROLE_MULTIPLICITY);
            this.myWriter.writeStartTag("UML", XMIClassifierRole.CLASSIFIERROLE_BASE, true);

            if (XMI11Export.isUnisysExport())
            {
                this.myWriter.writeStartTag("Foundation.Core.Classifier");
                this.myWriter.writeAttribute("xmi.idref", this.baseClassID);
                this.myWriter.writeCloseBrasket(true);
            }
            else
            {
                this.myWriter.writeStartTag("UML", "Classifier");
                this.myWriter.writeAttribute("xmi.idref", this.baseClassID);
                this.myWriter.writeCloseBrasket(true);
            }

            this.myWriter.writeEndTag("UML", XMIClassifierRole.CLASSIFIERROLE_BASE);

            this.writeXMI11Content();

            this.myWriter.writeEndTag("UML", this.myName);

            // Dependencies are written after the ClassifierRole end tag so they appear as
            // siblings, not nested children; writeXMI11Content collects them.
            for (int i = 0; i < this.myDependencies.Count; i++)
            {
                ((XMIDependency)this.myDependencies[i]).writeXMI11Element();
            }
        }

        /// <summary>
        /// Writes the stereotypes.
        /// </summary>
        protected internal override void writeStereotype()
        {
            if (this.myElement == null)
            {
                return;
            }

            if (XMI11Export.isRoseSpecificExport())
            {
                String stereotype = this.myElement.getPropertyValue(XMIPropertySet.STEREOTYPE);

                // The base class stereotype is read only when the base class is in the project; an
                // out-of-scope base counts as having none.
                String baseClassStereotype = this.baseClass != null && InterchangeUtils.isInProject(this.baseClass) ? this.baseClass.getPropertyValue(XMIPropertySet.STEREOTYPE) : null;

                if (stereotype != null && !stereotype.Equals(""))
                {
                    // The role's own stereotype is emitted only when the base class has no
                    // stereotype, so a stereotyped base class takes precedence.
                    if (baseClassStereotype == null || baseClassStereotype.Equals(""))
                    {
                        Diagnostic.print("Adding Stereotype, myName = " + this.myName + "; myBaseClassID " + this.baseClassID);
                        this.myStereotype = new XMIStereotype(this.myWriter, stereotype, "Class", this.baseClassID);
                        XMI11Export.addStereotype(this.myStereotype);
                    }
                }

                // If myStereotype was already set by an earlier call, the attribute is still
                // written even when no new stereotype was created on this pass.
                if (!XMI11Export.isUnisysExport() && this.myStereotype != null)
                {
                    this.myWriter.writeAttribute("stereotype", this.myStereotype.getId());
                }
            }
            else
            {
                base.writeStereotype();
            }
        }

        /// <summary>
        /// Finds the base class.
        /// </summary>
        /// <returns>Class.</returns>
        private Entity findInstantiatedClass()
        {
            Entity @base = null;
            // The first dependency link pointing to a Class or Interface wins; links to anything
            // else do not stop the search.
            EntityEnumeration children = this.myElement.childEntities();
            while (children.hasMoreElements())
            {
                Entity child = children.next();
                String metaclass = child.getUniqueName().getMetaclass();
                if ("Dependency Link".Equals(metaclass))
                {
                    Link link = child;
                    Entity dest = (Entity)link.Destination;
                    if (dest != null)
                    {
                        if ("Class".Equals(dest.getUniqueName().getMetaclass()) || "Interface".Equals(dest.getUniqueName().getMetaclass()))
                        {
                            // This link is remembered so that a Rose-specific export does not
                            // write it again as an ordinary dependency.
                            this.myDependencyToBaseClass.Add(child);
                            @base = dest;
                            Diagnostic.print("Found baseClass: " + dest.getPropertyValue(XMIPropertySet.NAME));
                            break;
                        }

                        Diagnostic.print("NOT Found baseClass");
                        @base = null;
                    }
                }
            }

            return @base;
        }

        /// <summary>
        /// Sets the interaction.
        /// </summary>
        /// <param name="diagranid">Value of diagranid.</param>
        public virtual void setInteraction(String diagranid)
        {
            // The ids pile up as a space-separated list; a leading space is always present, which
            // the tokenizer skips.
            this.mySeqdiagram = this.mySeqdiagram + " " + diagranid;
        }

        /// <summary>
        /// Creates the RWI element.
        /// </summary>
        /// <param name="parent">Entity's parent.</param>
        /// <returns>Entity.</returns>
        public override Entity createRwiElement(Entity parent)
        {
              // Classifier role can be reused in several sequence diagram
              // and it does not stored information about location in which
              // diagram it was created
              // Next code searches for diagram in which object was created for
              // first time
              if (this.mySeqdiagram.Length > 0)
              {
                  // Only the first diagram id is used, because the role is created in the
                  // container of the first diagram that referenced it.
                  SupportClass.Tokenizer tokenizer = new SupportClass.Tokenizer(this.mySeqdiagram, " ");
                  while (tokenizer.HasMoreTokens())
                  {
                      String rationalClass = tokenizer.NextToken();
                      Entity createdParent = XMIImportUtils.getRwiElement(rationalClass);
                      this.internalCreateRwiElement(XMIDiagram.getContainer(createdParent));
                      break;
                  }
              }
              else
              {
                  this.internalCreateRwiElement(parent);
              }

              return this.myElement;
        }

        /// <summary>
        /// Creates a new RWI element.
        /// </summary>
        /// <param name="parent">Entity's parent.</param>
        /// <returns>Created entity.</returns>
        public virtual Entity internalCreateRwiElement(Entity parent)
        {
            Diagnostic.print("Creating object ");

            // myElement is cleared first, so a null parent leaves the role with no element instead
            // of a stale one.
            this.myElement = null;
            if (parent != null)
            {
                Diagnostic.print("Parent " + parent.getUniqueName().getMetaclass() + " " + parent.getPropertyValue(XMIPropertySet.NAME));
            }
            else
            {
                Diagnostic.print("Parent null, cannot create Object");
                return null;
            }

            this.myElement = XMIImportUtils.createChildThrow("Object", null, parent);
            if (this.myElement != null)
            {
                Diagnostic.print(this.myElement.getUniqueName().getMetaclass() + " '" + this.myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + this.myElement);
            }
            else
            {
                Diagnostic.print("Failed to create RwiElement");
            }

            return this.myElement;
        }

        /***** Setter methods ******/

        /// <summary>
        /// Sets the entity properties.
        /// </summary>
        public override void setEntityProperties()
        {
            base.setEntityProperties();

            String active = this.getAttributeValue("isActive");
            if (active != null && "true".Equals(active))
            {
                this.setPropertyLog(XMIPropertySet.ACTIVE, BooleanUtil.toPropertyValue(true));
            }

            // altrough base is no attribute of ClassifierRole, it can be set as Attriubute
            // in the implemented parser components
            active = this.getAttributeValue("base");
            if (active != null)
            {
                // The reference flag is opened only around this call, so a base given as an
                // attribute is accepted while stray xmi.idref values stay ignored.
                this.allowReference(true);
                this.setReference(active);
                this.allowReference(false);
            }
        }

        /// <summary>
        /// Sets the properties.
        /// </summary>
        /// <param name="attributes">Hashtable with attributes.</param>
        public override void setProperties(Hashtable attributes)
        {
            base.setProperties(attributes);

            String value = (String)attributes["message1"];
            if (value != null)
            {
                // Each message attribute is accepted with the flag briefly opened; the flag is
                // closed again so later idrefs do not count as messages.
                this.myMessageAllowed = true;
                this.addMessage(value);
                this.myMessageAllowed = false;
            }

            value = (String)attributes["message2"];
            if (value != null)
            {
                this.myMessageAllowed = true;
                this.addMessage(value);
                this.myMessageAllowed = false;
            }

            // The same xmi.idref can count as the base, a message, or both, depending on which
            // flags the caller has open.
            value = (String)attributes["xmi.idref"];
            if (value != null && this.myBaseAllowed)
            {
                this.myBase = value;
            }

            value = (String)attributes["xmi.idref"];
            if (value != null && this.myMessageAllowed)
            {
                this.addMessage(value);
            }
        }

        /// <summary>
        /// Allows the reference.
        /// </summary>
        /// <param name="allow">True if reference is allowed.</param>
        public virtual void allowReference(Boolean allow)
        {
            this.myBaseAllowed = allow;
        }

        /// <summary>
        /// Sets the reference.
        /// </summary>
        /// <param name="reference">Value of reference.</param>
        public override void setReference(String reference)
        {
            if (this.myBaseAllowed)
            {
                this.myBase = reference;
            }
        }

        /// <summary>
        /// Allows the message.
        /// </summary>
        /// <param name="allow">True if message is allowed.</param>
        public virtual void allowMessage(Boolean allow)
        {
            this.myMessageAllowed = allow;
        }

        /// <summary>
        /// Adds the message.
        /// </summary>
        /// <param name="messageID">MessageID message to add.</param>
        public virtual void addMessage(String messageID)
        {
            if (this.myMessageAllowed)
            {
                this.myMessages.Add(messageID);
            }
        }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <returns>Collection of messages.</returns>
        public virtual ArrayList getMessages()
        {
            return this.myMessages;
        }

        /// <summary>
        /// Gets the b a s e id.
        /// </summary>
        /// <returns>Value of base.</returns>
        public virtual String getBaseID()
        {
            return this.myBase;
        }

        /// <summary>
        /// Sets the base.
        /// </summary>
        /// <param name="rwiBase">Value of rwiBase.</param>
        public virtual void setBase(Entity rwiBase)
        {
            Diagnostic.print("Set base to " + rwiBase);
            if (rwiBase == null)
            {
                return;
            }

            // The model element is found again by XMI id, since setBase can run after
            // createRwiElement in a later resolution pass; throws if it was never created.
            this.myElement = XMIImportUtils.getRwiElement(this.myID);
            if (this.myElement == null)
            {
                throw new XMIException("xmi.import.error.cannot.set.base.for", string.Empty, "Object", this.myID);
            }

            Entity template = this.myElement.getModel().createEntityTemplate();
            String destID = this.myElement.getUniqueName().getID().ToString();
            String sourceID = rwiBase.getUniqueName().getID().ToString();
            // The role is the client and the base is the supplier, which is the direction
            // findInstantiatedClass follows on export.
            XMIImportUtils.setPropertySilent(template, XMIPropertySet.CLIENT, destID);
            XMIImportUtils.setPropertySilent(template, XMIPropertySet.SUPPLIER, sourceID);

            XMIImportUtils.createChildThrow("Dependency Link", template, this.myElement);
            Diagnostic.print("Set base completed");
        }

        /// <summary>
        /// Sets the multiplicity.
        /// </summary>
        /// <param name="cardinality">Cardinality to set.</param>
        public override void setMultiplicity(String cardinality)
        {
            // Any upper bound of * marks the role as multiple instance; other values such as "1"
            // or "0..1" leave the property as it is.
            if ("1..*".Equals(cardinality) || "0..*".Equals(cardinality))
            {
                this.setPropertyLog(XMIPropertySet.MULTIPLE_INSTANCE, BooleanUtil.toPropertyValue(true));
            }
        }

        /// <summary>
        /// Writes the messages.
        /// </summary>
        /// <param name="element">Element to write relations for.</param>
        private void writeMessages(Entity element)
        {
           Diagnostic.print("writeMessages");
           // Building this association role gives the messages a shared association id; the object
           // itself is not kept.
           XMIAssociationRole aRole = new XMIAssociationRole(this.myWriter, element, null);
           String assoID = aRole.getId();

           EntityEnumeration children = element.childEntities();
           while (children.hasMoreElements())
           {
               Entity child = children.next();
               String metaclass = child.getUniqueName().getMetaclass();
               Diagnostic.print("writeMessages " + metaclass);
               if ("Message Link".Equals(metaclass))
               {
                   Diagnostic.print("writeMessages Found Message");
                   XMIMessage message = new XMIMessage(this.myWriter, child, this.myDiagram, assoID);
                   if (this.myDiagram != null)
                   {
                       this.myDiagram.addMessage(message);
                   }
                   else
                   {
                       // in Together SDs exits w/o using a diagram, see use cases 10, 13, 9 and 1.
                       XMI11Export.addMessage(message);
                   }

                   if (XMI11Export.isUnisysExport())
                   {
                       this.myWriter.writeStartTag(
                         "UML",
                         XMIClassifierRole.CLASSIFIERROLE_MESSAGE,
                          true);

                       this.myWriter.writeStartTag("Behavioral_Elements.Collaborations.Message");
                       this.myWriter.writeAttribute("xmi.idref", message.getId());
                       this.myWriter.writeCloseBrasket(true);

                       this.myWriter.writeEndTag("UML", XMIClassifierRole.CLASSIFIERROLE_MESSAGE);
                   }
               }
               else if ("Activation".Equals(metaclass))
               {
                   Diagnostic.print("writeMessages Found Activation");
                   // Activations can be nested, so message links are collected recursively at
                   // every depth.
                   this.writeMessages(child);
               }
           }
        }

        /// <summary>
        /// Writes the XM i11 content.
        /// </summary>
        protected internal virtual void writeXMI11Content()
        {
            EntityEnumeration children = this.myElement.childEntities();
            while (children.hasMoreElements())
            {
                Entity child = children.next();
                String metaclass = child.getUniqueName().getMetaclass();
                Diagnostic.print("Next child, type = " + metaclass);
                if ("Association Link".Equals(metaclass))
                {
                    XMIAssociation association = new XMIAssociation(this.myWriter, child, this.myDiagram);
                    XMI11Export.addAssociation(association);
                }
                else if ("Activation".Equals(metaclass))
                {
                    this.writeMessages(child);
                }
                else if ("Dependency Link".Equals(metaclass))
                {
                    // Export not needed dependency links in Rose DeploymentDiagram
                    if (XMI11Export.isRoseSpecificExport() && this.myCurrentDiagram != null && "Deployment Diagram".Equals(this.myCurrentDiagram.getUniqueName().getMetaclass()))
                    {
                        continue;
                    }

                    // We don't write dependency if element is stereotype or baseClass
                    if (!this.myDependencyToBaseClass.Contains(child) || !XMI11Export.isRoseSpecificExport())
                    {
                        XMIDependency dependency = new XMIDependency(this.myWriter, child, this.myDiagram);
                        this.myDependencies.Add(dependency);
                    }
                }

                // check Links in sequence diagram
                if ("Object Flow".Equals(metaclass))
                {
                    // Object flows are reported as incompatible unless the export is TCC-specific.
                    if (!XMI11Export.isTCCSpecificExport())
                    {
                        XMI11Export.addIncompatibleElement(child, null);
                    }
                    else
                    {
                        XMI11Export.addFlow(new XMIFlow(this.myWriter, child, this.myDiagram));
                    }
                }
            }
        }
    }
}
