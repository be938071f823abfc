/*
 * Exposes the XML doc comments of a Delphi source object as a list of tags. The declaration
 * comment and, for methods, the definition comment are each parsed into an XmlDocument. Every
 * element child of the root becomes a DelphiTag holding its name, value, location and ordinal
 * among its element siblings. A tag edit reloads both documents from the file, finds its element
 * again by ordinal and changes it. sync then writes the document back as indented XML converted to
 * Delphi comment text and marks the owner changed.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections;

using Elrevia.Delphi;
using Elrevia.Delphi.Parser;

using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Tuples;


namespace Elrevia.SCI.Impl.Delphi
{
    public class DelphiTagList : SourceTagList
    {
        public DelphiTagList(SourceObject so) : base(so) { }

        /// <summary>
        /// Only element nodes count toward the ordinal, matching how DelphiTag.getNode looks the
        /// element up. The index i becomes the TagLocation, so a document without a root element
        /// yields no tags but keeps the location numbering of the other one.
        /// </summary>
        protected override ArrayList CreateTags()
        {
            ArrayList retVal = new ArrayList();
            XmlDocument[] docs = GetXmlDocuments();
            for (int i = 0; i < docs.Length; i++)
            {
                int ind = 0;
                XmlDocument xmlDocument = docs[i];
                if (xmlDocument.DocumentElement == null)
                {
                    continue;
                }
                XmlNodeList xmlNodeList = xmlDocument.DocumentElement.ChildNodes;
                foreach (XmlNode node in xmlNodeList)
                {
                    switch (node.NodeType)
                    {
                        case XmlNodeType.Element:
                            SciTag tag = new DelphiTag(this, node, ind, (TagLocation)i);
                            retVal.Add(tag);
                            ind++;
                            break;
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Reads the raw doc comment of the owner's declaration node; any exception is swallowed
        /// and the result stays null.
        /// </summary>
        private string getDeclarationComment()
        {
            string docCommentText = null;
            try
            {
                using (IFileUpdater updater = Owner.file.GetUpdater())
                {
                    INode member = updater.Get(Owner);
                    docCommentText = GetDocCommentText(member, true);
                }
            }
            catch
            {
            }
            return docCommentText;
        }

        private string getDefinitionComment()
        {
            // Default empty root, so owners other than methods, and methods without a definition
            // node, contribute no definition tags.
            string defCommentText = "<doc></doc>";
            try
            {
                using (IFileUpdater updater = Owner.file.GetUpdater())
                {
                    if (Owner is DelphiMethod)
                    {
                        INode definition = NewParserHelper.Convert(((DelphiMethod)Owner).GetDefinitionNode());
                        if (definition != null)
                        {
                            defCommentText = GetDocCommentText(definition, true);
                        }
                    }
                }
            }
            catch
            {
            }
            return defCommentText;
        }

        /// <summary>
        /// The array order is part of the contract. CreateTags casts the index to TagLocation and
        /// DelphiTag.getDocument casts its location back to an index, so declaration tags carry
        /// (TagLocation)0 and definition tags (TagLocation)1.
        /// </summary>
        internal XmlDocument[] GetXmlDocuments()
        {
            XmlDocument docDecl = new XmlDocument();
            try
            {
                docDecl.LoadXml(getDeclarationComment());
            }
            catch
            {
                // Content that fails to load leaves an empty document and makes the whole list
                // read-only, which CanSetName and CanSetValue then report.
                ReadOnly = true;
            }

            XmlDocument docDef = new XmlDocument();
            try
            {
                docDef.LoadXml(getDefinitionComment());
            }
            catch
            {
                ReadOnly = true;
            }
            return new XmlDocument[] { docDecl, docDef };
        }

        /// <summary>
        /// Keeps ordinals dense after a removal so getNode still finds the right element. With tags
        /// 0, 1 and 2 in one location, removing 1 turns 2 into 1; tags in the other location keep
        /// their numbers.
        /// </summary>
        internal void RemoveDelphiTag(DelphiTag t)
        {
            TagLocation location = t.Location;
            int ind = t.OrdinalNumber;
            RemoveTag(t);
            foreach (DelphiTag tag in m_Tags)
            {
                if (tag.Location == location && tag.OrdinalNumber > ind)
                {
                    tag.OrdinalNumber--;
                }
            }
        }


        /// <summary>
        /// A null document produces an empty string, which setDocCommentText turns into an empty
        /// comment.
        /// </summary>
        internal void sync(XmlDocument xmlDocument, TagLocation location)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter tw = new XmlTextWriter(sw);
            tw.Formatting = Formatting.Indented;
            if (xmlDocument != null)
            {
                xmlDocument.WriteTo(tw);
            }
            setDocCommentText(sw.ToString(), location);
        }

        /// <summary>
        /// Only a method's definition location uses the separate definition node; every other case
        /// uses the owner's own node.
        /// </summary>
        private INode getElementNode(IFileUpdater fuuu, TagLocation location)
        {
            INode element;
            switch (location)
            {
                case TagLocation.DEFINITION:
                    if (Owner is DelphiMethod)
                    {
                        element = NewParserHelper.Convert(((DelphiMethod)Owner).GetDefinitionNode());
                    }
                    else
                    {
                        element = fuuu.Get(Owner);
                    }
                    break;
                case TagLocation.DECLARATION:
                default:
                    element = fuuu.Get(Owner);
                    break;
            }
            return element;
        }

        /// <summary>
        /// Strips the root doc element, converts the inner XML to the file's comment syntax and
        /// replaces the comment span of the chosen node. When the text is exactly &lt;doc/&gt;,
        /// lacks the markers, or is empty after trimming, cmt stays empty and the existing comment
        /// is replaced by nothing.
        /// </summary>
        private void setDocCommentText(string value, TagLocation location)
        {
            if (value == null)
            {
                return;
            }
            using (IFileUpdater fuuu = Owner.file.GetUpdater())
            {
                string cmt = "";
                if (!value.Equals("<doc/>")) // handle special case first
                {
                    int posStart = value.IndexOf("<doc>");
                    int posEnd = -1;
                    if (posStart >= 0)
                    {
                        posStart += "<doc>".Length;
                        posEnd = value.LastIndexOf("</doc>");
                    }
                    if ((posStart >= 0) && (posEnd >= posStart))
                    {
                        value = value.Substring(posStart, posEnd - posStart);
                        // strip off first CRLF and last CRLFs (if any)
                        value = value.TrimStart(new char[] { '\r', '\n' });
                        // A null char array makes TrimEnd remove trailing white space, so trailing
                        // line breaks and indentation go.
                        value = value.TrimEnd(null);
                        // Convert back to Delphi specific xml comment (eg ///)
                        if (value.Length > 0)
                        {
                            cmt = Owner.file.Helper.Characteristics.GetComentRawText(value);
                        }
                    }
                }
                // Only a null result from the comment conversion leaves the file untouched.
                if (cmt != null)
                {
                    INode element = getElementNode(fuuu, location);
                    T<int, int> cmtLoc = Owner.file.Helper.Characteristics.GetComentPos(element, fuuu);
                    fuuu.Replace(cmtLoc.t1, cmtLoc.t2, cmt);
                }
            }
            // After the edit, the owner is flagged as changed. For a class part, its corresponding
            // class is flagged instead, and only when that class has a containing namespace.
            if (Owner is SourceElement)
            {
                ((SourceElement)Owner).FixChanged();
            }
            else if (Owner is SourceClassPart)
            {
                SourceClass sc = ((SourceClassPart)Owner).GetCorrespondingClass();
                if (sc != null)
                {
                    if ((sc == null) || (((SciClass)sc).ContainingNamespace != null))
                    {
                        sc.FixChanged();
                    }
                }
            }
        }
    }

    /// <summary>
    /// One element of a doc comment, addressed by its location and its ordinal among the root's
    /// element children. Name and value are cached at construction, while setters re-read the
    /// file's current comment, edit the matching element and sync it back. After invalidate, every
    /// member that calls check throws.
    /// </summary>
    public class DelphiTag : SourceLightObject, SciTag
    {
        DelphiTagList tagList;
        string tagName, tagValue;
        TagLocation location;
        int ordinalNo;
        bool isValid = true;
        public DelphiTag(DelphiTagList owner, XmlNode node, int ordinalNo, TagLocation location)
            : base(owner.Owner.file, owner.Owner)
        {
            tagList = owner;
            tagName = node.Name;
            tagValue = node.InnerText;
            this.location = location;
            this.ordinalNo = ordinalNo;
        }

        public override SciTextPositions GetPositions()
        {
            // Positions are not tracked for tags; a default value is returned.
            return new SciTextPositions();
        }

        #region SciTag Members
        public string Name
        {
            get
            {
                check();
                return tagName;
            }
            set
            {
                // An unacceptable name is ignored silently rather than raising an error.
                if (!CanSetName(value))
                {
                    return;
                }
                check();
                XmlDocument doc = getDocument();
                XmlNode node = getNode(doc);
                string val = node.InnerText;
                XmlNode nextSibling = node.NextSibling;
                XmlNode parent = node.ParentNode;
                // An XML element cannot be renamed in place, so a new element replaces the old one
                // at the same spot and receives only the old inner text.
                XmlNode newNode = doc.CreateElement(value);
                parent.ReplaceChild(newNode, node);
                newNode.InnerText = val;
                tagName = newNode.Name;
                tagList.sync(doc, location);
            }
        }

        /// <summary>
        /// Accepts only letters and digits, so an empty string passes; nothing passes while the
        /// list is read-only.
        /// </summary>
        public bool CanSetValue(string name)
        {
            if (tagList.ReadOnly)
            {
                return false;
            }
            for (int i = 0; i < name.Length; i++)
            {
                if (!char.IsLetterOrDigit(name, i))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The first character must be a letter, '_' or ':', and later ones letters, digits, '_',
        /// '.' or '-'. Because the loop tests name[0], a name starting with ':' accepts any later
        /// characters, so ':a b' passes.
        /// </summary>
        public bool CanSetName(string name)
        {
            if (tagList.ReadOnly)
            {
                return false;
            }
            if (name.Length == 0)
            {
                return false;
            }
            if (!char.IsLetter(name, 0) && (name[0] != '_') && (name[0] != ':'))
            {
                return false;
            }
            for (int i = 1; i < name.Length; i++)
            {
                if (!(char.IsLetterOrDigit(name, i) || name[i].Equals('_') || name[i].Equals('.') || name[i].Equals('-') || (name[0] == ':')))
                {
                    return false;
                }
            }
            return true;
        }

        public SciReference ValueAsReference
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool CanSetFullText(string value)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public string FullText
        {
            get
            {
                check();
                XmlNode node = getNode(null);
                return node.OuterXml;
            }
            set
            {
                check();
                XmlDocument doc = getDocument();
                XmlNode node = getNode(doc);
                XmlDocumentFragment fragment = doc.CreateDocumentFragment();
                fragment.InnerXml = value;
                // newNode is taken before ReplaceChild because inserting a fragment moves its
                // children out and leaves it empty. If value has several top-level nodes, all are
                // inserted, but only the first sets the cached name and value.
                XmlNode newNode = fragment.FirstChild;
                node.ParentNode.ReplaceChild(fragment, node);
                tagName = newNode.Name;
                tagValue = newNode.InnerText;
                tagList.sync(doc, location);
            }
        }

        public string Value
        {
            get
            {
                check();
                return tagValue;
            }
            set
            {
                check();
                XmlDocument doc = getDocument();
                XmlNode node = getNode(doc);
                node.InnerText = value;
                // Read back after assignment so the cache holds what the node actually stores.
                tagValue = node.InnerText;
                tagList.sync(doc, location);
            }
        }
        #endregion

        /// <summary>
        /// Reloads both documents from the file on each call, so every edit starts from the current
        /// comment text.
        /// </summary>
        private XmlDocument getDocument()
        {
            return tagList.GetXmlDocuments()[(int)location];
        }

        /// <summary>
        /// Counts only element children, post-decrementing the ordinal: ordinal 2 returns the third
        /// element, skipping text and comment nodes between them. Returns null when fewer elements
        /// exist.
        /// </summary>
        private XmlNode getNode(XmlDocument d)
        {
            if (d == null)
            {
                d = getDocument();
            }
            int ord = ordinalNo;
            foreach (XmlNode node in d.DocumentElement.ChildNodes)
            {
                switch (node.NodeType)
                {
                    case XmlNodeType.Element:
                        if ((ord--) == 0)
                        {
                            return node;
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// The element is removed from the document first, later tags are then renumbered, and the
        /// reduced document is written back. Renumbering leaves this tag's own ordinal unchanged.
        /// </summary>
        protected override void Delete()
        {
            check();
            XmlDocument doc = getDocument();
            XmlNode node = getNode(doc);
            XmlNode parent = node.ParentNode;
            parent.RemoveChild(node);
            tagList.RemoveDelphiTag(this);
            tagList.sync(doc, location);
        }


        internal TagLocation Location { get { return location; } }
        internal int OrdinalNumber { get { return ordinalNo; } set { ordinalNo = value; } }
        private void check()
        {
            if (!isValid)
            {
                throw new Exception("operation performed on deleted SciTag");
            }
        }

        #region ILightObject Members


        public void invalidate()
        {
            isValid = false;
        }

        #endregion
    }
}
