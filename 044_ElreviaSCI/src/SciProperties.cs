/*
 * Names the modifiers an SCI object may carry, from visibility and inheritance to calling
 * conventions and parameter passing, and declares the boolean indexer that reads and writes them,
 * with CanSet, Readable and Writable to check a property first. Most enum members alias another
 * member's number, so the indexer receives only the number and cannot tell Clr_Final from Sealed.
 * Distinct values are 0 to 68 and 100 to 130. Because aliases share a value, ToString may print
 * any of their names, and a switch cannot hold case labels for two aliases of one value.
 */
namespace Elrevia.SCI
{
    /// <summary>
    /// enum of supported properties on SCI objects. not all properties are all settables.
    /// </summary>
    public enum SciProperty
    {
        /// <summary>
        /// Accessibility. Default - all
        /// </summary>
        Public = 0,
        /// <summary>
        /// Visibility levels are separate numbers, not bit flags: Protected | Internal gives 2 | 3
        /// = 3, which is Internal, so protected internal has its own member below.
        /// </summary>
        Private = 1,
        Protected = 2,
        Internal = 3,
        Protected_Internal = 4,
        Default = 5,
        Published = 6,

        /// <summary>
        /// Invariant
        /// </summary>
        Static = 7,

        /// <summary>
        /// member does not have to define Sealed property. It is Forbidden, unless there is Virtual property.
        /// Use to restrict further inheritance
        /// </summary>
        Sealed = 8,

        /// <summary>
        /// variant
        /// </summary>
        Abstract = 9,

        Virtual = 10,

        /// <summary>
        /// composite properties for getter/setter
        /// </summary>
        Const = 11,
        Override = 12,

        /// <summary>
        /// Hides implementation.
        /// </summary>
        New = 13,
        /// <summary>
        /// DelphiMessage aliases ReadOnly, so Message, MESSAGE and spMessage address 14 as well, as
        /// do Clr_InitOnly and CompoundReadOnly.
        /// </summary>
        ReadOnly = 14, Partial = 15,

        /// <summary>
        /// implies fixed buffer good excelent for unsafe code.
        /// </summary>
        Fixed = 16,
        Volatile = 17, Unsafe = 18, Explicit = 19, Implicit = 20, Operator = 21, Extern = 22,

        /// <summary>
        /// MethOverload, Overload, OVERLOAD and OP_Overloaded equal 23, but spIsOverload is a
        /// separate value, 117.
        /// </summary>
        Overloads = 23,

        WriteOnly = 24,

        /// <summary>
        /// Property of each class/metaclass
        /// </summary>
        Property_Default = 25,
        /// <summary>
        /// Constructor aliases Procedure, 27, while CONSTRUCTOR and Clr_Constructor alias
        /// Default_Constructor, 52; the spellings that differ only in case name different
        /// properties.
        /// </summary>
        WithEvents = 26, Procedure = 27,  EventInMethodForm = 28, Inline = 29, Mutable = 30, Dynamic = 31,
        /// <summary>
        /// DelphiStatic, 32, is distinct from Static, 7: ClassVar, Classmethod, CLASS_STATIC and
        /// spClass map here, while STATIC, IsStatic and SIDL_GLOBAL map to Static.
        /// </summary>
        DelphiStatic = 32,
        ClassHelper = 33, ClassOf = 34, ThreadVar = 35, ResString = 36, Register = 37,

        Pascal = 38, CDecl = 39, StdCall = 40, SafeCall = 41, Pure = 42, Anonymous = 43,
        /// <summary>
        /// Parameter_InOut, 46, and Parameter_ByRef, 47, differ: SIDL_VAR_PARAM and INOUT map to
        /// InOut, while var, Ref and IS_REF map to ByRef.
        /// </summary>
        Parameter_In = 44, Parameter_Out = 45, Parameter_InOut = 46, Parameter_ByRef = 47, Parameter_ByValue = 48,
        /// <summary>
        /// Default_Constructor, 52, and ImplicitVisibility, 53, end the first sequential run;
        /// NotPresent and NO_VISIBILITY reuse 53.
        /// </summary>
        Parameter_Optional = 49, Parameter_Params = 50, Parameter_Const = 51, Default_Constructor = 52, ImplicitVisibility = 53,
        // this is needed for real old class properties support
        Clr_Public = Public, Clr_Private = Private, Clr_Family = Protected, Clr_Assembly = Internal, Clr_FamilyOrAssembly = Protected_Internal,
        /// <summary>
        /// Clr_Final and Clr_Sealed both equal 8, and Clr_AbstractClass and Clr_Abstract both equal
        /// 9, so class and member forms are not told apart.
        /// </summary>
        Clr_Static = Static, Clr_Sealed = Sealed, Clr_Final = Sealed, Clr_AbstractClass = Abstract, Clr_Abstract = Abstract,
        Clr_Virtual = Virtual, Clr_Literal = Const, Clr_Override = Override, Clr_NewSlot = New, Clr_InitOnly = ReadOnly,
        MethOverload = Overloads,
        /// <summary>
        /// Shadows aliases New, 13, as do Hidden, HIDES, REINTRODUCE and spReintroduce.
        /// </summary>
        Shadows = New, DelphiMessage = ReadOnly,
        Assembly = Internal,
        IS_REF = Parameter_ByRef, IS_OUT = Parameter_Out,
        /// <summary>
        /// spManaged takes its own value, 54, unrelated to spNonManaged, which aliases Extern, 22.
        /// </summary>
        spManaged = 54,
        Clr_Ref = Parameter_ByRef, Clr_Out = Parameter_Out, Ref = Parameter_ByRef, Out = Parameter_Out,
        // 001's class browser labels a Delphi routine that reports no result (031: procedure, constructor, destructor)
        // without a return type
        Clr_Constructor = Default_Constructor, Constructor = Procedure,
        /// <summary>
        /// SCI_PROPERTY_KIND_VALUE_TYPE aliases Sealed, so testing it reads the same flag as
        /// Sealed, Final and LEAF.
        /// </summary>
        EXTENDED = ClassHelper, STATIC = Static, IS_DEFAULT = Property_Default, SCI_PROPERTY_KIND_VALUE_TYPE = Sealed,
        spPublic = Public, spPrivate = Private, spProtected = Protected, spInternal = Internal, spProtectedInternal = Protected_Internal,
        spEntryPoint = Published, spAbstract = Abstract, spDefault = Property_Default, spFinal = Sealed, spHidden = New,
        /// <summary>
        /// spSecurity aliases Const, 11, as do Init and Clr_Literal.
        /// </summary>
        spNonManaged = Extern, spOverride = Override, spPartial = Partial, spSecurity = Const, spStatic = Static, spVirtual = Virtual,
        StrictPrivate = 55, StrictProtected = 56,
        Locked = 57, Module = 58, Form = 59, IsFunctionResultDeclared = 60, IsConstructorImplicit = 61, FromInterface = 62,
        ABSTRACT = Abstract, OVERRIDE = Override, VIRTUAL = Virtual, PRIVATE = Private, PROTECTED = Protected, HIDES = New, SEALED = Sealed,
        staticProperty = Static, publicProperty = Public, protectedProperty = Protected, internalProperty = Internal, LOCKED = Locked,
        IsConst = Const, IsThreadvar = ThreadVar, IsPascal = Pascal, IsStdcall = StdCall, IsSafecall = SafeCall, IS_IMPLICIT = Implicit, IsStatic = Static, IsVirtual = Virtual,
        IS_OPERATOR = Operator, DYNAMIC = Dynamic, SCI_PROPERTY_REF = Parameter_ByRef, SCI_PROPERTY_OUT = Parameter_Out, SCI_PROPERTY_FINAL = Sealed,
        OVERRIDES = Override, MODULE = Module, FORM = Form, IS_FUNCTION_RESULT_DECLARED = IsFunctionResultDeclared,
        IS_CONSTRUCTOR_IMPLICIT = IsConstructorImplicit, IS_CLASS_REFERENCE = ClassOf, IS_CLASS_HELPER = ClassHelper,
        HAS_PRIVATE_VISIBILITY = Private, HAS_GLOBAL_VISIBILITY = Public, FROMINTERFACE = FromInterface, DEFAULT_CONSTRUCTOR = Default_Constructor, CONST = Const,
        SciProperty_Public = Public, SciProperty_Private = Private, SciProperty_Protected = Protected, SciProperty_Published = Published,
        SciProperty_ProtectedInternal = Protected_Internal, SciProperty_Internal = Internal, SciProperty_ReadOnly = ReadOnly,
        Access_Public = Public, Access_Private = Private, Access_Protected = Protected, Access_Friend = Internal, Access_Anything = Default,
        AccessPublic = Public, AccessPrivate = Private, AccessProtected = Protected, AccessInternal = Internal, AccessInternalProtected = Protected_Internal,
        ProtectedInternal = Protected_Internal, TypeFinal = Sealed, TypeAbstract = Abstract, Final = Sealed, Init = Const, Params = Parameter_Params,
        /// <summary>
        /// Indexer aliases Property_Default, 25; Destructor, 63, and Member, 64, are new values.
        /// </summary>
        Indexer = Property_Default, Destructor = 63, Member = 64,
        CLASSHELPER = ClassHelper, CONSTRUCTOR = Default_Constructor, EXPLICIT = Explicit, EXTERN = Extern, FINAL = Sealed, HIDING = New,
        INLINE = Inline, INTERNAL = Internal, MESSAGE = DelphiMessage, OPERATOR = Operator, OVERLOAD = Overloads, OVERRIDDEN = Override, PUBLIC = Public,
        READONLY = ReadOnly, REINTRODUCE = New, SIDL_GLOBAL = Static, SIDL_OUT_PARAM = Parameter_Out, SIDL_REF_PAR_ = Parameter_ByRef,
        SIDL_VAR_PARAM = Parameter_InOut, UNSAFE = Unsafe, VALUED = Parameter_Optional, WRITEONLY = WriteOnly,
        ANONYMOUSROUTINE = Anonymous,
        /// <summary>
        /// GENERATED_VAR, 68, is the highest value before the jump to 100.
        /// </summary>
        DLLIMPORT = 65, FORWARD = 66, FRIEND = 67, GENERATED_VAR = 68,
        // Delphi properties that have no bit among the first 64
        CanNotHaveTypeInDeclaration = 100, ClassVarSpecific, GroupName, Invalid, NonEmpty, None, SY_VISIBILITY,
        /// <summary>
        /// These continue the implicit count after CanNotHaveTypeInDeclaration = 100: SY_VISIBILITY
        /// is 106, so sp32Bits is 107 and spVarArgs ends at 126.
        /// </summary>
        sp32Bits, spApi, spAssembler, spDepricated, spDesignOnly, spExperimental, spExport, spForward, spGenericHintDeprecated,
        spGenericHintLibrary, spIsOverload, spLocal, spNewSlot, spNotification, spPlatform, spReloadable, spResolutionStub,
        spRuntime, spTipoTest, spVarArgs,
        /// <summary>
        /// These are explicit aliases; an unassigned member placed after them would take the
        /// preceding alias's value plus one, not 127, so the next new value is written as spVarArgs
        /// + 1.
        /// </summary>
        CLASS_STATIC = DelphiStatic, CONSTANT = Parameter_Const, ClassVar = DelphiStatic, Classmethod = DelphiStatic,
        DEFAULT_VISIBILITY = Default, DelphiStrictPrivate = StrictPrivate, DelphiStrictProtected = StrictProtected,
        IMPLICIT = Implicit, IN = Parameter_In, INOUT = Parameter_InOut, ImplicitPassedOut = Parameter_Out,
        ImplicitlyPassedByReference = Parameter_ByRef, IsHelper = ClassHelper, Message = DelphiMessage, NotPresent = ImplicitVisibility,
        Out_Property = Parameter_Out, Overload = Overloads, PACKAGE_VISIBILITY = Internal, PRIVATE_VISIBILITY = Private,
        PROTECTED_VISIBILITY = Protected, PUBLIC_VISIBILITY = Public, PUBLISHED_VISIBILITY = Published, ParamArray = Parameter_Params,
        PrivateScope = Private, PublicInternal = Internal, Ref_Property = Parameter_ByRef, Reintroduce = New,
        ResourceString = ResString, ReturningActionType = Procedure, STRICT_PRIVATE_VISIBILITY = StrictPrivate, Safecall = SafeCall,
        /// <summary>
        /// Strict aliases StrictPrivate, 55, so it never selects StrictProtected.
        /// </summary>
        StaticClass = Static, Stdcall = StdCall, Strict = StrictPrivate, Strict_Private = StrictPrivate, Strict_Protected = StrictProtected,
        /// <summary>
        /// Unknown and spNull alias Default, 5, not None, which is 105; a zero-initialized
        /// SciProperty reads as Public.
        /// </summary>
        Unknown = Default, VirtualDynamic = Dynamic, constant = Parameter_Const, spClass = DelphiStatic, spDynamic = Dynamic,
        spExternal = Extern, spHelper = ClassHelper, spInline = Inline, spIsDefault = Property_Default, spIsOperator = Operator,
        spMessage = DelphiMessage, spNull = Default, spOverload = Overloads, spPackage = Internal, spProcedure = Procedure,
        spPublished = Published, spReintroduce = New, spStrictPrivate = StrictPrivate, spStrictProtected = StrictProtected,
        spVirtualAbstract = Abstract, var = Parameter_ByRef,
        B_CLASS = ClassOf, B_HELPER = ClassHelper,
        // Spellings of the model performers (037)
        SCI_PUBLIC = Public, SCI_PRIVATE = Private, SCI_PROTECTED = Protected, SCI_INTERNAL = Internal, PUBLISHED = Published, NO_VISIBILITY = ImplicitVisibility,
        NEW = New, EXTERNAL = Extern, LEAF = Sealed, Pure_virtual = Abstract, VOLATILE = Volatile, READ_ONLY = ReadOnly, READ_ONLY_MODIFIER = ReadOnly,
        WRITE_ONLY = WriteOnly, OP_Overloaded = Overloads, IsSub = Procedure, SETSubroutine = Procedure,
        Property_in = Parameter_In, Property_out = Parameter_Out, Property_ref = Parameter_ByRef, Property_byval = Parameter_ByValue,
        Property_const = Parameter_Const, Property_optional = Parameter_Optional, Property_params = Parameter_Params,
        /// <summary>
        /// IsNotImplemented is spVarArgs + 1 = 127; MIXIN and NativeInterface follow as 128 and
        /// 129.
        /// </summary>
        IsNotImplemented = spVarArgs + 1, MIXIN, NativeInterface,
        // Spellings of the class diagram (008)
        OperatorOverload = Operator, PureAttribute = Pure,
        // Spellings of the design patterns (004)
        IS_REFERENCE_PARAMETER = Parameter_ByRef, IS_PARAM_ARRAY_PARAMETER = Parameter_Params, IS_OUTPUT_PARAMETER = Parameter_Out, IS_CONSTANT_PARAMETER = Parameter_Const,
        IS_OPTIONAL_PARAMETER = Parameter_Optional, InputParameter = Parameter_In, OutputParameter = Parameter_Out, OutDirection = Parameter_Out,
        /// <summary>
        /// ReadOnlyParameter aliases Parameter_Const, 51, not ReadOnly, 14.
        /// </summary>
        InputOutputParameter = Parameter_InOut, Optional = Parameter_Optional, ReadOnlyParameter = Parameter_Const, ParameterArray = Parameter_Params,
        Keyword = Parameter_ByValue, ProtectedInt = Protected_Internal, Hidden = New, CompoundReadOnly = ReadOnly, IsProcedure = Procedure,
        /// <summary>
        /// IsAttribute aliases Pure, 42, and trsciphIS_USER is NativeInterface + 1 = 130, the
        /// highest value.
        /// </summary>
        IsAttribute = Pure, INDEXER = Property_Default, trsciphIS_USER = NativeInterface + 1
    }

    /// <summary>
    /// Properties of SCI  objects relevant to particular language or compiler.
    /// </summary>
    public interface SciProperties
    {
        // get/set property.
        // exception is thrown if inapropriate property is set or get.
        //  use CanSet/Readable/Writable to check
        //  can be sed
        bool this[SciProperty property] { get; set; }

        // return true if specified property may be set to specified value
        bool CanSet(SciProperty property, bool value);

        ///<S:TestingApiExcludeMethod/>
        // return true if specified property may be read.
        bool Readable(SciProperty property);

        ///<S:TestingApiExcludeMethod/>
        // return true if specified property may be set
        bool Writable(SciProperty property);
    }
}
