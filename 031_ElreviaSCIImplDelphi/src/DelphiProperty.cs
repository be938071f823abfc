/*
 * Models a Delphi property in the source model and keeps the members named by its read and write
 * accessors in step with it. Deleting, copying, renaming, changing visibility or static state, and
 * editing the index parameters or the type each work through a file updater over the parsed
 * property node. Each of these then carries the change on to the referenced getter, setter or
 * field. When a property is copied, PasteAccessors pastes or generates the accessor members in the
 * target class and points the copy's accessors at them. Type edits run in two steps:
 * BeforeTypeChange captures a member-to-accessor table, and AdjustTypeText or
 * AdjustAccessorsParameters later retype or re-parameterise the members in that table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;

using Elrevia.SCI;

using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi {

    /// <summary>
    /// Property element built on SourceIndexer so it can carry index parameters, and exposing
    /// through IHasAssociatedTypes the accessor member types that must follow its own type.
    /// </summary>
    [Serializable]
    internal sealed class DelphiProperty : SourceIndexer, IHasAssociatedTypes {

        /// <summary>
        /// Read from the source property in PasteAccessors: when set, member text is generated even
        /// if an accessor lies in a parent implementation or both files are library files.
        /// </summary>
        internal bool forcePaste = false;

        /// <summary>
        /// Read from the source property: when set, PasteAccessors generates no new member for a
        /// read accessor, though an existing member can still be pasted.
        /// </summary>
        internal bool skipGetter = false;
        /// <summary>
        /// Same as skipGetter, for write accessors.
        /// </summary>
        internal bool skipSetter = false;
        /// <summary>
        /// Read from the destination property: when set, PasteAccessors may build a new accessor
        /// member from text if the source member is missing or cannot be pasted; when clear, such
        /// an accessor keeps its old reference.
        /// </summary>
        internal bool createAccessorRefMembers = false;
        /// <summary>
        /// Makes a generated getter a function with parentheses even without index parameters;
        /// otherwise a parameterless getter is generated as a field declaration.
        /// </summary>
        internal bool getterIsMethod = false;
        /// <summary>
        /// Generated accessor members get public visibility when set and private visibility
        /// otherwise.
        /// </summary>
        internal bool publicAccessors = false;

        /// <summary>
        /// Gates whether Delete, PasteAccessors and SetName also act on the members the accessors
        /// refer to.
        /// </summary>
        internal bool copyAccessors = true;
        /// <summary>
        /// AdjustAccessors retypes accessor members only while this is true, and PasteAccessors
        /// sets it back to true.
        /// </summary>
        internal bool accessorsPasted = true; //true unless found collisions

        public DelphiProperty(SourceFile file, SourceObject owner)
            : base(SciElementKind.PROPERTY, file, owner) {
        }

        /// <summary>
        /// Creates an empty property bound to the new file and owner and hands it to base.CloneTo
        /// to fill in.
        /// </summary>
        public sealed override SourceObject CloneTo(SourceFile file, SourceObject owner) {
            DelphiProperty prop = new DelphiProperty(file, owner);
            base.CloneTo(prop);
            return prop;
        }

        /// <summary>
        /// Example: an unindexed property Count has the signature 'Count', so two parameterless
        /// properties compare by name alone.
        /// </summary>
        protected override string GetSignature() { // methods can use parameters list only, but for properties it is: name + parammeters list
            if (ParameterList.Count > 0)
                return base.GetSignature();

            return GetName();
        }

        protected override void Visit(Elrevia.SCI.SciReferenceVisitor visitor, bool inDelarationsOnly) {
            base.Visit(visitor, inDelarationsOnly);

            // Declaration-only visits stop after the base visit. Full visits also walk the stored,
            // default, index, read and write specifier expressions, so references inside them are
            // reported.
            if (inDelarationsOnly)
                return;

            foreach (Node specNode in GetSpecifiers()) {
                // A specifier node that the factory cannot turn into an expression comes back null
                // and is skipped.
                SciExpression expr = ElementFactory.CreateExpression(specNode, file, this);
                if (expr != null)
                    expr.VisitReferences(visitor);
            }
        }

        //Get all nodes related to specifier
        private IEnumerable GetSpecifiers() {
            ArrayList specNodes = new ArrayList();
            using (IFileUpdater fu = file.GetUpdater()) {
                // A parsed node of another kind converts to null, which gives an empty list;
                // otherwise the nodes are added in the fixed order stored, default, index, read,
                // write.
                PropertyNode prop = NewParserHelper.Convert(fu.Get(this)) as PropertyNode;
                if (prop != null && prop.specifiers != null) {
                    if (prop.specifiers.storedExpression != null)
                        specNodes.Add(prop.specifiers.storedExpression);
                    if (prop.specifiers.defaultExpression != null)
                        specNodes.Add(prop.specifiers.defaultExpression);
                    if (prop.specifiers.indexExpression != null)
                        specNodes.Add(prop.specifiers.indexExpression);
                    if (prop.specifiers.readIdent != null)
                        specNodes.Add(prop.specifiers.readIdent);
                    if (prop.specifiers.writeIdent != null)
                        specNodes.Add(prop.specifiers.writeIdent);
                }
            }
            return specNodes;
        }

        /// <summary>
        /// Removes only the property's own node from the text through the updater; the accessor
        /// members are handled by Delete.
        /// </summary>
        protected override void doDelete() {
            using (IFileUpdater fu = file.GetUpdater()) {
                Node n = NewParserHelper.Convert(fu.Get(this));
                PropertyNode pn = (PropertyNode)n;
                NewNodeHelper.DeleteNode(pn, fu);
            }
        }

        /// <summary>
        /// The members are gathered before base.Delete runs and removed after it. The Deleted check
        /// skips a member that is already gone, for example a field added twice because both
        /// accessors name it.
        /// </summary>
        protected override void Delete() {
            System.Collections.ArrayList memberList = new System.Collections.ArrayList();
            if (copyAccessors) {
                foreach (DelphiAccessor da in accessors) {
                    SciMember m = da.GetReferencedMember();
                    if (m != null)
                        memberList.Add(m);
                }
            }
            
            base.Delete();

            foreach (SciMember m in memberList) {
                if (!m.Deleted)
                    m.Delete();
            }
        }

        /// <summary>
        /// The base produces the copy, and then PasteAccessors resolves its accessors against this
        /// property in the copy's class.
        /// </summary>
        protected override SourceElement CopyElement() {
            SourceElement newElement = base.CopyElement();
            ((DelphiProperty) newElement).PasteAccessors(this);
            return newElement;
        }

        /// <summary>
        /// Carries over the generation flags; createAccessorRefMembers is read from the destination
        /// in PasteAccessors, so it has to be set on the copy.
        /// </summary>
        protected override void CopySpecificData(SourceElement newElement) {
            base.CopySpecificData(newElement);
            DelphiProperty delNewProp = (DelphiProperty)newElement;

            delNewProp.createAccessorRefMembers = createAccessorRefMembers;
            delNewProp.skipGetter = skipGetter;
            delNewProp.skipSetter = skipSetter;
            delNewProp.getterIsMethod = getterIsMethod;
            delNewProp.publicAccessors = publicAccessors;
        }

        //supposed that no collisions exist
        private string GetNewMemberText(DelphiAccessor a) {
            SciDelphiHelper h = (SciDelphiHelper)((SciProject)file.project).GetLanguageHelper();

            // ReferenceText is the accessor's member name, and typename is the property type
            // qualified as the language helper writes it.
            string text = a.ReferenceText;
            // Example: 'System.Integer' becomes 'Integer' on a non-.NET project, while a name such
            // as 'System.Types.TSize' keeps its prefix because a second dot is found from index 7
            // onward.
            string typename = h.GetQualifiedTypeText(type, null);
            // a unit uses the System unit without naming it: its types are written by their own names
            if (typename != null && !((DelphiProject)file.project).IsDelphiDotNet && typename.StartsWith("System.") && typename.IndexOf('.', 7) < 0)
                typename = typename.Substring(7);
            // Without an accessor name or a resolvable type nothing can be generated, and null
            // tells PasteAccessors to skip the member.
            if (text.Length == 0 || typename == null || typename.Length == 0)
                return null;

            // GetParametersText gives the text between the index brackets; it is dropped when the
            // parameter list is empty.
            string param = GetParametersText();
            if (param == null || ParameterList.Count == 0)
                param = String.Empty;

            // Example with accessor SetItem, getter GetItem, type Integer and index 'Index:
            // Integer': the getter becomes 'function GetItem(Index: Integer) : Integer;' and the
            // setter 'procedure SetItem(Index: Integer; val : Integer);'. Without an index and
            // without getterIsMethod, an accessor FItem becomes 'FItem : Integer;'.
            switch (a.Kind) {
                case SciElementKind.ReadAccessor:
                    if (param.Length > 0 || getterIsMethod) {
                        param = '(' + param + ')';
                        return "function " + text + param + " : " + typename + ";";
                    }
                    else
                        return text + " : " + typename + ";";
                case SciElementKind.WriteAccessor:
                    if (param.Length > 0)
                        param += "; ";
                    return "procedure " + text + '(' + param + "val : " + typename + ");";
            }
            return "";
        }

        /// <summary>
        /// Walks the source's accessors in step with this property's own accessors, pairing them by
        /// position. For each pair it finds or creates the member in the containing class and then
        /// points the paired destination accessor at that member's name.
        /// </summary>
        internal void PasteAccessors(DelphiProperty src) {
            accessorsPasted = true;

            if (!src.copyAccessors)
                return;

            IEnumerator accIter = accessors.GetEnumerator();
            bool hasAcc = accIter.MoveNext();

            // Maps a source member's signature to the member pasted for it, so a field named by
            // both getter and setter is pasted once and both accessors get the same name.
            Hashtable dict = new Hashtable();

            SciClass cl = ContainingClass;

            foreach (DelphiAccessor srcAcc in src.accessors) {
                SciMember m = srcAcc.GetReferencedMember();
                // When this property has fewer accessors than the source, the later source
                // accessors get a null partner and their pasted member is not linked.
                DelphiAccessor destAcc = hasAcc ? (DelphiAccessor) (accIter.Current) : null;
                SciMember pasted = null;

                if (m != null && dict.ContainsKey(m.Signature)) {
                    pasted = (SciMember)dict[m.Signature];
                } else {
                    // An existing member that the class accepts is pasted as it is; otherwise, if
                    // createAccessorRefMembers is set, a new member is built from text.
                    if (m != null && cl.CanPaste(m, this, true)) {
                        pasted = pasteOneAccessor(cl, m);
                    }
                    else {
                        if (createAccessorRefMembers) {
                            string newMemberText = null;
                            // The source's skip flags suppress generation for the matching
                            // accessor kind.
                            if ((srcAcc.Kind == SciElementKind.ReadAccessor && src.skipGetter) || (srcAcc.Kind == SciElementKind.WriteAccessor && src.skipSetter))
                                newMemberText = null;
                            else {
                                // Unless forcePaste is set, no text is generated when either
                                // accessor is in a parent implementation or both files are library
                                // files, so the destination accessor keeps its old reference.
                                if (!src.forcePaste && (srcAcc.inParentImplementation() || destAcc.inParentImplementation() || (src.file.platformFile is DelphiGenericFactory.PlatformFileImpl && file.platformFile is DelphiGenericFactory.PlatformFileImpl)))  
                                    //not source files, but library ones
                                    newMemberText = null; //must find inherited
                                else
                                    newMemberText = GetNewMemberText(srcAcc);
                            }

                            if (newMemberText != null) {
                                // The generated declaration is parsed into a member of this class,
                                // and the source's publicAccessors flag then sets its visibility.
                                SciMember newMember = file.project.GetGenericFactory().NewMember(newMemberText, cl);
                                if (src.publicAccessors)
                                    newMember.SciProperties[SciProperty.PUBLIC_VISIBILITY] = true;
                                else
                                    newMember.SciProperties[SciProperty.PRIVATE_VISIBILITY] = true;
                                pasted = pasteOneAccessor(cl, newMember);
                            }
                        }

                        else {
                            pasted = null;
                        }
                    }
                    // A generated member has no source member, so it is keyed by its own
                    // signature.
                    if (pasted != null)
                        dict[(m != null ? m.Signature : pasted.Signature)] = pasted;
                }

                if (destAcc != null && pasted != null)
                    destAcc.ReferenceText = pasted.Name;

                // The destination enumerator advances once per source accessor to keep the
                // positional pairing.
                hasAcc = accIter.MoveNext();
            }
        }

        /// <summary>
        /// A Delphi class part, or a class made of exactly one such part, pastes through
        /// PasteAccessor; any other class falls back to a generic Paste with this property as
        /// context.
        /// </summary>
        private SciMember pasteOneAccessor(SciClass cl, SciMember m) {
            SciMember pasted = null;
            if (cl is DelphiClassPart) {
                pasted = ((DelphiClassPart)cl).PasteAccessor(m, this);
            }
            else if (cl.Parts.Count == 1 && (cl.Parts[0] is DelphiClassPart)) {
                pasted = ((DelphiClassPart)cl.Parts[0]).PasteAccessor(m, this);
            }
            else {
                pasted = (SciMember)cl.Paste(m, this, true);
            }
            return pasted;
        }

        /// <summary>
        /// The accessor members are renamed first, each by its own rename, which the platform carries to its uses in
        /// the unit's text; the property's own updater opens over that text only afterwards.
        /// </summary>
        public override void SetName(string name, string oldQN, bool renameReferences) {
            // The old name is kept so the platform can be told of the rename and so it can be
            // restored if the platform refuses.
            string oldName = GetName();
            if (copyAccessors) {
                foreach (DelphiAccessor da in accessors) {
                    SciMember m = da.GetReferencedMember();
                    if (m is SciMethod) {
                        // Accessors follow the Get/Set/F naming: renaming to Count gives GetCount,
                        // SetCount or FCount. A name that already matches ignoring case, or that
                        // CanSetName rejects, stays as it is; a renamed field is also written back
                        // into the accessor's reference text.
                        string nm = ((da.Kind == SciElementKind.ReadAccessor) ? "Get" : "Set") + name;
                        if (String.Compare(nm, m.Name, true, System.Globalization.CultureInfo.CurrentCulture) != 0 && m.CanSetName(nm))
                            m.Name = nm;
                    }
                    else if (m is SciField) {
                        string nm = "F" + name;
                        if (String.Compare(nm, m.Name, true, System.Globalization.CultureInfo.CurrentCulture) != 0 && m.CanSetName(nm)) {
                            m.Name = nm;
                            da.ReferenceText = m.Name;
                        }
                    }
                }
            }

            base.SetName(name, oldQN, renameReferences);

            // As a field does: the platform renames the property's uses; if it refuses, the old name comes back.
            if (DelphiGenericFactory.isTemporary(this.file))
                return;
            // Temporary files stop before this point. The scope text is the chain of enclosing
            // class names below the unit class, for example TOuter.TInner for a property of the
            // nested class TInner.
            string scopeText = ContainingClass.Name;
            for (SciClass c = ContainingClass.ContainingClass; c != null && !(c is DelphiUnitClass); c = c.ContainingClass)
                scopeText = c.Name + "." + scopeText;
            // Walks outward to the nearest namespace declaration; the scope name is its name plus
            // postfix only for a Delphi namespace declaration, and empty otherwise.
            SciScope ns = ContainingScope;
            while (ns != null && !(ns is SciNamespaceDeclaration))
                ns = ns.ContainingScope;
            string scopeName = ns is DelphiNamespaceDeclaration ? ((SciNamespaceDeclaration)ns).Name + ((DelphiNamespaceDeclaration)ns).NamespaceDeclPostfix : "";
            // The source is synchronized whatever the result; if the platform refuses, base
            // SetName runs again with the old name and the current qualified name.
            bool notificationResult = file.project.platformProject.NotifyRename(file.platformFile.FullName, scopeName, oldName, name, "SY_FIELD", "property", scopeText, "", "");
            ((SciProjectExt)file.project).SynchronizeSource();
            if (!notificationResult)
                base.SetName(oldName, GetQualifiedName(), renameReferences);
        }

        /// <summary>
        /// An invalid identifier is refused. A change of letter case alone, for example count to
        /// Count, is accepted at once because Delphi names ignore case. Any other name must not
        /// clash in the owner under the project's comparer before the base checks run.
        /// </summary>
        protected override bool CanSetName(string newName) {
            if (!NewParserHelper.IsValidId(newName))
                return false;

            if (String.Compare(newName, GetName(), true, System.Globalization.CultureInfo.CurrentCulture) == 0 && !newName.Equals(GetName()))
                return true;

            if (!SourceUtil.IsSafeName(newName, (SciContainer)Owner, DelphiProject.GetNameComparer()))
                return false;

            return base.CanSetName(newName);
        }

        /// <summary>
        /// First converts the property to the member kind the target class needs, then runs base
        /// collision handling only when its name differs from what GuessNameAfterPaste predicts for
        /// the container.
        /// </summary>
        public override void resolveColision(SciScope container) {
            // transform to the right kind
            DelphiMemberTransformer.Transform(this, (SciClass)container);

            if (GetName() != GuessNameAfterPaste(container))
                base.resolveColision(container);
        }

        protected override SciPropertiesAsFlags GetReadible() {
            return (SciPropertiesAsFlags)0x020000DF;
        }

        protected override SciPropertiesAsFlags GetWritable() {
            return (SciPropertiesAsFlags)255; // All
        }

        /// <summary>
        /// Visibility properties cannot be set on a member of a union or class template; every
        /// other case is allowed.
        /// </summary>
        protected override bool doCanSetProperty(SciProperty p) {
            if (GetContainingClass().Kind == SciElementKind.UNION || GetContainingClass().Kind == SciElementKind.CLASS_TEMPLATE) {
                if (SourceProperties.isVisibilityProperty(p))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same rule as doCanSetProperty, for clearing.
        /// </summary>
        protected override bool doCanClearProperty(SciProperty p) {
            if (GetContainingClass().Kind == SciElementKind.UNION || GetContainingClass().Kind == SciElementKind.CLASS_TEMPLATE) {
                if (SourceProperties.isVisibilityProperty(p))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the smallest start offset among the properties of the member's class whose
        /// accessors refer to the member, or 0 if none does or the member has no class. Example:
        /// properties at offsets 120 and 80 that both read FCount give 80.
        /// </summary>
        internal static int GetRelatedPropertyPosition(SciMember member) {
            int result = Int32.MaxValue;

            SciClass cl = member.ContainingClass;
            if (cl != null) {
                foreach (SciMember m in cl.Members) {
                    if (m.Kind == SciElementKind.PROPERTY) {
                        DelphiProperty prop = (DelphiProperty)m;
                        foreach (DelphiAccessor da in prop.accessors) {
                            if (da.GetReferencedMember() == member) {
                                result = System.Math.Min(result, m.Positions.StartOffset);
                                // One matching accessor is enough for each property.
                                break;
                            }
                        }
                    }
                }
            }

            if (result != Int32.MaxValue)
                return result;

            return 0;
        }

        /// <summary>
        /// Returns the largest end offset of the referenced members, or 0 if none resolves;
        /// doSetProperty passes it on to the visibility update.
        /// </summary>
        private int GetLatestAccessorMemberPos() {
            int result = 0;
            foreach (DelphiAccessor da in accessors) {
                SciMember m = da.GetReferencedMember();
                if (m != null)
                    result = System.Math.Max(result, m.Positions.EndOffset);
            }
            return result;
        }

        /// <summary>
        /// Toggling STATIC also sets both STATIC and CLASS_STATIC on each referenced member to the
        /// same value.
        /// </summary>
        protected override void SetProperty(SciProperty p, bool value) {
            base.SetProperty(p, value);
            if (p == SciProperty.STATIC) {
                foreach (DelphiAccessor da in accessors) {
                    SciMember m = da.GetReferencedMember();
                    if (m != null)
                      m.SciProperties[SciProperty.CLASS_STATIC] = m.SciProperties[p] = value;
                }
            }
        }

        /// <summary>
        /// DEFAULT_VISIBILITY is written as public. The other visibility values and REINTRODUCE go
        /// through the same visibility update, STATIC is inserted into the parsed node, and any
        /// other property is ignored.
        /// </summary>
        protected override void doSetProperty(SciProperty p) {
            using (IFileUpdater fu = file.GetUpdater()) {
                INode n = fu.Get(this);
                switch (p) {
                    case SciProperty.DEFAULT_VISIBILITY:
                        NewNodeHelper.UpdateMemberVisibility(this, SciProperty.PUBLIC_VISIBILITY, fu, false, GetLatestAccessorMemberPos());
                        break;
                    case SciProperty.PUBLIC_VISIBILITY:
                    case SciProperty.PACKAGE_VISIBILITY:
                    case SciProperty.PROTECTED_VISIBILITY:
                    case SciProperty.PRIVATE_VISIBILITY:
                    case SciProperty.PUBLISHED_VISIBILITY:
                    case SciProperty.STRICT_PRIVATE_VISIBILITY:
                    case SciProperty.REINTRODUCE:
                        NewNodeHelper.UpdateMemberVisibility(this, p, fu, false, GetLatestAccessorMemberPos());
                        break;
                    case SciProperty.STATIC:
                        NewNodeHelper.InsertProperty((NamedNode)NewParserHelper.Convert(n), p, file.project.Helper, fu);
                        break;
                }
            }
        }

        /// <summary>
        /// Clearing any visibility resets the property to public and clearing STATIC removes it
        /// from the node; any other property is ignored.
        /// </summary>
        public override void doClearProperty(SciProperty p) {
            using (IFileUpdater fu = file.GetUpdater()) {
                INode n = fu.Get(this);
                switch (p) {
                    case SciProperty.PUBLIC_VISIBILITY:
                    case SciProperty.PACKAGE_VISIBILITY:
                    case SciProperty.PROTECTED_VISIBILITY:
                    case SciProperty.PRIVATE_VISIBILITY:
                    case SciProperty.PUBLISHED_VISIBILITY:
                    case SciProperty.STRICT_PRIVATE_VISIBILITY:
                        NewNodeHelper.SetMemberVisibility(this, SciProperty.PUBLIC_VISIBILITY);
                        break;
                    case SciProperty.STATIC:
                        NewNodeHelper.ClearProperty((NamedNode)NewParserHelper.Convert(n), p, fu);
                        break;
                }
            }
        }

        /// <summary>
        /// Parameter list whose text setter rewrites the property's bracketed index and then
        /// carries the new parameters on to the accessor methods.
        /// </summary>
        private class DelphiSourceParameterList : SourceParameterList {
            internal DelphiSourceParameterList(DelphiProperty prop)
                : base(prop) {
            }

            /// <summary>
            /// Order matters here. The accessor table is captured before the text changes, forwards
            /// for new parameter types are inserted before the edit, and the accessors are adjusted
            /// only after the updater block ends.
            /// </summary>
            protected override void SetText(string newText) {
                object link = ((IHasAssociatedTypes)Owner).BeforeTypeChange();
                //insert new forwards before changing of text
                TypeBuilder.InsertForwardsForParameters((DelphiProperty)Owner, newText);
                using (IFileUpdater pfu = Owner.file.GetUpdater()) {
                    ((DelphiProperty)Owner).SetParametersText(newText, pfu);
                    pfu.AddToAdjustList(Owner);
                    this.Owner.FixChanged();
                }
                ((DelphiProperty)Owner).AdjustAccessorsParameters((Hashtable)link, newText);
            }
        }

        internal string GetParametersSignature() {
            return ParameterList.GetParametersSignature();
        }

        /// <summary>
        /// Returns the trimmed text inside the brackets, dropping the first and last characters of
        /// the node, so '[Index: Integer]' gives 'Index: Integer'. It returns null when there is no
        /// non-empty parameter node.
        /// </summary>
        private string GetParametersText() {
            using (IFileUpdater fu = file.GetUpdater()) {
                PropertyNode prop = (PropertyNode)NewParserHelper.Convert(fu.Get(this));
                if (prop.arrayParameters != null && prop.arrayParameters.kind != Node.Kind.EMPTY && prop.arrayParameters.startLoc < prop.arrayParameters.endLoc - 1) {
                    return fu.FileText.Substring(prop.arrayParameters.startLoc + 1, prop.arrayParameters.endLoc - prop.arrayParameters.startLoc - 2).Trim();
                }
            }
            return null;
        }

        /// <summary>
        /// Blank text counts as none. An existing bracket node is replaced by '[text]', or removed
        /// when there is none; with no node, '[text]' is inserted right after the name, so Items
        /// becomes Items[Index: Integer].
        /// </summary>
        private void SetParametersText(string text, IFileUpdater fu) {
            if (text != null && text.Trim().Length == 0)
                text = null;

            PropertyNode prop = (PropertyNode)NewParserHelper.Convert(fu.Get(this));
            if (prop.arrayParameters != null) {
                if (prop.arrayParameters.kind != Node.Kind.EMPTY) {
                    fu.Replace(prop.arrayParameters.startLoc, prop.arrayParameters.endLoc, text != null ? "[" + text + "]" : String.Empty);
                }
            }
            else {
                if (text != null && text.Length > 0)
                    fu.Replace(prop.name.endLoc, prop.name.endLoc, "[" + text + "]");
            }
        }

        /// <summary>
        /// Each access builds a new wrapper over this property, so setting its text always goes
        /// through DelphiSourceParameterList.SetText.
        /// </summary>
        protected override SourceIndexer.SourceParameterList ParameterList {
            get {
                return new DelphiSourceParameterList(this);
            }
        }

        /// <summary>
        /// A getter takes the index text as its whole parameter list. A setter keeps its last
        /// (value) parameter after the index, so 'I: Integer' with 'val : string' gives 'I:
        /// Integer; val : string', and an empty index leaves only the value.
        /// </summary>
        internal void AdjustAccessorsParameters(Hashtable binding, string newText) {
            foreach (SourceMember m in binding.Keys) {
                // A field named by an accessor has no parameters to follow the index.
                if (!(m is SciMethod))
                    continue;
                DelphiAccessor a = (DelphiAccessor) binding[m];
                bool isSetter = (a.Kind == SciElementKind.WriteAccessor);

                string acctext;
                if (isSetter) {
                    Object last = AlgUtil.Last(((SciMethod)m).ParameterList.Parameters);
                    string lastPar = ((SciParameter)last).GetText();
                    if (newText.Length == 0)
                        acctext = lastPar;
                    else
                        acctext = newText  + "; " + lastPar;
                }
                else {
                    acctext = newText;
                }

                ((SciMethod)m).ParameterList.Text = acctext;
            }
        }

        /// <summary>
        /// The type goes to a setter's last parameter, a getter's return type (empty when the type
        /// is null), or a field's type.
        /// </summary>
        private static void AdjustParametersAndType(SciMember refmember, string type, bool set_accessor) {
            if (refmember is SciMethod) {
            if (set_accessor) {
                    object last = AlgUtil.Last(((SciMethod)refmember).ParameterList.Parameters);
                    ((SciParameter)last).Type.SetText(type);
                }
                else
                    ((SciMethod)refmember).ReturnType.SetText(type != null ? type : String.Empty);
            } else if (refmember is SciField)
                ((SciField)refmember).Type.SetText(type);
        }

        /// <summary>
        /// Nothing happens while accessorsPasted is false; otherwise every member in the binding is
        /// retyped to the property's new type text.
        /// </summary>
        private void AdjustAccessors(Hashtable binding, string newText) {
            if (!accessorsPasted)
                return;

            string acctype = newText;

            foreach (SourceMember m in binding.Keys) {
                DelphiAccessor a = (DelphiAccessor) binding[m];
                bool isSetter = (a.Kind == SciElementKind.WriteAccessor);
                AdjustParametersAndType(m, acctype, isSetter);
            }
        }

        #region IHasAssociatedTypes

        /// <summary>
        /// Maps each resolved accessor member to the first accessor naming it, so a field used by
        /// both read and write appears once. The table is the link object later given to
        /// AdjustTypeText or AdjustAccessorsParameters.
        /// </summary>
        object IHasAssociatedTypes.BeforeTypeChange() {
            Hashtable result = new Hashtable(2);
            foreach (DelphiAccessor currAccessor in accessors) {
                SourceMember member = currAccessor.GetReferencedMember();
                if (member != null && !result.ContainsKey(member))
                    result[member] = currAccessor;
            }
            return result;
        }

        void IHasAssociatedTypes.AdjustTypeText(object link, string newText) {
            AdjustAccessors((Hashtable) link, newText);
        }

        bool IHasAssociatedTypes.SetReferenceName(SciElement element, INode obj, string newName, IUpdaterProvider up) {
            return false;
        }

        protected override SourceAbstractType CreateType() {
            return base.CreateType();
        }

        /// <summary>
        /// Yields the type references that follow the property's type: a field's type, a getter's
        /// return type and a setter's last parameter type, skipping unresolved accessors.
        /// </summary>
        IEnumerable<SciReference> IHasAssociatedTypes.GetReferenceLinkedTo() {
            object lastField = null;

            foreach (DelphiAccessor currAccessor in accessors) {
                SourceMember member = currAccessor.GetReferencedMember();
                if (member == null)
                    continue;

                if (member.Kind == SciElementKind.FIELD_VARIABLE) {
                    // Only a field repeated by consecutive accessors is skipped, which covers read
                    // and write naming the same field.
                    if (lastField == member)
                        continue;
                    yield return ((SciField)member).Type;
                    lastField = member;
                    continue;
                }

                switch (currAccessor.Kind) {
                    case SciElementKind.ReadAccessor:
                        yield return ((SciMethod)member).ReturnType;

                        break;
                    case SciElementKind.WriteAccessor:
                        SciParameter param = (SciParameter)AlgUtil.Last(((SciMethod)member).ParameterList.Parameters);
                        yield return param.Type;
                        break;
                }
            }
        }
        #endregion
    }
}
