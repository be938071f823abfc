using System;

namespace Elrevia.SCI.Impl.Common.Source
{
  /// <summary>
  /// Members share bits on purpose, so flag tests may match more than one name.
  /// </summary>
  [Flags]
  public enum SciPropertiesAsFlags : ulong
  {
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
    /// Bits 0 to 4 hold one access level each, unlike the masked MethodAttributes values.
    /// </summary>
    Clr_Private = 1 << 1,
    Clr_Family = 1 << 2,
    Clr_Assembly = 1 << 3,
    Clr_FamilyOrAssembly = 1 << 4,

    Clr_Static = 1 << 7,
    Clr_Sealed= 1 << 8,
    Clr_Abstract = 1 << 9,
    Clr_Virtual = 1 << 10,
    Clr_Literal = 1 << 11,
    Clr_Override = 1 << 12,
    Clr_NewSlot = 1 << 13,
    Clr_InitOnly = 1 << 14,
    /// <summary>
    /// Uses bit 42, above the 32-bit range, so the 1ul literal is required.
    /// </summary>
    Pure = 1ul << 42,

    // fields
    Volatile = 1 << 17,
    Unsafe = 1 << 18,
    Explicit = 1 << 19,
    Implicit = 1 << 20,
    Operator = 1 << 21,
    Extern = 1 << 22,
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
    /// Bit 5 is the only bit left free between the access bits and Published.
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
    /// Bits from 32 up need ulong literals; an int shift would wrap to a low bit.
    /// </summary>
    DelphiStatic = 1ul << 32,
    /// <summary>
    /// Shares bit 14 with Clr_InitOnly, so the two are told apart only by language.
    /// </summary>
    DelphiMessage = 1 << 14,
    ClassHelper = 1ul << 33,
    ClassOf = 1ul << 34,

    // For WinRT D Language
    MethOverload = Overloads,

    #endregion

    #region Unmanaged Visibility -- mapping to .NET and Delphi

    /// <summary>
    /// Takes bit 6, next to Default, to stay within the low 32 bits.
    /// </summary>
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
    /// Parameter bits skip 46 and 48, leaving gaps for later modifiers.
    /// </summary>
    Parameter_Out = 1ul << 45,
    Parameter_ByRef = 1ul << 47,
    Parameter_Optional = 1ul << 49,
    Parameter_Params = 1ul << 50,
    Parameter_Const = 1ul << 51,

    #endregion

    #region Miscellaneous Flags

    /// <summary>
    /// Highest bit in use is 53; bits 54 to 63 are still free.
    /// </summary>
    ImplicitVisibility = 1ul << 53,

    #endregion
  }
}
