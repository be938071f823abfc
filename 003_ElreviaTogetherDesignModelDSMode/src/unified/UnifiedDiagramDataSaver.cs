/*
 * Writes the model behind one storage into a fresh XML document rooted at "nodeSet" and saves it
 * through the file proxy. SaveDiagram adds a "view" section for DSDiagram storages, then walks the
 * top-level non-reference elements. It writes links as "link" and the rest as "node", each
 * recursing into children. Every element's properties go through createDSElementProperties, which
 * filters internal keys, expands native link positions into three external properties and
 * externalizes the rest. References become nested "reference" elements keyed by an externalized
 * uin, and Watchdog locks the diagram while the file is written.
 */
namespace Elrevia.Together.DesignModel.DSModel.Impl.unified {
    using Elrevia.Together.DesignModel.DSModel.Impl;
    using System;
    using System.Collections;
    using System.Text;
    using System.Xml;
    using Elrevia.Together.InternalAPI.Diagnostics;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.InternalAPI.Util.Persistence;

    internal class UnifiedDiagramDataSaver : Elrevia.Together.DesignModel.DSModel.Impl.unified.XmlStorage {
        private const int myDebugDetail = 0;
        /// <summary>
        /// Key filter for non-reference elements. It is left empty, so every node property is
        /// written.
        /// </summary>
        private static Hashtable myNodeInternalProperties;
        /// <summary>
        /// Key filter for references: only "$metaclass" is skipped.
        /// </summary>
        private static Hashtable myReferenceInternalProperties;

        private Elrevia.Together.DesignModel.DSModel.IDSStorage myDSStorage;

        static UnifiedDiagramDataSaver() {
            myReferenceInternalProperties = new System.Collections.Hashtable();
            myReferenceInternalProperties.Add("$metaclass", "$metaclass");
            myNodeInternalProperties = new System.Collections.Hashtable();
        }

        public UnifiedDiagramDataSaver(Elrevia.Together.DesignModel.DSModel.IDSStorage storage, string dataFile)
            : base(dataFile, false) {
            this.myDSStorage = storage;
        }

        private void createDiagramNode(System.Xml.XmlNode parent, Elrevia.Together.DesignModel.DSModel.IDSDiagramElement element) {
            // createLinkNode returns 2 after writing a link and 0 for anything else. On 0 the
            // element is written here as a "node" with its uin, properties and, recursively,
            // children, so the XML nesting follows the model tree.
            if (this.createLinkNode(parent, element) == 0) {
                System.Xml.XmlNode subnode = this.XMLDocument.CreateElement("node");
                parent.AppendChild(subnode);
                System.Xml.XmlAttribute uinAttribute = this.XMLDocument.CreateAttribute("uin");
                uinAttribute.Value = element.Uid;
                subnode.Attributes.Append(uinAttribute);
                this.createDSElementProperties(subnode, element, false);
                foreach (Elrevia.Together.DesignModel.DSModel.IDSDiagramElement child in element.GetChildElements()) {
                    this.traceDetail("createDiagramNode: node has child " + child.Uid);
                    this.createDiagramNode(subnode, child);
                }
            }
        }

        private System.Xml.XmlNode createDiagramNodeSet()
        {
            return this.XMLDocument.DocumentElement;
        }

        protected void createDiagramReference(System.Xml.XmlNode parent, Elrevia.Together.DesignModel.DSModel.IDSDiagramElement reference) {
            // Autodependency references and references with no externalized uin produce no XML.
            // Otherwise the "reference" gets the uin, properties filtered by the reference table,
            // and then its own child references nested inside it.
            if (this.isAutodependencyLink(reference) == false) {
                string refUin = this.getExternalReferencedUin(reference);
                if (refUin != null) {
                    System.Xml.XmlNode subnode = this.XMLDocument.CreateElement("reference");
                    parent.AppendChild(subnode);
                    System.Xml.XmlAttribute attribute = this.XMLDocument.CreateAttribute("referencedUin");
                    attribute.Value = refUin;
                    subnode.Attributes.Append(attribute);
                    this.createDSElementProperties(subnode, reference, true);
                    this.createDiagramReferences(subnode, reference);
                }
            }
        }

        protected virtual void createDiagramReferences(System.Xml.XmlNode root, Elrevia.Together.DesignModel.DSModel.IDSDiagramElement diagramElement) {
            // Only children flagged IsReference are written. The cast requires the element to be a
            // DSBaseElement.
            foreach (Elrevia.Together.DesignModel.DSModel.IDSDiagramElement child in ((DSBaseElement)diagramElement).GetChildElementsSafe()) {
                if (child.IsReference) {
                    this.createDiagramReference(root, child);
                }
            }
        }

        protected virtual void createDiagramReferences(System.Xml.XmlNode root, Elrevia.Together.DesignModel.DSModel.IDSStorage diagramElement) {
            foreach (Elrevia.Together.DesignModel.DSModel.IDSElement dsREf in ((DSBaseElement)diagramElement).GetChildElementsSafe()) {
                // Each child is handled in its own try block. A reference that throws is logged
                // with its OriginUid and skipped, and the rest are still written.
                try {
                    if (dsREf is IDSDiagramElement) {
                        IDSDiagramElement idsDiagramRef = ((IDSDiagramElement) (dsREf));
                        if (idsDiagramRef.IsReference) {
                            this.createDiagramReference(root, idsDiagramRef);
                        }
                    }
                }catch (System.Exception e) {
                    Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("DSModel/DiagramSaver", this, e);
                    Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(Log.Level.HighSeverityError, "Logic error", "DSModel/DiagramSaver", this, "Possibly a broken reference in model", "This is a bad situation. Reference is not saved, its originUid={0}", new object[] {
                                dsREf.OriginUid});
                }
            }
        }

        private void createDSElementProperties(System.Xml.XmlNode parentNode, Elrevia.Together.DesignModel.DSModel.IDSElement dsElement, bool isReference) {
            this.createDSElementProperties(parentNode, dsElement, isReference, false);
        }

        /// <summary>
        /// isReference picks the filter table. isDiagram turns off the shortcut marker and is true
        /// only for the view section.
        /// </summary>
        private void createDSElementProperties(System.Xml.XmlNode parentNode, Elrevia.Together.DesignModel.DSModel.IDSElement dsElement, bool isReference, bool isDiagram) {
            System.Collections.Hashtable dictionary = null;
            if (isReference == false) {
                if (dsElement.getProperty("$metaclass") == null) {
                    string s = dsElement.getProperty("$metaclass");
                    string[] props = PropertyTranslator.externalizeProperty("$metaclass", s, dsElement);
                    this.createPropertyNode(parentNode, props[0], props[1]);
                }
                dictionary = myNodeInternalProperties;
            }else {
                dictionary = myReferenceInternalProperties;
            }
            if (isDiagram == false) {
                // A reference whose parent is a diagram gets "$shortcutReference"="true" unless it
                // already has that property. In that case the loop below writes the existing
                // value.
                if ((isReference && dsElement is IDSDiagramElement) && ((((IDSDiagramElement) (dsElement)).Parent) is IDSDiagram) && (dsElement.getProperty("$shortcutReference") == null)) {
                    this.createPropertyNode(parentNode, "$shortcutReference", "true");
                }
            }
            System.Collections.IDictionaryEnumerator enumerator = dsElement.getProperties();
            while (enumerator.MoveNext()) {
                if (dictionary.ContainsKey(enumerator.Key as string) == false) {
                    // Splits a native link-position property into three:
                    // "seq_LinkPoints"="10,20,30,40,50,60" becomes seq_sourceAnchor "10,20",
                    // seq_targetAnchor "50,60" and seq_bendpoints "30,40".
                    if (LinkPositions.isNativeLinkPositionsProperty(enumerator.Key as string)) {
                        LinkPositions positions = LinkPositions.parseNativePositions(enumerator.Key as string, enumerator.Value as string);
                        this.createPropertyNode(parentNode, positions.getPrefixedPropertyName("sourceAnchor"), positions.getSourceAnchor());
                        this.createPropertyNode(parentNode, positions.getPrefixedPropertyName("targetAnchor"), positions.getTargetAnchor());
                        this.createPropertyNode(parentNode, positions.getPrefixedPropertyName("bendpoints"), positions.getBendingPoints());
                    }else {
                        // externalizeProperty returns the external name and value as a two-element
                        // array.
                        string[] props = PropertyTranslator.externalizeProperty(enumerator.Key as string, enumerator.Value as string, dsElement);
                        this.createPropertyNode(parentNode, props[0], props[1]);
                    }
                }
            }
        }
        protected override string GetRootName()
        {
            return "nodeSet";
        }

        /// <summary>
        /// Returns 2 after writing a "link", or 0 without touching the XML when IsLink is false. A
        /// link with no "$name" gets a generated name on the model element itself before its
        /// properties are written, so saving changes the model. The source becomes a "Client"
        /// participant and the destination a "Supplier"; each is left out when its uid is null.
        /// </summary>
        private int createLinkNode(System.Xml.XmlNode xmlParentNode, Elrevia.Together.DesignModel.DSModel.IDSDiagramElement dsElement) {
            int createdAsLink = 0;
            string srcUid = dsElement.getSource();
            string tgtUid = dsElement.getDestination();
            if ((dsElement.IsLink)) {
                System.Xml.XmlNode subnode = this.XMLDocument.CreateElement("link");
                xmlParentNode.AppendChild(subnode);
                System.Xml.XmlAttribute attribute = this.XMLDocument.CreateAttribute("uin");
                attribute.Value = dsElement.Uid;
                subnode.Attributes.Append(attribute);
                if (dsElement.getProperty("$name") == null) {
                    string newName = Elrevia.Together.DesignModel.DSModel.DSUtils.GenerateNewDSElementName(dsElement.Parent, dsElement.getProperty("$metaclass"));
                    dsElement.setProperty("$name", newName);
                }
                this.createDSElementProperties(subnode, dsElement, false);
                if ((srcUid != null)) {
                    this.createParticipant(subnode, srcUid, "Client");
                }
                if ((tgtUid != null)) {
                    this.createParticipant(subnode, tgtUid, "Supplier");
                }
                createdAsLink = 2;
                foreach (Elrevia.Together.DesignModel.DSModel.IDSDiagramElement child in dsElement.GetChildElements()) {
                    this.createDiagramNode(subnode, child);
                }
            }
            return createdAsLink;
        }

        private void createParticipant(System.Xml.XmlNode linkNode, string uid, string role) {
            // Writes nothing when the OpenAPI model has no element for the uid. referencedUin uses
            // the externalized uin of the matching design-model element and falls back to the
            // OpenAPI element's unique-name uin.
            Elrevia.Together.OpenAPI3.Model.Elements.Element element = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getUin(uid));
            if ((element == null)) {
                return;
            }
            string surrogateUi;
            Elrevia.Together.DesignModel.DSModel.IDSElement participantElement = Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.FindByUid(uid);
            surrogateUi = (participantElement != null) ? Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getExternalizedReferencedUin(participantElement) : element.getUniqueName().getUin();

            System.Xml.XmlAttribute attributeRefUin = this.XMLDocument.CreateAttribute("referencedUin");
            attributeRefUin.Value = surrogateUi;
            System.Xml.XmlAttribute attributeRole = this.XMLDocument.CreateAttribute("role");
            attributeRole.Value = role;
            System.Xml.XmlNode participantNode = this.XMLDocument.CreateElement("participant");
            participantNode.Attributes.Append(attributeRefUin);
            participantNode.Attributes.Append(attributeRole);
            linkNode.AppendChild(participantNode);
        }

        /// <summary>
        /// Appends a "property" element in the empty namespace with name and value attributes, and
        /// returns the appended node.
        /// </summary>
        private System.Xml.XmlNode createPropertyNode(System.Xml.XmlNode objParentNode, string sName, string sValue) {
            System.Xml.XmlNode propertyNode = this.XMLDocument.CreateNode(System.Xml.XmlNodeType.Element, "property", "");
            this.traceDetail("    " + sName + " = " + sValue);
            System.Xml.XmlAttribute attributeName = this.XMLDocument.CreateAttribute("name");
            attributeName.Value = sName;
            System.Xml.XmlAttribute attributeValue = this.XMLDocument.CreateAttribute("value");
            attributeValue.Value = sValue;
            System.Xml.XmlAttributeCollection attributeCollection = propertyNode.Attributes;
            attributeCollection.Append(attributeName);
            attributeCollection.Append(attributeValue);
            return objParentNode.AppendChild(propertyNode);
        }

        /// <summary>
        /// The "view" carries the storage uid, the storage's own properties (written with isDiagram
        /// true) and the diagram's top-level references.
        /// </summary>
        private void createViewSection(System.Xml.XmlNode nodeSet) {
            System.Xml.XmlNode viewNode = this.XMLDocument.CreateElement("view");
            nodeSet.AppendChild(viewNode);
            System.Xml.XmlAttribute attribute = this.XMLDocument.CreateAttribute("uin");
            attribute.Value = this.DSStorage.Uid;
            viewNode.Attributes.Append(attribute);
            this.createDSElementProperties(viewNode, this.DSStorage, false, true);
            this.createDiagramReferences(viewNode, this.DSStorage);
        }
        public override Elrevia.Together.DesignModel.DSModel.IDSStorage DSStorage {
            get {
                return this.myDSStorage;
            }
            set {
            }
        }
        private void createDiagramNodes(System.Xml.XmlNode nodeSet)
        {
            // Only top-level non-reference elements start a tree here. Top-level references are
            // written by createViewSection, which runs only for DSDiagram storages.
            foreach (Elrevia.Together.DesignModel.DSModel.IDSElement dsElement in this.DSStorage.GetChildElements()) {
                if (dsElement is IDSDiagramElement) {
                    IDSDiagramElement dsDiagramElement = ((IDSDiagramElement) (dsElement));
                    if (dsDiagramElement.IsReference == false) {
                        this.createDiagramNode(nodeSet, dsDiagramElement);
                    }
                }
            }
        }

        /// <summary>
        /// For a "property-reference", the result is OriginUid followed by ":" and the uid of each
        /// ancestor of the referenced element, nearest first, stopping at the first parent that is
        /// not a diagram element. Origin "o" with ancestors P then Q gives "o:P:Q"; the referenced
        /// element's own uid is not added. Otherwise the externalized referenced uin is used. A UML
        /// package uin is replaced by its default diagram's externalized uin when that diagram is
        /// found as a storage.
        /// </summary>
        protected virtual string getExternalReferencedUin(Elrevia.Together.DesignModel.DSModel.IDSDiagramElement reference) {
            string externalUin = null;
            if ("property-reference".Equals(reference.getReferencedEntityType())) {
                string referencedUin = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getUid(Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getReferencedUin(reference));
                System.Text.StringBuilder sb = new System.Text.StringBuilder(reference.OriginUid);
                Elrevia.Together.DesignModel.DSModel.IDSDiagramElement parent = (Elrevia.Together.DesignModel.DSModel.Impl.DSModelImpl.Instance.FindByUid(referencedUin) as Elrevia.Together.DesignModel.DSModel.IDSDiagramElement);
                while ((parent != null)) {
                    parent = (parent.Parent as Elrevia.Together.DesignModel.DSModel.IDSDiagramElement);
                    if ((parent != null)) {
                        sb.Append(':');
                        sb.Append(parent.Uid);
                    }
                }
                externalUin = sb.ToString();
            }else {
                Elrevia.Together.DesignModel.DSModel.IDSElement dsTargetOrigin = Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.FindByUid(reference.OriginUid);
                string referencedUin = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getExternalizedReferencedUin(reference);
                if (Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.isUmlPackagePUIN(referencedUin)) {
                    Elrevia.Together.DesignModel.DSModel.Impl.DSPackage referencedDsPackage = (Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.FindByUid(referencedUin) as Elrevia.Together.DesignModel.DSModel.Impl.DSPackage);
                    if (((referencedDsPackage != null) && (referencedDsPackage.DefaultDiagram != null))) {
                        Elrevia.Together.DesignModel.DSModel.IDSStorage refDiagramStorage = (Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.FindByUid(referencedDsPackage.DefaultDiagram.Uid) as Elrevia.Together.DesignModel.DSModel.IDSStorage);
                        if ((refDiagramStorage != null)) {
                            externalUin = Elrevia.Together.DesignModel.DSModel.DSUtils.UinHelper.getExternalizedReferencedUin(refDiagramStorage);
                        }
                    }
                    if ((externalUin == null)) {
                        externalUin = referencedUin;
                    }
                }else {
                    externalUin = referencedUin;
                }
            }
            return externalUin;
        }

        private bool isAutodependencyLink(Elrevia.Together.DesignModel.DSModel.IDSDiagramElement reference) {
            bool isAutodep = Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.isAutodependencyRuntimeUin(reference.OriginUid);
            return isAutodep;
        }

        public void SaveDiagram() {
            try {
                // Discards any earlier document. With the load flag false, as this constructor
                // sets it, the next XMLDocument access builds a new empty "nodeSet" document
                // instead of reading the file.
                this.releaseDocument();
                this.traceBrief(">>> ENTER DIAGRAM SAVE: " + this.XMLDocument.BaseURI);
                System.Xml.XmlNode nodeSet = this.createDiagramNodeSet();
                if (this.DSStorage is DSDiagram) {
                    this.createViewSection(nodeSet);
                }
                this.createDiagramNodes(nodeSet);
                // The lock is taken only around the write, after the XML is built. Exceptions
                // anywhere are logged, not rethrown, and unlockDiagram runs on every exit.
                Elrevia.Together.DesignModel.DSModel.Impl.unified.Watchdog.lockDiagram(this.DSStorage);
                this.Save();
                this.traceBrief("<<< EXIT DIAGRAM SAVE: " + this.XMLDocument.BaseURI);
            } catch (System.Exception e) {
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("DSModel/DiagramSaver", this, e);
            } finally {
                Elrevia.Together.DesignModel.DSModel.Impl.unified.Watchdog.unlockDiagram(this.DSStorage);
            }
        }

        private void traceDetail(string message) {
            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(Log.Level.Info, "Info", "DSModel/DiagramLoader", this, message);
        }

        private void traceBrief(string message) {
            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(Log.Level.Info, "Info", "DSModel/DiagramLoader", this, message);
        }
    }
}
