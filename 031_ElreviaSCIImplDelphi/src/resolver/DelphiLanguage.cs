/*
 * Holds the name tables used to resolve Delphi type names and to recognise reserved words. The
 * static constructor first assigns the type-name fields, then builds the conversion rows from
 * them, and only then fills the lookup tables, because both fill methods read values that must
 * already be set. IsSimpleTypeName and getAliasedTypeQualifiedName map a bare type name as written
 * in source to a qualified name. TransformQN2Canonical maps a qualified name to its canonical
 * name, and IsKW checks the reserved-word table. Every lookup table ignores case.
 */
using System;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi.DCU;
using Elrevia.Globalization;

namespace Elrevia.SCI.Impl.Delphi.resolver
{
  public class DelphiLanguage
  {
    public const char  NS_separator='.';
    /// <summary>
    /// These fields are plain static strings, not readonly; reassigning one after type
    /// initialization leaves the already built conversion rows and lookup tables holding the old
    /// value.
    /// </summary>
    public static string TYPE_BOOL;
    public static string TYPE_BYTE;
    public static string TYPE_CHAR;
    public static string TYPE_DECIMAL;
    public static string TYPE_DOUBLE;
    public static string TYPE_FLOAT;
    public static string TYPE_INT;
    public static string TYPE_LONG;
    public static string TYPE_SBYTE;
    public static string TYPE_SHORT;
    public static string TYPE_UINT;
    public static string TYPE_ULONG;
    public static string TYPE_USHORT;
    public static string TYPE_STRING;
    public static string TYPE_OBJECT;
    public static string TYPE_TYPE;
    public static string TYPE_ARRAY;
    public static string TYPE_DELEGATE;

    public static string TYPE_ICLONEABLE;
    public static string TYPE_VALUETYPE;

    #region Delphi predefined types
    //Delphi predefined types
    public static string TYPE_DELPHI_PREFIX;
    public static string TYPE_DELPHI_NO_SYSTEM_PREFIX;
    public static string TYPE_DELPHI_LONGINT;
    public static string TYPE_DELPHI_LONGWORD;
    public static string TYPE_DELPHI_NATIVEINT;
    public static string TYPE_DELPHI_NATIVEUINT;
    public static string TYPE_DELPHI_ANSICHAR;
    public static string TYPE_DELPHI_WIDECHAR;
    public static string TYPE_DELPHI_PANSICHAR;
    public static string TYPE_DELPHI_PWIDECHAR;
    public static string TYPE_DELPHI_BYTEBOOL;
    public static string TYPE_DELPHI_WORDBOOL;
    public static string TYPE_DELPHI_LONGBOOL;
    public static string TYPE_DELPHI_REAL;
    public static string TYPE_DELPHI_EXTENDED;
    public static string TYPE_DELPHI_REAL48;
    public static string TYPE_DELPHI_COMP;
    public static string TYPE_DELPHI_SHORTSTRING;
    public static string TYPE_DELPHI_ANSISTRING;
    public static string TYPE_DELPHI_WIDESTRING;
    public static string TYPE_DELPHI_TINTERFACEDOBJECT;
    public static string TYPE_DELPHI_IINTERFACE;
    #endregion

    /// <summary>
    /// Field initializers, including Reserved at the bottom, run before this body, so the keyword
    /// table already exists when these assignments start.
    /// </summary>
    static DelphiLanguage()
      {
        TYPE_BOOL = "System.Boolean";
        TYPE_BYTE = "System.Byte";
        TYPE_CHAR = "System.Char";
        TYPE_DECIMAL = "System.Decimal";
        TYPE_DOUBLE = "System.Double";
        TYPE_FLOAT = "System.Single";
        TYPE_INT = "System.Int32";
        TYPE_LONG = "System.Int64";
        TYPE_SBYTE = "System.SByte";
        TYPE_SHORT = "System.Int16";
        TYPE_UINT = "System.UInt32";
        TYPE_ULONG = "System.UInt64";
        TYPE_USHORT = "System.UInt16";
        TYPE_STRING = "System.String";
        TYPE_OBJECT = "System.Object";
        TYPE_TYPE = "System.Type";
        TYPE_ARRAY = "System.Array";
        TYPE_DELEGATE = "System.Delegate";

        TYPE_ICLONEABLE = "System.ICloneable";
        TYPE_VALUETYPE = "System.ValueType";

        #region Delphi predefined types
        //Delphi predefined types
        TYPE_DELPHI_PREFIX = "elrevia.delphi.system.";

        TYPE_DELPHI_NO_SYSTEM_PREFIX = "elrevia.delphi.";
        TYPE_DELPHI_LONGINT = "elrevia.delphi.system.longint";
        TYPE_DELPHI_LONGWORD = "elrevia.delphi.system.longword";
        TYPE_DELPHI_NATIVEINT = "elrevia.delphi.system.nativeint";
        TYPE_DELPHI_NATIVEUINT = "elrevia.delphi.system.nativeuint";
        TYPE_DELPHI_ANSICHAR = "elrevia.delphi.system.ansichar";
        TYPE_DELPHI_WIDECHAR = "elrevia.delphi.system.widechar";
        TYPE_DELPHI_PANSICHAR = "elrevia.delphi.system.pansichar";
        TYPE_DELPHI_PWIDECHAR = "elrevia.delphi.system.pwidechar";
        TYPE_DELPHI_BYTEBOOL = "elrevia.delphi.system.bytebool";
        TYPE_DELPHI_WORDBOOL = "elrevia.delphi.system.wordbool";
        TYPE_DELPHI_LONGBOOL = "elrevia.delphi.system.longbool";
        TYPE_DELPHI_REAL = "elrevia.delphi.system.real";
        TYPE_DELPHI_EXTENDED = "elrevia.delphi.system.extended";
        TYPE_DELPHI_REAL48 = "elrevia.delphi.system.real48";
        TYPE_DELPHI_COMP = "elrevia.delphi.system.comp";
        TYPE_DELPHI_SHORTSTRING = "elrevia.delphi.system.shortstring";
        TYPE_DELPHI_ANSISTRING = "elrevia.delphi.system.ansistring";
        TYPE_DELPHI_WIDESTRING = "elrevia.delphi.system.widestring";
        TYPE_DELPHI_TINTERFACEDOBJECT = "elrevia.delphi.system.tinterfacedobject";
        TYPE_DELPHI_IINTERFACE = "elrevia.delphi.system.iinterface";
        #endregion

        // Each row pairs a source-level type name with the qualified name it resolves to, either a
        // System name or one under the Delphi system prefix. The array copies the current field
        // values, which is why it is built only after all the assignments above.
        conversion = new string[,] {
                                     {"Integer", TYPE_INT},
                                     {"Cardinal", TYPE_UINT},
                                     {"Byte", TYPE_BYTE},
                                     {"Shortint", TYPE_SBYTE},
                                     {"Word", TYPE_USHORT},
                                     {"Smallint", TYPE_SHORT},
                                     {"Int64", TYPE_LONG},
                                     {"Uint64", TYPE_ULONG},
                                     {"LongWord", TYPE_DELPHI_LONGWORD},
                                     {"NativeInt", TYPE_DELPHI_NATIVEINT},
                                     {"NativeUInt", TYPE_DELPHI_NATIVEUINT},
                                     {"Longint", TYPE_DELPHI_LONGINT},
                                     {"Char", TYPE_CHAR},
                                     {"Ansichar", TYPE_DELPHI_ANSICHAR},
                                     {"WideChar", TYPE_DELPHI_WIDECHAR},
                                     {"PAnsiChar", TYPE_DELPHI_PANSICHAR},
                                     {"PWideChar", TYPE_DELPHI_PWIDECHAR},
                                     {"Boolean", TYPE_BOOL},
                                     {"ByteBool", TYPE_DELPHI_BYTEBOOL},
                                     {"WordBool", TYPE_DELPHI_WORDBOOL},
                                     {"LongBool", TYPE_DELPHI_LONGBOOL},
                                     {"Single", TYPE_FLOAT},
                                     {"Double", TYPE_DOUBLE},
                                     {"Real", TYPE_DELPHI_REAL},
                                     {"Extended", TYPE_DELPHI_EXTENDED},
                                     {"Real48", TYPE_DELPHI_REAL48},
                                     {"Comp", TYPE_DELPHI_COMP},
                                     {"String", TYPE_STRING},
                                     {"ShortString", TYPE_DELPHI_SHORTSTRING},
                                     {"AnsiString", TYPE_DELPHI_ANSISTRING},
                                     {"WideString", TYPE_DELPHI_WIDESTRING},
                                     {"TObject", TYPE_OBJECT},
                                     {"TInterfacedObject", TYPE_DELPHI_TINTERFACEDOBJECT},
                                     {"IUnknown", TYPE_DELPHI_IINTERFACE}
                                   };
        // Order matters: fillSimpleTypes reads conversion, so it must run after the array is
        // built, and fillQN2Canonical reads the TYPE_ fields.
        SimpleTypes = fillSimpleTypes();
        QN2Canonical = fillQN2Canonical();
      }


    public static string[,] conversion;

    /// <summary>
    /// Case-insensitive map from bare type name to qualified name, so "integer" and "INTEGER" both
    /// give "System.Int32".
    /// </summary>
    static Hashtable SimpleTypes;

    static Hashtable fillSimpleTypes()
    {
      Hashtable t = new Hashtable(CaseInsensitiveHashCodeProvider.Default, CaseInsensitiveComparer.Default);

      // Length counts every cell of the two-column array, so half of it is the row count: 34 rows
      // give a Length of 68, and i runs from 0 to 33.
      for (int i = 0; i < conversion.Length / 2; i++)
      {
        // The indexer is used rather than Add, so a name repeated in conversion, compared without
        // case, keeps the later row instead of throwing.
        t[conversion[i, 0]] = conversion[i, 1];
      }

      return t;
    }

    /// <summary>
    /// A null name throws from Hashtable.ContainsKey.
    /// </summary>
    public static bool IsSimpleTypeName(string name)
    {
      return SimpleTypes.ContainsKey(name);
    }

    /// <summary>
    /// Gives null for unknown names. For example, "cardinal" gives "System.UInt32", and "LongWord"
    /// gives "elrevia.delphi.system.longword", which TransformQN2Canonical then turns into
    /// "System.UInt32".
    /// </summary>
    public static string getAliasedTypeQualifiedName(string predefinedType)
    {
      if (SimpleTypes.ContainsKey(predefinedType))
      {
        return (string)SimpleTypes[predefinedType];
      }
      return null;
    }

    #region KeyWords

    /// <summary>
    /// Every entry is lower case; matching still ignores case because the table below is built
    /// case-insensitively.
    /// </summary>
    public static string[] reserved_words = { "and",
                                                "else",
                                                "inherited",
                                                "packed",
                                                "then",

                                                "array",
                                                "end",
                                                "initialization",
                                                "procedure",
                                                "threadvar",

                                                "as",
                                                "except",
                                                "inline",
                                                "program",
                                                "to",

                                                "asm",
                                                "exports",
                                                "interface",
                                                "property",
                                                "try",

                                                "begin",
                                                "file",
                                                "is",
                                                "raise",
                                                "type",

                                                "case",
                                                "final",
                                                "label",
                                                "record",
                                                "unit",

                                                "class",
                                                "finalization",
                                                "library",
                                                "repeat",
                                                "unsafe",

                                                "const",
                                                "finally",
                                                "mod",
                                                "resourcestring",
                                                "until",

                                                "constructor",
                                                "for",
                                                "nil",
                                                "sealed",
                                                "uses",

                                                "destructor",
                                                "function",
                                                "not",
                                                "set",
                                                "var",

                                                "dispinterface",
                                                "goto",
                                                "object",
                                                "shl",
                                                "while",

                                                "div",
                                                "if",
                                                "of",
                                                "shr",
                                                "with",

                                                "do",
                                                "implementation",
                                                "or",
                                                "static",
                                                "xor",

                                                "downto",
                                                "in",
                                                "out",
                                                "string" };

    /// <summary>
    /// This initializer runs before the static constructor body and after reserved_words, because
    /// static field initializers run in text order; if it were moved above that array, it would
    /// enumerate null.
    /// </summary>
    private static Hashtable Reserved = fillReserved();


  static Hashtable fillReserved() {
    // Add throws on a duplicate key, so the word list must not repeat a word, even in a different
    // case. Values are left null because only key presence is checked.
    Hashtable hashtable = new Hashtable((IHashCodeProvider)CaseInsensitiveHashCodeProvider.Default, (IComparer)CaseInsensitiveComparer.Default);
    foreach (string existingPropertyValueCode in reserved_words)
      hashtable.Add((object) existingPropertyValueCode, (object) null);
    return hashtable;
  }

    public static bool IsKW(string name)
    {
      // The name must not be null, since ToLower is called on it. Either way, "Begin" and "BEGIN"
      // both count as reserved.
      return Reserved.ContainsKey(name.ToLower());
    }

    #endregion

    /// <summary>
    /// Maps Delphi-prefixed qualified names to canonical names. Several keys share one target, for
    /// example integer and longint both give System.Int32, so the mapping cannot be reversed.
    /// </summary>
    static private Hashtable QN2Canonical;

    static Hashtable fillQN2Canonical()
    {
      Hashtable t = new Hashtable(CaseInsensitiveHashCodeProvider.Default, CaseInsensitiveComparer.Default);

      t["elrevia.delphi.system.tobject"] = TYPE_OBJECT;

      t["elrevia.delphi.system.integer"] = TYPE_INT;
      t["elrevia.delphi.system.longint"] = TYPE_INT;
      t["elrevia.delphi.system.longword"] = TYPE_UINT;
      t["elrevia.delphi.system.cardinal"] = TYPE_UINT;
      t["elrevia.delphi.system.smallint"] = TYPE_SHORT;
      t["elrevia.delphi.system.int64"] = TYPE_LONG;
      t["elrevia.delphi.system.shortint"] = TYPE_SBYTE;

      // ansichar is mapped to the byte name, while widechar and char below map to the char name.
      t["elrevia.delphi.system.ansichar"] = TYPE_BYTE;
      t["elrevia.delphi.system.bytebool"] = TYPE_BOOL;
      t["elrevia.delphi.system.boolean"] = TYPE_BOOL;
      t["elrevia.delphi.system.wordbool"] = TYPE_BOOL;
      t["elrevia.delphi.system.longbool"] = TYPE_BOOL;

      t["elrevia.delphi.system.widechar"] = TYPE_CHAR;
      t["elrevia.delphi.system.char"] = TYPE_CHAR;

      // comp is mapped to the 64-bit integer name rather than to a floating-point name.
      t["elrevia.delphi.system.comp"] = TYPE_LONG;
      t["elrevia.delphi.system.double"] = TYPE_DOUBLE;
      t["elrevia.delphi.system.real"] = TYPE_DOUBLE;

      t["elrevia.delphi.system.string"] = TYPE_STRING;
      t["elrevia.delphi.system.widestring"] = TYPE_STRING;

      t["elrevia.delphi.system.tinterfacedobject"] = TYPE_OBJECT;

      // This is the only entry whose target is another Delphi name instead of a System name. The
      // result is not looked up again, so pchar yields the pwidechar name as it stands.
      t["elrevia.delphi.system.pchar"] = "elrevia.delphi.system.pwidechar";

      return t;
    }

    /// <summary>
    /// When an element is given, its name replaces the qualified argument. For a typedef with an
    /// original type, the original's reference text is used; otherwise the element's qualified name
    /// is used. A name with no table entry is returned unchanged. For example,
    /// "Elrevia.Delphi.System.Cardinal" gives "System.UInt32", and "MyUnit.TFoo" comes back as is.
    /// </summary>
    public static string TransformQN2Canonical(string qualified, SciElement elem)
    {
      // A non-null element takes precedence over the qualified argument, which is then ignored
      // entirely.
      if (elem != null)
      {
        DcuTypedef td = elem as DcuTypedef;
        // Only one level of typedef is followed: if the original type's reference text names
        // another alias, that alias is not resolved further.
        if (td != null && ((SciTypeDef)td).OriginalType != null)
        {
          qualified =  ((SciTypeDef)td).OriginalType.ReferenceText;
        }
        else
        {
          qualified = elem.QualifiedName;          
        }
      }
      // Several conversion targets have no entry here and pass through unchanged, such as
      // nativeint, extended, real48, shortstring, ansistring, pansichar, pwidechar and iinterface.
      // A null name, whether the argument, the element's name or the reference text, makes
      // ContainsKey throw.
      if (QN2Canonical.ContainsKey(qualified))
      {
        return (string)QN2Canonical[qualified];
      }
      return qualified;
    }
  }
}
