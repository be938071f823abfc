/*
 * Declares the contracts of a language-neutral source code model. SciObject gives a piece of
 * source its language, project, file, scope, text positions and edit operations, and SciElement
 * adds names, kinds and reference visiting. Classes, members, statements and expressions form a
 * tree of such objects, linked by untyped IEnumerable collections whose items callers cast.
 * SciModel hands out per-language factories, text-parsing factories and helpers keyed by the
 * SciLanguage strings, and reports changes through a SciChangeHandler event. Most types are
 * interfaces without code; the enums give each value many alias spellings, and SciTextPositions is
 * the one type with behaviour.
 */
namespace Elrevia.SCI {
    using System;
    using System.Collections;
    using System.Collections.Generic;


    /// <summary>
    /// Six distinct values exist: Unit 0, Program 1, Library 2, Package 3, Unkn 4 and
    /// PasFileNotInThePrj 5, and every later name aliases one of them. Inserting a member before
    /// Unkn would shift the values after it, for example Unkn to 5, and change what any stored or
    /// compared integer means.
    /// </summary>
    [Serializable]
    public enum DelphiFileKind {
        Unit,
        Program,
        Library,
        Package,
        Unkn,
        PasFileNotInThePrj,
        /// <summary>
        /// Aliases add no values, so a switch cannot carry case labels for both Unit and UNIT,
        /// which are the same constant, and ToString on 0 may return any of Unit, FkNone,
        /// Interface, UNIT or pkNone.
        /// </summary>
        FRAGMENT = Unkn, FkNone = Unit, Interface = Unit, LIBRARY = Library, Other = Unkn, PACKAGE = Package, PROGRAM = Program,
        UNIT = Unit, pkNone = Unit, pkPackage = Package
    }

    /// <summary>
    /// Links an accessor routine to the compound member holding it, while
    /// SciCompoundMember.Accessors points the other way, so a property and its accessors can be
    /// navigated in both directions.
    /// </summary>
    public interface SciAccessor :
        SciRoutine {
        SciCompoundMember ContainingMember { get; }
        SciParameter Parameter { get; }
    }

    /// <summary>
    /// Each settable string is paired with a Can* method taking the proposed value, the pattern
    /// used throughout these contracts for letting a caller test a value before assigning it;
    /// GetReference returns the alias target as a SciReference.
    /// </summary>
    public interface SciAliasDirective :
        SciDirective {
        string Name { get; set; }
        bool CanSetName(string name);

        string NamespaceOrTypeName { get; set; }
        bool CanSetNamespaceOrTypeName(string newNamespaceOrTypeName);

        SciReference GetReference();
    }

    public interface SciAssertStatement :
        SciStatement {
        SciExpression Condition { get; }
        SciExpression Error { get; }
    }

    /// <summary>
    /// Both sides are themselves expressions, so a compound assignment such as a += b is one node
    /// whose inherited Kind is AssignPlus (2), with the target and the value as child nodes.
    /// </summary>
    public interface SciAssignmentExpression :
        SciExpression {
        SciExpression LValue { get; }
        SciExpression RValue { get; }
    }

    /// <summary>
    /// Is both an object and a container, so its attributes can be pasted and listed like any other
    /// contents; Owner leads back to the object the section is attached to.
    /// </summary>
    public interface SciAttributeSection :
        SciObject,
        SciContainer {
        string TargetSpecifier { get; set; }
        bool CanSetTargetSpecifier(string value);

        IEnumerable Attributes { get; }
        SciObject Owner { get; }
    }

    /// <summary>
    /// Takes no arguments and returns nothing, so everything a batch reads or changes travels
    /// through captured state or the model itself; SciModel.Execute is the method that takes it.
    /// </summary>
    public delegate void SciBatch();

    /// <summary>
    /// Pairs a destination reference with string properties looked up by key; GetProperty returns
    /// text, so callers parse any non-string value themselves.
    /// </summary>
    public interface SciBlueprint {
        SciReference DestinationReference { get; }

        string GetProperty(string key);
    }

    /// <summary>
    /// Language keys are plain strings: GetFactory, GetGenericFactory and GetLanguageHelper on
    /// SciModel take one and SciObject.Language returns one. Being const, these values are compiled
    /// into every caller, so changing one means rebuilding the callers as well.
    /// </summary>
    public class SciLanguage {
        public const string Design = "design";

        public const string Java = "java";

        public const string CPP = "cpp";

        public const string OCobol = "ocobol";

        public const string Delphi = "delphi";

        public const string VBasic = "vbasic";

        public const string IDL = "idl";

        public const string COMIDL = "comidl";

        public const string CSharp = "csharp";

        public const string VBNET = "vbnet";
        public const string MSIL = "msil";
    }

    /// <summary>
    /// A case label is a compound statement, so its body comes through the inherited CodeBlock,
    /// while ExpressionList holds the label values as a list and can therefore hold more than one.
    /// </summary>
    public interface SciCaseStatement :
        SciCompoundStatement {
        SciExpressionList ExpressionList { get; }
    }

    /// <summary>
    /// The caught exception variable is modelled as a SciParameter, the same type routine
    /// parameters use, and the handler body comes through the inherited CodeBlock.
    /// </summary>
    public interface SciCatchBlockStatement :
        SciCompoundStatement {
        SciParameter Parameter { get; }
    }

    /// <summary>
    /// Signature of SciModel.Changed: handlers receive the changed projects as an untyped
    /// IEnumerable and must cast each item to SciProject themselves.
    /// </summary>
    public delegate void SciChangeHandler(IEnumerable changedProjects);

    /// <summary>
    /// Values are Deleted 0, Created 1, Changed 2, TotalUpdateNeeded 3 and Renamed 4;
    /// SciChangeNoDelta, Renamed + 1 = 5, is the only alias with a value of its own. A member
    /// inserted after Renamed in the first run would also get 5 and equal SciChangeNoDelta.
    /// </summary>
    public enum SciChangeKind {
        Deleted,
        Created,
        Changed,
        TotalUpdateNeeded,
        Renamed,
        /// <summary>
        /// CLOSED and REOPENED fold into Deleted (0) and Created (1), so a handler cannot tell a
        /// closed project from a deleted one, or a reopened one from a new one, by kind alone.
        /// </summary>
        CHANGED = Changed, CLOSED = Deleted, REOPENED = Created,
        Added = Created,
        Modified = Changed,
        Removed = Deleted,
        DELTA = Changed,
        SciChangeAdded = Created, SciChangeChanged = Changed, SciChangeDeleted = Deleted, SciChangeRenamed = Renamed, SciChangeNoDelta = Renamed + 1
    }

    /// <summary>
    /// A class is at once a scope, a container and an element, and can be split into parts: Parts
    /// lists SciClassPart objects, each pointing back through CorrespondingClass. Members, Fields,
    /// Methods, Classes and Inheritances appear both here and on each part as untyped IEnumerables.
    /// </summary>
    public interface SciClass :
        SciScope,
        SciContainer,
        SciElement {
        SciNamespace ContainingNamespace { get; }
        SciClass ContainingClass { get; }
        IEnumerable Members { get; }
        IEnumerable Fields { get; }
        IEnumerable Methods { get; }
        IEnumerable Classes { get; }
        /// <summary>
        /// Inheritances is an untyped sequence, while ImplementsList and ExtendsList are
        /// SciInheritanceList containers whose whole Text can be set after CanSetText accepts it.
        /// </summary>
        IEnumerable Inheritances { get; }
        SciInheritanceList ImplementsList { get; }
        SciInheritanceList ExtendsList { get; }

        string Namespace { get; }


        bool IsSingleParted { get; }
        /// <summary>
        /// Unlike the other collections on this interface, Parts is a typed List, so items need no
        /// cast.
        /// </summary>
        List<SciClassPart> Parts { get; }
    }

    /// <summary>
    /// Mirrors SciClass's member views for one piece of a class; it is a scope and container but
    /// not a SciElement, so it has no name, kind or qualified name of its own.
    /// </summary>
    public interface SciClassPart :
        SciScope,
        SciContainer {
        SciClass CorrespondingClass { get; }
        IEnumerable Members { get; }
        IEnumerable Fields { get; }
        IEnumerable Methods { get; }
        IEnumerable Classes { get; }
        IEnumerable Inheritances { get; }
        SciInheritanceList ImplementsList { get; }
        SciInheritanceList ExtendsList { get; }
    }



    /// <summary>
    /// One attribute usage: AttributeClassRef refers to the attribute class and ArgumentList holds
    /// the arguments as expressions; unlike SciAttributeSection it is not a container.
    /// </summary>
    public interface SciClrAttribute : 
        SciObject
    {
        string TargetSpecifier { get; set; }
        bool CanSetTargetSpecifier(string value);

        SciReference AttributeClassRef { get; }
        SciExpressionList ArgumentList { get; }

        SciObject Owner { get; }

    }

    /// <summary>
    /// Holds statements as an untyped sequence; SciCompoundStatement.CodeBlock returns one, so a
    /// block's Owner can be such a statement as well as a routine.
    /// </summary>
    public interface SciCodeBlock :
        SciScope,
        SciContainer {
        IEnumerable Statements { get; }
        SciObject Owner { get; }
    }

    public interface SciComment :
        SciObject {
        /// <summary>
        /// Gets the kind of the comment.
        /// </summary>
        SciCommentKind Kind { get; }

        /// <summary>
        /// Gets or sets the contents of the comment.
        /// </summary>
        string Contents { get; set; }
        /// <summary>
        /// Gets a value indicating whether setting the comment's contents is valid.
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>True if setting the comment's contents is valid, otherwise False</returns>
        bool CanSetContents(string value);
    }

    public enum SciCommentKind {
        Block,

        Line,

        Doc,
        SCK_C_CPP_COMMENT = Block, SCK_DOC_COMMENT = Doc,
        LineComment = Line
    }

    /// <summary>
    /// Defines methods for the compound member.
    /// </summary>
    public interface SciCompoundMember :
        SciMember,
        SciElement,
        SciContainer {
        /// <summary>
        /// Gets the accessors collection.
        /// </summary>
        IEnumerable Accessors { get; }

        /// <summary>
        /// Gets or sets the type of the member.
        /// </summary>
        SciType Type { get; set; }

        /// <summary>
        /// Gets a value indicating whether setting the type of the member is valid.
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>True if setting the type of the member is valid, otherwise False</returns>
        bool CanSetType(SciType value);
    }

    /// <summary>
    /// Base for statements that own a body: the case, catch and parametrized compound statements in
    /// this namespace all reach their statements through CodeBlock rather than through child
    /// statements.
    /// </summary>
    public interface SciCompoundStatement :
        SciStatement {
        SciCodeBlock CodeBlock { get; }
    }

    /// <summary>
    /// Value is typed object, so a literal's CLR type is set by the implementation and callers test
    /// it with is or as before use.
    /// </summary>
    public interface SciConstantExpression :
        SciExpression {
        object Value { get; }
    }

    /// <summary>
    /// The shared insertion contract: Paste takes the object, an anchor among the container's
    /// contents and a before flag, and returns a SciObject; CanPaste takes the same three
    /// arguments, and SciElement's MoveTo and CanMoveTo use the same trio with a target container.
    /// </summary>
    public interface SciContainer {
        IEnumerable Objects { get; }
        SciObject Paste(SciObject obj, SciObject anchor, bool before);
        bool CanPaste(SciObject obj, SciObject anchor, bool before);
    }

    /// <summary>
    /// Adds C++-only queries to the language helper; SciModel.GetLanguageHelper is declared to
    /// return the base type, so callers cast its result to reach these members.
    /// </summary>
    public interface SciCppHelper :
        SciLanguageHelper {
        IEnumerable GetFriendlyClasses(SciClass cls);
        IEnumerable GetErrorMessages(SciFile file);
        IEnumerable GetAllErrors(SciProject project);
        bool ContainsErrors(SciFile file);
        void SortContainerElementsInAccordanceWithPositions(SciContainer container);
        void AddDeclaration(SciElement sciElem, string declaration, bool needUpdate, bool isSystemInclude, bool inHeader);
        SciObject replaceCppAttributeText(SciElement parent, SciElement attrib, string attrText);

        void EnableParsingForAllProjects(bool synchronizeSource);
        SciExpression GetExpressionFromType(SciType sciType);
        IEnumerable friendClasses(SciClass sciClass);
        bool isObjectFromMacro(SciExpression sciExpr);
    }

    public interface SciDeclarationStatement :
        SciStatement {
        IEnumerable Elements { get; }
    }

    /// <summary>
    /// A delegate is a SciClass with a signature added, the same ParameterList and ReturnType pair
    /// SciFunction declares; SciFactory.NewDelegate takes an isProcedure flag for the same purpose.
    /// </summary>
    public interface SciDelegate :
        SciClass {
        SciParameterList ParameterList { get; }
        SciType ReturnType { get; set; }
        bool CanSetReturnType(SciType type);
    }

    /// <summary>
    /// Yields the anonymous method behind the creation expression as a SciMethod, so it can be
    /// examined like any declared method.
    /// </summary>
    public interface SciDelegateCreationExpression : 
        SciExpression 
    {
        SciMethod GetAnonymousMethod();
    }



    /// <summary>
    /// Delphi counterpart of SciCppHelper, likewise reached by casting the helper SciModel returns.
    /// GetFileKind returns a DelphiFileKind, and because of its aliases a result of 0 matches Unit,
    /// UNIT and pkNone alike.
    /// </summary>
    public interface SciDelphiHelper :
        SciLanguageHelper {
        DelphiFileKind GetFileKind(SciFile file);
        string GetUnitName(SciFile file);
        bool IsFromInterface(SciElement cl);
        SciFile GetMainSourceFile(SciProject proj);
        IEnumerable GetNamespacesClauseList(SciFile file);
        string GetFileNamespace(SciFile f);
        SciMember GetAccessorMember(SciAccessor acc);
        /// <summary>
        /// Takes the accessor kind as a SciElementKind; since Getter, ACCESS_GET, ReadAccessor and
        /// Indexer_Get all equal Property_Get (12), any of them selects the same accessor.
        /// </summary>
        SciAccessor SetAccessorMember(SciCompoundMember property, SciElementKind accessorKind, SciMember accessorMember);
        bool IsOfObject(SciDelegate deleg);
        string GetQualifiedTypeText(SciType type, string replace_element);
        bool IsDelphiDotNet(SciProject proj);
        string GetNewUnitPostfix(SciProject proj);
        int GetVarPastePosition(SciCodeBlock blk);
        void SetAccessorsPastePolicy(SciCompoundMember property, string propName, bool val);
        /// <summary>
        /// Resolves from a name string, while SciLanguageHelper.ResolveType takes a SciType; both
        /// return a SciElement.
        /// </summary>
        SciElement ResolveType(string name, SciScope scope);
        IEnumerable GetDeletePositionsForLocalVars(IEnumerable localvars, bool keep_first_varsect);
        void EnsureImport(SciElement refElement, SciElement element);
        void EnsureForward(SciObject element, SciElement refElement);
        /// <summary>
        /// Delphi identifiers are case-insensitive in the language, so == on two names can disagree
        /// with what the compiler treats as one name; NameEqual is the helper's own comparison to
        /// use instead.
        /// </summary>
        bool NameEqual(string n1, string n2);

        string getDispid(SciMember sciMember);
        void setDispid(SciMember sciMember, string value);
        bool IsInlineType(SciReference refer);
        SciExpression GetExpressionFromType(SciType sciType);
        SciClass GetBaseClassForHelper(SciClass classHelper);
        void EnsureDeclarationBeneath(SciClass usedClass, SciClassPart userClassPart, SciObject fromObject);
    }

#pragma warning disable 0661
#pragma warning disable 0660
    /// <summary>
    /// A value type, so assigning it copies both offsets and later changes to one copy leave the
    /// others unchanged.
    /// </summary>
    public struct SciTextPositions {
        /// <summary>
        /// Stores offset as StartOffset and endOffset as EndOffset without checking order or sign,
        /// so (10, 4) or (-1, 7) are kept as given.
        /// </summary>
        public SciTextPositions(int offset, int endOffset) {
            StartOffset = offset;
            EndOffset = endOffset;
        }

        public int StartOffset;
        public int EndOffset;

        /// <summary>
        /// Marks an absent position with -1 for both offsets. It is not default(SciTextPositions),
        /// which is (0, 0), so test against NULL with Equals; a value with only one -1, such as
        /// (-1, 5), does not equal it.
        /// </summary>
        public static SciTextPositions NULL = new SciTextPositions(-1, -1);

        /// <summary>
        /// Returns false for null and for any boxed value of another type; otherwise both offsets
        /// must match, so (3, 8) equals (3, 8) but not (3, 9).
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is SciTextPositions) {
                SciTextPositions pos = (SciTextPositions) obj;
                return StartOffset == pos.StartOffset && EndOffset == pos.EndOffset;
            } else
                return false;
        }

        /// <summary>
        /// Defers to ValueType's hash, which is computed from the struct's field values, so two
        /// positions that Equals calls equal get the same hash and can serve as dictionary keys.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

    }

    /// <summary>
    /// Added, Deleted and Changed each filter by a SciDeltaObjectKind, and Any, ELEMENT and
    /// SciElements are one value, 0, so passing any of them selects the same objects.
    /// </summary>
    public interface SciDelta {
        IEnumerable Added(SciDeltaObjectKind kind);

        IEnumerable Deleted(SciDeltaObjectKind kind);

        IEnumerable Changed(SciDeltaObjectKind kind);

        string GetOldQualifiedName(SciElement element);
    }

    /// <summary>
    /// Namespaces is 1 because implicit numbering continues from the entry before it, the alias
    /// ELEMENT at 0; the run then gives Classes 2, Members 3 and Inheritances 4.
    /// </summary>
    public enum SciDeltaObjectKind {
        Any,
        ELEMENT = Any,

        Namespaces,

        Classes,

        Members,

        Inheritances,
        SciElements = Any
    }

    /// <summary>
    /// Gives the argument list, the initialised expression and, through getConstructor, the
    /// SciMethod the initialisation is bound to.
    /// </summary>
    public interface SciDirectInitExpression :
        SciExpression {
        SciExpressionList ParametersList { get; }
        SciExpression Reference { get; }
        SciMethod getConstructor();
    }

    /// <summary>
    /// Kind is a SciDirectiveKind, the same enum SciFactory.NewDirective takes when creating one.
    /// </summary>
    public interface SciDirective :
        SciObject {
        SciDirectiveKind Kind { get; }
    }

    /// <summary>
    /// Values are Other 0, Using 1, Alias 2, Uses 3, ExternAlias 4 and Include 5. IMPORT and
    /// SCI_USING_DIRECTIVE are Using (1), while USES_KIND, dkUses and USES are Uses (3), so an
    /// import and a uses clause remain distinct kinds.
    /// </summary>
    public enum SciDirectiveKind {
        Other,
        Using,
        Alias,
        Uses,
        ExternAlias,
        Include,
        USES_KIND = Uses, USING = Using, ALIAS = Alias, SCI_USING_DIRECTIVE = Using, SCI_ALIAS_DIRECTIVE = Alias, IMPORT = Using,
        dkUses = Uses,
        USES = Uses
    }

    /// <summary>
    /// Adds identity to SciObject: a kind, a simple and a qualified name, tags, properties and a
    /// time stamp. Name is settable, with CanSetName to test a value first, and MoveTo with
    /// CanMoveTo follows SciContainer's container, anchor and before pattern.
    /// </summary>
    public interface SciElement :
        SciObject {
        string QualifiedName { get; }
        SciElementKind Kind { get; }

        string Name { get; set; }

        SciTagList TagList { get; }

        SciProperties SciProperties { get; }

        string DeclarationText { get; }

        bool Deleted { get; }

        long TimeStamp { get; }

        /// <summary>
        /// Three overloads visit references: one with the visitor alone, one limited to a given
        /// element and one with a flag for declarations only.
        /// </summary>
        void VisitReferences(SciReferenceVisitor visitor);
        void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement);
        void VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly);


        bool CanSetName(string name);

        bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before);
        SciElement MoveTo(SciContainer targetContainer, SciObject anchor, bool before);

        bool IsPersistent { get; }
    }

    /// <summary>
    /// The first run numbers Other 0 through Union 11, and every later entry either aliases a value
    /// or starts a run from an explicit base, so two names compare equal exactly when they resolve
    /// to the same integer and a switch can hold only one label per integer.
    /// </summary>
    public enum SciElementKind {
        Other,
        Class,
        Struct,
        Interface,
        DispInterface,
        Enum,
        Delegate,
        Event,
        Template,
        Exception,
        ValueType,
        Union,

        /* Aliases for Properties partially taken from Delphi */
        Indexer_Get = Property_Get,
        /// <summary>
        /// C# lets enum members refer forward, so Indexer_Get and Indexer_Set take the values of
        /// Property_Get (12) and Property_Set (13); an indexer accessor and a property accessor of
        /// the same direction therefore share one kind.
        /// </summary>
        Indexer_Set = Property_Set,

        /// <summary>
        /// Continues numbering where the type kinds stop: Property_Get 12, Property_Set 13,
        /// Property_Let 14, Procedure 15 and Property 16.
        /// </summary>
        Property_Get = Union + 1,
        Property_Set,
        Property_Let,
        Procedure,
        Property,
        SEK_PROPERTY = Property,
        /// <summary>
        /// Implicit numbering follows the previous entry, SEK_PROPERTY at 16, so Indexer is 17;
        /// ClrProperty, COMPOUND_MEMBER_PROPERTY and CompoundMemberGroup all alias it, while
        /// SciCompoundMember aliases Property (16).
        /// </summary>
        Indexer,

        Event_Add,
        Event_Remove,

        /// <summary>
        /// From Event_Add 18 and Event_Remove 19 the run continues Field 20, Method 21, Namespace
        /// 23, Parameter 25, Constructor 27, Module 29, LocalVariable 30, TypeDef 31, UnitClass 32
        /// and Finalized 35. Inserting an entry here would shift all of these and every later run
        /// based on Finalized.
        /// </summary>
        Field,
        Method,
        Guid,
        Namespace,
        Inheritance,
        Parameter,
        GenericParameter,
        Constructor,
        Destructor,
        Module,
        LocalVariable,
        TypeDef,
        UnitClass,
        ExplicitImplStatement,
        Initialized,
        Finalized,
        ClrProperty = Indexer,
        // Spellings of the class browser (001); the operation dialog's kinds meet its action's: a procedure is
        // made like SCI_CONSTRUCTOR (a named routine without return type), a constructor like SCI_CLASS_CONSTRUCTOR.
        SCI_CLASS = Class, SCI_RECORD = Struct, SCI_FIELD = Field, SCI_PROGRAM = SciElementKindProgram, SCI_NAMESPACE = Namespace,
        /// <summary>
        /// SCI_PROGRAM takes the value of SciElementKindProgram (59), not of Program, which is
        /// UnitClass (32), so SCI_PROGRAM and Program are different kinds.
        /// </summary>
        SCI_DESTRUCTOR = Destructor, SCI_PROPERTY_GETTER = Property_Get, SCI_PROPERTY_SETTER = Property_Set,
        PROPERTY_GETTER = Property_Get, PROPERTY_SETTER = Property_Set, OPERATION = Method, ATTRIBUTE = Field, UNIT = UnitClass,
        UNION = Union, DELEGATE = Delegate, SKT_UNKNOWN = Other,
        /// <summary>
        /// SCI_OPERATION_PROCEDURE is Constructor (27), while SCI_OPERATION_CONSTRUCTOR resolves to
        /// 200, a value outside the first run.
        /// </summary>
        SCI_OPERATION = Method, SCI_OPERATION_PROCEDURE = Constructor, SCI_OPERATION_DESTRUCTOR = Destructor,
        SCI_OPERATION_CONSTRUCTOR = SCI_CLASS_CONSTRUCTOR,
        SciElementKind_Function = Method, SciElementKind_Procedure = Procedure, SciElementKind_Field = Field, SciElementKind_Unknown = Other,
        EK_TYPECLASS = Class, EK_TYPEUNION = Union, EK_TYPECLASSUNIT = UnitClass, EK_TYPECLASSRECORD = Struct,
        EK_TYPECLASSINTERFACE = DispInterface, EK_TYPEINTERFACE = Interface,
        /// <summary>
        /// SCI_CLASS_CONSTRUCTOR pins 200 and the three after it take 201 to 203. Every other
        /// implicit run in this enum ends at 109 or lower, so a run grown past 199 would start
        /// sharing these values.
        /// </summary>
        SCI_CLASS_CONSTRUCTOR = 200, EK_TYPESTRUCT, EK_DELPHIPROPERTIESECTION, EK_TYPEASPECT,
        CLASS = Class,
        STRUCT = Struct,
        INTERFACE = Interface,
        ENUM = Enum,
        FIELD = Field,
        METHOD = Method,
        /// <summary>
        /// Restarts after Finalized: SCI_KIND_STATIC_FIELD 36, SCI_KIND_STATIC_METHOD 37 and
        /// SCI_KIND_ENUM_CONSTANT 38, which MemberEnumConstant, EnumerationMember, ENUM_CONSTANT
        /// and SciEnumMember all alias.
        /// </summary>
        SCI_KIND_STATIC_FIELD = Finalized + 1,
        SCI_KIND_STATIC_METHOD,
        SCI_KIND_ENUM_CONSTANT,
        SCI_KIND_CLASS = Class, SCI_KIND_STRUCT = Struct, SCI_KIND_INTERFACE = Interface, SCI_KIND_DELEGATE = Delegate,
        SCI_KIND_ENUMERATOR = Enum, SCI_KIND_UNION = Union, SCI_KIND_TYPEDEF = TypeDef, SCI_KIND_METHOD = Method,
        SCI_KIND_FIELD = Field, SCI_KIND_PROPERTY = Property, SCI_KIND_CONSTRUCTOR = Constructor, SCI_KIND_DESTRUCTOR = Destructor,
        SCI_KIND_ARGUMENT = Parameter, SCI_KIND_TEMPLATE_PARAMETER = GenericParameter, SCI_KIND_TEMPLATE_CONTROL = Template,
        SCI_KIND_REFERENCE = Inheritance, SCI_KIND_UNKNOWN = Other, MemberEnumConstant = SCI_KIND_ENUM_CONSTANT,
        DelegateType = Delegate,
        eFUNC_TYPE = Delegate, eVARIABLE = Field,
        eFUNCTION = Method, eINHERITANCE = Inheritance, ePARAMETER = Parameter,
        ACCESS_ADD = Event_Add, ACCESS_GET = Property_Get, ACCESS_REM = Event_Remove, ACCESS_SET = Property_Set,
        Getter = Property_Get, Setter = Property_Set, Adder = Event_Add, Remover = Event_Remove,
        PropertyGetter = Property_Get, PropertyObjectIndexer = Indexer, PropertyUnifiedIndexer = Indexer_Get,
        DelphiSimpleType = TypeDef,
        NestedClass = Class, NestedInterface = Interface, ClassInterfacePart = Interface,
        MemberConstructor = Constructor, MemberDestructor = Destructor, CodeVariableDeclaration = LocalVariable,
        None = Other, Unknown = Other, SourceFile = Module, seForwardClassDeclaration = Other,
        /// <summary>
        /// FUNCTION, SciFUNCTION, ekFunction and SciElementKindFunction resolve to Function (43),
        /// whereas SciElementKind_Function, afFunction, ROUTINE and psI_FUNCTION resolve to Method
        /// (21), so a test for Method does not match Function.
        /// </summary>
        FUNCTION = Function, PROPERTY = Property, KIND_PROPERTY = Property, TYPEDEF = TypeDef,
        NAMESPACE = Namespace, seNamespace = Namespace, ekNamespaceRef = Namespace,
        /// <summary>
        /// Operator opens a run after SCI_KIND_ENUM_CONSTANT: Operator 39, EnumState 40,
        /// StateMachine 41, State 42, Function 43, Vary 44, Constant 45, NamespaceDeclaration 46,
        /// Import 47 and CompoundField 48.
        /// </summary>
        Operator = SCI_KIND_ENUM_CONSTANT + 1, EnumState, StateMachine, State, Function, Vary, Constant, NamespaceDeclaration, Import, CompoundField,
        // 031 reports a field, a unit variable and an enum value as Variable (DelphiHelper.GetKind), which 036 and
        // 031's members read as Field; 042's Rename takes a field as a member (enum_Function) and Inline Variable a
        // Delphi local variable (SciVARIABLE). Vary (022's usages action leaves it out) is none of them.
        Variable = Field,
        /// <summary>
        /// Variable equals Field (20), so aliases built on it, such as ekEnumField, are Field as
        /// well.
        /// </summary>
        TIP_CLASS = Class, METHOD_KIND = Method, EVENT_KIND = Event, CONSTRUCTOR = Constructor, SCI_OPERATOR = Operator, SCI_METHOD = Method,
        SCI_PROPERTY = Property, SCI_INTERFACE = Interface, PARAMETER = Parameter, FILE = Module, EVENT = Event, DTOR_KIND = Destructor,
        DESTRUCTOR = Destructor, COMPOUND_MEMBER_PROPERTY = Indexer, COMPOUND_MEMBER_FIELD = CompoundField, CONSTANT = Constant,
        enum_Class = Class, enum_Enum = Enum, enum_EnumState = EnumState, enum_GenericParameter = GenericParameter, enum_Interface = Interface,
        enum_StateMachine = StateMachine, enum_State = State, enum_Namespace = Namespace, enum_Event = Event, enum_Function = Field,
        enum_Procedure = Procedure, enum_Method = Method, enum_LocalVariable = LocalVariable, enum_FormalParameter = Parameter,
        enum_Exception = Exception, enum_Operation = Operator, constructorKind = Constructor, TemplateParameter = GenericParameter,
        TIP_VARIABLE = Field, TIP_PARAMETER = Parameter, TEMPLATE_PARAMETER = GenericParameter, Structure = Struct, SciVARIABLE = LocalVariable,
        SciFUNCTION = Function, SciCONST = Constant, SCI_INDEXER = Indexer, SCI_DELEGATE = Delegate, SCI_CONSTRUCTOR = Constructor,
        NAMESPACE_DECLARATION = NamespaceDeclaration, LOCAL_VARIABLE = LocalVariable, InterfaceElementKind = Interface, INTERFACE_KIND = Interface,
        INITIALIZER = Initialized, INDEXER = Indexer, IMPORT = Import, FIELD_KIND = Field, CONSTRUCTOR_METHOD = Constructor, CLASS_KIND = Class,
        ek_NoKind = Other, ek_Event = Event, ek_Property = Property, ek_PropertyReadAccessor = Property_Get, ek_PropertyWriteAccessor = Property_Set,
        ek_EventAddAccessor = Event_Add, ek_EventRemoveAccessor = Event_Remove, ek_OpenMethodParameter = Parameter,
        SC_ELEMKIND_CLASS = Class, SC_ELEMKIND_STRUCT = Struct, SC_ELEMKIND_INTERFACE = Interface, SC_ELEMKIND_ENUM = Enum,
        SC_ELEMKIND_DELEGATE = Delegate, SC_ELEMKIND_MODULE = Module, SC_ELEMKIND_DEFAULT_CONSTRUCTOR = Constructor,
        /// <summary>
        /// seVariable is Parameter (25), not Field or LocalVariable.
        /// </summary>
        seMethod = Method, seMethodConstructor = Constructor, seVariable = Parameter, GenericTypeParameter = GenericParameter,
        SciElementKindClass = Class, SciElementKindStruct = Struct, SciElementKindStructure = Struct, SciElementKindInterface = Interface,
        SciElementKindEnum = Enum, SciElementKindDelegate = Delegate, SciElementKindEvent = Event, SciElementKindTemplate = Template,
        SciElementKindField = Field, SciElementKindProperty = Property, SciElementKindOperation = Method, SciElementKindParameter = Parameter,
        SciElementKindGeneric = GenericParameter, SciElementKindInheritance = Inheritance, SciElementKindPackage = Namespace, SciElementKindUnit = Module,
        /// <summary>
        /// SciElementKindCallback starts at CompoundField + 1 = 49, and the run goes AnnotationType
        /// 50, Reference 51 and on to Program 59 and Project 60; the SciReference alias below is
        /// 51.
        /// </summary>
        SciElementKindFunction = Function, SciElementKindOperator = Operator, SciElementKindCallback = CompoundField + 1, SciElementKindAnnotationType,
        SciElementKindReference, SciElementKindUsecase, SciElementKindObject, SciElementKindActor, SciElementKindSymbol,
        SciElementKindConnection, SciElementKindAssert, SciElementKindFactory, SciElementKindProgram, SciElementKindProject,
        STRUCTURE = Struct, ENUMERATION = Enum, MODULE = Module, TYPE_PARAMETER = GenericParameter,
        SciStructKind = Struct, SciEnumKind = Enum, SciUnionKind = Union, SciDelegateKind = Delegate, SciClassReferenceKind = Class,
        ADDER = Event_Add, REMOVER = Event_Remove, GETTER = Property_Get, SETTER = Property_Set, e_Adder = Event_Add, e_Getter = Property_Get,
        EventAddAccessor = Event_Add, EventRemoveAccessor = Event_Remove, PropertyGetAccessor = Property_Get, PropertySetAccessor = Property_Set,
        PropertyLetAccessor = Property_Let, SIDL_ADD_ACCESSOR = Event_Add, SIDL_REMOVE_ACCESSOR = Event_Remove, SIDL_GET_ACCESSOR = Property_Get,
        SIDL_SET_ACCESSOR = Property_Set, SIDL_EVENT = Event, SIDL_NAMESPACE = Namespace, SIDL_PROPERTY = Property, SIDL_STRUCT = Struct,
        ELEMENT_PROPERTY_SET = Property_Set, ELEMENT_INDEXER_GET = Indexer_Get, ELEMENT_INDEXER_SET = Indexer_Set, ELEMENT_EVENT_SUBSCRIBE = Event_Add, ELEMENT_EVENT_UNSUBSCRIBE = Event_Remove,
        DELPHI_UNIT = UnitClass, ELEMENT_MODULE = UnitClass, RECORD = Struct, DELPHI_TYPEDECL = TypeDef, DELPHI_DISPINTERFACE = DispInterface, DELPHI_CONSTRUCTOR = Constructor, ELEMENT_CLASS = Class, ELEMENT_GETTER = Property_Get, ELEMENT_SETTER = Property_Set, PROCEDURE_METHOD = Procedure,
        /// <summary>
        /// STRUCTUREHEADER is Project + 1 = 61 and ENUMERATIONHEADER Project + 3 = 63, followed by
        /// CONSTRUCTORDEFINITION 64, DESTRUCTORDEFINITION 65 and FIELD_IN_PROPERTY 66; UNIONHEADER
        /// between them is UnitClass (32).
        /// </summary>
        STRUCTUREHEADER = SciElementKindProject + 1, UNIONHEADER = UnitClass, ENUMERATIONHEADER = SciElementKindProject + 3, CONSTRUCTORDEFINITION, DESTRUCTORDEFINITION, FIELD_IN_PROPERTY,
        /// <summary>
        /// Object is 67, then Helper 68, RecordHelper 69, Protocol 70 and LibraryObject 71, which
        /// ANONYMOUS_CLASS builds on to get 72; PROTOINTERFACE aliases Protocol.
        /// </summary>
        Object = FIELD_IN_PROPERTY + 1, Helper, RecordHelper, Protocol, LibraryObject,
        Argument = Parameter, ArrayProperty = Indexer, CLASS_TEMPLATE = Template, ClassEvent = Event, DELEGATE_METHOD_MAPPING = ExplicitImplStatement,
        Element = Other, Enumeration = Enum, FIELD_VARIABLE = Field, GUID = Guid, GuidType = Guid, Initialization = Initialized,
        InterfaceDisp = DispInterface, InterfaceMemberSpecifier = Guid, PROCEDURE = Procedure, ParameterVar = Parameter,
        // 031's NewResolver.FindInProgram looks for unit-level routines and variables in the namespace's class of kind
        // Program: 031 makes it (DelphiUnitClass, for a unit and a program alike) as UnitClass.
        Program = UnitClass, ROUTINE = Method, ReadAccessor = Property_Get, WriteAccessor = Property_Set, Record = Struct,
        Type = TypeDef, TypeDefinition = TypeDef, Unit = UnitClass, UnitDeclaration = UnitClass, UnitFinal = Finalized,
        UnitInitialization = Initialized, UnknownKind = Other, VARIABLE = Field,
        afConstructor = Constructor, afDestructor = Destructor, afFunction = Method, afProperty = Property,
        ekCLASSINTF = DispInterface, ekClass = Class, ekConstructor = Constructor, ekDelegate = Delegate, ekDestructor = Destructor,
        ekEnum = Enum, ekEnumField = Variable, ekField = Field, ekFunction = Function, ekINTERFACE = Interface, ekInterface = Interface,
        ekLocalVariable = LocalVariable, ekMethod = Method, ekPACKAGE = Namespace, ekPROPERTY = Property, ekParameter = Parameter,
        ekStruct = Struct, ekTemplateNonSpecializedParameter = GenericParameter, ekUNITCLASS = UnitClass, ekUndefined = Other,
        ekUnitClass = UnitClass, eskClass = Class, eskDispInterface = DispInterface, eskInterface = Interface, eskNamespace = Namespace,
        eskRecord = Struct, eskTemplateParameter = GenericParameter, kElKindLocalVariable = LocalVariable, kElKindStructure = Struct,
        /// <summary>
        /// nskOverload is UnitClass (32), the same value as Unit, DELPHI_UNIT and STORAGE_GLOBAL.
        /// </summary>
        nskEnum = Enum, nskIface = Interface, nskInstIface = DispInterface, nskOverload = UnitClass,
        otClassClass = Class, otClassInterface = Interface, otUnitClass = UnitClass, otUnitFinalization = Finalized, otUnitInitialization = Initialized,
        psI_PROPERTY = Property, psI_FUNCTION = Method,
        // Spellings of the sequence diagram generation (024)
        STORAGE_GLOBAL = UnitClass, MemberPackage = Namespace, Package = Namespace, CompoundMemberGroup = Indexer,
        /// <summary>
        /// MemberSubroutine is Procedure (15) and StaticInitializer is Initialized (34), so both
        /// share values with earlier spellings instead of adding new kinds.
        /// </summary>
        PROPERTY_OR_INDEXER = Property, MemberSubroutine = Procedure, StaticInitializer = Initialized, EnumerationMember = SCI_KIND_ENUM_CONSTANT,
        // The kind of a class without a name (021 skips it when looking for the scope of an offset).
        ANONYMOUS_CLASS = LibraryObject + 1,
        // Spellings of the model performers (037)
        CLASS_OR_STRUCT = Class, INTERFACE_PART = DispInterface, InterfaceType = Interface, DATA_TYPE = TypeDef, SCI_TYPEDEF = TypeDef,
        /// <summary>
        /// PACKAGE aliases Namespace (23) just as Package and MemberPackage do, while SciPackage
        /// further down has a value of its own (91).
        /// </summary>
        PACKAGE = Namespace, OPERATOR = Operator, INHERITANCE = Inheritance, ENUM_CONSTANT = SCI_KIND_ENUM_CONSTANT,
        ENUMERATIONCONSTANT = SCI_KIND_ENUM_CONSTANT, PROTOINTERFACE = Protocol, ACCESSORFUNCTION = Property_Get, MODIFIERFUNCTION = Property_Set,
        Function_Get = Property_Get, Function_Set = Property_Set, SciPropertyGetter = Property_Get, SciPropertyASetter = Property_Set,
        INPUT = Property_Let, OUTPUT = Property_Get, METConstructor = Constructor, SCI_CSHARP_CONSTRUCTOR = Constructor, SCI_CSHARP_DESTRUCTOR = Destructor,
        /// <summary>
        /// Names such as SciField, SciMethod and SciClass are enum members here; inside this enum a
        /// simple name refers to the member, elsewhere to the interface of the same name, so write
        /// SciElementKind.SciClass when the kind is meant.
        /// </summary>
        OperationDef = Operator, OperationRealization = Inheritance, SciField = Field, SciMethod = Method, SciCompoundMember = Property,
        SciEnumMember = SCI_KIND_ENUM_CONSTANT, SciEvent = Event, SciClass = Class, SciInterface = Interface, SciStruct = Struct, SciEnum = Enum,
        SciDelegate = Delegate, SciNamespace = Namespace, SciTypeDef = TypeDef, SciUnionTypedef = Union, SciReference = SciElementKindReference,
        /// <summary>
        /// ARRAY is ANONYMOUS_CLASS + 1 = 73, and this run continues without a break through
        /// SciPackage 91 and, past the next comment, eCoClass 92 to ACTIONSCRIPT_FUNCTION 97.
        /// </summary>
        ARRAY = ANONYMOUS_CLASS + 1, MANAGED_ARRAY, POINTER, REFERENCE_TO, PRIMITIVE, THUNK, INTERFACEENTRY, COMPOUND, STRUCT_BIT_FIELD_DECLARATION,
        STRUCT_METHOD, STRUCT_OPERATOR, ABSTRACT_CLASS, SCI_ASSOCIATION, SCI_MULTIPLE_ASSOCIATION, ASSOCIATION_LINK_ELEMENT, SciAssociation,
        SciAttribute, SciReception, SciPackage,
        // Spellings of the class diagram (008)
        eCoClass, GET_REQ_ACCESSOR, SET_REQ_ACCESSOR, METHOD_TEMPLATE, FUNCTION_TEMPLATE, ACTIONSCRIPT_FUNCTION,
        /// <summary>
        /// eMethod is Method (21), but eMETHOD in the next run is 103; the two differ only in case
        /// yet are different kinds.
        /// </summary>
        eClass = Class, eInterface = Interface, eDispInterface = DispInterface, eStruct = Struct, eUnion = Union, eAlias = TypeDef,
        eEnum = Enum, eDelegate = Delegate, eModule = Module, eUnit = UnitClass, eEvent = Event, eProperty = Property, eField = Field,
        eIndexer = Indexer, eConstructor = Constructor, eDestructor = Destructor, eMethod = Method, eGetter = Property_Get, eSetter = Property_Set,
        SIMPLE_PROPERTY = Property, GET_ACCESSOR = Property_Get, SET_ACCESSOR = Property_Set, COM_PROP_ACCESSOR = Property_Let,
        IDL_INTERFACE = Interface, COM_DISP_INTERFACE = DispInterface,
        // Kinds that mean none of the kinds above, so none of them shares another's value.
        ABSTRACT_METHOD = ACTIONSCRIPT_FUNCTION + 1, ABSTRACT_OPERATION, REFINED_PROCESS, InterfaceMethod, eINSTVARIABLE, eMETHOD,
        /// <summary>
        /// ABSTRACT_METHOD is 98 and this run ends with DelphiClass at 109.
        /// </summary>
        eMETHOD_INSTANTIATION, eINLINE_METHOD, eINLINE_FUNCTION, ClassPart, Brick, DelphiClass,
        // Spellings of the design patterns (004)
        CppProperty = Property, CppFunctionProperty = Indexer, CppPropertyGetter = Property_Get, CppPropertySetter = Property_Set, CppField = Field,
        /// <summary>
        /// CppProperty is Property (16) while CppFunctionProperty is Indexer (17); sciekSTRUCT and
        /// sekStructure are Struct (2) and sekEnumType is Enum (5).
        /// </summary>
        sciekCLASS = Class, sciekINTERFACE = Interface, sciekSTRUCT = Struct, sekStructure = Struct, sekEnumType = Enum,
        explicitImplStmt = ExplicitImplStatement, AddAccessor = Event_Add, RemoveAccessor = Event_Remove
    }

    public interface SciEventHandlingStatement :
        SciStatement {
        SciExpression EventExpression { get; }
        SciExpression ArgumentExpression { get; }
    }

    /// <summary>
    /// Can be edited item by item as a container or as a whole through GetText and SetText, with
    /// CanSetText to test a text first.
    /// </summary>
    public interface SciEventList :
        SciContainer {
        IEnumerable EventSpecifiers { get; }
        string GetText();
        void SetText(string text);
        bool CanSetText(string text);
    }

    public interface SciEventSpecifier :
        SciObject {
        SciReference FieldOrMyBase { get; }
        SciReference Event { get; }
        void SetText(string text);
        bool CanSetText(string text);
        SciElement Owner { get; }
    }


    /// <summary>
    /// Each key's string value, not its constant name, is what code receiving it sees; for example
    /// PropertyAddField stands for "addfield". Being const, the values are compiled into their
    /// users.
    /// </summary>
    public class SciPasteParameter {
        public const string Name = "name";
        public const string Type = "type";
        public const string PropertyAddField = "addfield";
        public const string PropertyCreateGetter = "createGetter";
        public const string PropertyCreateSetter = "createSetter";
        public const string PropertyGetterReference = "getterReference";
        public const string PropertySetterReference = "setterReference";
        public const string PropertyGetterIsMethod = "getterIsMethod";
        public const string PropertyCreateAssignment = "createAssignment";

        public const string policySkipGetter = "policySkipGetter";
        public const string policySkipSetter = "policySkipSetter";
        public const string policyForcePaste = "policyForcePaste";

        public const string policyCopyAccessors = "policyCopyAccessors";
        public const string policyCreateAccessorRefMembers = "policyCreateAccessorRefMembers";

        public const string policyGetterIsMethod = "polictyGetterIsMethod";
        public const string policyPublicAccessors = "policyPublicAccessors";
    }

    /// <summary>
    /// Operands and Parent give the links down and up the expression tree, and Owner gives the
    /// object holding it. Accept takes a SciExpressionVisitor, which returns void, while Accept
    /// itself returns object.
    /// </summary>
    public interface SciExpression :
        SciObject {
        SciExpressionKind Kind { get; }
        IEnumerable Operands { get; }
        SciExpression Parent { get; }
        SciObject Owner { get; }
        SciType Type { get; }
        object Accept(SciExpressionVisitor visitor);

        void VisitReferences(SciReferenceVisitor visitor);
        void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement);
    }

    /// <summary>
    /// Other and NA are both 0, so Assign, the next implicit member, is 1, and the run goes on:
    /// AssignPlus 2, FunctionCall 14, Constant 15, Reference 17 and ArrayAccess 24.
    /// </summary>
    public enum SciExpressionKind {
        Other,
        NA = Other,
        Assign,
        AssignPlus,
        AssignMinus,
        AssignMultiply,
        AssignDivide,
        AssignRemainder,
        AssignShiftL,
        AssignShiftR,
        AssignShiftUr,
        AssignBitAnd,
        AssignBitOr,
        AssignBitXor,
        AssignPower,
        FunctionCall,
        Constant,
        TypeCast,
        Reference,
        ResultReference,
        Indirection,
        AddressOf,
        Conditional,
        NewInstance,
        NewArray,
        ArrayAccess,

        LogicalOr,
        LogicalAnd,
        LogicalXor,
        LogicalNot,

        BitwiseOr,
        BitwiseAnd,
        BitwiseXor,
        BitwiseNot,

        RelEqual,
        RelNotEqual,
        RelGt,
        RelLt,
        RelGe,
        RelLe,
        RelInstanceof,
        /// <summary>
        /// RelIs aliases RelInstanceof (39), and ShiftLeft after it is 40, because implicit values
        /// follow the previous entry whether or not that entry is an alias.
        /// </summary>
        RelIs = RelInstanceof,
        ShiftLeft,
        ShiftRight,
        ShiftURight,

        Plus,
        Minus,
        Divide,
        Multiply,
        Remainder,

        SignPlus,
        SignMinus,

        PreIncrement,
        PreDecrement,
        PostIncrement,
        PostDecrement,
        /// <summary>
        /// Paranthesis is 54; Parenthesis, ParenthesisExp, CAPSULED and SIDL_PAREN_EXPRESSION all
        /// alias it.
        /// </summary>
        Paranthesis,
        Type,
        Access,
        PointerAccess,
        PointerAccessRef,
        Throw,
        CommaExpression,
        PointerToMember,
        SizeOf,
        DeleteExp,
        NewExp,
        DynamicCast,
        StaticCast,
        ReinterpretCast,
        ConstCast,
        NewTypeID,
        ConvFunctionId,
        TemplateId,
        LtGt,
        TypeId,
        ArrayInitializer,

        DirectInitBaseOrMember,
        DirectInitVariable,
        Checked,
        Unchecked,
        NullCoalescing,
        Default,
        ArrayDims,
        Empty,
        Like,
        Power,
        Dictionary,
        RangeExpression,
        VB_RangeEqual,
        VB_RangeNotEqual,
        VB_RangeLess,
        VB_RangeGreater,
        VB_RangeLessOrEqual,
        VB_RangeGreaterOrEqual,
        IntegerDivide,
        AssignIntegerDivide,
        Long_VB_OR,
        Long_VB_AND,
        Long_VB_XOR,
        Long_VB_NOT,
        IsNot,
        AddHandler,
        RemoveHandler,
        AnonymousMethod,
        SelfReferenceExpression,
        SuperReferenceExpression,
        StructInitializer,
        StructFieldInitializer,
        SetOrArrayExpression,
        In,
        Length,
        Implicit_Cast,
        /// <summary>
        /// These short names map to the compound assignments, so ADD and SUB are AssignPlus (2) and
        /// AssignMinus (3), not Plus (43) and Minus (44); UNARY_ASN is PreIncrement (50).
        /// </summary>
        ASN = Assign, ADD = AssignPlus, SUB = AssignMinus, MUL = AssignMultiply, DIV = AssignDivide, MOD = AssignRemainder, SHL = AssignShiftL,
        SHR = AssignShiftR, USR = AssignShiftUr, AND = AssignBitAnd, OR = AssignBitOr, XOR = AssignBitXor, UNARY_ASN = PreIncrement,
        POSTFIX_ASN = PostIncrement, B_ASN = PreDecrement, A_ASN = PostDecrement, N_ASN = AssignPower, X_ASN = AssignIntegerDivide,
        ARRAY_ACCESS = ArrayAccess, TIP_CONSTEXPR = Constant, SciFUNCTION_CALL = FunctionCall, SciASSIGN = Assign, SCI_MEMBER_SELECT = PointerToMember,
        METHOD_INVOCATION = FunctionCall, FIELD_ACCESS = Access, CAMPOUND_LITERAL_EXPRESSION = StructInitializer,
        ConstantExpression = Constant,
        SciREFERENCE = Reference,
        SciASSIGN_PLUS = AssignPlus, SciASSIGN_MINUS = AssignMinus, SciASSIGN_TIMES = AssignMultiply, SciASSIGN_DIVIDE = AssignDivide, SciASSIGN_REMAINDER = AssignRemainder,
        SciASSIGN_BITWISE_SHIFT_LEFT = AssignShiftL, SciASSIGN_BITWISE_SHIFT_RIGHT = AssignShiftR, SciASSIGN_UNSIGNED_BITWISE_SHIFT_RIGHT = AssignShiftUr,
        SciASSIGN_AND = AssignBitAnd, SciASSIGN_OR = AssignBitOr, SciASSIGN_XOR = AssignBitXor, SciASSIGN_POWER = AssignPower, SciASSIGN_NULL_COALESCE = NullCoalescing,
        SIDL_N_A = NA, SIDL_REFERENCE_EXPRESSION = Reference, SIDL_QUALIFIED_EXPRESSION = Access, SIDL_PTR_EXPRESSION = PointerAccess,
        SIDL_QUALIFIER_EXPRESSION = PointerToMember, SIDL_DEREF_EXPRESSION = PointerAccessRef, SIDL_INDIRECT = Indirection, SIDL_PAREN_EXPRESSION = Paranthesis,
        SIDL_DEC_EXPRESSION = PostDecrement, SIDL_INC_EXPRESSION = PostIncrement, SIDL_PRE_DEC_EXPRESSION = PreDecrement,
        SIDL_PRE_INC_EXPRESSION = PreIncrement, SIDL_UNARY_MINUS = SignMinus, SIDL_UNARY_PLUS = SignPlus, SIDL_MOD = Remainder, SIDL_MULTI = Multiply,
        SIDL_DIV = Divide, SIDL_IDIV = IntegerDivide, SIDL_MINUS = Minus, SIDL_PLUS = Plus, SIDL_VB_POWER = Power, SIDL_MASK_SHR = ShiftURight,
        SIDL_SHR = ShiftRight, SIDL_SHL = ShiftLeft, SIDL_LESS_EQU = RelLe, SIDL_GREATER_EQU = RelGe,
        SIDL_LESS = RelLt, SIDL_GREATER = RelGt, SIDL_DIFFERS = RelNotEqual, SIDL_ID_DIFFERS = IsNot, SIDL_EQUAL = RelEqual, SIDL_VB_LIKE = Like,
        SIDL_BIN_NOT = BitwiseNot, SIDL_ID_NOT = Long_VB_NOT, SIDL_BIN_AND = BitwiseAnd, SIDL_ID_AND = Long_VB_AND, SIDL_BIN_XOR = BitwiseXor,
        SIDL_ID_XOR = Long_VB_XOR, SIDL_BIN_OR = BitwiseOr, SIDL_ID_OR = Long_VB_OR, SIDL_LOG_NOT = LogicalNot, SIDL_LOG_XOR = LogicalXor,
        SIDL_LOG_AND = LogicalAnd, SIDL_LOG_OR = LogicalOr, SIDL_COMMA = CommaExpression, operationComma = CommaExpression,
        /// <summary>
        /// SIDL_CONDITIONAL_EXPRESSION is NullCoalescing (79), whereas SIDL_COND_EXPRESSION on the
        /// next line is Conditional (21).
        /// </summary>
        SIDL_SUBSCR_EXPRESSION = ArrayAccess, SIDL_CONDITIONAL_EXPRESSION = NullCoalescing,
        SIDL_COND_EXPRESSION = Conditional, SIDL_CAST_EXPRESSION = TypeCast, SIDL_VB_CAST = StaticCast, SIDL_IMP_CAST_EXPRESSION = Implicit_Cast,
        SIDL_LOG_CAST_EXPRESSION = ConstCast, SIDL_CPP_CAST_EXPRESSION = ReinterpretCast, SIDL_DYNAMIC_CAST = DynamicCast, SIDL_REL_INSTANCEOF = RelInstanceof,
        /// <summary>
        /// SIDL_CONST is Type (55), not Constant (15), the value that SIDL_CONST_EXPRESSION and
        /// SciConstantExpressionKind take.
        /// </summary>
        SIDL_CONST_EXPRESSION = Constant, SciConstantExpressionKind = Constant, SIDL_CONST = Type, SIDL_DEFAULT = Default, SIDL_FUNCTION_CALL = FunctionCall,
        SIDL_ASSIGNMENT = Assign, SIDL_PLUS_ASSIGNMENT = AssignPlus, SIDL_MINUS_ASSIGNMENT = AssignMinus, SIDL_MULTI_ASSIGNMENT = AssignMultiply,
        SIDL_DIV_ASSIGNMENT = AssignDivide, SIDL_MOD_ASSIGNMENT = AssignRemainder, SIDL_SHL_ASSIGNMENT = AssignShiftL, SIDL_SHR_ASSIGNMENT = AssignShiftR,
        SIDL_MASK_SHR_ASSIGNMENT = AssignShiftUr, SIDL_AND_ASSIGNMENT = AssignBitAnd, SIDL_OR_ASSIGNMENT = AssignBitOr, SIDL_XOR_ASSIGNMENT = AssignBitXor,
        SIDL_ADD_HANDLER = AddHandler, SIDL_REMOVE_HANDLER = RemoveHandler, SIDL_ADDRESS_OF_FUNCTION = AddressOf,
        SIDL_DELEGATE_CREATION_EXPRESSION = AnonymousMethod, SIDL_NEW_ARRAY = NewArray, SIDL_NEW_EXPRESSION = NewInstance, SIDL_ALLOC_EXPRESSION = NewExp,
        SIDL_DELETE_EXPRESSION = DeleteExp, SIDL_ARRAY_INIT_EXPRESSION = ArrayInitializer, SIDL_STRUCT_INIT_EXPRESSION = StructInitializer,
        SIDL_STRUCT_FIELD_INIT_EXPRESSION = StructFieldInitializer, SIDL_INIT_EXPRESSION = SetOrArrayExpression, SIDL_RANGE_EXPRESSION = RangeExpression,
        SIDL_DIRECT_INIT_EXPRESSION = DirectInitVariable, SIDL_VB_MYBASE = SuperReferenceExpression, SIDL_VB_MYCLASS = SelfReferenceExpression,
        /// <summary>
        /// Implicit_Cast, at 110, closes the first run, so SIDL_AS_EXPRESSION is 111 and the run
        /// reaches SIDL_ARRAY_ACCESS_EXPRESSION at 118.
        /// </summary>
        SIDL_AS_EXPRESSION = Implicit_Cast + 1, SIDL_WITH_ASSIGNMENT, SIDL_ADDRESS_OF_LABEL, SIDL_EXPRESSION_LIST, SIDL_POSTFIX_INC, SIDL_DELPHI_MOD, SIDL_DELPHI_SHL,
        SIDL_ARRAY_ACCESS_EXPRESSION,
        /// <summary>
        /// akIs restarts at 119, followed by akAs 120, akLogicNot 121 and akOperation 122, the
        /// highest value below the final run.
        /// </summary>
        akIs = SIDL_ARRAY_ACCESS_EXPRESSION + 1, akAs, akLogicNot, akOperation,
        And = LogicalAnd, ArrayCreationExp = NewArray, ArrayElementReference = ArrayAccess, ArrayIndexExp = ArrayAccess,
        /// <summary>
        /// AssignAnd and AssignOr resolve to BitwiseAnd (30) and BitwiseOr (29), not AssignBitAnd
        /// (10) and AssignBitOr (11); BitAnd and BitOr on the next line go to Long_VB_AND (96) and
        /// Long_VB_OR (95).
        /// </summary>
        ArrayInit = ArrayInitializer, AssignAnd = BitwiseAnd, AssignOr = BitwiseOr, Assignment = Assign,
        BaseExp = SuperReferenceExpression, BitAnd = Long_VB_AND, BitOr = Long_VB_OR, CallExp = FunctionCall,
        ClassCreationExp = NewInstance, Field = Access, FieldAccessExp = Access, FieldReference = Access, FloatDivide = Divide,
        FloatLiteral = Constant, GreaterEqual = RelGe, GreaterThan = RelGt, GreaterThanOrEqual = RelGe,
        InheritedReference = SuperReferenceExpression, LessEqual = RelLe, LessThan = RelLt, LessThanOrEqual = RelLe,
        /// <summary>
        /// Literal here, along with StringLiteral and FloatLiteral, collapses to Constant (15), so
        /// the kind alone does not tell what sort of literal an expression is.
        /// </summary>
        Literal = Constant, Modulus = Remainder, None = Other, Not = LogicalNot, NotEquals = RelNotEqual, Equals = RelEqual,
        Or = LogicalOr, ParenthesisExp = Paranthesis, QualifiedReference = Access, Range = RangeExpression,
        ReferenceExp = Reference, ResultableReferenceExp = ResultReference, SetOrArray = SetOrArrayExpression,
        StringLiteral = Constant, StructInit = StructInitializer, SubPointerReference = Indirection,
        ThisExp = SelfReferenceExpression, TypeOf = TypeId, Unknown = Other,
        akAdd = Plus, akAddr = AddressOf, akArrayInitializer = ArrayInitializer, akAssign = Assign, akBitAnd = BitwiseAnd,
        /// <summary>
        /// akDereference is ArrayAccess (24), not Indirection (19) or PointerAccessRef (58).
        /// </summary>
        akBitNot = BitwiseNot, akBitOr = BitwiseOr, akBitXor = BitwiseXor, akCast = TypeCast, akDereference = ArrayAccess,
        akDynamicCast = DynamicCast, akEqual = RelEqual, akNotEqual = RelNotEqual, akFDivide = Divide, akGreater = RelGt, akGreaterOrEqual = RelGe,
        akIdent = Reference, akIn = In, akInstanceOf = RelInstanceof, akIntDivide = IntegerDivide, akLShift = ShiftLeft,
        akLesser = RelLt, akLesserOrEqual = RelLe, akLogicAnd = LogicalAnd, akLogicOr = LogicalOr, akLogicXor = LogicalXor,
        akMemberAccess = Access, akModulus = Remainder, akMultiply = Multiply, akNot = LogicalNot,
        akPostDecrement = PostDecrement, akPostIncrement = PostIncrement, akPreDecrement = PreDecrement,
        akPreIncrement = PreIncrement, akRShift = ShiftRight, akSetConstructor = SetOrArrayExpression, akSimpleName = Reference,
        akStaticCast = StaticCast, akSub = Minus, akUnaryMinus = SignMinus, akUnaryPlus = SignPlus,
        // Spellings of the sequence diagram generation (024); the last three are kinds no source model makes yet
        AssignmentAdd = AssignPlus, AssignmentSub = AssignMinus, AssignmentMultiply = AssignMultiply,
        AssignmentDivide = AssignDivide, AssignmentModulo = AssignRemainder, AssignmentBitAnd = AssignBitAnd, AssignmentBitOr = AssignBitOr,
        AssignmentBitXor = AssignBitXor, AssignmentShiftLeft = AssignShiftL, AssignmentShiftRight = AssignShiftR, AssignmentUnsignedShiftRight = AssignShiftUr,
        /// <summary>
        /// PostfixIncr and PostfixDecr are Reference (17) and ResultReference (18), not
        /// PostIncrement (52) and PostDecrement (53).
        /// </summary>
        PostfixIncr = Reference, PostfixDecr = ResultReference, MemberAccess = Access, MEMBER_ACCESS = Access, SpecialIndexerClause = ArrayAccess,
        Parenthesis = Paranthesis, CAPSULED = Paranthesis, This = SelfReferenceExpression, Base = SuperReferenceExpression, Cast = TypeCast, TYPE_CAST = TypeCast,
        DelegateAnonymousMethod = AnonymousMethod, ASSIGNMENT = Assign, REFERENCE = Reference, INITIALIZATION = DirectInitVariable,
        METHOD_CALL = FunctionCall, CREATION = NewInstance, NEW = NewExp,
        /// <summary>
        /// AssignmentUnsignedShiftLeft pins 400, and Null and DelegateAnonymousMethodWithParams
        /// take 401 and 402, well above the other runs, which end at 122.
        /// </summary>
        AssignmentUnsignedShiftLeft = 400, Null, DelegateAnonymousMethodWithParams
    }

    /// <summary>
    /// Like the parameter and inheritance lists, it can be edited as a whole through Text, with
    /// CanSetText to test a value first, or item by item as a container.
    /// </summary>
    public interface SciExpressionList :
        SciContainer {
        IEnumerable Expressions { get; }
        string Text { get; set; }
        bool CanSetText(string value);
    }

    public interface SciExpressionListStatement :
        SciStatement {
        IEnumerable Expressions { get; }
    }

    public interface SciExpressionStatement :
        SciStatement {
        SciExpression Expression { get; }
    }

    /// <summary>
    /// Returns void, so a visitor hands back results only through captured state, even though
    /// SciExpression.Accept returns object.
    /// </summary>
    public delegate void SciExpressionVisitor(SciExpression sciExpression);

    public interface SciExternAliasDirective : SciDirective {
        string AliasName { get; }
    }


    /// <summary>
    /// Creates model objects from kinds rather than from text, one factory per language from
    /// SciModel.GetFactory. Any alias of a kind works, so NewClass(SciElementKind.RECORD) is the
    /// same call as NewClass(SciElementKind.Struct), both being 2.
    /// </summary>
    public interface SciFactory {
        SciNamespace NewNamesapce();
        SciFile NewFile();
        SciClass NewClass(SciElementKind kind);
        SciDelegate NewDelegate(bool isProcedure);
        SciField NewField();
        SciMethod NewMethod();
        SciMethod NewMethod(bool isProcedure);
        SciParameter NewParameter();
        SciInheritance NewInheritance();
        SciCompoundMember NewCompoundMember(SciElementKind kind);
        SciMember NewMember(SciElementKind kind);
        SciTag NewTag();
        SciMemberDefinition NewMemberDefinition(SciMember SciMember);
        SciCodeBlock NewCodeBlock();
        SciAccessor NewAccessor(SciElementKind kind);
        SciDirective NewDirective(SciDirectiveKind kind);
        SciTransferable NewTransferable();
        SciType NewType(SciElement referencedElement);
        SciInterfaceMemberSpecifier NewInterfaceMemberSpecifier(SciMember member);
    }

    /// <summary>
    /// The two-argument ObjectAtPosition adds a SciObjectAtPositionLevel, an enum with only two
    /// distinct values, Class 0 and Member 1.
    /// </summary>
    public interface SciFile :
        SciScope,
        SciContainer {
        string Name { get; set; }
        string QualifiedName { get; }
        IEnumerable Classes { get; }

        long TimeStamp { get; }

        bool CanSetName(string value);
        SciObject ObjectAtPosition(int offset);
        SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset);
        bool ContainsString(string sample);
    }

    public interface SciFlowChangeStatement :
        SciStatement {
        SciStatement TargetStatement { get; }
        string GetLabelText();
    }

    public interface SciForeachStatement :
        SciStatement {
        SciStatement BodyStatement { get; }
        SciParameter Parameter { get; }
        SciExpression Expression { get; }
        SciExpression ParameterExpression { get; }
    }

    public interface SciForwardDeclaration :
        SciObject {
        SciElement ReferencedElement { get; }
    }


    /// <summary>
    /// A routine with a return type, its Can* test, a parameter list and a throw list; SciDelegate
    /// declares the same return type and parameter list without being a routine.
    /// </summary>
    public interface SciFunction :
        SciRoutine {
        SciType ReturnType { get; set; }
        SciParameterList ParameterList { get; }
        SciThrowList ThrowList { get; }
        bool StateCorrect { get; }
        bool CanSetReturnType(SciType value);
    }

    /// <summary>
    /// Function is the called expression, not a SciFunction, and the arguments come as a
    /// SciExpressionList.
    /// </summary>
    public interface SciFunctionCallExpression :
        SciExpression {
        SciExpressionList ParameterList { get; }
        SciExpression Function { get; }
        bool BaseCall { get; }
    }

    /// <summary>
    /// Text-based counterpart of SciFactory from SciModel.GetGenericFactory: each method takes
    /// source text and returns the parsed object, and NewMember, NewMembers and NewStatement have
    /// forms with a class or scope as context.
    /// </summary>
    public interface SciGenericFactory {
        SciFile NewFile(string text);
        SciClass NewClass(string text);
        IEnumerable NewClasses(string text);
        SciMember NewMember(string text, SciClass context);
        SciParameter NewParameter(string text);
        SciCodeBlock NewCodeBlock(string text);
        SciStatement NewStatement(string text);
        SciExpression NewExpression(string text);
        SciMemberDefinition NewMemberDefinition(string text);
        IEnumerable NewMembers(string text, SciClass context);
        SciComment NewComment(string text);
        SciInitializer NewInitializer(string text);
        SciFile NewFileIgnoreError(string text);
        SciStatement NewStatement(string text, SciScope context);
        SciAttributeSection NewAttributeSection(string text);
        SciClrAttribute NewClrAttribute(string text);
        SciAccessor NewAccessor(string text);
        SciType NewType(string text);
        SciTypeDef NewTypeDef(string text);
        SciTemplateNonSpecializedParameterList NewTemplateParameterList(string text);
    }

    public interface SciIfStatement : SciStatement {
        SciStatement ThenStatement { get; }
        SciStatement ElseStatement { get; }
        SciExpression Condition { get; }
    }

    public interface SciIncludeDirective :
        SciDirective {
        string Text { get; }
        SciFile IncludingFile { get; }
        bool CanDelete();
        void Delete();
    }

    /// <summary>
    /// An inheritance is both an element and a reference; Inheritor is the class it belongs to, and
    /// the Implementation flag sits beside SciClass's separate ImplementsList and ExtendsList.
    /// </summary>
    public interface SciInheritance : SciElement, SciReference {
        SciClass Inheritor { get; }
        bool Implementation { get; }
    }

    public interface SciInheritanceList : SciContainer {
        IEnumerable Inheritences { get; }
        string Text { get; set; }
        bool CanSetText(string text);
    }

    public interface SciInitializer :
        SciRoutine {
        SciClass ContainingClass { get; }
    }

    public interface SciInterfaceMemberList : SciContainer {
        IEnumerable InterfaceMemeberSpecifiers { get; }
        string GetText();
        void SetText(string text);
        bool CanSetText(string text);
    }

    public interface SciInterfaceMemberSpecifier : SciObject {
        SciReference Interface { get; }
        SciReference Member { get; }
        void SetText(string text);
        bool CanSetText(string text);
        SciElement Owner { get; }
    }

    public interface SciLabel : SciObject {
        string getName();
    }

    /// <summary>
    /// Per-language services returned by SciModel.GetLanguageHelper; the C++, Delphi and .NET
    /// helpers in this namespace extend it, so callers cast the result to reach their extras.
    /// GetAttributeSection, CanAddAttributeSection and AddAttributeSection share the same anchor
    /// and before arguments.
    /// </summary>
    public interface SciLanguageHelper {
        bool IsValidIdentifier(string name);
        string GetShortClassName(string qualifiedName);
        string ConvertMemberQualifiedNameToPresentableForm(string qualifiedName);
        string ConvertMemberSignatureToPresentableForm(string signature, SciClass containingClass);

        string GetProperty(SciElement element, string key);
        string SetProperty(SciElement element, string key, string value);
        string GetPresentableLangaugeName();

        bool IsPrimitiveType(SciType type);
        bool IsPrimitiveType(String type);
        string GetDefaultConstantOfType(string type);
        string InqurePasteName(SciClass sciClass, SciMember sciMember);
        SciType MakePointerType(SciType type);
        SciType MakeReferenceType(SciType type);
        SciType MakeArrayType(SciType type, int rank);
        IEnumerable AllFiles(SciClass sciClass);
        IEnumerable AllFiles(SciMember sciMember);
        string GetDefaultObjectText(string key);

        SciComment GetComment(SciObject obj, bool before);
        SciComment GetLineComment(SciObject obj);

        IEnumerable GetAllComent(SciFile file);

        bool IsVoidType(string type);

        void ProcessPackageRename(SciNamespace Package, string oldName);
        void PackageContextChanged(SciNamespace Package, string oldName);

        SciAttributeSection GetAttributeSection(SciObject anchor, bool before);
        SciAttributeSection AddAttributeSection(SciObject anchor, bool before);
        bool CanAddAttributeSection(SciObject anchor, bool before);

        SciTextPositions GetAllAttributeSectionsPositions(SciObject element);
        void SetAllAttributeSectionsText(SciObject element, string newText);

        SciExpressionList GetConstructorInitializerList(SciMethod constructor);

        IEnumerable GetDirectiveList(SciScope scope);

        SciParameterPassingMode GetParameterPassingMode(SciExpression argument);

        SciMethod GetImplicitConstructor(SciClass clazz);
        string GetNamespaceDeclPostfix(SciNamespaceDeclaration nsd);
        IEnumerable GetParametrizedReferenceParamets(SciReference type);
        SciReference GetParametrizedReferenceName(SciReference reference);
        SciReference GetReferenceLeftPartOfMemeberAccess(SciReference sciReference);
        string GetReferenceNamespaceAliaseQualifier(SciReference sciReference);
        IEnumerable GetInheritances(SciClassPart cp);
        string GetQNByAlias(string alias);
        string GetAliasByQN(string qn);

        SciInterfaceMemberList GetInterfaceMemberList(SciMember method);
        string ConvertToLanguageForm(SciType type, SciScope scope);
        string ConvertToLanguageForm(SciElement element, SciScope scope);
        /// <summary>
        /// Both paste methods take their options as a non-generic Hashtable, so keys and values are
        /// untyped objects that the implementation reads back.
        /// </summary>
        SciMember PasteNewMember(SciElementKind kind, SciClass dest, Hashtable options);
        SciElement PasteNewClass(SciElementKind kind, SciContainer dest, Hashtable options);

        IEnumerable EnumerateRealObjects(SciElement virtualElement);

        IEnumerable GetClassPartConstraints(SciClassPart classPart);
        bool hasClassParts { get; }
        bool CanSetAllAttributeSectionsText(SciObject sciObject, string text);
        void AddComment(SciElement sciElement, string text);
        bool DoesCommentExist(SciElement sciElement, string text);
        SciType GetDefaultType(SciProject project);

        SciElement ResolveType(SciType t, SciScope s);
    }

    public interface SciLightContainer : SciContainer {
        SciElement Find(string signature);
    }

    public interface SciLoopStatement : SciStatement {
        SciStatement BodyStatement { get; }
        SciExpression RepeatCondition { get; }
        SciExpression ExitCondition { get; }
        SciStatement Initialization { get; }
        SciStatement Iteration { get; }
    }

    /// <summary>
    /// Adds to SciElement the containing class, a Signature string and a Definition, and
    /// SciMemberDefinition.Member points back, so the two navigate to each other.
    /// </summary>
    public interface SciMember : SciElement {
        SciClass ContainingClass { get; }
        string Signature { get; }
        SciMemberDefinition Definition { get; }
    }

    public interface SciMemberAccessExpression : SciExpression {
        SciExpression ObjectExpression { get; }
        string AccessOperation { get; set; }
        SciExpression MemberExpression { get; }

    }

    public interface SciMemberDefinition : SciObject {
        SciMember Member { get; }
        SciTagList TagList { get; }
    }

    /// <summary>
    /// Entry point of the model: factories and helpers are looked up by a SciLanguage string,
    /// Changed delivers the affected projects, and Execute takes a SciBatch. Lock returns a bool,
    /// so a caller can see whether the lock was granted before it calls Release.
    /// </summary>
    public interface SciModel {
        SciFactory GetFactory(string language);
        SciGenericFactory GetGenericFactory(string language);
        SciLanguageHelper GetLanguageHelper(string language);
        IEnumerable Languages();
        bool IsLanguageSupported(string language);
        void FormatFile(SciFile sciFile);
        void CommitChanges();
        event SciChangeHandler Changed;
        void FireChangeEvent();
        IEnumerable GetDependencies(SciProject project);
        IEnumerable GetDependants(SciProject project);
        IEnumerable Projects();
        void Execute(SciBatch batch);
        bool IsBatchInProgress();
        void SynchronizeSource();
        bool Lock();
        void Release();
    }


    /// <summary>
    /// ParentNamespace is a method rather than a property; child namespaces come through Namespaces
    /// and the textual declarations through NamespaceDeclarations.
    /// </summary>
    public interface SciNamespace : SciElement, SciContainer {
        IEnumerable Classes { get; }
        IEnumerable Namespaces { get; }
        IEnumerable NamespaceDeclarations { get; }
        SciNamespace ParentNamespace();
    }

    public interface SciNamespaceDeclaration :
        SciScope,
        SciContainer {
        string Name { get; set; }
        bool CanSetName(string name);
        SciNamespace Namespace { get; }
        IEnumerable Classes { get; }
        IEnumerable NamespaceDeclarationList { get; }
    }

    /// <summary>
    /// translateExpressionKind returns an int rather than a SciExpressionKind, so a cast of the
    /// result names a kind only when the int is one of that enum's values.
    /// </summary>
    public interface SciNetHelper :
        SciLanguageHelper {
        int translateExpressionKind(SciExpression expr);
        IEnumerable getAllClassParts(SciClass cls);

    }

    public interface SciNewExpression : SciExpression {
        bool IsArray();
    }

    /// <summary>
    /// Common base of the source objects: each knows its language, project, file, scope and text
    /// positions. Cut, Delete and Replace each come with a Can* test, and Copy has none.
    /// </summary>
    public interface SciObject {
        string Language { get; }

        SciProject Project { get; }
        SciFile ContainingFile { get; }

        SciScope ContainingScope { get; }

        /// <summary>
        /// SciTextPositions is a struct, so Positions hands out a copy: C# rejects assigning its
        /// fields through the property, and changes to a local copy do not reach the object.
        /// </summary>
        SciTextPositions Positions { get; }
        string GetText();

        bool ReadOnly { get; }

        SciUserData UserData { get; }

        SciObject Copy();
        SciObject Cut();
        bool CanCut();
        void Delete();
        bool CanDelete();
        SciObject Replace(SciObject newObj);
        bool CanReplace(SciObject newObj);
    }

    /// <summary>
    /// Only Class 0 and Member 1 exist; every other name aliases one of them, so Reference,
    /// Declaration, Type and spoObjects select the same level as Member, and DotLevel and Header
    /// the same as Class.
    /// </summary>
    public enum SciObjectAtPositionLevel {
        Class,
        Member,
        ELEMENT = Member,
        Reference = Member, Declaration = Member, Type = Member, ObjectScope = Member, DotLevel = Class,
        IMMEDIATE_CHILDREN_OF_PACKAGE = Class,
        Header = Class, spoObjects = Member
    }

    public interface SciParameter :
        SciVariable {
        SciObject Owner { get; }
    }

    public interface SciParameterList :
        SciContainer {
        IEnumerable Parameters { get; }
        string Text { get; set; }
        bool CanSetText(string text);
    }

    /// <summary>
    /// Values are Other 0, ByValue 1, ByRef 2 and Output 3. SIDL_PARAM_IN maps to ByRef (2), not
    /// ByValue, and cdeclRef, constRef and var are ByRef as well, while Value and PassByValue are
    /// 1.
    /// </summary>
    public enum SciParameterPassingMode {
        Other,
        ByValue,
        ByRef,
        Output,
        BY_REF = ByRef, BY_REF_RESULT = Output,
        SIDL_PARAM_IN = ByRef, SIDL_PARAM_OUT = Output,
        PassByValue = ByValue, Value = ByValue, cdeclRef = ByRef, constRef = ByRef, var = ByRef
    }

    /// <summary>
    /// The two parametrized shapes differ in how they hold their body: this one through the
    /// inherited CodeBlock, SciParametrizedStatement through BodyStatement.
    /// </summary>
    public interface SciParametrizedCompoundStatement :
        SciCompoundStatement {
        SciObject ParameterObject { get; }
    }

    public interface SciParametrizedStatement :
        SciStatement {
        SciObject ParameterObject { get; }
        SciStatement BodyStatement { get; }
    }
#pragma warning restore 0661
#pragma warning restore 0660
}
