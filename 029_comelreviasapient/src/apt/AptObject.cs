
/*
 * Root contract that most node interfaces extend: each node reports an integer kind, its children
 * and parent, a source position, the enclosing method, class, compilation unit and model, and a
 * language code. Traversal goes through visit and visitChildren with an AptVisitor.
 * AptObject_Fields supplies two separate sets of named integer codes: node kinds grouped in
 * numeric ranges, and language flags. Both sets start at 0, so a raw number has meaning only once
 * you know which property produced it.
 */
namespace com.elrevia.sapient.apt
{
public interface AptObject
{

  /// <summary>
  /// A plain int; AptObject_Fields names integer codes in groups by hundreds, and getTranslatedKind
  /// below returns another int.
  /// </summary>
  int Kind
  { get; }

  /// <summary>
  /// Downward links as an array; getParent gives the upward link, so a walk can go in either
  /// direction.
  /// </summary>
  AptObject[] Children
  { get; }

  AptPosition Position
  { get; }

  AptMethod DeclaringMethod
  { get; }

  AptClass DeclaringClass
  { get; }

  AptCompilationUnit CompilationUnit
  { get; }
  string Text { get; }
  AptModel Model { get; }
  bool Reachable { get; }

  AptClass[] Exceptions { get; }

  /// <summary>
  /// PlatformObject and getUnderlyingObject both return plain object, so callers must cast the
  /// result.
  /// </summary>
  object PlatformObject { get; }
  /// <summary>
  /// A single int; the language codes in AptObject_Fields are one bit each, so a mask test works
  /// against a value of this shape.
  /// </summary>
  int Language { get; }
  bool DotNetLanguage { get; }

  int getTranslatedKind();

  AptObject getParent();

  AptPackage getPackage();

  /// <summary>
  /// visitChildren takes the same visitor type, so one visitor can be passed down through the tree.
  /// </summary>
  void visit(AptVisitor visitor);

  void visitChildren(AptVisitor vistor);

  AptDeclaration getTopScope();

  bool hasSources();

  object getUnderlyingObject();

  /// <summary>
  /// Returns an int identity hash, separate from the GetHashCode that every object has.
  /// </summary>
  int GetIdentityHashCode();
}

public partial class AptObject_Fields
{
  /// <summary>
  /// MODEL 0 to IMPORT 2 cover the top levels; statement, clause and label kinds follow from 3 to
  /// 29.
  /// </summary>
  public const int MODEL=0;
  public const int COMPILATION_UNIT=1;
  public const int IMPORT=2;
  public const int WHILE_STATEMENT=3;
  public const int TRY_STATEMENT=4;
  public const int SYNCHRONIZED_STATEMENT=5;
  public const int SWITCH_STATEMENT=6;
  public const int RETURN_STATEMENT=7;
  public const int THROW_STATEMENT=8;
  public const int IF_STATEMENT=9;
  public const int FOR_STATEMENT=10;
  public const int FOREACH_STATEMENT=11;
  public const int BREAK_STATEMENT=12;
  public const int GOTO_STATEMENT=13;
  public const int CASE_LABEL=14;
  public const int CATCH_CLAUSE=15;
  public const int FINALLY_CLAUSE=16;
  public const int COMPOUND_STATEMENT=17;
  public const int EMPTY_STATEMENT=18;
  public const int EXPRESSION_STATEMENT=19;
  public const int DECLARATION_STATEMENT=20;
  public const int FIXED_STATEMENT=21;
  public const int USING_STATEMENT=22;
  public const int SWITCH_GROUP=23;
  public const int DO_STATEMENT=24;
  public const int CONTINUE_STATEMENT=25;
  public const int ASSERT_STATEMENT=26;
  public const int LABEL=27;
  public const int UNTIL_STATEMENT=28;
  public const int WITH_STATEMENT=29;
  /// <summary>
  /// This block runs unbroken from 100 to 179, so a range test such as 100 &lt;= kind &amp;&amp;
  /// kind &lt;= 179 selects exactly its members.
  /// </summary>
  public const int CONSTRUCTOR_INVOCATION_EXPRESSION=100;
  public const int ARRAY_CREATION_EXPRESSION=101;
  public const int ARRAY_ACCESS_EXPRESSION=102;
  /// <summary>
  /// Assignment kinds run from 103 to 114, but ASSIGNMENT_POWER_EXPRESSION sits apart at 167, so a
  /// range test over 103 to 114 misses it.
  /// </summary>
  public const int ASSIGNMENT_EXPRESSION=103;
  public const int ASSIGNMENT_MUL_EXPRESSION=104;
  public const int ASSIGNMENT_DIV_EXPRESSION=105;
  public const int ASSIGNMENT_MOD_EXPRESSION=106;
  public const int ASSIGNMENT_ADD_EXPRESSION=107;
  public const int ASSIGNMENT_SUB_EXPRESSION=108;
  public const int ASSIGNMENT_SL_EXPRESSION=109;
  public const int ASSIGNMENT_SR_EXPRESSION=110;
  public const int ASSIGNMENT_BSR_EXPRESSION=111;
  public const int ASSIGNMENT_BAND_EXPRESSION=112;
  public const int ASSIGNMENT_BXOR_EXPRESSION=113;
  public const int ASSIGNMENT_BOR_EXPRESSION=114;
  public const int MUL_EXPRESSION=115;
  public const int DIV_EXPRESSION=116;
  public const int MOD_EXPRESSION=117;
  public const int ADD_EXPRESSION=118;
  public const int SUB_EXPRESSION=119;
  public const int SL_EXPRESSION=120;
  public const int SR_EXPRESSION=121;
  public const int BSR_EXPRESSION=122;
  public const int IS_EXPRESSION=123;
  public const int AS_EXPRESSION=124;
  public const int LT_EXPRESSION=125;
  public const int GT_EXPRESSION=126;
  public const int BAND_EXPRESSION=127;
  public const int BXOR_EXPRESSION=128;
  public const int BOR_EXPRESSION=129;
  public const int LAND_EXPRESSION=130;
  public const int LOR_EXPRESSION=131;
  public const int LE_EXPRESSION=132;
  public const int GE_EXPRESSION=133;
  public const int EQ_EXPRESSION=134;
  public const int NE_EXPRESSION=135;
  public const int CONDITIONAL_EXPRESSION=136;
  public const int METHOD_CALL_EXPRESSION=137;
  public const int OBJECT_CREATION_EXPRESSION=138;
  public const int FIELD_ACCESS_EXPRESSION=139;
  public const int LOCAL_VARIABLE_ACCESS_EXPRESSION=140;
  public const int FORMAL_PARAMETER_ACCESS_EXPRESSION=141;
  public const int SUPER_EXPRESSION=142;
  public const int THIS_EXPRESSION=143;
  public const int CAST_EXPRESSION=144;
  public const int IMPLICIT_CAST_EXPRESSION=145;
  public const int PLUS_EXPRESSION=146;
  public const int MINUS_EXPRESSION=147;
  public const int BNOT_EXPRESSION=148;
  public const int LNOT_EXPRESSION=149;
  public const int PRE_INC_EXPRESSION=150;
  public const int PRE_DEC_EXPRESSION=151;
  public const int POST_INC_EXPRESSION=152;
  public const int POST_DEC_EXPRESSION=153;
  public const int TYPEOF_EXPRESSION=154;
  public const int SIZEOF_EXPRESSION=155;
  public const int ARRAY_INITIALIZER_EXPRESSION=156;
  public const int VALUE_EXPRESSION=157;
  public const int UINT_LITERAL_EXPRESSION=158;
  public const int ULONG_LITERAL_EXPRESSION=159;
  public const int CLASS_ACCESS_EXPRESSION=160;
  public const int GET_PROPERTY_EXPRESSION=161;
  public const int SET_PROPERTY_EXPRESSION=162;
  public const int ADD_EVENT_EXPRESSION=163;
  public const int REMOVE_EVENT_EXPRESSION=164;
  public const int METHOD_ACCESS_EXPRESSION=165;
  public const int POWER_EXPRESSION=166;
  public const int ASSIGNMENT_POWER_EXPRESSION=167;
  public const int INT_DIV_EXPRESSION=168;
  public const int IN_EXPRESSION=169;
  public const int INDIRECT_EXPRESSION=170;
  public const int RANGE_EXPRESSION=171;
  public const int DELEGATE_EXPRESSION=172;
  public const int DELETE_EXPRESSION=173;
  public const int COMMA_EXPRESSION=174;
  public const int STATIC_CAST_EXPRESSION=175;
  public const int CONST_CAST_EXPRESSION=176;
  public const int REINTERPRET_CAST_EXPRESSION=177;
  public const int ADDRESS_OF_EXPRESSION=178;
  public const int BAD_EXPRESSION=179;
  /// <summary>
  /// This block runs unbroken from 200 to 211 and includes TYPEID_EQ_EXPRESSION at 211.
  /// </summary>
  public const int STRING_LITERAL_EXPRESSION=200;
  public const int CHAR_LITERAL_EXPRESSION=201;
  public const int DECIMAL_LITERAL_EXPRESSION=202;
  public const int INT_LITERAL_EXPRESSION=203;
  public const int LONG_LITERAL_EXPRESSION=204;
  public const int FLOAT_LITERAL_EXPRESSION=205;
  public const int DOUBLE_LITERAL_EXPRESSION=206;
  public const int NULL_LITERAL_EXPRESSION=207;
  public const int BOOLEAN_LITERAL_EXPRESSION=208;
  public const int DATE_LITERAL_EXPRESSION=209;
  public const int BAD_LITERAL_EXPRESSION=210;
  public const int TYPEID_EQ_EXPRESSION=211;
  /// <summary>
  /// Declaration kinds, unbroken from 300 to 318.
  /// </summary>
  public const int PACKAGE_DECLARATION=300;
  public const int CLASS_DECLARATION=301;
  public const int INTERFACE_DECLARATION=302;
  public const int STRUCT_DECLARATION=303;
  public const int LOCAL_VARIABLE_DECLARATION=304;
  public const int FORMAL_PARAMETER_DECLARATION=305;
  public const int FIELD_DECLARATION=306;
  public const int ENUM_DECLARATION=307;
  public const int EVENT_DECLARATION=308;
  public const int METHOD_DECLARATION=309;
  public const int PROPERTY_DECLARATION=310;
  public const int CONSTRUCTOR_DECLARATION=311;
  public const int DESTRUCTOR_DECLARATION=312;
  public const int DELEGATE_DECLARATION=313;
  public const int CLASS_INITIALIZER_DECLARATION=314;
  public const int MODULE_DECLARATION=315;
  public const int GENERIC_PARAMETER_DECLARATION=316;
  public const int CLASS_PART_DECLARATION=317;
  public const int INHERITANCE_DECLARATION=318;
  /// <summary>
  /// Built-in type kinds run from 400 to 416, including the bad, void and null entries.
  /// </summary>
  public const int BAD_TYPE=400;
  public const int VOID_TYPE=401;
  public const int BYTE_TYPE=402;
  public const int UBYTE_TYPE=403;
  public const int SHORT_TYPE=404;
  public const int USHORT_TYPE=405;
  public const int CHAR_TYPE=406;
  public const int INT_TYPE=407;
  public const int UINT_TYPE=408;
  public const int LONG_TYPE=409;
  public const int ULONG_TYPE=410;
  public const int FLOAT_TYPE=411;
  public const int DOUBLE_TYPE=412;
  public const int BOOLEAN_TYPE=413;
  public const int DATE_TYPE=414;
  public const int DECIMAL_TYPE=415;
  public const int NULL_TYPE=416;
  /// <summary>
  /// Kinds 500 to 508 cover declared and composite types; ATTRIBUTE, MODIFIER and COMMENT continue
  /// the same numbering at 509 to 511, so a 500s range test must stop at 508 to select only these
  /// type kinds.
  /// </summary>
  public const int CLASS_TYPE=500;
  public const int STRUCT_TYPE=501;
  public const int INTERFACE_TYPE=502;
  public const int ENUM_TYPE=503;
  public const int DELEGATE_TYPE=504;
  public const int EVENT_TYPE=505;
  public const int ARRAY_TYPE=506;
  public const int POINTER_TYPE=507;
  public const int PACKAGE_TYPE=508;
  public const int ATTRIBUTE=509;
  public const int MODIFIER=510;
  public const int COMMENT=511;
  /// <summary>
  /// Generic constraint kinds, 600 to 603.
  /// </summary>
  public const int REFERENCE_CONSTRAINT=600;
  public const int CLASS_CONSTRAINT=601;
  public const int STRUCT_CONSTRAINT=602;
  public const int NEW_CONSTRAINT=603;
  /// <summary>
  /// Language codes use their own numbering: each named language is one bit, UNKNOWN is 0 and ANY
  /// is -1, which has all bits set. The mask test (mask &amp; lang) != 0 with mask CSHARP|VBNET = 6
  /// accepts CSHARP 2 but not JAVA 1; ANY accepts every named language and UNKNOWN accepts none.
  /// These values overlap the kind codes, since JAVA_LANGUAGE and COMPILATION_UNIT are both 1.
  /// </summary>
  public const int UNKNOWN_LANGUAGE=0;
  public const int JAVA_LANGUAGE=1;
  public const int CSHARP_LANGUAGE=2;
  public const int VBNET_LANGUAGE=4;
  public const int MSIL_LANGUAGE=8;
  public const int DELPHI_LANGUAGE=16;
  public const int CPP_LANGUAGE=32;
  public const int ANY_LANGUAGE=-1;
}
}
