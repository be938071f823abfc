/*
 * Adapts the shared source model to Delphi by implementing Helper for one source project. It
 * builds each service object the first time it is asked for and then reuses it. Parsing is
 * forwarded to NewParserHelper, and type resolution to NewResolver or Resolver. The nested classes
 * take INode values, turn them into Delphi Node trees with NewParserHelper.Convert, and read
 * Delphi syntax from them: uses lists, comma lists stored as BinaryOp chains, parameter lists,
 * comments and class sections. From that they produce SCI kinds, names, property flags and text
 * positions. DelphiWrite edits source text through an IFileUpdater by replacing character ranges
 * taken from node start and end offsets.
 */
namespace Elrevia.SCI.Impl.Delphi
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;
    using Elrevia.Delphi;
    using Elrevia.SCI;
    using Elrevia.SCI.Ext;
    using Elrevia.SCI.Impl;
    using Elrevia.SCI.Impl.Common;
    using Elrevia.SCI.Impl.Common.Source;
    using Elrevia.SCI.Impl.Common.Tuples;
    /// <summary>
    /// Several members cast the project to DelphiProject: the decorator, both parse paths, new-file
    /// naming and inheritance pasting. They throw InvalidCastException when given any other
    /// SourceProject.
    /// </summary>
    internal class DelphiHelper : Helper
    {
        /// <summary>
        /// The same project is handed to the nested child performer, characteristics, writer and
        /// language type, so all of them see one project.
        /// </summary>
        private SourceProject sourceProject;
        /// <summary>
        /// Each of these caches stays null until its Helper property is first read. The getter then
        /// builds the object once and returns that same instance on later reads.
        /// </summary>
        private CodeDecorator decorator;
        private ChildPerformer childPerformer;
        private Identification identification;
        private Characteristics characteristics;
        private Write write;
        private Deep deep;
        private LanguageType delphiType;
        private Validation validation;
        private IElementFactory elementFactory;

        public DelphiHelper(SourceProject sourceProject)
        {
            this.sourceProject = sourceProject;
        }

        /// <summary>
        /// The decorator is built from the project cast to DelphiProject, so the cast runs on the
        /// first read of this property.
        /// </summary>
        CodeDecorator Helper.CodeDecorator
        {
            [DebuggerStepThrough()]
            get
            {
                if (this.decorator == null)
                {
                    this.decorator = new DelphiCodeDecorator((DelphiProject)sourceProject);
                }
                return this.decorator;
            }
        }

        ChildPerformer Helper.ChildPerformer
        {
            [DebuggerStepThrough()]
            get
            {
                if (childPerformer == null)
                {
                    childPerformer = new DelphiHelper.DelphiChildPerformer(this.sourceProject);
                }
                return childPerformer;
            }
        }

        /// <summary>
        /// Identification, Deep and Validation keep no project state, so their instances are built
        /// without arguments.
        /// </summary>
        Identification Helper.Identification
        {
            [DebuggerStepThrough()]
            get
            {
                if (identification == null)
                {
                    identification = new DelphiHelper.DelphiIdentification();
                }
                return identification;
            }
        }

        Characteristics Helper.Characteristics
        {
            [DebuggerStepThrough()]
            get
            {
                if (characteristics == null)
                {
                    characteristics = new DelphiHelper.DelphiCharacteristics(this.sourceProject);
                }
                return characteristics;
            }
        }

        Write Helper.Write
        {
            [DebuggerStepThrough()]
            get
            {
                if (write == null)
                {
                    write = new DelphiHelper.DelphiWrite(this.sourceProject);
                }
                return write;
            }
        }

        Deep Helper.Deep
        {
            [DebuggerStepThrough()]
            get
            {
                if (deep == null)
                {
                    deep = new DelphiHelper.DelphiDeep();
                }
                return deep;
            }
        }

        Validation Helper.Validation
        {
            [DebuggerStepThrough()]
            get
            {
                if (validation == null)
                {
                    validation = new DelphiHelper.DelphiValidation();
                }
                return validation;
            }
        }

        /// <summary>
        /// The element factory is not tied to the project, but it is still cached per helper like
        /// the other services.
        /// </summary>
        IElementFactory Helper.IElementFactory
        {
            [DebuggerStepThrough()]
            get
            {
                if (this.elementFactory == null)
                {
                    this.elementFactory = new ElementFactory();
                }
                return this.elementFactory;
            }
        }

        /// <summary>
        /// The language type keeps the project so that alias lookups go through the project's
        /// language helper.
        /// </summary>
        LanguageType Helper.LanguageType
        {
            [DebuggerStepThrough()]
            get
            {
                if (this.delphiType == null)
                {
                    this.delphiType = new DelphiHelper.DelphiType(this.sourceProject);
                }
                return this.delphiType;
            }
        }

        /// <summary>
        /// Unlike the other services, the updater is not cached here; every read returns the shared
        /// DelphiSourceUpdater.Instance.
        /// </summary>
        Elrevia.SCI.Impl.Common.Source.ISourceUpdater Helper.SourceUpdater
        {
            [DebuggerStepThrough()]
            get
            {
                return DelphiSourceUpdater.Instance;
            }
        }

        /// <summary>
        /// Explicit interface members can only be reached through the interface type, hence the
        /// cast to Helper. This overload fixes needsConversion to true.
        /// </summary>
        IParseResult Helper.ParseWithoutBody(string filename, string text, string[] defines)
        {
            return ((Helper)this).ParseWithoutBody(filename, true, text, defines);
        }

        /// <summary>
        /// The with-body and without-body variants end in the same NewParserHelper.Parse call with
        /// the same arguments, so the result does not depend on which one is used.
        /// </summary>
        IParseResult Helper.ParseWithoutBody(string filename, bool needsConversion, string text, string[] defines)
        {
            return NewParserHelper.Parse((DelphiProject)this.sourceProject, filename, needsConversion, text, defines);
        }

        IParseResult Helper.ParseWithBody(string filename, string text, string[] defines)
        {
            return ((Helper)this).ParseWithBody(filename, true, text, defines);
        }

        /// <summary>
        /// Same call as the no-body parse; only the interface entry point differs.
        /// </summary>
        IParseResult Helper.ParseWithBody(string filename, bool needsConversion, string text, string[] defines)
        {
            return NewParserHelper.Parse((DelphiProject)this.sourceProject, filename, needsConversion, text, defines);
        }

        /// <summary>
        /// Returns null for null text, for text the parser rejects, or when any list entry is not a
        /// formal parameter. Otherwise it returns the converted names the parameters declare.
        /// </summary>
        IEnumerable Helper.ParseParameterListText(string text)
        {
            if (text == null)
                return null;

            // The bare text is wrapped in parentheses so the parser sees a full formal parameter
            // list; for example "a, b: Integer" becomes "(a, b: Integer)".
            NodeList parmList = NewParserHelper.ParseParameterListText("(" + text + ")");

            if (parmList == null)
                return null;

            ArrayList identifiers = new ArrayList();
            // Each formal parameter hands its name node to CollectFieldsNames, which appends the
            // declared names to one shared list in source order.
            foreach (Node node in parmList)
            {
                switch (node.kind)
                {
                    case Node.Kind.formalParam:
                        FormalParamNode formalParamNode = (FormalParamNode)node;
                        if (formalParamNode != null && formalParamNode.name != null)
                        {
                            NewNodeHelper.CollectFieldsNames(identifiers, formalParamNode, formalParamNode.name, false);
                        }
                        break;

                    // A single entry of another kind makes the whole text count as not a parameter
                    // list.
                    default:
                        return null;
                }
            }
            return NewParserHelper.ConvertAll(identifiers);
        }

        /// <summary>
        /// Builds a wrapper for a type declared in place. A procedural type becomes an inline
        /// delegate, and an enum or a record becomes an inline class with the Enum or Structure
        /// kind. Every other kind yields null. The cast to SourceAbstractType throws for other
        /// SciType implementations.
        /// </summary>
        Elrevia.SCI.SciElement Helper.ResolveInline(Elrevia.SCI.SciType type, Elrevia.SCI.SciObject owner)
        {
            SourceAbstractType aType = (SourceAbstractType)type;

            switch (aType.Kind)
            {
                case SourceTypeKind.ProceduralType:
                    return new DelphiInlineDelegate(aType.file, type);
                case SourceTypeKind.Enum:
                    return new DelphiInlineClass(Elrevia.SCI.SciElementKind.Enum, aType.file, type);
                case SourceTypeKind.Record:
                    return new DelphiInlineClass(Elrevia.SCI.SciElementKind.Structure, aType.file, type);
            }

            return null;
        }

        /// <summary>
        /// Scope and owner are ignored; only the source type itself is resolved.
        /// </summary>
        Elrevia.SCI.SciElement Helper.Resolve(Elrevia.SCI.SciType tn, Elrevia.SCI.SciScope s, Elrevia.SCI.SciObject o)
        {
            return NewResolver.Resolve((SourceAbstractType)tn);
        }

        /// <summary>
        /// A type given by name is looked up in the scope passed in.
        /// </summary>
        Elrevia.SCI.SciElement Helper.Resolve(String tn, Elrevia.SCI.SciScope s)
        {
            return Resolver.ResolveType(tn, s, -1);
        }

        /// <summary>
        /// A SourceInheritance goes to the dedicated inheritance resolver. Any other reference is
        /// resolved as a plain type, and the cast throws if it is not a SourceAbstractType.
        /// </summary>
        SciElement Helper.ResolveInheritance(SciReference tn, SciScope s)
        {
            if (tn is SourceInheritance)
                return NewResolver.ResolveInheritance((SourceInheritance)tn);
            return NewResolver.Resolve((SourceAbstractType)tn);
        }

        SciElement Helper.ResolveInheritance(string tn, SciScope s)
        {
            return Resolver.ResolveInheritance(tn, s, -1);
        }

        /// <summary>
        /// Only fields yield an element: the element referenced by the type of the field's initial
        /// value. Null is returned for non-fields, for fields without an initial value and for
        /// values with no type.
        /// </summary>
        Elrevia.SCI.SciElement Helper.DeriveReferenceElement(SourceObjectBase sob)
        {
            Elrevia.SCI.SciField sciField = sob as Elrevia.SCI.SciField;
            if (sciField != null)
            {
                Elrevia.SCI.SciExpression initialValue = sciField.InitialValue;
                if (initialValue == null)
                    return null;
                if (initialValue.Type == null)
                    return null;
                return initialValue.Type.ReferencedElement;
            }
            return null;
        }

        /// <summary>
        /// Converts between qualified names and the text that Delphi source uses for them,
        /// including predefined aliases and nested or generic class paths.
        /// </summary>
        private class DelphiType : LanguageType
        {
            /// <summary>
            /// Used only to reach the project's language helper for alias lookups.
            /// </summary>
            Elrevia.SCI.SciProject sciProject;

            public DelphiType(Elrevia.SCI.SciProject sciProject)
            {
                this.sciProject = sciProject;
            }

            /// <summary>
            /// Escaping is left to the parser helper; FromVerbatimForm below undoes it by stripping
            /// '&amp;'.
            /// </summary>
            string LanguageType.ToVerbatimForm(string qn)
            {
                return NewParserHelper.ToVerbatim(qn);
            }

            /// <summary>
            /// Strips every '&amp;', anywhere in the string, so "A.&amp;End" becomes "A.End". This
            /// undoes Delphi's &amp; escape prefix, which lets reserved words serve as identifiers.
            /// </summary>
            string LanguageType.FromVerbatimForm(string s)
            {
                return s.Replace("&", "");
            }

            /// <summary>
            /// Callers treat a result that equals the input, ignoring case, as meaning no alias
            /// exists.
            /// </summary>
            public string QNToPredefinedAlias(string qn)
            {
                return sciProject.GetLanguageHelper().GetAliasByQN(qn);
            }

            /// <summary>
            /// A resolved reference is printed from its element. An unresolved SourceReferenceEx is
            /// rebuilt from its own parts. Any other unresolved reference falls back to its raw
            /// text.
            /// </summary>
            public string ConvertToLanguage(SciReference value, SciObject ownerObject)
            {
                SciElement le = value.ReferencedElement;
                if (le != null)
                {
                    return ConvertToLanguage(le, ownerObject);
                }
                else
                {
                    // The rebuilt text is the reference name, prefixed by the recursively
                    // converted left side of a member access. For example, left side System with
                    // name TObject gives "System.TObject".
                    SourceReferenceEx reference = value as SourceReferenceEx;
                    if (reference != null)
                    {
                        string result = reference.ReferenceName.ReferenceText;
                        if (reference.LeftSideOfMemeberAccess != null)
                            result = ConvertToLanguage(reference.LeftSideOfMemeberAccess, ownerObject) + "." + result;

                        // MoveNext on a fresh enumerator tests for at least one generic parameter
                        // without counting them. Each parameter goes through the SciType overload,
                        // so a predefined alias replaces its canonical name.
                        if (reference.Parameters != null && reference.Parameters.GetEnumerator().MoveNext())
                        {
                            // Generic arguments of an unresolved reference are joined with ','
                            // inside angle brackets.
                            return result + "<" +
                                AlgUtil.FoldL<string>(
                                    AlgUtil.Map<SciType, string>(AlgUtil.ToTyped<SciType>(reference.Parameters),
                                        delegate(SciType t) { return ConvertToLanguage(t, ownerObject); }),
                                    delegate(string s1, string s2)
                                    {
                                        return s1 + "," + s2;
                                    })
                            + ">";
                        }
                        return result;
                    }
                    else
                    {
                        // Neither resolved nor a SourceReferenceEx, so the reference's own text is
                        // used unchanged.
                        return value.GetText();
                    }
                }
            }

            /// <summary>
            /// Returns the predefined alias when one exists. A class is printed as a dotted path of
            /// its containing classes, prefixed by its unit name when a same-named class part sits
            /// in the owner's file. Typedefs and all other elements give their simple name.
            /// </summary>
            public string ConvertToLanguage(SciElement value, SciObject ownerObject)
            {
                string qn = value.QualifiedName;
                string alias = QNToPredefinedAlias(qn);
                // Comparing with the qualified name, ignoring case, is how a missing alias is
                // detected; a differing result is returned as is.
                if (!alias.Equals(value.QualifiedName, StringComparison.InvariantCultureIgnoreCase))
                    return alias; // do not convert sci, delphi types!

                SciClass sciClass = value as SciClass;
                if (sciClass != null)
                {
                    // Iterate walks ContainingClass outwards and Revert puts the outermost class
                    // first. Each name is mapped, then joined with '.'. For class Inner nested in
                    // Outer instantiated with Integer, the result is "Outer<Integer>.Inner".
                    string result = AlgUtil.Fold<StringBuilder, string>(
                        AlgUtil.Map<SciClass, string>(
                            AlgUtil.Revert<SciClass>(AlgUtil.Iterate<SciClass>(sciClass, delegate(SciClass c) { return c.ContainingClass; })),
                            delegate(SciClass s)
                            {
                                SciTemplateInstantiation st = s as SciTemplateInstantiation;
                                return st != null ? s.Name + "<" + AlgUtil.FoldL<string>(
                                    AlgUtil.Map<SciTemplateSpecializedParameter, string>(AlgUtil.ToTyped<SciTemplateSpecializedParameter>(st.SpecializedParameters),
                                        delegate(SciTemplateSpecializedParameter tp) { return ConvertToLanguage((SciType)tp.Value, ownerObject); }),
                                    delegate(string s1, string s2) { return s1 + "," + s2; }) + ">" : s.Name;
                            }),
                        new StringBuilder(),
                        delegate(StringBuilder init, string s2) { if (init.Length > 0) init.Append('.'); init.Append(s2); return init; }).ToString();
                    // Files are compared through GetFile, so a multi-part class counts as living
                    // in the file of its first part.
                    if (GetFile(value) != GetFile(ownerObject))
                    {
                        SciNamespaceDeclaration nsDecl = (SciNamespaceDeclaration)AlgUtil.Find(GetFile(ownerObject).Objects, delegate(object o) { return o is SciNamespaceDeclaration; });
                        bool isSinglePartSameNameType = false;
                        // Looks for any class part in the owner's namespace declaration whose
                        // class has the same name, ignoring case. Such a name would be ambiguous
                        // in the owner's file.
                        foreach (SciObject part in nsDecl.Objects)
                        {
                            if ((part is SciClassPart) && ((SciClassPart)part).CorrespondingClass.Name.Equals(value.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                isSinglePartSameNameType = true;
                                break;
                            }
                        }
                        if (isSinglePartSameNameType)
                        {
                            string ownerFileName = GetFile(value).Name;
                            // The declaring file's name up to its last '.' becomes a prefix; for
                            // example TCircle declared in Shapes.pas becomes "Shapes.TCircle".
                            result = ownerFileName.Substring(0, ownerFileName.LastIndexOf('.')) + "." + result;
                        }
                    }
                    return result;
                }

                // Typedefs and every other kind of element both give the plain Name; no
                // qualification is added.
                SciTypeDef typedef = value as SciTypeDef;
                if (typedef != null)
                {
                    return value.Name;
                }
                else
                {
                    return value.Name;
                }
            }

            /// <summary>
            /// Used for generic arguments: the canonical text of the type, replaced by its
            /// predefined alias when there is one.
            /// </summary>
            private string ConvertToLanguage(SciType sciType, SciObject ownerObject)
            {
                return QNToPredefinedAlias(sciType.GetCanonicalText());
            }

            /// <summary>
            /// A class split over several parts is attributed to the file of Parts[0], so every
            /// part of it compares as one file.
            /// </summary>
            static SciFile GetFile(SciObject o)
            {
                if (o is SciClass && !((SciClass)o).IsSingleParted)
                    return ((SciClass)o).Parts[0].ContainingFile;
                return o.ContainingFile;
            }
        }

        /// <summary>
        /// Lists the child nodes of a parse node for the shared model. Each method converts the
        /// INode to a Delphi Node, gathers the children and converts them back with ConvertAll.
        /// </summary>
        internal class DelphiChildPerformer : ChildPerformer
        {
            private SourceProject sourceProject;

            public DelphiChildPerformer(SourceProject sourceProject)
            {
                this.sourceProject = sourceProject;
            }

            /// <summary>
            /// Returns the members of a type node. Kinds not handled in the switch give an empty
            /// list.
            /// </summary>
            public IList Class(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                ArrayList objects = new ArrayList();

                switch (n.kind)
                {
                    case Node.Kind.interfaceType:
                    case Node.Kind.dispinterfaceType:
                        {
                            InterfaceNode classNode = (InterfaceNode)n;
                            // The members node must be a node list before it is enumerated; any
                            // other members node is skipped and no members are returned.
                            if (classNode.members != null && classNode.members.kind == Node.Kind.nodeList)
                            {
                                foreach (Node node in classNode.members)
                                {
                                    if ((node.kind == Node.Kind.method) ||
                                        (node.kind == Node.Kind.property) ||
                                        (node.kind == Node.Kind.guid))
                                    {
                                        objects.Add(node);
                                    }
                                }
                            }
                        }
                        break;

                    case Node.Kind.objectType:
                    case Node.Kind.classType:
                    case Node.Kind.recordType:
                        {
                            AggregateNode classNode = (AggregateNode)n;

                            if (classNode.members != null && classNode.members.kind == Node.Kind.nodeList)
                            {
                                NewNodeHelper.CollectClassTypeBody(objects, classNode.members);
                            }

                            // Records also contribute the fields declared in each case section of
                            // their variant part, after the ordinary members.
                            if (n.kind == Node.Kind.recordType)
                            {
                                RecordNode recordNode = (RecordNode)n;
                                if (recordNode.variantSection != null && recordNode.variantSection.kind == Node.Kind.nodeList)
                                    foreach (RecordCaseSection caseSection in recordNode.variantSection)
                                    {
                                        NewNodeHelper.CollectRecordCaseSection(objects, caseSection);
                                    }
                            }
                        }
                        break;

                    // An enum's children are its value names, collected from the comma-separated
                    // list.
                    case Node.Kind.enumType:
                        NewNodeHelper.CollectCommaSeparatedNames_(objects, ((EnumNode)n).enums);
                        break;

                    case Node.Kind.unitClassFake:
                        objects = ((UnitClassFakeNode)n).GetChilds();
                        break;
                }
                // ConvertAll hands back the collected nodes in the form the shared model works
                // with.
                return NewParserHelper.ConvertAll(objects);
            }

            /// <summary>
            /// Returns the top-level elements of a file or namespace node. A null node or an
            /// unhandled kind gives an empty list.
            /// </summary>
            public IList FileOrNamespaceElements(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                IList objects = new ArrayList();

                if (n == null)
                    return objects;

                switch (n.kind)
                {
                    case Node.Kind.program:
                    case Node.Kind.library:
                    case Node.Kind.unit:
                        // A program, library or unit gets exactly one child: a
                        // ModuleNamespaceFakeNode wrapping the module. The file is thus seen as
                        // holding a single namespace.
                        ModuleNamespaceFakeNode sourceFile = new ModuleNamespaceFakeNode((CompiledNode)n, sourceProject);
                        objects.Add(sourceFile);
                        break;

                    case Node.Kind.namespaceFake:
                        objects = ((NamespaceFakeNode)n).GetChilds();
                        break;
                }

                return NewParserHelper.ConvertAll(objects);
            }

            /// <summary>
            /// Collects uses-clause entries and then the declared objects of the node. Module nodes
            /// contribute only their uses entries, and other nodes only their declared objects.
            /// </summary>
            public IEnumerable Objects(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                ArrayList objects = new ArrayList();

                Node usesList = null;
                Node nextUsesList = null;

                if (n == null)
                    return objects;

                // A program or library reads the uses clause of its block. A unit reads the
                // interface clause into usesList and the implementation clause into nextUsesList.
                switch (n.kind)
                {
                    case Node.Kind.program:
                        if (((ProgramNode)n).block.kind == Node.Kind.block && ((ProgramNode)n).block.uses != null && ((ProgramNode)n).block.uses.kind == Node.Kind.uses)
                        {
                            usesList = ((ProgramNode)n).block.uses.usesList;
                        }
                        break;
                    case Node.Kind.library:
                        if (((LibraryNode)n).block.kind == Node.Kind.block && ((LibraryNode)n).block.uses != null && ((LibraryNode)n).block.uses.kind == Node.Kind.uses)
                        {
                            usesList = ((LibraryNode)n).block.uses.usesList;
                        }
                        break;
                    case Node.Kind.unit:
                        UnitNode un = ((UnitNode)n);
                        if (un.interfaceSection.kind == Node.Kind.interfaceSection && un.interfaceSection.usesClause != null && un.interfaceSection.usesClause.kind == Node.Kind.uses)
                        {
                            usesList = un.interfaceSection.usesClause.usesList;
                        }
                        if (un.implementationSection != null && un.implementationSection.kind == Node.Kind.implementationSection && un.implementationSection.usesClause != null && un.implementationSection.usesClause.kind == Node.Kind.uses)
                        {
                            nextUsesList = un.implementationSection.usesClause.usesList;
                        }
                        // When a unit has no interface uses clause, the implementation list moves
                        // into the first slot, because the loop below stops at the first null
                        // list.
                        if (usesList == null)
                        {
                            usesList = nextUsesList;
                            nextUsesList = null;
                        }
                        break;
                }

                // At most two passes are made: the first list, then nextUsesList.
                for (int i = 0; i < 2 && usesList != null; i++)
                {
                    // A uses list is a chain of commaList nodes nested to the left, so "A, B, C"
                    // holds C at the top right. Walking left therefore collects the entries last
                    // to first, and noneNode slots are skipped.
                    while (usesList.kind == Elrevia.Delphi.Node.Kind.commaList)
                    {
                        if (((BinaryOp)usesList).right.kind != Elrevia.Delphi.Node.Kind.noneNode)
                        {
                            objects.Add(((BinaryOp)usesList).right);
                        }
                        usesList = ((BinaryOp)usesList).left;
                    }
                    // What remains after the chain is the first entry of the list.
                    if (usesList.kind != Elrevia.Delphi.Node.Kind.noneNode)
                    {
                        objects.Add(usesList);
                    }
                    usesList = nextUsesList;
                }
                // The Reverse restores source order within each list. With both unit lists
                // present, the implementation entries end up ahead of the interface entries. For
                // example, interface A, B and implementation C give C, B, A after the two passes
                // and A, B, C after reversing.
                objects.Reverse();

                // Module nodes stop here. The branches below add declared objects for classes,
                // module namespaces and unit classes after any uses entries already collected.
                if (!(n is CompiledNode))
                {
                    if (n is AggregateNode)
                    {
                        NewNodeHelper.CollectClassObjects((AggregateNode)n, objects);
                    }
                    else if (n is ModuleNamespaceFakeNode)
                    {
                        // For a module namespace, globals from both the interface and
                        // implementation sections are collected. Implementations are then matched
                        // against the interface list.
                        NodeList interfaceList, implNodelist;
                        NewNodeHelper.GetSectionLists(((ModuleNamespaceFakeNode)n).compiledNode, out interfaceList, out implNodelist);
                        NewNodeHelper.CollectGlobalObjects(interfaceList, objects);
                        NewNodeHelper.CollectGlobalObjects(implNodelist, objects);
                        NewNodeHelper.CollectImplementations(implNodelist, objects, interfaceList);
                    }
                    else if (n is UnitClassFakeNode)
                    {
                        // A unit class gathers unit-level objects from both sections of the
                        // compiled unit it wraps.
                        NodeList interfaceList, implNodelist;
                        NewNodeHelper.GetSectionLists(((UnitClassFakeNode)n).compiled, out interfaceList, out implNodelist);
                        NewNodeHelper.CollectUnitObjects(interfaceList, objects);
                        NewNodeHelper.CollectUnitObjects(implNodelist, objects);
                    }

                }

                return NewParserHelper.ConvertAll(objects);
            }

            /// <summary>
            /// Returns the property's write identifier as given in its specifiers, or null when the
            /// specifiers are absent or a noneNode.
            /// </summary>
            public INode AcessorSet(INode o)
            {
                PropertyNode n = (PropertyNode)NewParserHelper.Convert(o);
                if (n != null && n.specifiers != null && n.specifiers.kind != Node.Kind.noneNode)
                {
                    return NewParserHelper.Convert(n.specifiers.writeIdent);
                }

                return null;
            }

            /// <summary>
            /// Same as AcessorSet, but for the read identifier.
            /// </summary>
            public INode AcessorGet(INode o)
            {
                PropertyNode n = (PropertyNode)NewParserHelper.Convert(o);
                if (n != null && n.specifiers != null && n.specifiers.kind != Node.Kind.noneNode)
                {
                    return NewParserHelper.Convert(n.specifiers.readIdent);
                }

                return null;
            }

            /// <summary>
            /// Returns the names declared by the parameters of a method, constructor, destructor,
            /// property or fake node. Other kinds and nodes without parameters give an empty
            /// result.
            /// </summary>
            public IEnumerable Parameters(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                ArrayList parms = new ArrayList();

                if (n == null)
                    return parms;

                switch (n.kind)
                {
                    case Node.Kind.property:
                    case Node.Kind.method:
                    case Node.Kind.constructor:
                    case Node.Kind.destructor:
                        break;
                    // A fake node is replaced by the node it wraps, and the parameters are read
                    // from that node.
                    case Node.Kind.fake:
                        n = ((FakeNode)n).innerNode;
                        break;
                    // Unhandled kinds return the empty list at once.
                    default:
                        return NewParserHelper.ConvertAll(parms);
                }

                // Properties take their index parameters from arrayParameters; every other
                // accepted kind is read as a MethodNode.
                FormalParameters parmsList = n.kind == Node.Kind.property ? ((PropertyNode)n).arrayParameters : ((MethodNode)n).parms;
                if (parmsList != null)
                {
                    foreach (Node node in parmsList)
                    {
                        // Unlike ParseParameterListText, entries that are not formal parameters
                        // are skipped here rather than making the whole result null.
                        switch (node.kind)
                        {
                            case Node.Kind.formalParam:
                                FormalParamNode formalParamNode = (FormalParamNode)node;
                                if (formalParamNode != null && formalParamNode.name != null)
                                {
                                    NewNodeHelper.CollectFieldsNames(parms, formalParamNode, formalParamNode.name, false);
                                }
                                break;
                        }
                    }
                }

                return NewParserHelper.ConvertAll(parms);
            }

            /// <summary>
            /// Returns the heritage list of a class, object, record, interface or dispinterface in
            /// declaration order. For example, class(TBase, IFoo, IBar) gives TBase, IFoo, IBar.
            /// </summary>
            public IEnumerable Inheritances(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                List<Node> inheritances = new List<Node>();

                if (n == null)
                    return inheritances;

                switch (n.kind)
                {
                    case Node.Kind.objectType:
                    case Node.Kind.classType:
                    case Node.Kind.recordType:
                    case Node.Kind.interfaceType:
                    case Node.Kind.dispinterfaceType:
                        // The heritage list is a typeList BinaryOp whose left side holds the comma
                        // chain, nested to the left like a uses list.
                        BinaryOp commalist = ((AggregateNode)n).typeList as BinaryOp;
                        if (commalist != null && commalist.kind == Node.Kind.typeList)
                        {
                            Node node = commalist.left;
                            // Only fully qualified or unresolved names are kept; other entries in
                            // the list are passed over.
                            while (node != null && node.kind == Elrevia.Delphi.Node.Kind.commaList)
                            {
                                if (((BinaryOp)node).right != null)
                                {
                                    if (((BinaryOp)node).right.kind == Elrevia.Delphi.Node.Kind.fullyQualifiedName ||
                                        ((BinaryOp)node).right.kind == Elrevia.Delphi.Node.Kind.unresolved)
                                        inheritances.Add(((BinaryOp)node).right);
                                }
                                node = ((BinaryOp)node).left;
                            }
                            // The node left after the chain is the first entry written.
                            if (node != null)
                            {
                                if (node.kind == Elrevia.Delphi.Node.Kind.fullyQualifiedName ||
                                    node.kind == Elrevia.Delphi.Node.Kind.unresolved)
                                    inheritances.Add(node);
                            }
                        }
                        // Walking right to left collected the entries last to first, so Reverse
                        // puts them back in declaration order. Kinds outside the switch reverse an
                        // empty list.
                        inheritances.Reverse();
                        break;
                }

                return NewParserHelper.ConvertAll(inheritances);
            }

            /// <summary>
            /// Looks for generic parameters in this order. For a method, it checks its name, or the
            /// right part of a qualified name. For a fake node, it checks the wrapped node's name,
            /// or the wrapped node itself. For a named node, it checks its name. As a last resort
            /// it checks the node's own GenericParms.
            /// </summary>
            IEnumerable ChildPerformer.GenericParameters(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                TypeParamsNodeList typeParams = null;
                if (n is MethodNode)
                {
                    MethodNode meth = (MethodNode)n;
                    // For a name such as TFoo.Bar<T>, the parameters hang on the right part of the
                    // qualified name.
                    if (meth.name != null && meth.name.GenericParms != null)
                        typeParams = meth.name.GenericParms;
                    else if (meth.name is BinaryOp && ((BinaryOp)meth.name).right != null && ((BinaryOp)meth.name).right.GenericParms != null)
                        typeParams = ((BinaryOp)meth.name).right.GenericParms;
                }
                else if (n is FakeNode)
                {
                    // A fake node without an inner node leaves typeParams null, so the node's own
                    // parameters are tried below.
                    FakeNode fake = (FakeNode)n;
                    if (fake.innerNode != null)
                    {
                        if (fake.innerNode is NamedNode)
                            typeParams = ((NamedNode)fake.innerNode).name.GenericParms;
                        else
                            typeParams = fake.innerNode.GenericParms;
                    }
                }
                else if (n is NamedNode)
                {
                    NamedNode nn = (NamedNode)n;
                    typeParams = nn.name.GenericParms;
                }

                // Used only when none of the more specific places above held parameters.
                if (typeParams == null)
                    typeParams = n.GenericParms;

                if (typeParams != null)
                    return NewParserHelper.ConvertAll(NewNodeHelper.CollectGenericParams(typeParams));

                // The shared empty enumerable stands for a node with no generic parameters.
                return StubEmptyEnumerable.Instance;
            }

            /// <summary>
            /// Collects genericConstraint nodes from the node's own generic parameters or, for a
            /// type parameter item, from its name. The result is an ArrayList of converted nodes
            /// and is empty when nothing matches.
            /// </summary>
            IEnumerable ChildPerformer.TypeParameters(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                ArrayList elements = new ArrayList();

                if (n.GenericParms != null)
                {
                    foreach (Node var in n.GenericParms)
                        extractTypeParameterList(var, elements);
                }
                else if (n is TypeParameterItemNode)
                {
                    // For a qualified item name, the parameters hang on its right side.
                    TypeParameterItemNode tpin = (TypeParameterItemNode)n;
                    NodeList dtps = null;
                    if (tpin.name is BinaryOp)
                        dtps = ((BinaryOp)tpin.name).right.GenericParms;
                    else
                        dtps = tpin.name.GenericParms;

                    if (dtps != null)
                    {
                        foreach (Node var in dtps)
                            extractTypeParameterList(var, elements);
                    }
                }

                // Items are converted one at a time in extractTypeParameterList, so no ConvertAll
                // is needed here.
                return elements;
            }

            private void extractTypeParameterList(Node var, ArrayList nodes)
            {
                // A nested node list is searched one level deep, and only its genericConstraint
                // entries are kept.
                if (var.kind == Node.Kind.nodeList)
                {
                    bool hasNode = false;
                    var.ForEach(delegate(Node node)
                    {
                        if (node.kind == Node.Kind.genericConstraint)
                        {
                            hasNode = true;
                            INode h = NewParserHelper.Convert(node);
                            nodes.Add(h);
                        }
                    });
                }
                else if (var.kind == Node.Kind.genericConstraint)
                {
                    // A single genericConstraint is converted and added directly; any other node
                    // kind adds nothing.
                    INode h = NewParserHelper.Convert(var);
                    nodes.Add(h);
                }
            }
        }

        /// <summary>
        /// Classifies Delphi parse nodes for the shared model: element kind, and whether a node
        /// counts as a class, a file or namespace, or a member.
        /// </summary>
        private class DelphiIdentification : Identification
        {
            /// <summary>
            /// Maps each node kind to one SciElementKind. Any kind not listed gives UnknownKind.
            /// </summary>
            public SciElementKind GetKind(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                switch (n.kind)
                {
                    case Elrevia.Delphi.Node.Kind.namespaceFake:
                        return Elrevia.SCI.SciElementKind.Namespace;
                    case Elrevia.Delphi.Node.Kind.unitClassFake:
                        return Elrevia.SCI.SciElementKind.UnitClass;
                    case Node.Kind.objectType:
                    case Node.Kind.classType:
                    case Node.Kind.helperType:
                        return Elrevia.SCI.SciElementKind.Class;
                    case Node.Kind.interfaceType:
                        return Elrevia.SCI.SciElementKind.Interface;
                    case Node.Kind.dispinterfaceType:
                        return Elrevia.SCI.SciElementKind.DispInterface;
                    case Node.Kind.method:
                        return Elrevia.SCI.SciElementKind.Method;
                    // Fake nodes stand for delegates here, which matches ResolveInline wrapping
                    // procedural types as delegates.
                    case Node.Kind.fake:
                        return Elrevia.SCI.SciElementKind.Delegate;
                    case Node.Kind.constructor:
                        return Elrevia.SCI.SciElementKind.Constructor;
                    case Node.Kind.initialization:
                        return Elrevia.SCI.SciElementKind.Initialization;
                    case Node.Kind.destructor:
                        return Elrevia.SCI.SciElementKind.Destructor;
                    // A property declaring an add or remove accessor is reported as an event; all
                    // other properties are properties.
                    case Node.Kind.property:
                        if (((PropertyNode)n).specifiers.addIdent != null || ((PropertyNode)n).specifiers.removeIdent != null)
                        {
                            return Elrevia.SCI.SciElementKind.Event;
                        }
                        return Elrevia.SCI.SciElementKind.Property;
                    // Enum values, fields, variables, constants and bare names are all reported as
                    // Variable, while formal parameters are Argument.
                    case Node.Kind.enumValue:
                        return Elrevia.SCI.SciElementKind.Variable;
                    case Node.Kind.field:
                    case Node.Kind.variableArray:
                    case Node.Kind.variableSpecified:
                    case Node.Kind.variableVariant:
                    case Node.Kind.variableThreadVar:
                    case Node.Kind.variableConst:
                    case Node.Kind.variableFormalParam:
                        return Elrevia.SCI.SciElementKind.Variable;
                    case Node.Kind.formalParam:
                        return Elrevia.SCI.SciElementKind.Argument;
                    case Node.Kind.name:
                        return Elrevia.SCI.SciElementKind.Variable;
                    case Node.Kind.enumType:
                        return Elrevia.SCI.SciElementKind.Enum;
                    case Node.Kind.recordType:
                        return Elrevia.SCI.SciElementKind.Structure;
                    // Basic types and type-of-type declarations become TypeDef.
                    case Node.Kind.basicType:
                    case Node.Kind.typeType:
                        return Elrevia.SCI.SciElementKind.TypeDef;
                    case Node.Kind.guid:
                        return Elrevia.SCI.SciElementKind.GuidType;
                    default:
                        return Elrevia.SCI.SciElementKind.UnknownKind;
                }
            }

            public bool isClass(INode o)
            {
                Node.Kind kind = NewParserHelper.Convert(o).kind;
                switch (kind)
                {
                    case Node.Kind.objectType:
                    case Node.Kind.classType:
                    case Node.Kind.helperType:
                    case Node.Kind.recordType:
                    case Node.Kind.interfaceType:
                    case Node.Kind.dispinterfaceType:
                    case Node.Kind.enumType:
                    case Node.Kind.unitClassFake:
                    case Node.Kind.fake:
                        return true;
                }
                return false;
            }

            public bool isFileOrNamespace(INode o)
            {
                Node.Kind kind = NewParserHelper.Convert(o).kind;

                switch (kind)
                {
                    case Node.Kind.program:
                    case Node.Kind.library:
                    case Node.Kind.unit:
                    case Node.Kind.sourceFile:
                    case Node.Kind.namespaceFake:
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Methods, properties, constructors, destructors and value-holding declarations are
            /// members. Formal parameters and every other kind are not.
            /// </summary>
            public bool isMember(INode o)
            {
                Node.Kind type = NewParserHelper.Convert(o).kind;
                switch (type)
                {
                    case Node.Kind.property:
                    case Node.Kind.method:
                    case Node.Kind.constructor:
                    case Node.Kind.destructor:
                        return true;
                    case Node.Kind.enumValue:
                    case Node.Kind.guid:
                    case Node.Kind.field:
                    case Node.Kind.variableArray:
                    case Node.Kind.variableSpecified:
                    case Node.Kind.variableVariant:
                    case Node.Kind.variableThreadVar:
                    case Node.Kind.variableConst:
                        return true;
                    case Node.Kind.unresolved:
                    case Node.Kind.name:
                        return false;
                    default:
                        return false;
                }
            }

            bool Identification.isExtends(SourceInheritance inh, SciElementKind kind)
            {
                // For an interface owner, every entry in its heritage list counts as extending.
                if (kind == SciElementKind.Interface)
                    return true;
                // Otherwise only the first entry of the owner part's heritage list is the
                // ancestor. For class(TBase, IFoo), TBase gives true and IFoo gives false.
                // PasteInheritance relies on the same first-entry rule.
                if (((SourceClassPart)inh.Owner).inheritances.Find(inh) == 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Reads descriptive facts from Delphi nodes for the shared model: names, text positions,
        /// comment ranges, property flags, type parts and default visibility.
        /// </summary>
        private class DelphiCharacteristics : Characteristics
        {
            private SourceProject sourceProject;

            public DelphiCharacteristics(SourceProject sourceProject)
            {
                this.sourceProject = sourceProject;
            }

            /// <summary>
            /// Every node reports an empty directive position set.
            /// </summary>
            SciTextPositions Characteristics.GetDirectivePositions(object o)
            {
                return new SciTextPositions();
            }

            /// <summary>
            /// Returns the text range inside the brackets of a method's parameters or a property's
            /// index parameters. A fake node is judged by the node it wraps. With no parameter
            /// list, the result is (0, 0).
            /// </summary>
            SciTextPositions Characteristics.GetParameterListPositions(INode io)
            {
                Node n = NewParserHelper.Convert(io);
                if (n is FakeNode)
                {
                    n = ((FakeNode)n).innerNode;
                }
                if (n is MethodNode)
                {
                    MethodNode method = (MethodNode)n;
                    if (method.parms != null && method.parms.kind != Node.Kind.noneNode)
                    {
                        // When the bounds leave room, each one moves inward by one to drop the
                        // brackets; bounds 10 and 22 become 11 and 21. Otherwise the list's own
                        // bounds are returned.
                        if (method.parms.startLoc + 1 < method.parms.endLoc)
                        {
                            return new SciTextPositions(method.parms.startLoc + 1, method.parms.endLoc - 1);
                        }
                        else
                        {
                            return new SciTextPositions(method.parms.startLoc, method.parms.endLoc);
                        }
                    }
                }
                else if (n is PropertyNode)
                {
                    PropertyNode method = (PropertyNode)n;
                    if (method.arrayParameters != null && method.arrayParameters.kind != Node.Kind.noneNode)
                    {
                        if (method.arrayParameters.startLoc + 1 < method.arrayParameters.endLoc)
                        {
                            return new SciTextPositions(method.arrayParameters.startLoc + 1, method.arrayParameters.endLoc - 1);
                        }
                        else
                        {
                            return new SciTextPositions(method.arrayParameters.startLoc, method.arrayParameters.endLoc);
                        }
                    }
                }
                // no parms
                return new SciTextPositions(0, 0);
            }

            /// <summary>
            /// True when the text between the two offsets holds only whitespace; a comment followed
            /// by a blank line and then the node still counts as adjacent.
            /// </summary>
            private static bool EmptyRange(string text, int start, int end)
            {
                return text.Substring(start, end - start).Trim().Length == 0;
            }

            /// <summary>
            /// Returns the range a doc comment for the node occupies or should be inserted at. The
            /// result runs from the start of the last run of adjacent traditional comments before
            /// the node to the node's start. When no such run directly precedes the node, both
            /// bounds are the node's start, which is an insertion point.
            /// </summary>
            T<int, int> Characteristics.GetComentPos(INode o, IFileUpdater fu)
            {
                Node n = NewParserHelper.Convert(o);

                // Field and fake wrappers are replaced by the real declaration so the offsets
                // belong to the source text of the declaration.
                if (n is FakeFieldNode)
                    n = ((FakeFieldNode)n).field;
                else if (n is FakeNode)
                    n = ((FakeNode)n).innerNode;

                // When attributes are present, positions are measured from the attributes, so a
                // comment goes above them rather than between them and the declaration.
                if (n is AttributableNode && ((AttributableNode)n).attributes != null )
                    n = ((AttributableNode)n).attributes;

                string text = fu.FileText;

                CommentNode comment;

                comment = n.comment;

                // A bare name node keeps its comment on its left operand.
                if (comment == null && n.kind == Node.Kind.name)
                {
                    comment = ((BinaryOp)n).left.comment;
                }

                if (comment != null && comment.startLoc < n.startLoc)
                {
                    // find first comment before node
                    SortedList<int, CommentNode> comments = new SortedList<int, CommentNode>();
                    // The comments are chained through next. Only those starting at or before the
                    // node are kept, sorted by their start offset.
                    for (CommentNode cm = comment; cm != null; cm = cm.next)
                    {
                        if (cm.startLoc <= n.startLoc) comments.Add(cm.startLoc, cm);
                    }

                    CommentNode[] cms = new CommentNode[comments.Values.Count];
                    comments.Values.CopyTo(cms, 0);
                    // The scan starts at the first traditional-style comment. If there is none,
                    // the node's own start is returned as an empty range.
                    int i = 0;
                    while (i < cms.Length && cms[i].style != CommentStyle.TRaditional) i++;
                    if (i >= cms.Length) return new T<int, int>(n.startLoc, n.startLoc);
                    comment = cms[i];
                    // A non-traditional comment clears the candidate. Any non-whitespace gap
                    // between two neighbours moves the candidate to the later one. The candidate
                    // thus ends at the first comment of the last unbroken run.
                    while (i < cms.Length - 1)
                    {
                        if (cms[i].style != CommentStyle.TRaditional)
                        {
                            comment = null;
                            i++;
                            continue;
                        }
                        if (comment == null) comment = cms[i];
                        // Comments A at 0–10 and B at 12–20 with only whitespace between keep A as
                        // the candidate. If code stood between them, the candidate would move to
                        // B.
                        if (!EmptyRange(text, cms[i].endLoc, cms[i + 1].startLoc))
                        {
                            comment = cms[i + 1];
                        }
                        i++;
                    }
                    // A null candidate here means the run was broken just before the last comment,
                    // so the last one starts the run.
                    if (comment == null) comment = cms[i];

                    // The run counts only if the last comment is traditional and only whitespace
                    // separates it from the node. With the example above and the node at 22, the
                    // result is (0, 22).
                    if (cms[i].style == CommentStyle.TRaditional
                        && EmptyRange(text, cms[i].endLoc, n.startLoc))
                    {
                        return new T<int, int>(comment.startLoc, n.startLoc);
                    }
                    else
                    {
                        return new T<int, int>(n.startLoc, n.startLoc);
                    }
                }
                else
                {
                    // No comment starts before the node, so an empty range at the node start is
                    // returned.
                    return new T<int, int>(n.startLoc, n.startLoc);
                }
            }


            /// <summary>
            /// True when any comment chained from the node, starting at or before it, has raw
            /// source text that equals the given text after trimming. The unwrapping matches
            /// GetComentPos, so both look at the same comments.
            /// </summary>
            bool Characteristics.DoesCommentExist(INode o, IFileUpdater fu, string text)
            {
                Node n = NewParserHelper.Convert(o);
                if (n is FakeFieldNode)
                    n = ((FakeFieldNode)n).field;
                else if (n is FakeNode)
                    n = ((FakeNode)n).innerNode;

                if (n is AttributableNode && ((AttributableNode)n).attributes != null)
                    n = ((AttributableNode)n).attributes;
                
                string ftext = fu.FileText;

                CommentNode comment;

                {
                    comment = n.comment;
                }

                if (comment == null && n.kind == Node.Kind.name)
                {
                    comment = ((BinaryOp)n).left.comment;
                }

                if (comment != null && comment.startLoc < n.startLoc)
                {
                    for (CommentNode cm = comment; cm != null; cm = cm.next)
                    {
                        if (cm.startLoc <= n.startLoc)
                        {
                            // The slice is the raw source, delimiters included, so the text passed
                            // in has to carry the comment tokens to match.
                            string commentText = ftext.Substring(cm.startLoc, cm.endLoc - cm.startLoc).Trim();
                            if (commentText == text)
                                return true;
                        }
                    }
                }
                return false;

            }

            /// <summary>
            /// These two conversions add or remove Delphi comment delimiters through DelphiStrings
            /// and are inverses of each other.
            /// </summary>
            string Characteristics.GetComentInnerText(string rawText)
            {
                return DelphiStrings.RemoveComentToken(rawText);
            }

            string Characteristics.GetComentRawText(string innerText)
            {
                return DelphiStrings.AddComentToken(innerText);
            }

            /// <summary>
            /// Error start and error text are read by the parser helper from the error object
            /// passed in.
            /// </summary>
            int Characteristics.GetErrorStart(object o)
            {
                return NewParserHelper.GetErrorStart(o);
            }

            string Characteristics.GetErrorText(object o)
            {
                return NewParserHelper.GetErrorText(o);
            }

            /// <summary>
            /// Returns the declared name of a node, or null for kinds and shapes not handled below.
            /// </summary>
            string Characteristics.GetName(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                switch (n.kind)
                {
                    // An enum declared without an Unresolved name gets "__noname_enum_" followed
                    // by a random number.
                    case Node.Kind.enumType:
                        Unresolved un = ((EnumNode)n).name as Unresolved;
                        if (un != null)
                            return un.name;
                        else
                            return "__noname_enum_" + new Random().Next();
                    // A basic type node may also be a FakeFieldNode, so the name is read from
                    // whichever of the two it is. Other shapes fall through to null.
                    case Node.Kind.basicType:
                        if (n is BasicTypeNode)
                            un = ((BasicTypeNode)n).name as Unresolved;
                        else if (n is FakeFieldNode)
                            un = ((FakeFieldNode)n).name as Unresolved;
                        else
                            un = null;

                        if (un != null)
                            return un.name;
                        break;
                    case Node.Kind.typeType:
                        un = ((TypeTypeNode)n).name as Unresolved;
                        if (un != null)
                            return un.name;
                        break;
                    case Node.Kind.unitClassFake:
                        return ((UnitClassFakeNode)n).name;
                    case Node.Kind.objectType:
                    case Node.Kind.classType:
                    case Node.Kind.helperType:
                    case Node.Kind.recordType:
                    case Node.Kind.interfaceType:
                    case Node.Kind.dispinterfaceType:
                        un = ((NamedNode)n).name as Unresolved;
                        if (un != null)
                            return un.name;
                        else
                            return "__noname_" + new Random().Next();
                    // A fake node is named after the node it wraps, which is read as a NamedNode.
                    case Node.Kind.fake:
                        n = ((FakeNode)n).innerNode;
                        un = ((NamedNode)n).name as Unresolved;
                        if (un != null)
                            return un.name;
                        else
                            return "__noname_" + new Random().Next();
                    case Node.Kind.method:
                        string name = Node.NameOf(n);
                        MethodNode method = (MethodNode)n;
                        if (method.ContainsDirective(Modifiers.OVERLOAD))
                            return "operator " + name;
                        else
                            return name;
                    case Node.Kind.property:
                    case Node.Kind.constructor:
                    case Node.Kind.destructor:
                        un = ((NamedNode)n).name as Unresolved;
                        if (un != null)
                            return un.name;
                        break;
                    // A name node keeps the identifier on its left side; the right side is not
                    // used for the name.
                    case Node.Kind.name:
                        un = ((BinaryOp)n).left as Unresolved;
                        if (un != null)
                            return un.name;
                        break;
                    // An enum value's child may be a name node, in which case the identifier is
                    // its left side.
                    case Node.Kind.enumValue:
                        Node child = ((EnumValueNode)n).child;
                        if (child.kind == Node.Kind.name)
                            return Node.NameOf(((BinaryOp)child).left);
                        return Node.NameOf(child);
                    // All field-like and parameter kinds are read through the FakeFieldNode
                    // wrapper's name.
                    case Node.Kind.field:
                    case Node.Kind.variableArray:
                    case Node.Kind.variableSpecified:
                    case Node.Kind.variableVariant:
                    case Node.Kind.variableThreadVar:
                    case Node.Kind.formalParam:
                    case Node.Kind.variableConst:
                    case Node.Kind.variableFormalParam:
                        return Node.NameOf(((FakeFieldNode)n).name);
                    case Node.Kind.namespaceFake:
                        return ((NamespaceFakeNode)n).GetName();
                    // A program without a title node has no name and gives null.
                    case Node.Kind.program:
                        ProgramTitleNode programTitle = ((ProgramNode)n).titleNode;
                        if (programTitle != null)
                            return Node.NameOf(programTitle.title);
                        return null;
                    case Node.Kind.sourceFile:
                    case Node.Kind.unit:
                    case Node.Kind.library:
                        return Node.NameOf(((NamedNode)n).name);
                    case Node.Kind.genericConstraint:
                        return Node.NameOf(((TypeParameterItemNode)n).name);
                    // GUID entries are named by the text form of their GUID value.
                    case Node.Kind.guid:
                        return ((GuidNode)n).guid.ToString();
                    case Node.Kind.initialization:
                        return "initialization";
                }
                return null;
            }

            /// <summary>
            /// Builds the SciPropertiesAsFlags set for a declaration. Flags come from parameter
            /// modifiers, node type, class section, visibility, directives and the procedure test;
            /// each test only adds bits, so one node can collect several of them.
            /// </summary>
            SciPropertiesAsFlags Characteristics.GetProperties(INode oo)
            {
                // flag of properties of the current element
                SciPropertiesAsFlags properties = 0;

                Node o = NewParserHelper.Convert(oo);
                Node name = null;

                // The FakeFieldNode name is kept because the field-symbol test below reads its
                // symbol flags.
                if (o is FakeFieldNode)
                {
                    name = ((FakeFieldNode)o).name;
                    o = ((FakeFieldNode)o).field;
                }
                else if (o is FakeNode)
                {
                    o = ((FakeNode)o).innerNode;
                }
                if (o == null)
                    return properties;

                // Each parameter modifier maps to one flag. Parameters without a listed modifier
                // add none.
                if (o is FormalParamNode)
                { // parameter properties
                    FormalParamNode param = (FormalParamNode)o;
                    switch (param.modifier)
                    {
                        case ParamModifier.VAR:
                            properties |= SciPropertiesAsFlags.Var;
                            break;
                        case ParamModifier.CONST:
                            properties |= SciPropertiesAsFlags.ConstParam;
                            break;
                        case ParamModifier.CONSTREF:
                            properties |= SciPropertiesAsFlags.ConstRef;
                            break;
                        case ParamModifier.OUT:
                            properties |= SciPropertiesAsFlags.Out;
                            break;
                    }
                }
                else if (o is UnitClassFakeNode)
                {
                    properties |= SciPropertiesAsFlags.Static | SciPropertiesAsFlags.Private;
                }
                else if (o is VariableNode)
                {
                    // Every variable node counts as instance; a variant variable is additionally
                    // marked HasTypeEx.
                    properties |= SciPropertiesAsFlags.Instance;
                    if (o.kind == Node.Kind.variableVariant)
                    {
                        properties |= SciPropertiesAsFlags.HasTypeEx;
                    }
                }
                else if (o is ScopedNode)
                {
                    // Scoped nodes inside a class section take their visibility from that section.
                    ClassSectionNode section = ((ScopedNode)o).sectionNode;
                    if (section != null)
                    {
                        SciProperty visibility = NewNodeHelper.Visibility2Property(section.visibility);
                        // The flag bit index equals the SciProperty value, so a visibility whose
                        // enum value is 3 sets bit 8.
                        properties |= (SciPropertiesAsFlags)(1L << (int)visibility);

                        if (o is FieldNode)
                        {
                            // Fields declared in a class section get Instance, in a var section
                            // HasTypeEx, and in a const section Const.
                            if (section.sectionType == Elrevia.Delphi.SectionType.CLASS)
                            {
                                properties |= SciPropertiesAsFlags.Instance;
                            }
                            else if (section.sectionType == Elrevia.Delphi.SectionType.VAR)
                            {
                                properties |= SciPropertiesAsFlags.HasTypeEx;
                            }
                            else if (section.sectionType == Elrevia.Delphi.SectionType.CONSTSECTION)
                            {
                                properties |= SciPropertiesAsFlags.Const;
                            }
                            // The Field flag follows the symbol's FIELD flag rather than the
                            // section type.
                            if ((name.symbol.Flags & Elrevia.Delphi.Symbol.SYMF.FIELD) != 0)
                                properties |= SciPropertiesAsFlags.Field;
                            // Finds the section keyword that starts latest before the field. If
                            // that keyword is strict, the field is also marked Instance.
                            if (section.keywords != null)
                            {
                                int maxStart = 0;
                                Node.Kind kind = Node.Kind.noneNode;
                                foreach (Node k in section.keywords)
                                {
                                    if (k.startLoc < o.startLoc && k.startLoc > maxStart)
                                    {
                                        kind = k.kind;
                                        maxStart = k.startLoc;
                                    }
                                }
                                if (kind == Node.Kind.strict)
                                    properties |= SciPropertiesAsFlags.Instance;
                            }
                        }
                        else if (o is PropertyNode && ((PropertyNode)o).isDefault)
                        {
                            // A property marked default gets the Indexer flag.
                            properties |= SciPropertiesAsFlags.Indexer;
                        }

                    }
                    else if (o is SectionNode)
                    {
                        // Without a class section, only nodes of kind method get Instance;
                        // constructors and destructors do not.
                        if (o is MethodNode)
                        {
                            MethodNode method = (MethodNode)o;
                            if (method.kind == Node.Kind.method)
                            {
                                properties |= SciPropertiesAsFlags.Instance;
                            }
                        }
                    }
                    else
                    {
                        // Outside any section, class and helper types are marked as such. Types
                        // and methods with a symbol take their visibility from it.
                        if (o is AggregateNode || o is EnumNode || o is MethodNode)
                        {
                            ScopedNode sn = (ScopedNode)o;
                            switch (sn.kind)
                            {
                                case Node.Kind.classType:
                                    properties |= SciPropertiesAsFlags.Class;
                                    break;
                                case Node.Kind.helperType:
                                    properties |= SciPropertiesAsFlags.ClassHelper;
                                    break;
                                default:
                                    break;
                            }
                            if (sn.type != null && sn.type.Symbol != null)
                            {
                                switch (sn.type.Symbol.Visibility)
                                {
                                    case SymbolVisibility.PRIVATE:
                                        properties |= SciPropertiesAsFlags.Private;
                                        break;
                                    case SymbolVisibility.DEFAULT:
                                        properties |= SciPropertiesAsFlags.Public;
                                        break;
                                    case SymbolVisibility.PUBLISHED:
                                        properties |= SciPropertiesAsFlags.Published;
                                        break;
                                    case SymbolVisibility.PROTECTED:
                                        properties |= SciPropertiesAsFlags.Protected;
                                        break;
                                    case SymbolVisibility.STRICT_PROTECTED:
                                        properties |= SciPropertiesAsFlags.StrictProtected;
                                        break;
                                    case SymbolVisibility.STRICT_PRIVATE:
                                        properties |= SciPropertiesAsFlags.StrictPrivate;
                                        break;
                                }
                            }
                        }
                        else if (o is ConstNode)
                        {
                            properties |= SciPropertiesAsFlags.Field;
                        }
                    }
                }
                else if (o is ResourceStringNode)
                {
                    // Resource strings are reported as instance constant fields.
                    properties |= SciPropertiesAsFlags.Const | SciPropertiesAsFlags.Field | SciPropertiesAsFlags.Instance;
                }

                //Modifiers
                {
                    // Every directive of a named node, except parameters and the unit class, adds
                    // the flag NodeModifierToProperty gives for it.
                    if (!(o is FormalParamNode) && !(o is UnitClassFakeNode) && o is NamedNode)
                    {
                        for (Elrevia.Delphi.Modifier m = ((NamedNode)o).directives; m != null; m = m.next)
                        {
                            properties |= NewNodeHelper.NodeModifierToProperty(m);
                        }
                    }

                }

                // Methods that MethodNode_Helper.isProcedure accepts get the Return flag.
                if (o is MethodNode && MethodNode_Helper.isProcedure((MethodNode)o))
                    properties |= SciPropertiesAsFlags.Return;

                return properties;
            }

            /// <summary>
            /// The type name and the inheritance name are read by shared node utilities from the
            /// converted node.
            /// </summary>
            string Characteristics.GetTypeNameEx(INode o)
            {
                return NodeTypeUtil.GetSimpleName(NewParserHelper.Convert(o));
            }

            string Characteristics.GetInheritanceName(INode o)
            {
                return Node.NameOf(NewParserHelper.Convert(o));
            }

            /// <summary>
            /// Returns the span of the real declaration: the field for a fake field, the inner node
            /// for a fake, and the name for a type parameter item.
            /// </summary>
            SciTextPositions Characteristics.GetPositions(INode o)
            {
                Node n = NewParserHelper.Convert(o);
                FakeFieldNode ffn = n as FakeFieldNode;
                if (ffn != null)
                    n = ffn.field;
                else
                {
                    FakeNode fakeNode = n as FakeNode;
                    if (fakeNode != null)
                        n = fakeNode.innerNode;
                    else if (n is TypeParameterItemNode)
                        n = ((TypeParameterItemNode)n).name;
                }
                return new SciTextPositions(n.startLoc, n.endLoc);
            }

            /// <summary>
            /// This language reports false, so a pasted class is not put into a new file.
            /// </summary>
            bool Characteristics.PasteClassInNewFile
            {
                get { return false; }
            }

            /// <summary>
            /// In a Delphi for .NET project, a dotted namespace gets ".Unit1" appended, so
            /// "App.Utils" becomes "App.Utils.Unit1". Otherwise the namespace name is the file
            /// name. GenerateNamespaseDeclaration builds the same unit name.
            /// </summary>
            string Characteristics.GetNameOfNewFile(SciElement pasting_obj, SciNamespace new_ns)
            {
                if (((DelphiProject)sourceProject).IsDelphiDotNet && new_ns.QualifiedName.IndexOf('.') > 0)
                    return new_ns.QualifiedName + ".Unit1";

                return new_ns.QualifiedName;
            }

            /// <summary>
            /// True when the file's platform file comes from DelphiGenericFactory.
            /// </summary>
            public bool isGenericFactoryFile(SourceFile f)
            {
                return f.platformFile is DelphiGenericFactory.PlatformFileImpl;
            }

            INode Characteristics.GetTypeNode(INode o)
            {
                return NewParserHelper.Convert(NewNodeHelper.GetTypeNode(NewParserHelper.Convert(o)));
            }

            Elrevia.SCI.Impl.Common.Source.SourceTypeKind Characteristics.GetTypeKind(INode node)
            {
                return NewNodeHelper.GetTypeKind(NewParserHelper.Convert(node));
            }

            int Characteristics.GetTypeArrayRank(INode node)
            {
                return 1;
            }

            INode Characteristics.GetTypeBase(INode node)
            {
                return NewParserHelper.Convert(NewNodeHelper.GetBaseNode(NewParserHelper.Convert(node)));
            }

            /// <summary>
            /// A qualified name yields its qualifier, so "System.TObject" gives "System". A pointer
            /// type yields its base type. Anything else gives null.
            /// </summary>
            INode Characteristics.GetTypeMemberAcess(INode node)
            {
                Node n = NewParserHelper.Convert(node);
                if (n.kind == Node.Kind.fullyQualifiedName)
                {
                    return NewParserHelper.Convert(((BinaryOp)n).left);
                }
                else if (n.kind == Node.Kind.pointerType)
                {
                    return ((Characteristics)this).GetTypeBase(node);
                }
                return null;
            }

            string Characteristics.GetTypeNaqName(INode node)
            {
                return null;
            }

            INode Characteristics.GetInheritanceTypeNode(INode o)
            {
                return o;
            }

            /// <summary>
            /// Gives the visibility assumed when none is written. Unit-class members are public and
            /// other members private. Delegates are published inside a class part and public
            /// elsewhere. The unit class is published, and anything else is private.
            /// </summary>
            SciProperty Characteristics.GetDefaultVisibility(SourceElement sourceElement)
            {
                if (sourceElement is SourceMember)
                {
                    if (((SourceMember)sourceElement).Owner is DelphiUnitClass)
                        return SciProperty.Public;
                    else
                        return SciProperty.Private;
                }
                else if (sourceElement is SourceAccessor)
                {
                    // An accessor takes its owner's visibility, checked in this fixed order, and
                    // is published when the owner has none of them.
                    SciProperties props = ((SciElement)((SourceAccessor)sourceElement).Owner).SciProperties;
                    if (props[SciProperty.Private])
                        return SciProperty.Private;
                    if (props[SciProperty.Published])
                        return SciProperty.Published;
                    if (props[SciProperty.Strict_Protected])
                        return SciProperty.Strict_Protected;
                    if (props[SciProperty.Public])
                        return SciProperty.Public;
                    if (props[SciProperty.Protected])
                        return SciProperty.Protected;
                    if (props[SciProperty.Strict_Private])
                        return SciProperty.Strict_Private;

                    return SciProperty.Published;
                }
                else if (sourceElement is SourceDelegate)
                {
                    if (((SourceDelegate)sourceElement).Owner is SourceClassPart)
                        return SciProperty.Published;
                    else
                        return SciProperty.Public;
                }
                else if (sourceElement is DelphiUnitClass)
                    return SciProperty.Published;
                else
                    return SciProperty.Private;
            }

        }

        /// <summary>
        /// Edits Delphi source through IFileUpdater: it replaces names and types, and inserts uses
        /// entries, parameters and heritage entries at offsets taken from parse nodes.
        /// </summary>
        internal class DelphiWrite : Write
        {
            private SourceProject sourceProject;

            public DelphiWrite(SourceProject sourceProject)
            {
                this.sourceProject = sourceProject;
            }

            void Write.SetNDNeme(INode obj, string newName, int pos, IFileUpdater fu)
            {
                // do nothing...
            }

            /// <summary>
            /// Changes an element's written type. The updater is disposed when the using block
            /// ends, whichever branch ran.
            /// </summary>
            void Write.SetTypeName(SciElement typedElement, string newName, IUpdaterProvider up)
            {
                using (IFileUpdater fu = up.GetUpdater())
                {
                    // Elements flagged ReturningActionType are turned into functions with the new
                    // name as result type instead of having a type node replaced.
                    if (typedElement.SciProperties[SciProperty.ReturningActionType])
                    {
                        IProcFuncTransformable el = typedElement as IProcFuncTransformable;
                        if (el != null)
                            el.TransformToFunction(newName);
                    }
                    else
                    {
                        IHasAssociatedTypes host = typedElement as IHasAssociatedTypes;

                        object constraint = null;

                        // The host captures its state before the text changes and gets it back in
                        // AdjustTypeText afterwards, so this call has to come first.
                        if (host != null)
                            constraint = host.BeforeTypeChange();

                        Node n = NewParserHelper.Convert(fu.Get(typedElement));
                        if (n is FakeNode)
                            n = ((FakeNode)n).innerNode;
                        // The whole span of the type node is replaced by the new type text.
                        Node typeNode = NewNodeHelper.GetTypeNode(n);
                        fu.Replace(typeNode.startLoc, typeNode.endLoc, newName);

                        if (host != null)
                            host.AdjustTypeText(constraint, newName);
                    }
                }
            }

            /// <summary>
            /// Adds a unit name to a uses clause and returns the offset where the name begins. A
            /// leading '!' selects a unit's implementation section; without it, the interface
            /// section is used. Programs and libraries use their block's clause either way.
            /// </summary>
            int Write.PasteDirective(Elrevia.SCI.Impl.Common.INode file, string text, SciObject anchor, bool before, IFileUpdater fu)
            {
                CompiledNode cn = (CompiledNode)NewParserHelper.Convert(file);
                UsesNode usesClause = null;
                int posToPaste;
                int insertPosition = 0;
                bool isInterface = true;
                // The '!' marker is removed before the text is written.
                if (text.StartsWith("!"))
                {
                    isInterface = false;
                    text = text.Substring(1);
                }
                switch (cn.kind)
                {
                    case Node.Kind.unit:
                        if (isInterface)
                        {
                            usesClause = ((UnitNode)cn).interfaceSection.usesClause;
                            insertPosition = ((UnitNode)cn).interfaceSection.insertPosition;
                        }
                        else
                        {
                            usesClause = ((UnitNode)cn).implementationSection.usesClause;
                            insertPosition = ((UnitNode)cn).implementationSection.insertPosition;
                        }
                        break;
                    case Node.Kind.program:
                        usesClause = ((ProgramNode)cn).block.uses;
                        insertPosition = ((ProgramNode)cn).block.pastePosition;
                        break;
                    case Node.Kind.library:
                        usesClause = ((LibraryNode)cn).block.uses;
                        insertPosition = ((LibraryNode)cn).block.pastePosition;
                        break;
                }
                // With an existing clause, the name and ", " go before the first entry. "uses
                // SysUtils;" with its list at offset 50 becomes "uses Classes, SysUtils;", and 50
                // is returned.
                if (usesClause != null)
                {
                    posToPaste = insertPosition = usesClause.usesList.startLoc;
                    text ="" + text + ", ";
                }
                else
                {
                    // Without a clause, a new one is written at the section's insert position. The
                    // name begins six characters later, after "\n" and "uses ", so insert position
                    // 100 returns 106.
                    text = "\nuses " + text + ";\n";
                    posToPaste = insertPosition + 6;
                }
                fu.Replace(insertPosition, insertPosition, text);

                return posToPaste;
            }

            /// <summary>
            /// Inserts parameter text into a method's parameter list or a property's index list,
            /// separated by "; ". Owners of other kinds are left unchanged.
            /// </summary>
            void Write.PasteParameter(INode iowner, string text, INode anchor, bool before, IFileUpdater fu)
            {
                Node owner = NewParserHelper.Convert(iowner);
                if (owner is FakeNode)
                    owner = ((FakeNode)owner).innerNode;
                FormalParameters parms;
                // The fake wrapper is removed above, so a method is read from the node it wraps.
                if (owner is MethodNode)
                {
                    parms = ((MethodNode)owner).parms;
                    // A method written without parentheses has no list: one is written after its name.
                    if (parms == null)
                    {
                        // A method written without a list gets "(text)" right after its name.
                        fu.Replace(((MethodNode)owner).name.endLoc, ((MethodNode)owner).name.endLoc, "(" + text + ")");
                        return;
                    }
                }
                else if (owner is PropertyNode)
                {
                    parms = ((PropertyNode)owner).arrayParameters;
                }
                else return;

                // An empty list is replaced whole by the text in brackets, square for properties
                // and round for methods.
                if (parms.Count == 0)
                {
                    fu.Replace(parms.startLoc, parms.endLoc, owner is PropertyNode ? "[ " + text + " ]" : "( " + text + " )");
                    return;
                }

                // Without an anchor, before puts the text after the opening bracket and after puts
                // it before the closing one.
                if (anchor == null)
                {
                    if (before)
                    {
                        if (parms.Count != 0)
                            text += "; ";
                        // Prepending to "(a: Integer)" gives "(b: string; a: Integer)".
                        fu.Replace(parms.startLoc+1, parms.startLoc+1, text);
                    }
                    else
                    {
                        if (parms.Count != 0)
                            text = "; " + text;
                        // Appending to "(a: Integer)" gives "(a: Integer; b: string)".
                        fu.Replace(parms.endLoc -1, parms.endLoc-1, text);
                    }
                }
                else
                {
                    // With an anchor, the text goes right before or after that parameter, with the
                    // separator on the side facing it.
                    FormalParamNode anchorParam = (FormalParamNode)anchor;
                    if (before)
                    {
                        text += "; ";
                        fu.Replace(anchorParam.startLoc, anchorParam.startLoc, text);
                    }
                    else
                    {
                        text = "; " + text;
                        fu.Replace(anchorParam.endLoc, anchorParam.endLoc, text);
                    }
                }
            }

            /// <summary>
            /// Replaces the name text of a declaration. The range to replace depends on which node
            /// shape holds the name.
            /// </summary>
            void Write.SetName(INode obj_, string newName, IFileUpdater fu)
            {
                Node obj = NewParserHelper.Convert(obj_);
                if (obj is FakeNode)
                    obj = ((FakeNode)obj).innerNode;
                FakeFieldNode ffn = (obj as FakeFieldNode);
                NamedNode nn;
                // When a field's name node has an unresolved left part, only that part is
                // replaced, so the rest of the name node stays.
                if (ffn != null && ffn.name.kind == Node.Kind.name && ((BinaryOp)ffn.name).left.kind == Node.Kind.unresolved)
                {
                    Unresolved un = (Unresolved)((BinaryOp)ffn.name).left;
                    fu.Replace(un.startLoc, un.endLoc, newName);
                }
                else if (ffn != null)
                {
                    // Otherwise the field's name is itself read as an Unresolved node and replaced
                    // in full.
                    Unresolved un = (Unresolved)ffn.name;
                    fu.Replace(un.startLoc, un.endLoc, newName);
                }
                else if ((nn = obj as NamedNode) != null)
                {
                    // A named node has its whole name span replaced.
                    int start = nn.name.startLoc;
                    int end = nn.name.endLoc;
                    // For a generic method, the replacement stops where the generic parameters
                    // start, so "Foo<T>" renamed to "Bar" becomes "Bar<T>".
                    if (nn is MethodNode && nn.name.GenericParms != null)
                        end = nn.name.GenericParms.startLoc;

                    fu.Replace(start, end, newName);
                }
                else if (obj is EnumValueNode)
                {
                    // As in GetName, an enum value's identifier is the left part of a name node.
                    Node n = ((EnumValueNode)obj).child;
                    if (n.kind == Node.Kind.name)
                        n = ((BinaryOp)n).left;

                    fu.Replace(n.startLoc, n.endLoc, newName);
                }
                else if (obj is GuidNode)
                {
                    // For a GUID, the first two and last two characters of the node's span are
                    // kept and everything between them is replaced.
                    fu.Replace(obj.startLoc + 2, obj.endLoc - 2, newName);
                }
            }

            /// <summary>
            /// Renames a reference in the source text. The element itself, when it is an
            /// IHasAssociatedTypes, gets the first chance to do so.
            /// </summary>
            void Write.SetReferenceName(SciElement element, INode obj, string newName, IUpdaterProvider up)
            {
                IHasAssociatedTypes cons = element as IHasAssociatedTypes;
                if (cons != null)
                {
                    // A true result means the host has already handled the rename, so no text is
                    // touched here.
                    if (cons.SetReferenceName(element, obj, newName, up))
                        return;
                }
                using (IFileUpdater fu = up.GetUpdater())
                {
                    Node n = NewParserHelper.Convert(obj);
                    int posStart, posEnd;
                    // For a generic constraint, only its name span is replaced.
                    if (n.kind == Node.Kind.genericConstraint)
                        n = ((TypeParameterItemNode)n).name;
                    posStart = n.startLoc;
                    posEnd = n.endLoc;
                    fu.Replace(posStart, posEnd, newName);
                }
            }

            /// <summary>
            /// Adds a heritage entry to a class-like declaration. Ancestors go first in the list
            /// and implemented interfaces after the last entry, which matches the first-entry rule
            /// in isExtends.
            /// </summary>
            void Write.PasteInheritance(INode inheritor, string referenceText, bool isImplement, IFileUpdater fu)
            {
                AggregateNode n = NewParserHelper.Convert(inheritor) as AggregateNode;
                // Without a heritage list, a new "(text)" is inserted at the position
                // AggregateNode_Helper gives for it.
                if (n.typeList == null) // no inheritance yet
                {
                    if (isImplement)
                    {
                        // A class or object that only implements an interface gets the project's
                        // root object name first. That keeps the interface out of the ancestor
                        // position.
                        if (n.kind == Node.Kind.objectType || n.kind == Node.Kind.classType)
                        {
                            referenceText = DelphiStrings.GetRootObjectName((DelphiProject)sourceProject) + ", " + referenceText;
                        }
                    }
                    fu.Replace(AggregateNode_Helper.inheritance_position(n), AggregateNode_Helper.inheritance_position(n), "(" + referenceText + ")");
                }
                else
                {
                    if (isImplement)
                    {
                        // An implemented interface is appended after the last entry that
                        // Inheritances returns, which is the rightmost one in declaration order.
                        Node bottomImpl = NewParserHelper.Convert((INode)AlgUtil.Last(sourceProject.Helper.ChildPerformer.Inheritances(NewParserHelper.Convert(n))));
                        fu.Replace(bottomImpl.endLoc, bottomImpl.endLoc, ", " + referenceText);
                    }
                    else
                    {
                        Node bottomImpl = NewParserHelper.Convert((INode)AlgUtil.Nth(sourceProject.Helper.ChildPerformer.Inheritances(NewParserHelper.Convert(n)), 0));
                        // A new ancestor replaces the text between the opening bracket and the
                        // first entry. "(IFoo)" gains TBase as "(TBase, IFoo)".
                        fu.Replace(n.typeList.startLoc+1, bottomImpl.startLoc, referenceText + ", ");
                    }
                }
            }

            // returns string in the format of a compilation unit
            public string GenerateNamespaseDeclaration(string namespaceName)
            {
                // In a Delphi for .NET project, a dotted namespace becomes a unit named
                // "<namespace>.Unit1", as GetNameOfNewFile names its file. The unit has empty
                // interface and implementation sections.
                if (((DelphiProject)sourceProject).IsDelphiDotNet && namespaceName.IndexOf('.') > 0)
                    return "unit " + namespaceName + ".Unit1;\n\ninterface\nimplementation\nend.\n";
                return "unit " + namespaceName + ";\n\ninterface\nimplementation\nend.\n";
            }

            /// <summary>
            /// Every container reports offset 0 as its default paste position.
            /// </summary>
            public int GetDefaultPositionToPasteTo(INode ncontainer)
            {
                return 0;
            }

            /// <summary>
            /// For classes and typedefs with a known owner, this makes sure a forward declaration
            /// exists through ForwardHelper. Other elements and a null element or owner leave the
            /// source unchanged.
            /// </summary>
            void Write.EnsureUses(SciElement elem, SourceObject real_owner)
            {
                if (elem != null)
                {
                    if (elem is SciClass || elem is SciTypeDef)
                    {
                        if (real_owner != null)
                        {
                            ForwardHelper.EnsureForward(real_owner, elem);
                        }
                    }
                }
            }

            /// <summary>
            /// References linked to a type come from the element when it is an IHasAssociatedTypes;
            /// otherwise the result is empty.
            /// </summary>
            IEnumerable<SciReference> Write.GetReferenceLinkedTo(SciElement sciElement, SourceAbstractType sourceAbstractType)
            {
                IHasAssociatedTypes host = sciElement as IHasAssociatedTypes;
                if (host != null)
                {
                    return host.GetReferenceLinkedTo();
                }
                return StubEmptyEnumerable<SciReference>.Instance;
            }
        }

        /// <summary>
        /// Creates the extra model objects that some Delphi nodes need beyond their main element.
        /// </summary>
        public class DelphiDeep : Deep
        {
            /// <summary>
            /// Type declarations yield a forward, methods, constructors and destructors a method
            /// definition, and uses entries a uses directive. Any other kind throws an Exception
            /// naming that kind.
            /// </summary>
            public SciObject CreateExtraObject(INode o, SourceFile file, SourceObject owner)
            {
                Node n = NewParserHelper.Convert(o);
                switch (n.kind)
                {
                    case Node.Kind.objectType:
                    case Node.Kind.classType:
                    case Node.Kind.recordType:
                    case Node.Kind.interfaceType:
                    case Node.Kind.dispinterfaceType:
                        return new DelphiForward(file, owner);
                    case Node.Kind.method:
                    case Node.Kind.constructor:
                    case Node.Kind.destructor:
                        return new DelphiMethodDefinition(file, owner);
                    case Node.Kind.unresolved:
                    case Node.Kind.usesItem:
                    case Node.Kind.fullyQualifiedName:
                        return new DelphiUsesDirective(n, file, owner);
                }
                throw new Exception("CreateUsing: received node with kind = " + n.kind.ToString());
            }

        }

        /// <summary>
        /// Validation rules for Delphi text and namespace edits.
        /// </summary>
        class DelphiValidation : Validation
        {
            /// <summary>
            /// Type text is valid when the parser helper accepts it, and reference text follows the
            /// same rule.
            /// </summary>
            public bool IsValidTypeText(string tt)
            {
                return NewParserHelper.IsValidTypeText(tt);
            }

            public bool IsValidReferenceText(string rt)
            {
                return IsValidTypeText(rt);
            }

            /// <summary>
            /// Every parameter node is accepted.
            /// </summary>
            bool Validation.IsValidParameterNode(Elrevia.SCI.Impl.Common.INode n)
            {
                return true;
            }

            /// <summary>
            /// A namespace declared only in a single file whose name ends in ".dpr" cannot be
            /// deleted. CanRenameNamespace refuses renaming under the same test.
            /// </summary>
            bool Validation.CanDeleteNamespace(SourceNamespace ns)
            {
                if (ns.namespaceDeclarations.Count == 1 && ns.namespaceDeclarations[0].file.GetName().EndsWith(".dpr"))
                    return false;
                return true;
            }

            bool Validation.CanRenameNamespace(SourceNamespace ns, string new_name)
            {
                if (ns.namespaceDeclarations.Count == 1 && ns.namespaceDeclarations[0].file.GetName().EndsWith(".dpr"))
                    return false;
                return true;
            }
        }

    }

}
