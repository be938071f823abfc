/*
 * Maps the language-neutral SCI object model onto Delphi source text. Most edits fetch an
 * element's parse node through the file's updater, convert it with NewParserHelper into the
 * parser's node tree, read offsets or specifiers from it, and write text back with Replace. New
 * properties, enums and type definitions are built by feeding generated Delphi text to the project
 * factories and then pasting the result into the destination. PasteNewMember then fills in the
 * type, any backing field and accessor bodies on the pasted copy, so those steps must follow the
 * paste. The only instance state is the .NET-to-Delphi alias map, which the constructor fills and
 * the alias lookups read.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Common.Tuples;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
    using DeepObjects;

    /// <summary>
    /// Serves both the Delphi-specific helper interface and the generic language helper interface.
    /// Several generic members are implemented explicitly, so they can only be reached through a
    /// SciLanguageHelper reference.
    /// </summary>
    class DelphiLanguageHelper : SciDelphiHelper, SciLanguageHelper
    {
        /// <summary>
        /// Maps a .NET qualified type name to its Delphi alias. Keys are unique because
        /// Dictionary.Add throws on a repeat. After construction, only GetAliasByQN and
        /// GetQNByAlias read it, and no member writes it.
        /// </summary>
        private Dictionary<string, string> fullNameMapDelphi = new Dictionary<string, string>();

        /// <summary>
        /// Fills the alias map once per helper, for example "System.Int32" to "integer" and
        /// "System.Decimal" to "currency". A second Add with an existing key would throw
        /// ArgumentException, so each .NET name may appear only once.
        /// </summary>
        public DelphiLanguageHelper()
        {
            fullNameMapDelphi.Add("System.String", "string");
            fullNameMapDelphi.Add("System.Object", "TObject");
            fullNameMapDelphi.Add("System.Boolean", "boolean");
            fullNameMapDelphi.Add("System.Char", "char");
            fullNameMapDelphi.Add("System.Byte", "byte");
            fullNameMapDelphi.Add("System.SByte", "shortint");
            fullNameMapDelphi.Add("System.UInt16", "word");
            fullNameMapDelphi.Add("System.Int16", "smallint");
            fullNameMapDelphi.Add("System.UInt32", "cardinal");
            fullNameMapDelphi.Add("System.Int32", "integer");
            fullNameMapDelphi.Add("System.Decimal", "currency");
            fullNameMapDelphi.Add("System.Double", "double");
            fullNameMapDelphi.Add("System.Single", "single");

        }


        #region SciLanguageHelper Members

        public string GetProperty(SciElement element, string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public SciType MakePointerType(SciType type)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Returns null for every constructor, so callers get no initializer list from this helper.
        /// </summary>
        public SciExpressionList GetConstructorInitializerList(SciMethod constructor)
        {
            return null;
        }
        public void PackageContextChanged(SciNamespace Package, string oldName)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Returns true only when both arguments are non-null and the text is either blank or
        /// accepted by the parser as attribute text. A blank text passes because
        /// SetAllAttributeSectionsText then replaces the existing range with nothing.
        /// </summary>
        bool SciLanguageHelper.CanSetAllAttributeSectionsText(SciObject sciObj, string newText)
        {
            if (sciObj != null && newText != null)
            {
                if (newText.Trim().Length == 0 || NewParserHelper.IsValidAttributesText(newText))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Applies the same validity gate as CanSetAllAttributeSectionsText. Text that fails the
        /// gate, or an object not backed by a SourceFile, is ignored without an error.
        /// </summary>
        void SciLanguageHelper.SetAllAttributeSectionsText(SciObject sciObj, string newText)
        {
            if (sciObj != null && newText != null)
            {
                if (newText.Trim().Length == 0 || NewParserHelper.IsValidAttributesText(newText))
                {
                    SourceFile file = sciObj.ContainingFile as SourceFile;
                    if (file != null)
                    {
                        using (IFileUpdater upd = file.GetUpdater())
                        {
                            // A FakeFieldNode wrapping a fieldDecl marks a plain field
                            // declaration. The method returns before touching the text, so such an
                            // element keeps its source unchanged.
                            Node node = NewParserHelper.Convert(upd.Get(sciObj));
                            if (node != null && node.kind == Node.Kind.fkField && ((FakeFieldNode)node).field != null && ((FakeFieldNode)node).field.kind == Node.Kind.fieldDecl)
                            {
                                // just a field. so, no attributes
                                return;
                            }
                            // When the element has no sections, the helper returns a zero-length
                            // range at the element's start, so Replace inserts rather than
                            // overwrites. For example, an element starting at offset 120 gives
                            // Replace(120, 120, newText).
                            SciTextPositions poss = GetAllAttributeSectionsPositionsSafe(sciObj, file);
                            upd.Replace(poss.StartOffset, poss.EndOffset, newText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unwraps a FakeFieldNode to its field and a FakeNode to its inner node before testing for
        /// AttributableNode. It reports the span from the first to the last section, and opens and
        /// disposes its own updater.
        /// </summary>
        private SciTextPositions GetAllAttributeSectionsPositionsSafe(SciObject sciObj, SourceFile file)
        {
            using (IFileUpdater upd = file.GetUpdater())
            {
                Node node = NewParserHelper.Convert(upd.Get(sciObj));
                if (node is FakeFieldNode) // a field
                    node = ((FakeFieldNode)node).field;
                else if (node is FakeNode)
                    node = ((FakeNode)node).innerNode;
                AttributableNode attributable = node as AttributableNode;
                // A missing or empty attribute list falls back to an empty range at the object's
                // start offset, which gives callers an insertion point.
                if (attributable != null && attributable.attributes != null && attributable.attributes.Count > 0)
                {
                    return new SciTextPositions(attributable.attributes.startLoc, attributable.attributes.endLoc);
                }
                else
                {
                    int pos = sciObj.Positions.StartOffset;
                    return new SciTextPositions(pos, pos);
                }
            }
        }

        /// <summary>
        /// Null or empty names return false before the Delphi resolver's simple-type check is
        /// consulted.
        /// </summary>
        public bool IsPrimitiveType(string type)
        {
            if (type == null || type.Length == 0)
                return false;
            return Elrevia.SCI.Impl.Delphi.resolver.DelphiLanguage.IsSimpleTypeName(type);
        }
        /// <summary>
        /// Tests the type's text as written, so the answer follows the spelling in source. A null
        /// type throws NullReferenceException on GetText.
        /// </summary>
        bool SciLanguageHelper.IsPrimitiveType(SciType type)
        {
            return IsPrimitiveType(type.GetText());
        }
        public string ConvertMemberQualifiedNameToPresentableForm(string qualifiedName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the default SciTextPositions for a null object or for an object whose file is
        /// not a SourceFile. Otherwise it delegates to the updater-based lookup above.
        /// </summary>
        public SciTextPositions GetAllAttributeSectionsPositions(SciObject sciObj)
        {
            if (sciObj != null)
            {
                SourceFile file = sciObj.ContainingFile as SourceFile;
                if (file != null)
                {
                    return GetAllAttributeSectionsPositionsSafe(sciObj, file);
                }
            }
            return new SciTextPositions();
        }
        /// <summary>
        /// Only before == true is handled; false always yields null. A source, local or class-part
        /// anchor yields its first attribute section. A section anchor yields the next section in
        /// its owner's list, or null when it is the last one or is not found.
        /// </summary>
        public SciAttributeSection GetAttributeSection(SciObject anchor, bool before)
        {
            if (before)
            {
                // These three anchor kinds are cast to SourceObjectBase below, which gives access
                // to their file and updater.
                if (anchor is SourceElement || anchor is DelphiLocalElement || anchor is DelphiClassPart)
                {
                    SourceObjectBase sciObj = (SourceObjectBase)anchor;
                    using (IFileUpdater upd = sciObj.file.GetUpdater())
                    {
                        INode node = upd.Get(sciObj);
                        Node newNode = NewParserHelper.Convert(node);
                        if (newNode is FakeNode)
                            newNode = ((FakeNode)newNode).innerNode;
                        AttributableNode attributable = newNode as AttributableNode;
                        // Unlike the position helper, FakeNode is unwrapped first. A
                        // FakeFieldNode's field is only tried when the node itself is not
                        // attributable.
                        if (attributable == null && newNode is FakeFieldNode)
                            attributable = ((FakeFieldNode)newNode).field as AttributableNode;
                        if (attributable != null && attributable.attributes != null && attributable.attributes.Count > 0)
                        {
                            Node first = attributable.attributes[0];
                            return new DelphiAttributeSection(first, sciObj.file, sciObj);
                        }
                    }
                }
                else if (anchor is DelphiAttributeSection)
                {
                    DelphiAttributeSection att = (DelphiAttributeSection)anchor;
                    // The section keeps its owning element. The owner's node is re-read so the
                    // list reflects the current text rather than the state when the section was
                    // created.
                    SourceObjectBase sciObj = att.Owner;
                    // The updater is released in finally, which gives the same lifetime as the
                    // using blocks elsewhere.
                    IFileUpdater upd = sciObj.file.GetUpdater();
                    try
                    {
                        INode node = upd.Get(sciObj);
                        Node newNode = NewParserHelper.Convert(node);
                        if (newNode is FakeFieldNode) // a field. No attribs anyway
                            newNode = ((FakeFieldNode)newNode).field;
                        else if (newNode is FakeNode)
                            newNode = ((FakeNode)newNode).innerNode;
                        // Both attributable and its list are dereferenced without null checks, so
                        // the owner's node must carry an attribute list here.
                        AttributableNode attributable = newNode as AttributableNode;
                        NodeList atts = attributable.attributes;
                        for (int currIndex = 0; currIndex < atts.Count; currIndex++)
                        {
                            // Matches by reference identity against the node the section holds.
                            // With three sections, an anchor at index 1 returns the section at
                            // index 2, and an anchor at index 2 returns null.
                            if (atts[currIndex] == att.node)
                            { // we've found it!
                                if (currIndex + 1 < atts.Count)
                                {
                                    return new DelphiAttributeSection(atts[currIndex + 1], sciObj.file, sciObj);
                                }
                                else
                                    return null;
                            }
                        }
                    }
                    finally
                    {
                        if (upd != null)
                            upd.Dispose();
                    }
                }
            }
            return null;
        }

        public void ProcessPackageRename(SciNamespace Package, string oldName)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public string InqurePasteName(SciClass sciClass, SciMember sciMember)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Collects only the uses directives among a file's top-level objects, in their listed
        /// order. Any scope other than a file yields an empty list, not null.
        /// </summary>
        public System.Collections.IEnumerable GetDirectiveList(SciScope scope)
        {
            ArrayList result = new ArrayList();
            if (scope is SciFile)
            {
                foreach (SciObject scObj in ((SciFile)scope).Objects)
                {
                    if (scObj is SciUsesDirective)
                    {
                        result.Add(scObj);
                    }
                }
            }
            return result;
        }
        public SciMethod GetImplicitConstructor(SciClass clazz)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public string GetShortClassName(string qualifiedName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Source elements get a SourceElementComment whatever before says. Other objects use
        /// CreateSourceComment, which honours the before flag.
        /// </summary>
        SciComment SciLanguageHelper.GetComment(SciObject obj, bool before)
        {
            if (obj is SourceElement)
                return new SourceElementComment((SourceElement)obj);
            else
                return SourceComment.CreateSourceComment(obj, before);
        }

        SciComment SciLanguageHelper.GetLineComment(SciObject obj)
        {
            return SourceComment.CreateSourceCommentAtLineEnd(obj);
        }

        /// <summary>
        /// The direct cast means a non-source file throws InvalidCastException. Every comment node
        /// reported by the updater is wrapped and collected into the list before the updater is
        /// disposed.
        /// </summary>
        System.Collections.IEnumerable SciLanguageHelper.GetAllComent(SciFile file)
        {
            SourceFile f = (SourceFile)file;
            ArrayList a = new ArrayList();
            using (IFileUpdater u = f.GetUpdater())
            {
                foreach (INode n in u.Coments)
                {
                    SourceComment sciComment = SourceComment.CreateSourceComment(n, f);
                    a.Add(sciComment);
                }
            }
            return a;
        }

        /// <summary>
        /// Null or empty text, or an element without a SourceFile, does nothing. Only the first
        /// offset of the position pair is used, so the text is inserted and nothing is replaced.
        /// </summary>
        public void AddComment(SciElement sciElement, string text)
        {
            SourceFile sf = sciElement.ContainingFile as SourceFile;
            if (sf == null)
                return;
            SciTextPositions poss = sciElement.Positions;
            if (text != null && text.Length > 0)
            {
                using (IFileUpdater file = sf.GetUpdater())
                {
                    INode culprit = null;
                    // For a class, the first part's node is the anchor. Any other element passes
                    // null, and the insert position is whatever GetComentPos returns for a null
                    // node.
                    if (sciElement is SciClass)
                        culprit = file.Get(((SciClass)sciElement).Parts[0]);
                    T<int, int> insertPos = sf.Helper.Characteristics.GetComentPos(culprit, file);
                    file.Replace(insertPos.t1, insertPos.t1, text);
                }
            }

        }
        /// <summary>
        /// Only a class gets a non-null anchor node, so for every other element, and for null or
        /// empty text, the answer is false.
        /// </summary>
        public bool DoesCommentExist(SciElement sciElement, string text)
        {
            SourceFile sf = sciElement.ContainingFile as SourceFile;
            if (sf == null)
                return false;
            if (text != null && text.Length > 0)
            {
                using (IFileUpdater file = sf.GetUpdater())
                {
                    INode culprit = null;
                    if (sciElement is SciClass)
                        culprit = file.Get(((SciClass)sciElement).Parts[0]);
                    if (culprit != null)
                        return sf.Helper.Characteristics.DoesCommentExist(culprit, file, text);
                }
            }
            return false;
        }

        public SciType MakeReferenceType(SciType type)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public string GetDefaultConstantOfType(string type)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public bool IsVoidType(string type)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public string ConvertMemberSignatureToPresentableForm(string signature, SciClass containingClass)
        {
            return null;
        }
        public bool CanAddAttributeSection(SciObject anchor, bool before)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public string GetDefaultObjectText(string key)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public string SetProperty(SciElement element, string key, string value)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Delphi expressions carry their own passing mode. Any other expression, including null,
        /// counts as pass-by-value.
        /// </summary>
        public SciParameterPassingMode GetParameterPassingMode(SciExpression argument)
        {
            if (argument is Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions.DelphiExpressionBase)
                return (argument as Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions.DelphiExpressionBase).ParameterPassingMode;
            return SciParameterPassingMode.PassByValue;
        }

        public SciAttributeSection AddAttributeSection(SciObject anchor, bool before)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Identifier validity follows the parser's own rule, so renames accept the same names the
        /// parser would.
        /// </summary>
        public bool IsValidIdentifier(string name)
        {
            return NewParserHelper.IsValidId(name);
        }

        public IEnumerable AllFiles(SciMember sciMember)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        IEnumerable SciLanguageHelper.AllFiles(SciClass sciClass)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        string SciLanguageHelper.GetPresentableLangaugeName()
        {
            return null;
        }
        /// <summary>
        /// Only Delphi namespace declarations carry a postfix. Every other declaration yields the
        /// empty string.
        /// </summary>
        string SciLanguageHelper.GetNamespaceDeclPostfix(SciNamespaceDeclaration nsd)
        {
            if (nsd is DelphiNamespaceDeclaration)
                return ((DelphiNamespaceDeclaration)nsd).NamespaceDeclPostfix;
            return string.Empty;
        }
        /// <summary>
        /// A property with options is built from generated Delphi text and accessor paste policies.
        /// Any other kind, or a property without options, comes from the factory by kind. After
        /// pasting, the optional "type", "addfield" and "createAssignment" entries edit the pasted
        /// copy.
        /// </summary>
        SciMember SciLanguageHelper.PasteNewMember(SciElementKind kind, SciClass dest, System.Collections.Hashtable options)
        {
            SciMember newMember = null;
            if (kind == SciElementKind.Property && options != null)
            {
                // Only presence matters: any non-null value, even a boxed false, turns
                // createGetter, createSetter or getterIsMethod on.
                var createGetter = !(options["createGetter"] == null);
                var createSetter = !(options["createSetter"] == null);
                var getterRef = (string)options["getterReference"];
                var setterRef = (string)options["setterReference"];
                // A skip flag means a reference name was supplied but creation was not requested.
                // The declaration then names an existing member without creating one.
                var skipGetter = getterRef != null && !createGetter;
                var skipSetter = setterRef != null && !createSetter;
                var getterIsMethod = !(options["getterIsMethod"] == null);

                string propName = "Property1";
                if (options != null && options.ContainsKey("name"))
                {
                    var optName = (string)options["name"];
                    if (optName != null && optName.Length > 0)
                        propName = optName;
                }

                // Default accessor names are derived from the property name. For name "Count"
                // without getterIsMethod, the reader is "FCount"; with it, the reader is
                // "GetCount"; the writer defaults to "SetCount".
                if (getterRef == null || getterRef.Length == 0)
                {
                    string getterPrefix = getterIsMethod ? "Get" : "F";
                    getterRef = getterPrefix + propName;
                }
                if (setterRef == null || setterRef.Length == 0)
                    setterRef = "Set" + propName;

                // With both create options and name "Count", the text is "property Count : Integer
                // read FCount write SetCount;\n". Integer is always written here; a "type" option
                // replaces it after the paste.
                string newPropText = "property " + propName + " : Integer" +
                    ((createGetter || skipGetter) ? " read " + getterRef : string.Empty) +
                    ((createSetter || skipSetter) ? " write " + setterRef : string.Empty) +
                    ";\n";

                newMember = dest.Project.GetGenericFactory().NewMember(newPropText, null);

                // copyAccessors is cleared only when both accessors are skipped; every other
                // policy is always set. Accessors are made public when the destination is an
                // interface. The names must match SetAccessorsPastePolicy exactly.
                if (skipGetter && skipSetter)
                    SetAccessorsPastePolicy((SciCompoundMember)newMember, "policyCopyAccessors", false);
                SetAccessorsPastePolicy((SciCompoundMember)newMember, "policySkipGetter", skipGetter);
                SetAccessorsPastePolicy((SciCompoundMember)newMember, "policySkipSetter", skipSetter);
                SetAccessorsPastePolicy((SciCompoundMember)newMember, "policyForcePaste", true);
                SetAccessorsPastePolicy((SciCompoundMember)newMember, "policyCreateAccessorRefMembers", true);
                SetAccessorsPastePolicy((SciCompoundMember)newMember, "polictyGetterIsMethod", getterIsMethod);
                SetAccessorsPastePolicy((SciCompoundMember)newMember, "policyPublicAccessors", dest.Kind == SciElementKind.Interface);
            }
            else
            {
                // A requested name is applied only if CanSetName accepts it. Otherwise the
                // factory's default name stays.
                newMember = dest.Project.GetFactory().NewMember(kind);
                if (options != null && options.ContainsKey("name"))
                {
                    string name = (string)options["name"];
                    if (newMember.CanSetName(name))
                        newMember.Name = name;
                }
            }
            // Paste can return a different object than newMember, so all later edits target
            // pastedMember. The "as" cast leaves it null if the result is not a member.
            SciMember pastedMember = dest.Paste(newMember, null, false) as SciMember;
            // The "type" option casts to SciCompoundMember for any kind. The new text is set only
            // when CanSetText accepts it.
            if (options != null && options.ContainsKey("type"))
            {
                string newType = (string)options["type"];
                if (((SciCompoundMember)pastedMember).Type.CanSetText(newType))
                    ((SciCompoundMember)pastedMember).Type.SetText(newType);
            }




            if (options != null)
            {
                switch (kind)
                {
                    case SciElementKind.Property:
                        {
                            // The option names the backing field to find or create. A blank value
                            // asks for a derived name, and the key being absent means no field is
                            // created.
                            string fieldNameOption = options["addfield"] as string;

                            if (pastedMember != null)
                            {
                                // An exact, case-sensitive name match among the destination's
                                // fields is tried first. If that fails, the member referenced by
                                // the first read accessor is used when it is a field.
                                SciField field = AlgUtil.Find(dest.Fields, (f) => ((SciField)f).Name == fieldNameOption) as SciField;
                                if (field == null)
                                {   // try find by read accessor
                                    foreach (SciAccessor acc in ((SciCompoundMember)pastedMember).Accessors)
                                    {
                                        if (acc.Kind == SciElementKind.ReadAccessor)
                                        {
                                            field = GetAccessorMember(acc) as SciField;
                                            break;
                                        }
                                    }
                                }

                                // A new field is created only when the "addfield" key exists and
                                // nothing was found. For property "Count" with a blank option, the
                                // field is "FCount".
                                if (field == null && options.ContainsKey("addfield"))
                                {
                                    field = dest.Project.GetFactory().NewField();
                                    field.Name = fieldNameOption.Trim() == string.Empty ? "F" + pastedMember.Name : fieldNameOption.Trim();
                                    // The field copies the property's type text and is private. If
                                    // the destination refuses the paste, field becomes null and no
                                    // assignments are generated.
                                    field.Type.SetText(((SciCompoundMember)pastedMember).Type.GetText());
                                    field.SciProperties[SciProperty.PrivateScope] = true;
                                    if (dest.CanPaste(field, null, false))
                                        field = dest.Paste(field, null, false) as SciField;
                                    else
                                        field = null;
                                }

                                // Every accessor that refers to a method gets a generated body. A
                                // reader becomes "begin\n<indent>result := FCount;\nend;". A
                                // writer assigns its last parameter, or "value" when it has none.
                                if (field != null && options.ContainsKey("createAssignment"))
                                {   // assign field in write/getter
                                    foreach (SciAccessor acc in ((SciCompoundMember)pastedMember).Accessors)
                                    {
                                        SciMethod m = GetAccessorMember(acc) as SciMethod;
                                        if (m != null)
                                        {
                                            switch (acc.Kind)
                                            {
                                                case SciElementKind.ReadAccessor:
                                                    {
                                                        m.Body = dest.Project.GetGenericFactory().NewCodeBlock("begin\n" + DelphiCodeDecorator.getIndentString(dest.Project as Elrevia.SCI.Impl.Common.Source.SourceProject) + "result := " + field.Name + ";\nend;");
                                                    }
                                                    break;
                                                case SciElementKind.WriteAccessor:
                                                    {
                                                        SciParameter param = AlgUtil.Last(m.ParameterList.Parameters) as SciParameter;
                                                        m.Body = dest.Project.GetGenericFactory().NewCodeBlock("begin\n" + DelphiCodeDecorator.getIndentString(dest.Project as Elrevia.SCI.Impl.Common.Source.SourceProject) + field.Name + " := " + (param != null ? param.Name : "value") + ";\nend;");
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }

                            }

                        }
                        break;
                }
            }
            return pastedMember;
        }
        /// <summary>
        /// An enum is parsed from "Enum1 = ();". A delegate becomes a type definition built from
        /// the name and type options. Every other kind comes from the factory. After pasting, an
        /// enum receives one default member.
        /// </summary>
        SciElement SciLanguageHelper.PasteNewClass(SciElementKind kind, SciContainer dest, System.Collections.Hashtable options)
        {
            SciElement newElem = null;
            // The destination must also be a SciElement, because the cast is needed to reach its
            // project.
            SciProject prj = ((SciElement)dest).Project;
            switch (kind)
            {
                case SciElementKind.Enum:
                    newElem = prj.GetGenericFactory().NewClass("Enum1 = ();\n");
                    break;
                case SciElementKind.Delegate:
                    // A delegate requires non-null options. A missing key concatenates as an empty
                    // string, so name "TProc" with type "procedure" gives "TProc = procedure;\n".
                    string name = (string)options["name"];
                    string type = (string)options["type"];
                    newElem = prj.GetGenericFactory().NewTypeDef(name + " = " + type + ";\n");
                    break;
                default:
                    newElem = prj.GetFactory().NewClass(kind);
                    break;
            }
            SciElement pstElem = dest.Paste(newElem, null, false) as SciElement;

            if (kind == SciElementKind.Enum)
            {
                // set default element
                SciField fld = prj.GetFactory().NewField();
                // Prepends "e" to whatever name the factory assigned to the new field.
                fld.Name = fld.Name.Insert(0, "e");
                if (((SciClass)pstElem).CanPaste(fld, null, false))
                    ((SciClass)pstElem).Paste(fld, null, false); // of course, it doesn't pretend to 
                    // a right name in case of several fileds were added, but it's not necessary to be warried now;
            }
            return pstElem;

        }

        System.Collections.IEnumerable SciLanguageHelper.GetClassPartConstraints(SciClassPart classPart)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        /// <summary>
        /// Delphi classes are reported without class parts to the generic layer.
        /// </summary>
        bool SciLanguageHelper.hasClassParts
        {
            get { return false; }
        }

        #endregion

        #region SciDelphiHelper Members

        /// <summary>
        /// A file that is not a DelphiSourceFile reports pkPackage, not pkNone.
        /// </summary>
        public DelphiFileKind GetFileKind(SciFile file)
        {
            DelphiSourceFile f = file as DelphiSourceFile;
            if (f != null)
                return f.GetFileKind();
            return DelphiFileKind.pkPackage;
        }

        public bool IsFromInterface(SciElement cl)
        {
            return true;
        }
        /// <summary>
        /// Non-Delphi files yield the empty string; Delphi files return their module name.
        /// </summary>
        public string GetUnitName(SciFile f)
        {
            DelphiSourceFile df = f as DelphiSourceFile;
            if (df != null)
                return df.GetModuleName(); // may return empty string, but not null
            return string.Empty;
        }

        /// <summary>
        /// Returns the first project file, in ProjectFiles order, whose kind is not pkNone, or null
        /// if there is none. Because non-Delphi files report pkPackage, they also qualify. The
        /// project must be a DelphiProject, or the loop throws NullReferenceException.
        /// </summary>
        public SciFile GetMainSourceFile(SciProject proj)
        {
            // return first found file of kind program  or library  or package
            DelphiProject project = proj as DelphiProject;
            foreach (SciFile file in project.ProjectFiles)
            {
                DelphiFileKind knd = GetFileKind(file);
                if (knd != DelphiFileKind.pkNone)
                    return file;
            }
            return null;
        }

        /// <summary>
        /// The file kind is queried, but the result is always the shared empty enumerable.
        /// </summary>
        public IEnumerable GetNamespacesClauseList(SciFile file)
        {
            GetFileKind(file);
            return StubEmptyEnumerable.Instance; // no namespaces
        }

        /// <summary>
        /// A Delphi unit's namespace is its unit name, so the empty-string rule of GetUnitName
        /// applies here too.
        /// </summary>
        public string GetFileNamespace(SciFile f)
        {
            return GetUnitName(f);
        }

        /// <summary>
        /// Template instantiations are unwrapped to the instantiated accessor first. The result is
        /// the member the accessor references, or null when the accessor is not Delphi or
        /// references nothing.
        /// </summary>
        public SciMember GetAccessorMember(SciAccessor acc)
        {
            DelphiAccessor accessor = null;
            if (acc is SciTemplateChildInstantiation)
                accessor = ((SciTemplateChildInstantiation)acc).InstantiatedObject as DelphiAccessor;
            else
                accessor = acc as DelphiAccessor;
            if (accessor != null)
                return accessor.GetReferencedMember();
            // not found
            return null;
        }
        /// <summary>
        /// Walks outward from where through ContainingScope and succeeds when any scope, where
        /// itself included, is the member's containing scope. For a class part inside class C and a
        /// member declared in C, the second step matches. A null member counts as accessible, which
        /// lets accessors be cleared.
        /// </summary>
        private bool CheckMemberAccessibility(SciScope where, SciMember what)
        {
            if (what == null)
                return true;
            // Delphi requires that property accessors be declared in the same class part as the property itself, requesting otherwise would result in an unforgettable error mess!
            SciScope paste_where = where;
            while (paste_where != null)
            {
                if (paste_where == what.ContainingScope)
                    return true;
                paste_where = paste_where.ContainingScope;
            }
            return false;
        }

        /// <summary>
        /// For each accessor whose referenced member starts after the property, the property is cut
        /// and pasted after that member. This restores the declare-before-use order.
        /// </summary>
        private void MakeSureAccessorsAreDeclaredAbove(SciCompoundMember property)
        {
            // Delphi requires that property accessors be declared higher than the property itself (this is not true, e.c. for properties in descendants; sigh)
            DelphiProperty dp = (DelphiProperty)property;
            foreach (DelphiAccessor acc in dp.accessors)
            {
                SciMember m = acc.GetReferencedMember();
                if (m != null && m.Positions.StartOffset > property.Positions.StartOffset)
                {
                    // the property is declared earlier than the accessor => insert the property after the accessor
                    // but don't forget about attribute sections!
                    property.ContainingClass.Paste(property.Cut(), m, false);
                }
            }
        }

        /// <summary>
        /// Returns null when the member cannot be reached from the property's scope, or when there
        /// is neither an existing accessor of that kind nor a new member. An existing accessor has
        /// its reference text replaced, or emptied for a null member. Otherwise a new specifier is
        /// inserted into the text, and the result is null.
        /// </summary>
        public SciAccessor SetAccessorMember(SciCompoundMember property, SciElementKind accessorKind, SciMember accessorMember)
        {
            if (!CheckMemberAccessibility(property.ContainingScope, accessorMember))
                return null;
            SourceFile file = (SourceFile)property.ContainingFile;
            DelphiProperty dp = (DelphiProperty)property;
            DelphiAccessor acc = null;
            foreach (DelphiAccessor a in dp.accessors)
            {
                if (a.Kind == accessorKind)
                {
                    acc = a;
                    break;
                }
            }
            if (acc == null && accessorMember == null)
                return null;
            if (acc == null)
            {
                bool isReader = accessorKind == SciElementKind.ReadAccessor;
                string prefix = isReader ? "read " : "write ";
                string text = prefix + accessorMember.Name;
                using (IFileUpdater upd = file.GetUpdater())
                {
                    PropertyNode phelper = NewParserHelper.Convert(upd.Get(property)) as PropertyNode;
                    // The insertion goes at the start of the specifiers, but a writer goes after
                    // an existing read identifier to keep "read X write Y" order. Adding SetP to
                    // "property P: Integer read FP;" inserts " write SetP " right after FP.
                    int insPos = phelper.specifiers.startLoc;
                    text = " " + text + " ";
                    if( ! isReader && phelper.specifiers.readIdent != null )
                        insPos = phelper.specifiers.readIdent.endLoc;
                    upd.Replace(insPos, insPos, text);
                }
            }
            else
            {
                if (accessorMember != null)
                    acc.ReferenceText = accessorMember.Name;
                else
                    acc.ReferenceText = string.Empty;
            }
            // The file is marked changed on both the insert path and the rewrite path.
            file.MarkChanged();
            return acc;
        }

        /// <summary>
        /// Only the two Delphi delegate kinds carry an "of object" flag; anything else reports
        /// false.
        /// </summary>
        public bool IsOfObject(SciDelegate deleg)
        {
            if (deleg is DelphiDelegate)
                return ((DelphiDelegate)deleg).isOfObject;
            else if (deleg is DelphiLocalDelegate)
                return ((DelphiLocalDelegate)deleg).IsOfObject;
            else
                return false;
        }
        /// <summary>
        /// Delphi types format themselves. For other types, a type definition is followed to its
        /// original type. The name comes from the element or the reference text, replace_element
        /// overrides it, and an empty result becomes "System.Object". Any '[' in the canonical text
        /// adds "array of", so "Foo[]" becomes "array of Foo".
        /// </summary>
        public string GetQualifiedTypeText(SciType type, string replace_element)
        {
            if (type is DelphiType)
                return ((DelphiType)type).GetQualifiedText(replace_element);
            SciElement elem = type.ReferencedElement;
            if (elem is SciTypeDef)
                elem = ((SciTypeDef)elem).OriginalType.ReferencedElement; // special case for type definitions

            string qname = elem != null ? elem.QualifiedName : type.ReferenceText;
            if (replace_element != null)
                qname = replace_element;
            if (qname == null || qname.Length == 0)
                qname = "System.Object";
            if (type.GetCanonicalText().IndexOf('[') >= 0)
                qname = "array of " + qname;
            return qname;
        }

        public bool IsDelphiDotNet(SciProject proj)
        {
            return (proj is DelphiProject) && ((DelphiProject)proj).IsDelphiDotNet;
        }

        /// <summary>
        /// Delphi for .NET projects get the ".Unit1" postfix for new units; all other projects get
        /// an empty one.
        /// </summary>
        public string GetNewUnitPostfix(SciProject proj)
        {
            if (IsDelphiDotNet(proj))
                return ".Unit1";
            else
                return string.Empty;
        }

        /// <summary>
        /// Returns the offset three characters past the start of the first var declaration section,
        /// or -1 when the block is not a method body or has no such section.
        /// </summary>
        public int GetVarPastePosition(SciCodeBlock blk)
        {
            MethodBodyBlock mb = blk as MethodBodyBlock;
            if (mb != null && mb.block != null && mb.block.declSections != null && mb.block.declSections.kind != Node.Kind.declSections)
            {
                foreach (Node nn in mb.block.declSections)
                {
                    if (nn.kind == Node.Kind.varDeclSection)
                        return nn.startLoc + 3;
                }
            }
            return -1;
        }

        /// <summary>
        /// Sets the flag whose name matches exactly. Every other name is ignored, as is any
        /// property that is not a DelphiProperty. The spelling "polictyGetterIsMethod" must match
        /// the caller's string for that flag to change.
        /// </summary>
        public void SetAccessorsPastePolicy(SciCompoundMember property, string propName, bool val)
        {
            DelphiProperty dp = property as DelphiProperty;
            if (dp != null)
            {
                if (propName.Equals("policySkipGetter"))
                    dp.skipGetter = val;

                if (propName.Equals("policySkipSetter"))
                    dp.skipSetter = val;

                if (propName.Equals("policyForcePaste"))
                    dp.forcePaste = val;

                if (propName.Equals("policyCopyAccessors"))
                    dp.copyAccessors = val;

                if (propName.Equals("policyCreateAccessorRefMembers"))
                    dp.createAccessorRefMembers = val;

                if (propName.Equals("polictyGetterIsMethod"))
                    dp.getterIsMethod = val;

                if (propName.Equals("policyPublicAccessors"))
                    dp.publicAccessors = val;
            }
        }

        /// <summary>
        /// Null arguments yield null without calling the resolver. Otherwise the name is resolved
        /// in the scope with -1 passed as the position argument.
        /// </summary>
        public SciElement ResolveType(string name, SciScope scope)
        {
            if (name == null || scope == null)
                return null;
            return Resolver.ResolveType(name, scope, -1);
        }

        /// <summary>
        /// Every item must be a DelphiLocalVar, or the foreach cast throws. The block comes from
        /// the first variable's scope, so all variables are expected to share one method body. An
        /// empty sequence passes a null block on.
        /// </summary>
        public IEnumerable GetDeletePositionsForLocalVars(IEnumerable localvars, bool keep_first_varsect)
        {
            ArrayList nodes = new ArrayList();
            SciCodeBlock blk = null;
            foreach (DelphiLocalVar v in localvars)
            {
                nodes.Add(((ICanResolveNode)v).Node);
                SciCodeBlock vblk = (SciCodeBlock)v.ContainingScope;
                if (blk == null)
                    blk = vblk;
            }
            return NewNodeHelper.GetDeletePositionsForLocalVars((MethodBodyBlock)blk, nodes, keep_first_varsect);
        }

        /// <summary>
        /// The element must belong to a SourceProject and be a SourceObject, since both casts are
        /// direct.
        /// </summary>
        public void EnsureImport(SciElement refElement, SciElement element)
        {
            ((SourceProject)element.Project).Helper.Write.EnsureUses(refElement, (SourceObject)element);
        }

        public void EnsureForward(SciObject element, SciElement refElement)
        {
            ForwardHelper.EnsureForward(element, refElement);
        }

        /// <summary>
        /// Names compare with the project's own comparer, so equality follows Delphi's name rules
        /// rather than ordinal string equality.
        /// </summary>
        public bool NameEqual(string n1, string n2)
        {
            return DelphiProject.GetNameComparer()(n1, n2);
        }

        /// <summary>
        /// Returns the length expression of a string type, the dimension of an array type or the
        /// bounds of a range type. Any other type yields null.
        /// </summary>
        public SciExpression GetExpressionFromType(SciType sciType)
        {
            SciExpression expr = null;

            if (sciType is DelphiStringReferenceType)
                expr = ((DelphiStringReferenceType)sciType).StringLengthExpression;
            else if (sciType is DelphiArrayType)
                expr = ((DelphiArrayType)sciType).DimensionExpression;
            else if (sciType is DelphiRangeType)
                expr = ((DelphiRangeType)sciType).RangeExpression;

            return expr;
        }

        /// <summary>
        /// Non-helper classes yield null. For a helper, the forTypeId of the first part's ClassNode
        /// is resolved in the project to find the class being extended.
        /// </summary>
        public SciClass GetBaseClassForHelper(SciClass classHelper)
        {
            if (!classHelper.SciProperties[SciProperty.IsHelper])
                return null;

            SciClass baseClass = null;

            using (IFileUpdater file = ((SourceFile)classHelper.ContainingFile).GetUpdater())
            {
                ClassNode node = (ClassNode)NewParserHelper.Convert(file.Get(classHelper.Parts[0]));
                baseClass = (SciClass)NewResolver.Resolve(classHelper.Project, node.forTypeId, classHelper.Parts[0] as SourceObjectBase);
            }
            return baseClass;
        }

        public void EnsureDeclarationBeneath(SciClass usedClass, SciClassPart userClassPart, SciObject fromObject)
        {
            ForwardHelper.EnsureDeclarationBeneath(usedClass, userClassPart as SourceClassPart, fromObject as SourceObject);
        }

        SciType SciLanguageHelper.MakeArrayType(SciType type, int rank)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        /// <summary>
        /// These three reference accessors read from SourceReferenceEx and return null for any
        /// other reference type.
        /// </summary>
        IEnumerable SciLanguageHelper.GetParametrizedReferenceParamets(SciReference reference)
        {
            Ext.SourceReferenceEx sr = reference as Ext.SourceReferenceEx;
            if (sr != null)
                return sr.Parameters;
            return null;
        }

        SciReference SciLanguageHelper.GetParametrizedReferenceName(SciReference reference)
        {
            Ext.SourceReferenceEx sr = reference as Ext.SourceReferenceEx;
            if (sr != null)
                return sr.ReferenceName;
            return null;
        }

        SciReference SciLanguageHelper.GetReferenceLeftPartOfMemeberAccess(SciReference sciReference)
        {
            Ext.SourceReferenceEx sr = sciReference as Ext.SourceReferenceEx;
            if (sr != null)
                return sr.LeftSideOfMemeberAccess;
            return null;
        }
        string SciLanguageHelper.GetReferenceNamespaceAliaseQualifier(SciReference sciReference)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        IEnumerable SciLanguageHelper.GetInheritances(SciClassPart cp)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reverse lookup by linear scan with exact, case-sensitive comparison. "integer" gives
        /// "System.Int32", while "Integer" or an unmapped alias gives null.
        /// </summary>
        string SciLanguageHelper.GetQNByAlias(string alias)
        {
            foreach (string qn in fullNameMapDelphi.Keys)
                if (fullNameMapDelphi[qn] == alias)
                    return qn;

            return null;
        }

        /// <summary>
        /// Unmapped names pass through unchanged, so "System.Int64" returns "System.Int64" while
        /// "System.Int32" returns "integer". A null name returns null.
        /// </summary>
        public string GetAliasByQN(string qn)
        {
            if (qn == null)
                return null;
            else if (fullNameMapDelphi.ContainsKey(qn))
                return fullNameMapDelphi[qn];
            return qn;
        }

        SciInterfaceMemberList SciLanguageHelper.GetInterfaceMemberList(SciMember method)
        {
            return null;
        }

        /// <summary>
        /// A type is shown by its canonical text run through the alias map, so mapped .NET types
        /// appear under their Delphi alias.
        /// </summary>
        string SciLanguageHelper.ConvertToLanguageForm(SciType type, SciScope scope)
        {
            return GetAliasByQN(type.GetCanonicalText());
        }
        string SciLanguageHelper.ConvertToLanguageForm(SciElement element, SciScope scope)
        {
            return element.QualifiedName;
        }
        /// <summary>
        /// Each element stands for itself, so a one-element array holding it is returned.
        /// </summary>
        IEnumerable SciLanguageHelper.EnumerateRealObjects(SciElement virtualElement)
        {
            return new SciElement[]{virtualElement};
        }

        /// <summary>
        /// Only methods and properties are handled; other members yield null. Properties read the
        /// dispid specifier. Methods scan their directive list. The value is the text of a constant
        /// expression, and a non-constant expression yields null.
        /// </summary>
        public string getDispid(SciMember sciMember)
        {
            var memberKind = sciMember.Kind;
            if (memberKind != SciElementKind.Method && memberKind != SciElementKind.Property)
                return null;
            string dispid = null;
            using (IFileUpdater upd = ((SourceFile)sciMember.ContainingFile).GetUpdater())
            {
                NamedNode node = (NamedNode)NewParserHelper.Convert(upd.Get(sciMember));
                var propertyNode = node as PropertyNode;
                if (propertyNode != null)
                {
                    Elrevia.Delphi.Modifier modifier = propertyNode.specifiers.dispId;
                    
                    if (modifier != null)
                    {
                        ConstExprNode expr = modifier.expression as ConstExprNode;
                        if (expr != null && expr.value != null)
                            dispid = expr.value.ToString();
                    }
                }
                else if (node.ContainsDirective(Elrevia.Delphi.Modifiers.dispId))
                {
                    Elrevia.Delphi.Modifier modifier = node.directives;
                    // Walks the linked directive list to the first dispid modifier, stopping at
                    // null when none exists.
                    for (; modifier != null && modifier.modifier != Elrevia.Delphi.Modifiers.dispId; modifier = modifier.next) { }
                    if (modifier != null && modifier.modifier == Elrevia.Delphi.Modifiers.dispId)
                    {
                        ConstExprNode expr = modifier.expression as ConstExprNode;
                        if (expr != null && expr.value != null)
                            dispid = expr.value.ToString();
                    }
                }
            }
            return dispid;
        }


        /// <summary>
        /// The default edit inserts " dispid N;" as an empty range at the node's end. An existing
        /// dispid is replaced, or deleted when the value is blank. A property without one gets a
        /// range widened by one character before its end. For a method with an existing directive,
        /// the directive's range is replaced and no space is added.
        /// </summary>
        public void setDispid(SciMember sciMember, string value)
        {
            var memberKind = sciMember.Kind;
            if (memberKind != SciElementKind.Method && memberKind != SciElementKind.Property)
                return;
            // Null, empty or whitespace-only values count as blank. For a method without a dispid
            // directive, a blank value makes Replace insert an empty string, which leaves the text
            // unchanged.
            bool isBlank = value == null || value.Trim().Length == 0;
            using (IFileUpdater upd = ((SourceFile)sciMember.ContainingFile).GetUpdater())
            {
                NamedNode node = (NamedNode)NewParserHelper.Convert(upd.Get(sciMember));
                int startPos = node.endLoc;
                int endPos = node.endLoc;
                string prefix = " ";
                var propertyNode = node as PropertyNode;
                if (propertyNode != null)
                {
                    var dispId = propertyNode.specifiers.dispId;
                    // 'dispid' found - replace it with new value (or delete if value is null or '')
                    if (dispId != null)
                    {
                        startPos = dispId.startLoc;
                        endPos = dispId.endLoc;
                    }
                    // 'dispid' not found
                    else
                    {
                        if (isBlank)
                            return;
                        // Widens the range one character back, so the character just before the
                        // node's end is replaced by the new text, which itself ends in ";".
                        startPos--;
                    }
                }
                else if (node.ContainsDirective(Elrevia.Delphi.Modifiers.dispId))
                {
                    Elrevia.Delphi.Modifier modifier = node.directives;
                    for (; modifier != null && modifier.modifier != Elrevia.Delphi.Modifiers.dispId; modifier = modifier.next) { }
                    if (modifier != null && modifier.modifier == Elrevia.Delphi.Modifiers.dispId)
                    {
                        startPos = modifier.startLoc;
                        endPos = modifier.endLoc;
                    }
                    prefix = "";
                }

                // The value is trimmed, so " 12 " on a property produces " dispid 12;".
                var sValue = isBlank ? "" : prefix + "dispid " + value.Trim() + ";";

                upd.Replace(startPos, endPos, sValue);
            }
        }

        /// <summary>
        /// Builds a fresh TObject type through the generic factory on each call.
        /// </summary>
        public SciType GetDefaultType(SciProject project)
        {
            SciType retType = null;

            retType = project.GetGenericFactory().NewType("TObject");                  
            return retType;
        }

        /// <summary>
        /// Only source abstract types of array, set or enum kind count as inline; any other
        /// reference gives false.
        /// </summary>
        public bool IsInlineType(SciReference sciRef)
        {
            if (!(sciRef is SourceAbstractType))
                return false;
            var t = (SourceAbstractType)sciRef;
            return t.Kind == SourceTypeKind.Array || t.Kind == SourceTypeKind.Set  || t.Kind == SourceTypeKind.Enum;

        }

        /// <summary>
        /// Always throws NotSupportedException. The string-based ResolveType overload above is the
        /// one that resolves names.
        /// </summary>
        public SciElement ResolveType(SciType t, SciScope s)
        {
            throw new NotSupportedException("shouldn't be used for Delphi");
        }
    }
}
