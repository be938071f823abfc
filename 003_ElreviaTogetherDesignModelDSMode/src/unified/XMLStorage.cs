/*
 * Base for classes that keep one XML file in memory. It binds to a virtual-file proxy for the
 * path, builds or loads the XmlDocument lazily when XMLDocument is read, and writes it back
 * through the proxy in Save. Subclasses name the root, may add structure in CreateFileStructure,
 * and supply the storage whose version is stamped on new documents.
 */
namespace Elrevia.Together.DesignModel.DSModel.Impl.unified {
    using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;
    using System;
    using System.IO;
    using System.Xml;

    internal abstract class XmlStorage {
        private Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy myFileProxy;
        private bool myInitializedFlag;
        /// <summary>
        /// When true, initDocument tries to read the file through the proxy before creating an
        /// empty document.
        /// </summary>
        private bool myLoadFlag;
        private string m_sXMLFile;
        private System.Xml.XmlDocument m_XmlDocument;
        public abstract Elrevia.Together.DesignModel.DSModel.IDSStorage DSStorage { get; set; }
        public string FileName {
            get {
                return this.m_sXMLFile;
            }
        }
        protected bool IsInitialized {
            get {
                return this.myInitializedFlag;
            }
        }
        internal Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy Proxy {
            get {
                return this.myFileProxy;
            }
        }
        public System.Xml.XmlDocument XMLDocument {
            get {
                // initDocument does work only on the first access after construction,
                // releaseDocument or reloadDocument.
                this.initDocument();
                return this.m_XmlDocument;
            }
        }
        /// <summary>
        /// A registry proxy marked deleted is forgotten and replaced, and a missing one is created.
        /// The document is not built here: a subclass such as UnifiedDiagramDataSaver sets its
        /// storage after this constructor returns, and building reads DSStorage.
        /// </summary>
        public XmlStorage(string sXMLFile, bool load) {
            this.m_sXMLFile = sXMLFile;
            this.myFileProxy = Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileProxy(sXMLFile);
            if (this.myFileProxy != null) {
                if (this.myFileProxy.isDeleted()) {
                    Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.forgetProxy(this.myFileProxy);
                    this.myFileProxy = Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.createFileProxy(sXMLFile);
                }
            }else {
                this.myFileProxy = Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.createFileProxy(sXMLFile);
            }
            this.myLoadFlag = load;
        }
        protected virtual void CreateFileStructure() {
        }
        /// <summary>
        /// The root's "version" attribute is the storage's getVersion(), or "1.1" when there is no
        /// storage. CreateFileStructure runs last, after the root exists.
        /// </summary>
        private void CreateNewDocument() {
            this.m_XmlDocument = new System.Xml.XmlDocument();
            System.Xml.XmlDeclaration newChild = this.m_XmlDocument.CreateXmlDeclaration("1.0", null, null);
            this.m_XmlDocument.AppendChild(newChild);
            System.Xml.XmlNode root = this.m_XmlDocument.AppendChild(this.m_XmlDocument.CreateElement(this.GetRootName()));
            System.Xml.XmlAttribute attributes = this.m_XmlDocument.CreateAttribute("version");
            attributes.Value = ((this.DSStorage != null) ? this.DSStorage.getVersion() : "1.1");
            root.Attributes.Append(attributes);
            this.CreateFileStructure();
        }
        protected string GetAttrValueByName(System.Xml.XmlNode objNode, string sAttrName) {
            string result = null;
            if (objNode != null) {
                System.Xml.XmlAttributeCollection attrCollection = objNode.Attributes;
                if (attrCollection != null) {
                    System.Xml.XmlNode nodeItem = attrCollection.GetNamedItem(sAttrName);
                    result = ((nodeItem != null) ? nodeItem.Value : null);
                }
            }
            return result;
        }
        /// <summary>
        /// Searches the whole document by tag and returns the first match whose parent is named
        /// like the root, or null. Reading XMLDocument here may build the document.
        /// </summary>
        protected System.Xml.XmlNode GetNodeUnderRootByTagName(string sTagName) {
            System.Xml.XmlNode resultNode = null;
            System.Xml.XmlNodeList xmlNodeList = this.XMLDocument.GetElementsByTagName(sTagName);
            for (int iCounter = 0; (iCounter < xmlNodeList.Count); (iCounter)++) {
                System.Xml.XmlNode node = xmlNodeList[iCounter];
                if (node.ParentNode.Name.Equals(this.GetRootName())) {
                    resultNode = node;
                    break;
                }
            }
            return resultNode;
        }
        protected virtual string GetRootName() {
            return "root";
        }
        protected void initDocument() {
            if ((this.myInitializedFlag == false)) {
                this.m_XmlDocument = new System.Xml.XmlDocument();
                // Setting XmlResolver to null stops external DTDs and entities from being fetched
                // while loading.
                this.m_XmlDocument.XmlResolver = null;
                bool created = false;
                if (this.myLoadFlag) {
                    System.IO.TextReader reader = this.Proxy.GetStringReader();
                    if ((reader != null)) {
                        try {
                            this.m_XmlDocument.Load(reader);
                            created = true;
                        }catch (System.Exception e) {
                            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.Trace(Elrevia.Together.InternalAPI.Diagnostics.Log.Level.LowSeverityError, "Logic error", "DSModel", this, "Failed to load document that is not empty", "Document is not empty but system was not able to load it correctly. The content follows:\n{0}", new object[] {
                                        this.Proxy.GetContent()});
                            Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("DSModel", this, e);
                        }
                    }
                }
                if ((created == false)) {
                    this.CreateNewDocument();
                }
                this.myInitializedFlag = true;
            }
        }
        /// <summary>
        /// The next XMLDocument access rebuilds the document, reading the file only if the load
        /// flag is set.
        /// </summary>
        protected void releaseDocument() {
            this.myInitializedFlag = false;
            this.m_XmlDocument = null;
        }
        /// <summary>
        /// The current document stays in place until the next XMLDocument access reads the file
        /// again.
        /// </summary>
        protected void reloadDocument() {
            this.myLoadFlag = true;
            this.myInitializedFlag = false;
        }
        /// <summary>
        /// Writes the current document as indented XML through the proxy registered for this file
        /// name. Returns false when there is no document, when the proxy gives no writer, or when
        /// the write throws. EndWrite runs even when BeginWrite
        /// returned null.
        /// </summary>
        public bool Save() {
            bool bRet = true;
            if ((this.m_XmlDocument == null)) {
                return false;
            }
            try {
                // The proxy is looked up again by file name instead of using Proxy. m_XmlDocument
                // is read directly, so Save never triggers lazy creation.
                Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy proxy = Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileProxy(this.m_sXMLFile);
                System.IO.TextWriter writer = null;
                try {
                    writer = proxy.BeginWrite();
                    if ((writer != null)) {
                        System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(writer);
                        xmlWriter.Formatting = System.Xml.Formatting.Indented;
                        this.m_XmlDocument.Save(xmlWriter);
                    }else {
                        bRet = false;
                    }
                }finally {
                    proxy.EndWrite(writer);
                }
            }catch (System.Exception e) {
                Elrevia.Together.InternalAPI.Diagnostics.GlobalLog.Instance.TraceException("DSModel", this, e);
                bRet = false;
            }
            return bRet;
        }
    }
}
