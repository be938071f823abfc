/*
 * Defines the integer codes that a C++ parser and the class browser share: comment-kind codes, a
 * 32-bit declaration word, and small index and id constants. The declaration word has two
 * readings, chosen by bit 0. When bit 0 is set, the value is a non-type entry such as a folder,
 * include, macro or comment. When it is clear, bits 1–9 give the type kind, bit 10 marks a forward
 * declaration, bits 11–21 hold modifiers, bits 22–27 hold variable and function flags, bits 28–29
 * hold access and bits 30–31 hold attributes. The masks pull each field out with a bitwise AND.
 */
namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{

/// <summary>
/// This class holds the parser constant values.
/// </summary>
public struct _CPPParserConstants
{

  // Must match the values specified in CPPParser.razor
  public const int COMMENT_TYPE_LINE                    = 0;
  /// <summary>
  /// Value 3 is the bit of 2 plus bit 0, so these comment kinds are distinct codes compared for
  /// equality, not flags to combine.
  /// </summary>
  public const int COMMENT_TYPE_MULTILINE               = 2;
  public const int COMMENT_TYPE_FORMAL                  = 3;

  // Must match the values specified in the C++/CLI .razor files
  // These values are stored in the Declaration.m_nDeclarationType property.

  // Must not conflict with values in .Net CPPParser.razor
  public const int NONTYPE_FLAG                         = 0b1; // 1

  /// <summary>
  /// Each non-type code is bit 0 plus one more bit. Bits 1–14 are reused by the type and modifier
  /// flags, for example 3 here against TYPE_ANONYMOUS at 2, so bit 0 must be checked before the
  /// rest is read.
  /// </summary>
  public const int NONTYPE_TODO_FOLDER                  = NONTYPE_FLAG | 0b0010; // 3
  public const int NONTYPE_INCLUDE_FOLDER               = NONTYPE_FLAG | 0b0100; // 5
  public const int NONTYPE_MACRO_FOLDER                 = NONTYPE_FLAG | 0b1000; // 9
  public const int NONTYPE_TODO                         = NONTYPE_FLAG | 0b0001_0000; // 17
  public const int NONTYPE_INCLUDE                      = NONTYPE_FLAG | 0b0010_0000; // 33
  /// <summary>
  /// Local and system includes keep the NONTYPE_INCLUDE bits, so (value &amp; NONTYPE_INCLUDE) ==
  /// NONTYPE_INCLUDE holds for 33, 97 and 161 alike; for example, 161 &amp; 33 = 33.
  /// </summary>
  public const int NONTYPE_INCLUDE_LOCAL                = NONTYPE_INCLUDE | 0b0100_0000; // 97
  public const int NONTYPE_INCLUDE_SYSTEM               = NONTYPE_INCLUDE | 0b1000_0000; // 161

  public const int NONTYPE_MACRO                        = NONTYPE_FLAG | 0b0001_0000_0000; // 257
  public const int NONTYPE_INTERNAL_ERROR_FOLDER        = NONTYPE_FLAG | 0b0010_0000_0000; // 513
  public const int NONTYPE_HIDDEN_DECLARATIONS_FOLDER   = NONTYPE_FLAG | 0b0100_0000_0000; // 1025
  public const int NONTYPE_COMMENT                      = NONTYPE_FLAG | 0b1000_0000_0000; // 2049
  public const int NONTYPE_PREPROCESSOR                 = NONTYPE_FLAG | 0b0001_0000_0000_0000; // 4097
  public const int NONTYPE_ERROR                        = NONTYPE_FLAG | 0b0010_0000_0000_0000; // 8193
  public const int NONTYPE_PREPROCESSOR_REGION          = NONTYPE_FLAG | 0b0100_0000_0000_0000; // 16385

  /// <summary>
  /// The sum is 1+2+4+8+512+1024 = 1551. Because bit 0 is in the mask, any non-type value ANDed
  /// with it gives at least 1, for example NONTYPE_TODO gives 17 &amp; 1551 = 1, so a folder shows
  /// only through one of the other bits.
  /// </summary>
  public const int NONTYPE_FOLDER_MASK                  = NONTYPE_TODO_FOLDER | NONTYPE_INCLUDE_FOLDER | NONTYPE_MACRO_FOLDER | NONTYPE_INTERNAL_ERROR_FOLDER | NONTYPE_HIDDEN_DECLARATIONS_FOLDER; // 1551
  /// <summary>
  /// Covers bits 0–14, which is 2^15 − 1 = 32767. Those bits overlap the type and modifier flags,
  /// so the result means something only when bit 0 is set.
  /// </summary>
  public const int NONTYPE_MASK                         = NONTYPE_FLAG | NONTYPE_TODO_FOLDER | NONTYPE_INCLUDE_FOLDER | NONTYPE_MACRO_FOLDER | NONTYPE_TODO | NONTYPE_INCLUDE | NONTYPE_INCLUDE_LOCAL | NONTYPE_INCLUDE_SYSTEM | NONTYPE_MACRO | NONTYPE_INTERNAL_ERROR_FOLDER | NONTYPE_COMMENT | NONTYPE_PREPROCESSOR | NONTYPE_ERROR | NONTYPE_HIDDEN_DECLARATIONS_FOLDER | NONTYPE_PREPROCESSOR_REGION; // 32767
  /// <summary>
  /// TYPE_ANONYMOUS is absent from both TYPE_MASK and TYPE_CONTAINER_MASK, so ANDing with those
  /// masks drops it.
  /// </summary>
  public const int TYPE_ANONYMOUS                       = 0b1 << 1;
  public const int TYPE_CLASS                           = 0b1 << 2;
  public const int TYPE_TEMPLATE                        = 0b1 << 3;
  public const int TYPE_STRUCT                          = 0b1 << 4;
  public const int TYPE_UNION                           = 0b1 << 5;
  public const int TYPE_ENUM                            = 0b1 << 6;
  public const int TYPE_TYPEDEF                         = 0b1 << 7;
  public const int TYPE_ENUM_MEMBER                     = 0b1 << 8;
  public const int TYPE_NAMESPACE                       = 0b1 << 9;
  public const int TYPE_CONTAINER_MASK                  = TYPE_CLASS | TYPE_TEMPLATE | TYPE_STRUCT | TYPE_UNION | TYPE_NAMESPACE;
  public const int TYPE_MASK                            = TYPE_CLASS | TYPE_TEMPLATE | TYPE_STRUCT | TYPE_UNION | TYPE_ENUM | TYPE_TYPEDEF | TYPE_ENUM_MEMBER | TYPE_NAMESPACE;
  public const int DECL_FORWARD                         = 0b1 << 10; // declaration is a forward declaration

  public const int MOD_CONST                            = 0b1 << 11;
  public const int MOD_VIRTUAL                          = 0b1 << 12;
  public const int MOD_AUTO                             = 0b1 << 13;
  public const int MOD_VOLATILE                         = 0b1 << 14;
  public const int MOD_MUTABLE                          = 0b1 << 15;
  public const int MOD_REGISTER                         = 0b1 << 16;
  public const int MOD_EXTERN                           = 0b1 << 17;
  public const int MOD_STATIC                           = 0b1 << 18;
  public const int MOD_INLINE                           = 0b1 << 19;
  public const int MOD_PURE                             = 0b1 << 20;
  public const int MOD_EXPLICIT                         = 0b1 << 21;
  public const int MOD_LAST                             = MOD_EXPLICIT;

  /// <summary>
  /// ((1 &lt;&lt; 22) − 1) keeps bits 0–21, and ~(MOD_CONST − 1) clears bits 0–10, which leaves
  /// bits 11–21: 4194303 − 2047 = 4192256. A modifier added above MOD_EXPLICIT falls outside this
  /// mask unless the expression changes.
  /// </summary>
  public const int MOD_MASK                             = ((MOD_EXPLICIT << 1) - 1) & (~(MOD_CONST - 1)); // 4192256

  public const int VAR_GENERIC                         = 0b1 << 22; // hard flag - decl's type is different from declaration type
  public const int VAR_FUNC_PTR                        = 0b1 << 23;

  public const int FUNC_CONSTRUCTOR                    = 0b1 << 24;
  public const int FUNC_DESTRUCTOR                     = 0b1 << 25;
  public const int FUNC_OPERATOR                       = 0b1 << 26;
  public const int FUNC_GENERIC                        = 0b1 << 27;
  public const int FUNC_LAST                           = FUNC_GENERIC;

  public const int FUNC_VAR_MASK                       = VAR_GENERIC | VAR_FUNC_PTR | FUNC_CONSTRUCTOR | FUNC_DESTRUCTOR | FUNC_OPERATOR | FUNC_GENERIC;
  /// <summary>
  /// Equals FUNC_VAR_MASK without the two VAR bits, 22 and 23.
  /// </summary>
  public const int FUNC_MASK                           = FUNC_CONSTRUCTOR | FUNC_DESTRUCTOR | FUNC_OPERATOR | FUNC_GENERIC;

  /// <summary>
  /// Access is a two-bit field at bits 28–29, not a set of separate flags. Private is 0, published
  /// is both bits, and ACCESS_MASK is 3 &lt;&lt; 28. Read the field as (value &amp; ACCESS_MASK)
  /// and compare it for equality, since a nonzero AND with ACCESS_PROTECTED is also true for
  /// published.
  /// </summary>
  public const int ACCESS_PRIVATE                      = 0b00 << 28;
  public const int ACCESS_PROTECTED                    = 0b01 << 28;
  public const int ACCESS_PUBLIC                       = 0b10 << 28;
  public const int ACCESS_PUBLISHED                    = 0b11 << 28;
  public const int ACCESS_LAST                         = ACCESS_PUBLIC;
  public const int ACCESS_MASK                         = ACCESS_PRIVATE | ACCESS_PROTECTED | ACCESS_PUBLIC;

  public const int ATTRIB_FINAL                        = 0b01 << 30;
  /// <summary>
  /// 1 &lt;&lt; 31 is the sign bit, so this value is int.MinValue, -2147483648, and any declaration
  /// word that carries it is negative.
  /// </summary>
  public const int ATTRIB_DEPRECATED                   = unchecked((int)0b1 << 31);
  public const int ATTRIB_LAST                         = ATTRIB_DEPRECATED;
  public const int ATTRIB_MASK                         = ATTRIB_FINAL | ATTRIB_DEPRECATED;

  public const int DECL_DATA_INDEX_FUNC_SIGNATURE      = 1;
  public const int DECL_DATA_INDEX_FUNC_RETTYPE        = 2;
  public const int DECL_DATA_INDEX_TOSTRING            = 3;

  /// <summary>
  /// Shares index 2 with DECL_DATA_INDEX_FUNC_RETTYPE, so what slot 2 holds depends on whether the
  /// declaration is a function or a variable.
  /// </summary>
  public const int DECL_DATA_INDEX_VAR_TYPE            = 2;

  public const int DECL_ID_SELF                        = 0;
  public const int DECL_ID_MATCHING_DECL               = 1;
}
}
