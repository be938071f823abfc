/*
 * Defines a 64-bit flag set for declaration modifiers drawn from .NET, unmanaged interface, Delphi
 * and VB parameter conventions. Many later names alias earlier bits, and group masks combine
 * related bits for masking. Several members share a bit (Const and Clr_Literal on bit 11,
 * DelphiMessage and Clr_InitOnly on bit 14), so a set bit cannot show which alias was meant.
 */
using System;

namespace Elrevia.SCI.Impl.Common.Source
{
  [Flags]
  public enum SciPropertiesAsFlags : ulong
  {
    /// <summary>
    /// HasFlag(None) is true for any value, so test for an empty set with equality instead.
    /// </summary>
    None = 0,

    /*======================================================================
    *
    * The lower bits indices of 0-31 are for the .NET flags that do not have
    * the 0x00000xxx mask.
    *
    *======================================================================*/
    #region .NET language .NET properties

    // System.Reflection.MethodAttributes
    // access
    Clr_Public = 1 << 0,
    /// <summary>
    /// Each access level has its own bit, so one value can hold several; the Visibility group masks
    /// all of them.
    /// </summary>
    Clr_Private = 1 << 1,
    Clr_Family = 1 << 2,
    Clr_Assembly = 1 << 3,
    Clr_FamilyOrAssembly = 1 << 4,

    /// <summary>
    /// Bits 5 and 6 are skipped here because Default and Published use them further down.
    /// </summary>
    Clr_Static = 1 << 7,
    Clr_Sealed= 1 << 8,
    Clr_Abstract = 1 << 9,
    Clr_Virtual = 1 << 10,
    Clr_Literal = 1 << 11,
    Clr_Override = 1 << 12,
    Clr_NewSlot = 1 << 13,
    Clr_InitOnly = 1 << 14,
    /// <summary>
    /// Pure needs 1ul because an int shift count is taken modulo 32, so 1 &lt;&lt; 42 would give 1
    /// &lt;&lt; 10, the Clr_Virtual bit.
    /// </summary>
    Pure = 1ul << 42,

    // fields
    Volatile = 1 << 17,
    Unsafe = 1 << 18,
    Explicit = 1 << 19,
    Implicit = 1 << 20,
    Operator = 1 << 21,
    Extern = 1 << 22,
    /// <summary>
    /// Const is an alias, not a new bit, so Structural picks up Clr_Literal through it.
    /// </summary>
    Const = Clr_Literal,

    #endregion

    /*======================================================================
    *
    *  Unmanaged I/F flags
    *
    *======================================================================*/
    #region Unmanaged Method Flags

    //
    // Due to the nature of IDL interops, C# has a limited set of method
    // flags supported.  Use DynamicOverloads for the rest.
    //
    Overloads = 1 << 23,

    // prop kinds
    WriteOnly = 1 << 24,
    Property_Default = 1 << 25,

    // event kinds
    WithEvents = 1 << 26,

    #endregion

    #region Unmanaged Language Modifiers


    Procedure = 1 << 27,

    // reuse Clr_NewSlot
    Shadows = Clr_NewSlot,
    /// <summary>
    /// Default is bit 5, is also named Unknown and counts as part of Visibility.
    /// </summary>
    Default = 1 << 5,

    EventInMethodForm = 1 << 28,

    /*======================================================================
    *
    *  Unmanaged I/F delphi flags
    *
    *======================================================================*/
    Dynamic = 1u << 31,
    /// <summary>
    /// Dynamic uses 1u because the int 1 &lt;&lt; 31 is negative and cannot become a ulong
    /// constant; bits from 32 up need 1ul.
    /// </summary>
    DelphiStatic = 1ul << 32,
    /// <summary>
    /// Bit 14 is also Clr_InitOnly, so a Delphi message method and an init-only member carry the
    /// same bit.
    /// </summary>
    DelphiMessage = 1 << 14,
    ClassHelper = 1ul << 33,
    ClassOf = 1ul << 34,

    // For WinRT D Language
    MethOverload = Overloads,

    #endregion

    #region Unmanaged Visibility -- mapping to .NET and Delphi

    Published = 1 << 6,
    ThreadVar = 1ul << 35,
    ResString = 1ul << 36,
    Register = 1ul << 37,
    Pascal = 1ul << 38,
    CDecl = 1ul << 39,
    StdCall = 1ul << 40,
    SafeCall = 1ul << 41,

    // for D lang:
    Partial = 1 << 15, // entity is partly declared, other part somewhere else
    Fixed = 1 << 16, // elements have fixed sizes, not variant type

    #endregion

    #region Unmanged VB Parameter modifiers

    /// <summary>
    /// The parameter bits sit at 45, 47 and 49 to 51, and IN (44) and INOUT (46) fill the gaps
    /// among the aliases below.
    /// </summary>
    Parameter_Out = 1ul << 45,
    Parameter_ByRef = 1ul << 47,
    Parameter_Optional = 1ul << 49,
    Parameter_Params = 1ul << 50,
    Parameter_Const = 1ul << 51,

    #endregion

    #region Miscellaneous Flags

    ImplicitVisibility = 1ul << 53,

    #endregion

    #region Delphi spellings (bit n stands for SciProperty n)

    /// <summary>
    /// These spellings reuse existing bits, so Final equals Sealed and Out equals OUT, and
    /// Enum.ToString may print any name that shares a value.
    /// </summary>
    Public = Clr_Public, Private = Clr_Private, Protected = Clr_Family, Internal = Clr_Assembly, Unknown = Default,
    StrictPrivate = 1ul << 55, StrictProtected = 1ul << 56,
    Static = Clr_Static, Sealed = Clr_Sealed, Final = Clr_Sealed, Abstract = Clr_Abstract, Virtual = Clr_Virtual,
    Override = Clr_Override, Reintroduce = Shadows, Overload = Overloads, ClassVar = DelphiStatic, Old_Static = DelphiStatic,
    Message_ = DelphiMessage, ResourceString = ResString, Stdcall = StdCall, Safecall = SafeCall, Cdecl = CDecl,
    Return = Procedure, Indexer = Property_Default,
    Var = Parameter_ByRef, Out = Parameter_Out, OUT = Parameter_Out, ConstParam = Parameter_Const, CONSTANT = Parameter_Const,
    /// <summary>
    /// ConstRef sets bits 47 and 51, so HasFlag(ConstRef) is true only when both are present, and a
    /// value with ConstParam alone does not match.
    /// </summary>
    ConstRef = Parameter_Const | Parameter_ByRef, IN = 1ul << 44, INOUT = 1ul << 46,
    ParameterPassedByReference = Parameter_ByRef, ParameterPassedIn = IN, ParameterPassedOut = Parameter_Out,
    SCI_PROPERTY_NONE = None, SCI_PROPERTY_PUBLIC = Clr_Public, SCI_PROPERTY_KIND_DELPHI_unitclass = Clr_Static,

    // Delphi flags with no SciProperty of their own
    SCI_PROPERTY_INTERFACE = 1ul << 30, ABSOLUTE = 1ul << 43, VISIBLE_OUTSIDE_OWNER = 1ul << 48,
    NO_STANDARD_PARAMETER_PASSING = 1ul << 52, ProcessThreadRelatedDirectiveOne = 1ul << 54,
    ProcessThreadRelatedDirectiveTwo = 1ul << 57, Instance = 1ul << 58, Field = 1ul << 59, HasTypeEx = 1ul << 60,
    /// <summary>
    /// Delayed shares bit 63 with Assembler, which becomes the sign bit if the value is cast to
    /// long.
    /// </summary>
    Class = 1ul << 61, Attribute = 1ul << 62, Assembler = 1ul << 63, Delayed = Assembler,

    // groups
    Visibility = Clr_Public | Clr_Private | Clr_Family | Clr_Assembly | Clr_FamilyOrAssembly | Default | Published | StrictPrivate | StrictProtected,
    /// <summary>
    /// Visibility covers bits 0 to 6 plus 55 and 56; for example, (Clr_Public | Clr_Static) &amp;
    /// Visibility is 129 &amp; mask, which gives 1, Clr_Public.
    /// </summary>
    AccessLevel = Visibility,
    Structural = Clr_Static | Clr_Sealed | Clr_Abstract | DelphiStatic | Const,
    /// <summary>
    /// Shadows is bit 13, the same as Clr_NewSlot, so NewSlot values also match this group, and
    /// Clr_Abstract is in Structural as well.
    /// </summary>
    VirtualSpecSupport = Clr_Virtual | Clr_Override | Clr_Abstract | Dynamic | Overloads | Shadows,
    CannotRefactor_Properties = Visibility | Structural | ThreadVar | ResString,

    #endregion
  }
}
