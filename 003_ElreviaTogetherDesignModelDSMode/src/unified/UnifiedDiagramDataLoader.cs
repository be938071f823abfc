/*
 * Builds and refreshes the in-memory diagram model from an XML diagram file with a nodeSet root.
 * Load is the entry point. It reads the view element's properties into the owning storage, then
 * the nodeSet's node and link children, then the view's reference and link children. Every element
 * it touches is recorded in myLoadedNodes, and afterwards removeStaleNodes deletes model elements
 * that were not recorded. Existing elements with matching uids are reused when their parent and
 * storage still match; otherwise they are deleted and recreated. The view node, default-diagram
 * flag and interaction container are cached per loader until reset.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using static Elrevia.Together.DesignModel.DSModel.DSUtils;

namespace Elrevia.Together.DesignModel.DSModel.Impl.unified {

    internal class UnifiedDiagramDataLoader : XmlStorage {
        /// <summary>
        /// Interaction container shared by every node loaded under an interaction diagram; set
        /// lazily by findInteractionContainer and cleared by reset.
        /// </summary>
        IDSElement myInteractionContainer;
        /// <summary>
        /// Finds the first `&lt;view uin="..."&gt;` in the raw file text and captures the uin as
        /// group uid; for example `&lt;view uin="a-1"` yields "a-1".
        /// </summary>
        readonly static string view_uin_pattern = @"\<view\s+uin=""(?<uid>[\w-]+)""";
        readonly static Regex view_uin_regex = new Regex(view_uin_pattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);
        readonly static string view_uin_match = "${uid}";

        /// <summary>
        /// Loads the document immediately with no storage, so DSStorage is null until set and Load
        /// returns at once.
        /// </summary>
        public UnifiedDiagramDataLoader(string sDataFile) : this(null, sDataFile, true) { }

        string myUid;
        /// <summary>
        /// Weak reference, so the cached view node does not keep the parsed document alive;
        /// ViewRoot falls back to null once the target is collected.
        /// </summary>
        private WeakReference myViewRoot = new WeakReference(null);
        private IDSStorage myDSStorage;

        /// <summary>
        /// When loadDocument is false the uid is taken from storage at once, so storage must not be
        /// null in that case.
        /// </summary>
        public UnifiedDiagramDataLoader(IDSStorage storage, string sDataFile, bool loadDocument)
           : base(sDataFile, loadDocument) {
            DSStorage = storage;
            if (!loadDocument) {
                // Presets the cached uid so that getUid never has to read the unloaded document.
                myUid = storage.Uid;
            }
        }

        protected override string GetRootName() {
            return "nodeSet";
        }

        /// <summary>
        /// Runs the full reset first and then stores the new uid, because reset alone would leave
        /// the old uid cached.
        /// </summary>
        public void reset(string uid) {
            reset();
            myUid = uid;
        }

        /// <summary>
        /// Clears every per-document cache so the next query or Load reads the reloaded document
        /// afresh.
        /// </summary>
        public void reset() {
            ViewRoot = null;
            myDefaultDiagramFlag = null;
            myInteractionContainer = null;
            this.reloadDocument();
        }

        /// <summary>
        /// Resolves the uid once and caches it: a package storage gives its own uid, otherwise the
        /// view element's uin attribute is read if the document is initialized, and as a last step
        /// the raw text is searched with the regex.
        /// </summary>
        public string getUid() {
            if (myUid == null) {
                if (DSStorage is IDSPackage) {
                    myUid = DSStorage.Uid;
                } else {
                    if (IsInitialized) {
                        myUid = GetAttrValueByName(this.getViewNode(), "uin");
                    }
                    if (myUid == null) {
                        // Covers both an uninitialized document and a view node with no uin
                        // attribute.
                        myUid = GetUidBrutally();
                    }
                }
            }
            return myUid;
        }

        /// <summary>
        /// Scans the raw file content without parsing XML, so it works before the document is
        /// initialized; null content or no match gives null.
        /// </summary>
        private string GetUidBrutally() {
            string uid = null;
            string content = Proxy.GetContent();
            if (content == null) {
                return null;
            }
            Match match;
            // Only the first match is used; Result expands ${uid} into the captured text.
            if ((match = view_uin_regex.Match(content)).Success) {
                uid = match.Result(view_uin_match);
            }
            return uid;
        }

        /// <summary>
        /// Caches its answer as bool.TrueString or bool.FalseString in myDefaultDiagramFlag. Empty
        /// content gives false. Other loaders call it through the loader cache in
        /// getPackageUinByDefaultDiagram.
        /// </summary>
        private bool isDefaultDiagram() {
            if (myDefaultDiagramFlag == null) {
                string content = Proxy.GetContent();
                if (content == null || content.Length == 0) {
                    myDefaultDiagramFlag = bool.FalseString;
                    return false;
                }
                myDefaultDiagramFlag = bool.FalseString;
                // Without a parsed document a plain substring search on the raw text is used, so
                // the match does not depend on where the property sits in the file.
                if (IsInitialized == false) {
                    string wanted = "<property name=\"$defaultDiagram";
                    if (content.IndexOf(wanted) != -1) {
                        myDefaultDiagramFlag = bool.TrueString;
                    }
                } else {
                    // With a parsed document only direct property children of the view element are
                    // checked, and a property named $defaultDiagram sets the flag whatever its
                    // value.
                    XmlNode viewRoot = getViewNode();
                    if (viewRoot != null) {
                        for (int i = 0; i < viewRoot.ChildNodes.Count; i++) {
                            XmlNode node;
                            if (viewRoot.ChildNodes[i].Name == "property") {
                                node = viewRoot.ChildNodes[i].Attributes.GetNamedItem("name");
                                if ("$defaultDiagram" == node.Value) {
                                    myDefaultDiagramFlag = bool.TrueString;
                                }
                            }
                        }
                    }
                }
            }
            // Convert.ToBoolean parses the stored "True" or "False" string.
            return Convert.ToBoolean(myDefaultDiagramFlag);
        }

        public override IDSStorage DSStorage {
            get {
                return myDSStorage;
            }
            set {
                myDSStorage = value;
            }
        }

        /// <summary>
        /// Gives the package that owns the loaded elements: the storage itself when it is a
        /// package, a diagram's parent, or null for any other storage.
        /// </summary>
        public DSPackage DSPackage {
            get {
                if (myDSStorage is IDSPackage) {
                    return (DSPackage)myDSStorage;
                }
                if (myDSStorage is IDSDiagram) {
                    return (DSPackage)((IDSDiagram)myDSStorage).Parent;
                }
                return null;
            }
        }

        /// <summary>
        /// Order matters: properties run first because a diagram with no view element sets the
        /// error flag, which stops the node, view and stale-node passes. The finally block always
        /// releases the document and drops the loaded-uid set, even when loading throws.
        /// </summary>
        public void Load() {
            if (DSStorage == null) {
                return;
            }
            // A storage locked through Watchdog is not touched at all, so its existing model
            // elements stay as they are.
            if (Watchdog.isLocked(DSStorage)) {
                return;
            }
            this.setError(false);
            bool loaded = false;
            try {
                // Every load method adds uids to this set, so those methods and
                // findInteractionContainer may only run inside Load while it is non-null.
                myLoadedNodes = new Hashset();
                // Clears the error flag from the previous load before this run sets it again.
                this.LoadDiagramProperties();
                if (NoError) {
                    this.LoadDiagramNodes();
                    this.LoadDiagramView(this.getViewNode());
                    loaded = true;
                }
            } finally {
                // Stale nodes are removed only after a complete load. After an error or exception
                // the partly filled set would otherwise delete elements that were simply not
                // reached.
                if (loaded) {
                    this.removeStaleNodes();
                }
                // Runs whether or not loading succeeded, so a failed load does not keep the parsed
                // document.
                releaseDocument();
                myLoadedNodes = null;
            }
        }

        internal bool NoError {
            get {
                return !myErrorFlag;
            }
        }

        /// <summary>
        /// Walks the storage's element tree level by level. An element is kept if it is a reference
        /// whose uid was loaded, or if its externalized referenced uin was loaded. Any other
        /// element is deleted, and its subtree is not visited. Only the survivors become the next
        /// level's cursors, and the walk ends when a level has none.
        /// </summary>
        private void removeStaleNodes() {
            bool frozen = DSModelImpl.Instance.isDeltaFrozen();
            try {
                ArrayList cursors = new ArrayList();
                IList survivors = new ArrayList();
                // The walk starts from the storage being loaded; nested storages are skipped, so
                // they are neither deleted nor descended into.
                cursors.Add(DSStorage);
                while (cursors.Count > 0) {
                    foreach (IDSElement cursor in cursors) {
                        ArrayList elements = new ArrayList();
                        // The children are copied into a separate list first, so the Delete calls
                        // below act on that list rather than on the collection being enumerated.
                        foreach (IDSElement child in cursor is FileStorage ? ((FileStorage)cursor).GetCachedChildElements() : cursor.GetChildElements()) {
                            elements.Add(child);
                        }
                        foreach (IDSElement elem in elements) {
                            if (elem is IDSStorage) continue;
                            string uid = elem.Uid;
                            // References are matched by their own uid because loadReference
                            // records reference.Uid, whereas nodes and links record their
                            // externalized referenced uin.
                            if (elem.IsReference && myLoadedNodes.Contains(uid)) {
                                survivors.Add(elem);
                            } else if (myLoadedNodes.Contains(UinHelper.getExternalizedReferencedUin(elem))) {
                                survivors.Add(elem);
                            } else {
                                // Anything under the storage that the current file did not mention
                                // is treated as stale.
                                elem.Delete();
                            }
                        }
                    }
                    cursors.Clear();
                    // Survivors become the next level's cursors, so the loop ends once a level has
                    // no surviving children.
                    cursors.AddRange(survivors);
                    survivors.Clear();
                }
            } finally {

            }
        }

        /// <summary>
        /// Copies the view element's properties onto the storage. A missing view element is an
        /// error only for diagrams; other storages load without properties.
        /// </summary>
        private void LoadDiagramProperties() {
            XmlNode viewRoot = this.getViewNode();
            if (viewRoot != null) {
                loadDSElementProperties(viewRoot, DSStorage);
            } else {
                if (DSStorage is IDSDiagram) {
                    setError(true);
                }
            }
        }

        /// <summary>
        /// Finds the first direct child named view under the first nodeSet element and caches it in
        /// ViewRoot. The search runs again whenever the cached node has been reset or collected.
        /// </summary>
        private XmlNode getViewNode() {
            if (ViewRoot == null) {
                // Only the first nodeSet element is searched.
                XmlNode cursor = XMLDocument.GetElementsByTagName("nodeSet")[0];
                XmlNodeList childs = cursor.ChildNodes;
                for (int i = 0; i < childs.Count; i++) {
                    XmlNode child = childs[i];
                    GlobalLog.Instance.Trace(Log.Level.Info, "Info",
                "DSModel/DiagramLoader", this, "Loading view", "getViewNode"
                    + ": " + "XmlNode={0} " + "child.Name={1}", child, child.Name
                    );
                    if ("view".Equals(child.Name)) {
                        ViewRoot = child;
                        break;
                    }
                }
            }
            return ViewRoot;
        }

        /// <summary>
        /// Each child of the view is loaded as a reference, or else as a link. A child without a
        /// uin attribute, such as a property element, makes loadLink return null and is skipped.
        /// </summary>
        private void LoadDiagramView(XmlNode viewRoot) {
            if (viewRoot != null) {
                XmlNodeList nodes = viewRoot.ChildNodes;
                for (int i = 0; i < nodes.Count; i++) {
                    // Top-level references and links are parented directly to the storage.
                    if (loadReference(nodes[i], DSStorage) == false) {
                        loadLink(nodes[i], DSStorage, null);
                    }
                }
            }
        }

        /// <summary>
        /// Sets a reference's origin uid. A default diagram maps to its package's PUIN uin, or to
        /// the package uid when the package has no model element. A non-default diagram keeps its
        /// own uid. Any other target keeps the uid parsed from the converted uin.
        /// </summary>
        private void fixOldReferencedUin(IDSDiagramElement reference, string refUin) {
            string refUid = Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.convertOldUin(refUin);
            string origUid = UinHelper.getUid(refUid);
            IDSElement origElement = DSModelImpl.Instance.FindByUid(origUid);
            // Only diagram targets are remapped; for any other element origUid stays the value
            // returned by UinHelper.getUid.
            if (origElement is IDSDiagram) {
                // Fix uin for references with type IDSDiagram                 
                if (origElement.getProperty("$defaultDiagram") != null) {
                    // Uin is changed from diagramUID to packageUIN if is default diagram.
                    Elrevia.Together.OpenAPI3.Model.Elements.Element elem = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(origElement.Parent.Id);
                    // If package has PUIN uin then origUid is changed.
                    if (elem != null) {
                        origUid = elem.getUniqueName().getUin();
                    } else {
                        // If package has not PUIN uin (package without "body"), the UID is used.
                        IDSPackage package = (IDSPackage)origElement.Parent;
                        origUid = package.Uid;
                    }
                } else {
                    // Use diagramUID.
                    origUid = origElement.Uid;
                }
            }
            // The origin is set in every case, including when no element with origUid exists in
            // the model.
            reference.OriginUid = origUid;
        }

        /// <summary>
        /// Maps a reference to a default diagram onto its package uin, so references to a default
        /// diagram and to its package resolve the same way; other uins are returned unchanged. A
        /// default diagram in a folder the undo or redo running renames keeps its uin: the step
        /// replaces the package it lies in (DSModelImpl.isRenameUndone).
        /// </summary>
        private string getPackageUinByDefaultDiagram(string refUin) {
            // Old-format uins are converted before parsing, so the view type test below works on
            // the converted form.
            string refUid = Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.convertOldUin(refUin);
            string refType;
            string origUid = UinHelper.getUid(refUid, out refType);
            // Reference to default diagram uins.
            // For example $v.E_XM7FPLEd2ypOKgjdxk/mDF7mlr8QEODM6pFp2gC.includes.
            if (refType == "view") {
                // When the diagram is already in the model its own properties decide the mapping;
                // otherwise the file on disk is checked further down.
                IDSDiagram refElement = DSModelImpl.Instance.FindByUid(origUid) as IDSDiagram;
                if (refElement != null) {
                    // The cast assumes a default diagram's parent is a package.
                    if (refElement.getProperty("$defaultDiagram") != null && !DSModelImpl.Instance.isRenameUndone(((IDSPackage)refElement.Parent).Path)) {
                        // Uin is changed from diagramUID to packageUIN if is default diagram.
                        Elrevia.Together.OpenAPI3.Model.Elements.Element elem = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(refElement.Parent.Id);
                        // If package has PUIN uin then origUid is changed.
                        if (elem != null) {
                            origUid = elem.getUniqueName().getUin();
                        } else {
                            // If package has not PUIN uin (package without "body"), the UID is used.
                            IDSPackage package = (IDSPackage)refElement.Parent;
                            origUid = package.Uid;
                        }
                    } else {
                        // Use diagramUID.
                        origUid = refElement.Uid;
                    }
                } else {
                    // Diagram is not in the model, so its file path is looked up. Without a path
                    // the parsed uid is returned unchanged.
                    string path = DSModelImpl.Instance.FindPathToDiagramByUid(origUid);
                    if (path == null) {
                        return origUid;
                    }
                    string packagePath = System.IO.Path.GetDirectoryName(path);
                    if (packagePath != null) {
                        // We check the existence of the .view and if it's default (ortogonal). If not we don't
                        // do the change.
                        UnifiedDiagramDataLoader loader = CacheManager.LoaderCache.getLoaderByPath(path);
                        // The other file's loader answers from its own cached default-diagram
                        // flag; without a cached loader no remapping happens.
                        if (loader != null && loader.isDefaultDiagram()) {
                            string workspace = null;
                            bool isLib;
                            // Converts the folder containing the diagram file into a qualified
                            // package name and fills in workspace and isLib.
                            string qName = PathConversion.packagePathToQualifiedName(packagePath, ref workspace, out isLib);
                            string defaultBodyPUIN;
                            // An empty qualified name means the diagram sits in a root package, so
                            // the project PUIN is built instead of a package PUIN.
                            if (qName.Length > 0) {
                                // Build the default body PUIN for the package in which the default diagram is contained.
                                defaultBodyPUIN = Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.buildPackagePUIN(workspace, qName, isLib ? "lib" : "src");
                            } else {
                                // Build the body PUIN for root packages.
                                defaultBodyPUIN = Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.buildProjectPUIN(workspace, isLib);
                            }
                            // A null build result leaves the diagram uid in place.
                            if (defaultBodyPUIN != null) {
                                origUid = defaultBodyPUIN;
                            }
                        }
                    }
                }
            }
            return origUid;
        }

        /// <summary>
        /// Returns true for every element named reference, even when its uin is empty and nothing
        /// is loaded. The caller then does not try it as a link.
        /// </summary>
        private bool loadReference(XmlNode xmlReferenceNode, IDSElement parent) {
            if ("reference".Equals(xmlReferenceNode.Name)) {
                string refUin = GetAttrValueByName(xmlReferenceNode, "referencedUin");
                string refType;
                string refUid = UinHelper.getUid(refUin, out refType);
                // An empty or unparsable referencedUin is skipped, but the element still counts as
                // handled.
                if (refUid != null && refUid.Length > 0) {
                    GlobalLog.Instance.Trace(Log.Level.Info, "Info",
               "DSModel/DiagramLoader", this, "LoadReference", "LoadingReference:"
               + " " + "uid={0}", refUid);
                    IDSDiagramElement reference = null;
                    ArrayList refs = new ArrayList();

                    // Collects candidate references that already point at this uid so one can be
                    // reused instead of duplicated.
                    foreach (string lUid in DSModelImpl.Instance.FindReferencesByOrigin(refUid)) {
                        refs.Add(lUid);
                    }
                    // References to a default diagram may already point at its package, so
                    // references to the package uid are candidates as well.
                    IDSDiagram refElement = DesignModelAccess.Model.FindByUid(refUid) as IDSDiagram;
                    if (refElement != null && refElement.getProperty("$defaultDiagram") == bool.TrueString) {
                        // If is default diagram.
                        IDSElement package = refElement.Parent;
                        foreach (string lUid in DSModelImpl.Instance.FindReferencesByOrigin(package.Uid)) {
                            refs.Add(lUid);
                        }
                    }

                    // Only a candidate under the same parent is reused; the first match wins.
                    foreach (string uid in refs) {
                        IDSDiagramElement existing = DSModelImpl.Instance.FindByUid(uid) as IDSDiagramElement;
                        if (existing != null && existing.Parent == parent) {
                            reference = existing;
                            break;
                        }
                    }

                    // A reused reference drops its old properties and is registered as changed
                    // before the file's properties are applied again.
                    if (reference != null) {
                        // The delta is notified
                        ((DSDiagramElement)reference).ClearProperties();
                        DSModelImpl.Instance.registerChanged(reference, false);
                    }
                    // Create diagram reference
                    string packageUin = getPackageUinByDefaultDiagram(refUin);
                    // A new reference is created only through an IDSDiagram cast, so DSStorage
                    // must be a diagram whenever a new reference is needed.
                    if (reference == null) {
                        // New and reused references both get the origin mapped by
                        // getPackageUinByDefaultDiagram, so a default diagram reference points at
                        // its package.
                        reference = ((IDSDiagram)DSStorage).CreateReference(parent, null, packageUin, refType);
                    } else {
                        reference.OriginUid = packageUin;
                    }
                    // This local shadows the myUid field; the reference's own uid is what
                    // removeStaleNodes later looks for.
                    string myUid = reference.Uid;
                    myLoadedNodes.Add(myUid);
                    loadDSElementProperties(xmlReferenceNode, reference);
                    XmlNodeList childNodes = xmlReferenceNode.ChildNodes;
                    for (int i = 0; i < childNodes.Count; i++) {
                        // Nested reference elements become children of this reference;
                        // non-reference children return false and are ignored here.
                        loadReference(childNodes[i], reference);
                    }
                }
                // Only the reference element is checked by name; its properties come from its
                // property children.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the nodeSet version on the FileStorage and then loads its direct node and link
        /// children in document order. DSStorage must be a FileStorage here.
        /// </summary>
        private void LoadDiagramNodes() {
            XmlNode cursor = XMLDocument.GetElementsByTagName("nodeSet")[0];
            if (cursor != null) {
                bool versionNotDefined = false;
                // Only versions 1.0 and 1.1 are stored. Any version attribute, including another
                // value, still counts as present.
                foreach (XmlAttribute attribute in cursor.Attributes) {
                    if (attribute.Name == "version") {
                        string value;
                        if ((value = attribute.Value) != null) {
                            if (value == "1.0" || value == "1.1") {
                                ((FileStorage)DSStorage).setVersion(attribute.Value);
                            }
                        }
                        // Set whenever a version attribute exists; only when none exists is the
                        // version forced to 1.0.
                        versionNotDefined = true;
                    }
                }

                // IF version to 1.0 means that is not opened the metamodel so the nodeSet has not attribute version
                if (!versionNotDefined) {
                    ((FileStorage)DSStorage).setVersion("1.0");
                }

                // Child elements other than node and link are ignored here; the view element is
                // handled later by LoadDiagramView.
                XmlNodeList childs = cursor.ChildNodes;
                GlobalLog.Instance.Trace(Log.Level.Info, "Info",
               "DSModel/DiagramLoader", this, "LoadDiagramNodes",
               "LoadDiagramNodes:" + " " + "got {0} child nodes from nodeset", childs.Count);
                // Passed to each node so it is created after the previously loaded sibling; null
                // marks the first.
                IDSDiagramElement predecessor = null;
                for (int i = 0; i < childs.Count; i++) {
                    if ("node".Equals(childs[i].Name)) {
                        // A node without a uin returns null and resets the chain, so the next node
                        // is treated as first.
                        predecessor = this.LoadDiagramNode(childs[i], DSStorage, predecessor);
                    } else {
                        // We load links independently of the order in which they appear
                        if ("link".Equals(childs[i].Name)) {
                            loadLink(childs[i], DSStorage, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads one node element recursively and returns it, or returns the link for a link
        /// element, or null for any other element or a node without a uin. The returned element
        /// serves as the next sibling's predecessor.
        /// </summary>
        private IDSDiagramElement LoadDiagramNode(XmlNode objNode, IDSElement parent, IDSDiagramElement predecessor) {
            IDSDiagramElement element = null;
            // Links among node children are loaded with this node as parent.
            if (objNode.Name.Equals("link")) {
                return this.loadLink(objNode, parent, null);
            }
            if (objNode.Name.Equals("node")) {
                string uin = GetAttrValueByName(objNode, "uin");
                if (uin != null) {
                    BaseNodeInfo info = loadBaseNodeInfo(objNode);
                    element = DesignModelAccess.Model.FindByUid(uin) as IDSDiagramElement;
                    if (element != null) {
                        // Reuse requires the same parent and the package as storage. Otherwise the
                        // old element is deleted, so a moved node is recreated rather than
                        // relinked.
                        if (element.Parent == parent && element.Storage == this.DSPackage) {
                            ((DSDiagramElement)element).ClearProperties();
                        } else {
                            // Delete existing element and create a fresh one 
                            element.Delete();
                            // Cleared so the branch below creates the replacement.
                            element = null;
                        }
                    }
                    if (element == null) {
                        // New nodes may be placed under a different parent than the XML one, such
                        // as the package or an interaction container.
                        IDSElement realParent = GetEffectiveParent(parent, info.metaclass);
                        bool isFirstPredecessor = (predecessor == null);
                        element = DSPackage.CreateNode(realParent, uin,
                         predecessor, isFirstPredecessor);
                    }
                    // The externalized referenced uin is recorded, which is the key
                    // removeStaleNodes checks for non-reference elements.
                    myLoadedNodes.Add(UinHelper.getExternalizedReferencedUin(element));
                    loadDSElementProperties(objNode, element);
                    XmlNodeList childNodes = objNode.ChildNodes;
                    IDSDiagramElement nodePredecessor = null;
                    // Children keep their own predecessor chain, and only non-null results advance
                    // it, so property children between nodes do not break the order.
                    for (int i = 0; i < childNodes.Count; i++) {
                        IDSDiagramElement elem = this.LoadDiagramNode(childNodes[i], element, nodePredecessor);
                        if (elem != null) {
                            nodePredecessor = elem;
                        }
                    }
                }
            }
            return element;
        }

        /// <summary>
        /// An interaction diagram gives the shared interaction container, any other diagram gives
        /// its parent, and a non-diagram parent is returned unchanged.
        /// </summary>
        protected virtual IDSElement GetEffectiveParent(IDSElement defaultParent, string metaclass) {
            IDSElement realParent = null;
            // Checks the diagram's $metaclass property rather than its type.
            if (defaultParent is IDSDiagram && defaultParent.getProperty("$metaclass") == "Interaction Diagram") {
                realParent = this.findInteractionContainer((IDSDiagram)defaultParent);
            } else {
                realParent = defaultParent is IDSDiagram ? defaultParent.Parent : defaultParent;
            }
            return realParent;
        }

        /// <summary>
        /// Returns the cached container or finds it through the diagram's first link with metaclass
        /// Interaction Container Link. If that link's destination no longer resolves, the link is
        /// deleted and a new container node plus link are created.
        /// </summary>
        private IDSElement findInteractionContainer(IDSDiagram diagram) {
            // Cached per loader, so every node of one diagram shares one container until reset
            // clears it.
            if (myInteractionContainer == null) {
                IDSDiagramElement icLink = null;
                // The cast assumes every child of the diagram is an IDSDiagramElement.
                foreach (IDSDiagramElement link in diagram.GetChildElements()) {
                    if (link.IsLink) {
                        string type;
                        if ((type = link.getProperty("$metaclass")) == "Interaction Container Link") {
                            icLink = link;
                            break;
                        }
                    }
                }
                if (icLink != null) {
                    string conUid = icLink.getDestination();
                    myInteractionContainer = DSModelImpl.Instance.FindByUid(conUid);
                    // A link to a missing container is deleted so that only one container link
                    // remains after the new one is created.
                    if (myInteractionContainer == null) {
                        icLink.Delete();
                        icLink = null;
                    }
                }
                // Creates the container in the package and links it from the diagram, with the
                // diagram as source and the container as destination.
                if (myInteractionContainer == null) {
                    myInteractionContainer = DSPackage.CreateNode("Interaction Container",
                     DSPackage);
                    icLink = diagram.CreateLink("Interaction Container Link", diagram);
                    icLink.setSource(diagram.Uid);
                    icLink.setDestination(myInteractionContainer.Uid);
                    // Recorded as loaded so removeStaleNodes keeps the generated link even though
                    // it is not in the file.
                    myLoadedNodes.Add(UinHelper.getExternalizedReferencedUin(icLink));
                }
            }
            return myInteractionContainer;
        }

        /// <summary>
        /// Loads a link element with a uin and returns it, or returns null when the uin is missing.
        /// The predecessor parameter is not used here. Participant children set the endpoints, and
        /// any other child is loaded as a node under the link.
        /// </summary>
        private IDSDiagramElement loadLink(XmlNode objNode, IDSElement parent, IDSDiagramElement predecessor) {
            IDSDiagramElement link = null;
            string uin = GetAttrValueByName(objNode, "uin");
            if (uin != null) {
                loadBaseNodeInfo(objNode);
                link = DesignModelAccess.Model.FindByUid(uin) as IDSDiagramElement;
                if (link != null) {
                    // Unlike nodes, a link may be reused when its storage is either the package or
                    // this storage.
                    if (link.Parent == parent && (link.Storage == this.DSPackage
                     || link.Storage == DSStorage)) {
                        ((DSDiagramElement)link).ClearProperties();
                    } else {
                        // Delete existing element and create a fresh one 
                        link.Delete();
                        link = null;
                    }
                }
                if (link == null) {
                    // Links directly under a diagram are created in the diagram storage; links
                    // under other elements are created in the package.
                    if (parent is DSDiagram) {
                        link = DSStorage.CreateLink(parent, uin);
                    } else {
                        link = DSPackage.CreateLink(parent, uin);
                    }
                }
                loadDSElementProperties(objNode, link);
                XmlNodeList childNodes = objNode.ChildNodes;
                for (int i = 0; i < childNodes.Count; i++) {
                    XmlNode childNode = childNodes[i];
                    // Participant children set the endpoints instead of becoming elements: the
                    // Client role sets the source and the Supplier role sets the destination and
                    // its type. Any other role is ignored.
                    if ("participant".Equals(childNode.Name)) {
                        string role = GetAttrValueByName(childNode, "role");
                        string partUin = GetAttrValueByName(childNode, "referencedUin");
                        partUin = Elrevia.Together.InternalAPI.Util.Persistence.UniqueNameUtil.convertOldUin(partUin);
                        string partUidType = null;
                        // A null role matches no case, so that participant is skipped.
                        switch (role) {
                            case "Client":
                                link.setSource(UinHelper.getUid(partUin));
                                break;
                            case "Supplier":
                                link.setDestination(UinHelper.getUid(partUin, out partUidType));
                                ((DSDiagramElement)link).setReferencedEntityType(partUidType);
                                break;
                        }
                    } else {
                        // Non-participant children, including property elements, go through
                        // LoadDiagramNode, which ignores everything but node and link.
                        this.LoadDiagramNode(childNode, link, null);
                    }
                }
                // Recorded after its children so the link survives removeStaleNodes.
                myLoadedNodes.Add(UinHelper.getExternalizedReferencedUin(link));
            }
            return link;
        }

        /// <summary>
        /// Applies an element's property children to a model element while file-delta tracking is
        /// frozen. Link geometry is gathered per prefix and stored as a single LinkPoints property
        /// per prefix. Other properties are translated into internal name and value pairs.
        /// </summary>
        private void loadDSElementProperties(XmlNode objNode, IDSElement objElement) {
            Hashtable linkBendpoints = null;
            Hashtable linkSourceAnchor = null;
            Hashtable linkTargetAnchor = null;
            // Freeze and unfreeze are paired through finally, so an exception while reading
            // properties still unfreezes the delta.
            DSModelImpl.Instance.GetDelta().freezeFile();
            try {
                XmlNodeList propList = objNode.ChildNodes;
                for (int i = 0; i < propList.Count; i++) {
                    if ("property".Equals(propList[i].Name)) {
                        string name = GetAttrValueByName(propList[i], "name");
                        string value = GetAttrValueByName(propList[i], "value");
                        // Splits a possibly prefixed name into prefix and base name; a missing
                        // prefix is normalised to the empty string so it can be a table key.
                        string[] countPrefix = PositionsTranslator.splitPrefixedExternalPropertyName(name);
                        string prefix = "";
                        if (countPrefix[0] != null) {
                            prefix = countPrefix[0];
                        }
                        string propName = countPrefix[1];

                        // Geometry parts are only collected here, because all three parts for one
                        // prefix are needed together after the loop.
                        if ("bendpoints".Equals(propName)) {
                            createLinkTables(ref linkBendpoints, ref linkSourceAnchor, ref linkTargetAnchor);
                            linkBendpoints[prefix] = value;
                            continue;
                        }

                        if ("sourceAnchor".Equals(propName)) {
                            createLinkTables(ref linkBendpoints, ref linkSourceAnchor, ref linkTargetAnchor);
                            linkSourceAnchor[prefix] = value;
                            continue;
                        }

                        if ("targetAnchor".Equals(propName)) {
                            createLinkTables(ref linkBendpoints, ref linkSourceAnchor, ref linkTargetAnchor);
                            linkTargetAnchor[prefix] = value;
                            continue;
                        }

                        // A property without a name or value is skipped.
                        if (name != null && value != null) {
                            string[] properties = PropertyTranslator.internalizeProperty(name, value, objElement);
                            // The result is read as name and value pairs. For example, a 4-entry
                            // array adds properties at j=0 and j=2, while an odd-length array adds
                            // nothing.
                            if ((properties.Length % 2) == 0) {
                                for (int j = 0; j < properties.Length; j += 2) {
                                    // if object element is a diagram, name property cannot be added.
                                    if (objElement is IDSDiagram && properties[j] == "$name") {
                                        continue;
                                    }
                                    // canAddProperty can veto each pair separately.
                                    if (objElement.canAddProperty(properties[j], properties[j + 1])) {
                                        objElement.addProperty(properties[j], properties[j + 1]);
                                    }
                                }
                            }
                        }
                    }
                }
                // The three tables are created together, so one null check covers all of them.
                if (linkBendpoints != null) {
                    if (linkBendpoints.Keys.Count > 0 || linkSourceAnchor.Keys.Count > 0 || linkTargetAnchor.Keys.Count > 0) {
                        // One LinkPoints property is produced for each prefix that has a
                        // sourceAnchor. Missing target or bendpoint entries come through as null
                        // strings, and a prefix with only bendpoints or only a targetAnchor
                        // produces nothing.
                        foreach (string linkProperty in linkSourceAnchor.Keys) {
                            LinkPositions positions = LinkPositions.parseSelenaPositions(linkSourceAnchor[linkProperty] as string, linkTargetAnchor[linkProperty] as string, linkBendpoints[linkProperty] as string, linkProperty);
                            objElement.setProperty(positions.getPrefixedPropertyName("LinkPoints"), positions.getNativeString());
                        }
                    }
                }
            }
            finally {
                // Runs even when a property fails to load.
                DSModelImpl.Instance.GetDelta().unfreezeFile();
            }
        }

        /// <summary>
        /// Creates any missing table so the three always exist together once geometry is seen.
        /// </summary>
        private void createLinkTables(
             ref Hashtable linkBendpoints,
             ref Hashtable linkSourceAnchor,
             ref Hashtable linkTargetAnchor) {
            if (linkBendpoints == null) {
                linkBendpoints = new Hashtable();
            }
            if (linkSourceAnchor == null) {
                linkSourceAnchor = new Hashtable();
            }
            if (linkTargetAnchor == null) {
                linkTargetAnchor = new Hashtable();
            }
        }

        /// <summary>
        /// Selected properties read from a node's property children before the node is created;
        /// LoadDiagramNode uses the metaclass to pick the parent.
        /// </summary>
        struct BaseNodeInfo {
            public string metaclass;
            public string name;
            public bool isShortcut;
        }

        /// <summary>
        /// When a property repeats, the last one wins. $imported sets isShortcut whatever its
        /// value.
        /// </summary>
        private BaseNodeInfo loadBaseNodeInfo(XmlNode objNode) {
            BaseNodeInfo info;
            info.metaclass = null;
            info.name = null;
            info.isShortcut = false;
            XmlNodeList propList = objNode.ChildNodes;
            for (int i = 0; i < propList.Count; i++) {
                if ("property".Equals(propList[i].Name)) {
                    string name = GetAttrValueByName(propList[i], "name");
                    string value = GetAttrValueByName(propList[i], "value");
                    if ("$metaclass".Equals(name)) {
                        info.metaclass = value;
                    } else if ("$name".Equals(name)) {
                        info.name = value;
                    } else if ("$imported".Equals(name)) {
                        info.isShortcut = true;
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Read through NoError; Load clears it at the start of each run.
        /// </summary>
        private void setError(bool error) {
            myErrorFlag = error;
        }

        /// <summary>
        /// Returns null when nothing is cached or the cached node was collected, which makes
        /// getViewNode search again.
        /// </summary>
        private XmlNode ViewRoot {
            get {
                if (myViewRoot.IsAlive) {
                    return (XmlNode)myViewRoot.Target;
                } else {
                    return null;
                }
            }
            set {
                myViewRoot.Target = value;

            }
        }
        /// <summary>
        /// Set only when a diagram storage has no view element.
        /// </summary>
        private bool myErrorFlag;
        /// <summary>
        /// Uids and externalized uins recorded during one Load, and null outside it.
        /// </summary>
        private Hashset myLoadedNodes;
        /// <summary>
        /// Tri-state cache for isDefaultDiagram: null for not yet computed, otherwise
        /// bool.TrueString or bool.FalseString.
        /// </summary>
        private string myDefaultDiagramFlag;
    }
}
