
namespace com.elrevia.sapient.apt
{
/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptExpression_Fields : AptObject_Fields
{
  public new const int ADDITIVE_EXPRESSION = ADD_EXPRESSION;
  public new const int ADDRESS_OF = ADDRESS_OF_EXPRESSION;
  public new const int ADD_ACCESS_EXPRESSION = ADD_EVENT_EXPRESSION;
  public new const int ASSIGN = ASSIGNMENT_EXPRESSION;
  public new const int ASSIGN_EXPRESSION = ASSIGNMENT_EXPRESSION;
  public new const int BASE_EXPRESSION = SUPER_EXPRESSION;
  public new const int BOOLEAN_LITERAL = BOOLEAN_LITERAL_EXPRESSION;
  public new const int CAST = CAST_EXPRESSION;
  public new const int CCAST = CONST_CAST_EXPRESSION;
  public new const int CHARACTER_LITERAL = CHAR_LITERAL_EXPRESSION;
  public new const int CLASS_IDENTIFIER_EXPRESSION = CLASS_ACCESS_EXPRESSION;
  public new const int COMMA = COMMA_EXPRESSION;
  public new const int DOUBLE_LITERAL = DOUBLE_LITERAL_EXPRESSION;
  public new const int EQ = EQ_EXPRESSION;
  public new const int EQUALS = EQ_EXPRESSION;
  public new const int EXTENDED_ASSIGNMENT_EXPRESSION = ASSIGNMENT_ADD_EXPRESSION;
  public new const int FLOAT_LITERAL = FLOAT_LITERAL_EXPRESSION;
  public new const int IDENTIFIER_EXPRESSION = FORMAL_PARAMETER_ACCESS_EXPRESSION;
  public new const int INDIRECTION = INDIRECT_EXPRESSION;
  public new const int INEGER64_LITERAL = LONG_LITERAL_EXPRESSION;
  public new const int INSTANCEOF_EXPRESSION = IS_EXPRESSION;
  public new const int INTEGER_LITERAL = INT_LITERAL_EXPRESSION;
  public new const int LENGTH_EXPRESSION = SIZEOF_EXPRESSION;
  public new const int LITERAL_DOUBLE = DOUBLE_LITERAL_EXPRESSION;
  public new const int LITERAL_FLOAT = FLOAT_LITERAL_EXPRESSION;
  public new const int LITERAL_INT = INT_LITERAL_EXPRESSION;
  public new const int LITERAL_LONG = LONG_LITERAL_EXPRESSION;
  public new const int LITERAL_STRING = STRING_LITERAL_EXPRESSION;
  public new const int LOCAL_VARIABLE = LOCAL_VARIABLE_ACCESS_EXPRESSION;
  public new const int LOGICAL_COMPLEMENT = LNOT_EXPRESSION;
  public new const int METHOD_CALL = METHOD_CALL_EXPRESSION;
  public new const int NE = NE_EXPRESSION;
  public new const int NOT_EQUALS = NE_EXPRESSION;
  public new const int NULL_LITERAL = NULL_LITERAL_EXPRESSION;
  public new const int PARAMETER_ACCESS_EXPRESSION = FORMAL_PARAMETER_ACCESS_EXPRESSION;
  public new const int PRE_DECREMENT_EXPRESSION = PRE_DEC_EXPRESSION;
  public new const int PRE_INCREMENT_EXPRESSION = PRE_INC_EXPRESSION;
  public new const int RCAST = REINTERPRET_CAST_EXPRESSION;
  public new const int READ_ACCESS_EXPRESSION = GET_PROPERTY_EXPRESSION;
  public new const int REMOVE_ACCESS_EXPRESSION = REMOVE_EVENT_EXPRESSION;
  public new const int RETURN = RETURN_STATEMENT;
  public new const int SELF_EXPRESSION = THIS_EXPRESSION;
  public new const int SIMPLE_ASSIGNMENT_EXPRESSION = ASSIGNMENT_EXPRESSION;
  public new const int STRING_LITERAL = STRING_LITERAL_EXPRESSION;
  public new const int TODO_RESERVED = BAD_EXPRESSION;
  public new const int TYPE_ACCESS_EXPRESSION = TYPEOF_EXPRESSION;
  public new const int TYPE_EXPRESSION = TYPEOF_EXPRESSION;
  public new const int UNARY_MINUS = AptObject_Fields.MINUS_EXPRESSION;
  public new const int VARIABLE_ACCESS_EXPRESSION = FIELD_ACCESS_EXPRESSION;
  public new const int WRITE_ACCESS_EXPRESSION = SET_PROPERTY_EXPRESSION;
  public new const int ADD = ADD_EXPRESSION;
  // binary + and - (the converter's spellings); the unary kinds are UNARY_MINUS and AptObject_Fields.PLUS_EXPRESSION
  public new const int PLUS_EXPRESSION = ADD_EXPRESSION;
  public new const int MINUS_EXPRESSION = SUB_EXPRESSION;
  public new const int ASSIGNMENT = ASSIGNMENT_EXPRESSION;
  public new const int FIELD_ACCESS = FIELD_ACCESS_EXPRESSION;
  public new const int GE = GE_EXPRESSION;
  public new const int GT = GT_EXPRESSION;
  public new const int INSTANCEOF = IS_EXPRESSION;
  public new const int LANGUAGE_CSHARP = CSHARP_LANGUAGE;
  public new const int LANGUAGE_C_CPP = CPP_LANGUAGE;
  public new const int LANGUAGE_JAVA = JAVA_LANGUAGE;
  public new const int LE = LE_EXPRESSION;
  public new const int LT = LT_EXPRESSION;
  public new const int MIN = MINUS_EXPRESSION;
  public new const int POSTFIX_DECREMENT = POST_DEC_EXPRESSION;
  public new const int POSTFIX_INCREMENT = POST_INC_EXPRESSION;
  public new const int PREFIX_DECREMENT = PRE_DEC_EXPRESSION;
  public new const int PREFIX_INCREMENT = PRE_INC_EXPRESSION;
  public new const int SHIFT_LEFT = SL_EXPRESSION;
  public new const int SHIFT_LEFT_ASSIGNMENT = ASSIGNMENT_SL_EXPRESSION;
  public new const int SHIFT_RIGHT = SR_EXPRESSION;
  public new const int SHIFT_RIGHT_ASSIGNMENT = ASSIGNMENT_SR_EXPRESSION;
  public new const int SHIFT_RIGHT_LOGICAL = BSR_EXPRESSION;
  public new const int SHIFT_RIGHT_LOGICAL_ASSIGNMENT = ASSIGNMENT_BSR_EXPRESSION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptType_Fields : AptObject_Fields
{
  public new const int BOOLEAN = BOOLEAN_TYPE;
  public new const int I1 = BYTE_TYPE;
  public new const int U1 = UBYTE_TYPE;
  public new const int I2 = SHORT_TYPE;
  public new const int U2 = USHORT_TYPE;
  public new const int I4 = INT_TYPE;
  public new const int U4 = UINT_TYPE;
  public new const int I8 = LONG_TYPE;
  public new const int U8 = ULONG_TYPE;
  public new const int R4 = FLOAT_TYPE;
  public new const int R8 = DOUBLE_TYPE;
  public new const int INTEGER = NULL_TYPE + 1;
  public new const int INTEGRAL_TYPE = INT_TYPE;
  public new const int POINTER = POINTER_TYPE;
  public new const int REFERENCE = PACKAGE_TYPE + 2;
  public new const int USER_DEFINED = CLASS_TYPE;
  public new const int VOID = VOID_TYPE;
  public new const int BAD = BAD_TYPE;
  public new const int BYTE = BYTE_TYPE;
  public new const int UBYTE = UBYTE_TYPE;
  public new const int SHORT = SHORT_TYPE;
  public new const int USHORT = USHORT_TYPE;
  public new const int CHAR = CHAR_TYPE;
  public new const int INT = INT_TYPE;
  public new const int UINT = UINT_TYPE;
  public new const int LONG = LONG_TYPE;
  public new const int ULONG = ULONG_TYPE;
  public new const int FLOAT = FLOAT_TYPE;
  public new const int DOUBLE = DOUBLE_TYPE;
  public new const int DECIMAL = DECIMAL_TYPE;
  public new const int NULL = NULL_TYPE;
  public new const int AST_PACKAGE = PACKAGE_TYPE;
  public new const int ARRAY = ARRAY_TYPE;
  public new const int CLASS = CLASS_TYPE;
  public new const int ENUM = ENUM_TYPE;
  public new const int INTERFACE = INTERFACE_TYPE;
  public new const int LANGUAGE_C_CPP = CPP_LANGUAGE;
  public new const int LANGUAGE_JAVA = JAVA_LANGUAGE;
  public new const int LONG_OBJECT = LONG_TYPE;
  public new const int OBJECT = CLASS_TYPE;
  public new const int STRING = STRUCT_TYPE;
  public new const int THISINSTANCE = INTERFACE_TYPE;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptDeclaration_Fields : AptObject_Fields
{
  public new const int CATCH_PARAMETER = CATCH_CLAUSE;
  public new const int CONST_MOD = AptModifier_Fields.CONST;
  public new const int LOCAL_VARIABLE = DECLARATION_STATEMENT;
  public new const int VARIABLE = FIELD_DECLARATION;
  public new const int CLASS = CLASS_DECLARATION;
  public new const int CLASS_TEMPLATE = CLASS_DECLARATION;
  public new const int CONSTRUCTOR = CONSTRUCTOR_DECLARATION;
  public new const int DELEGATE = DELEGATE_DECLARATION;
  public new const int DESTRUCTOR = DESTRUCTOR_DECLARATION;
  public new const int ENUM = ENUM_DECLARATION;
  public new const int FIELD = FIELD_DECLARATION;
  public new const int INITIALIZER = CLASS_INITIALIZER_DECLARATION;
  public new const int INTERFACE = INTERFACE_DECLARATION;
  public new const int JAVA = JAVA_LANGUAGE;
  public new const int LANG_JAVA = JAVA_LANGUAGE;
  public new const int MEMBER_TEMPLATE = METHOD_DECLARATION;
  public new const int METHOD = METHOD_DECLARATION;
  public new const int PROPERTY = PROPERTY_DECLARATION;
  public new const int STRUCT = STRUCT_DECLARATION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptStatement_Fields : AptObject_Fields
{
  public new const int BREAK = BREAK_STATEMENT;
  public new const int CATCH = CATCH_CLAUSE;
  public new const int CONTINUE = CONTINUE_STATEMENT;
  public new const int FOR = FOR_STATEMENT;
  public new const int IF_ELSE = IF_STATEMENT;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptLoopStatement_Fields : AptObject_Fields
{
  public new const int FOR = FOR_STATEMENT;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptVariable_Fields : AptObject_Fields
{
  public new const int FIELD = FIELD_DECLARATION;
  public new const int LOCAL_VARIABLE = LOCAL_VARIABLE_DECLARATION;
  public new const int PARAMETER = FORMAL_PARAMETER_DECLARATION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptElement_Fields : AptObject_Fields
{
  public new const int CPP = CPP_LANGUAGE;
  public new const int DOT_NET = CSHARP_LANGUAGE | VBNET_LANGUAGE | MSIL_LANGUAGE;
  public new const int LANGUAGE_JAVA = JAVA_LANGUAGE;
  public new const int LANGUAGE_SHARP = CSHARP_LANGUAGE;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptPackage_Fields : AptObject_Fields
{
  public new const int NAMESPACEPACKAGE = PACKAGE_DECLARATION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptUnaryExpression_Fields : AptObject_Fields
{
  public new const int DECREMENT_OPERATOR = PRE_DEC_EXPRESSION;
  public new const int INCREMENT_OPERATOR = PRE_INC_EXPRESSION;
  public new const int POSTDECREMENT_OPERATOR = POST_DEC_EXPRESSION;
  public new const int POSTINCREMENT_OPERATOR = POST_INC_EXPRESSION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptInheritance_Fields : AptObject_Fields
{
  public new const int KIND_EXTENDS = INHERITANCE_DECLARATION;
  public new const int MOD_FINAL = AptModifier_Fields.FINAL;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptAnalyzer_Fields : AptObject_Fields
{
  public new const int MOD_PARAMETER = FORMAL_PARAMETER_DECLARATION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptKind : AptObject_Fields
{
  public new const int AND_ASSIGN_EXPRESSION = ASSIGNMENT_BAND_EXPRESSION;
  public new const int ASSIGN_EXPRESSION = ASSIGNMENT_EXPRESSION;
  public new const int BITWISE_EXPRESSION = BAND_EXPRESSION;
  public new const int COMPLEMANENT_EXPRESSION = BNOT_EXPRESSION;
  public new const int CONDITIONAL_AND_EXPRESSION = LAND_EXPRESSION;
  public new const int CONDITIONAL_OR_EXPRESSION = LOR_EXPRESSION;
  public new const int CONSTRUCTOR = CONSTRUCTOR_DECLARATION;
  public new const int DESTRUCTOR = DESTRUCTOR_DECLARATION;
  public new const int FIELD = FIELD_DECLARATION;
  public new const int LITERAL_EXPRESSION = INT_LITERAL_EXPRESSION;
  public new const int METHOD = METHOD_DECLARATION;
  public new const int NAME_EXPRESSION = FIELD_ACCESS_EXPRESSION;
  public new const int OR_ASSIGN_EXPRESSION = ASSIGNMENT_BOR_EXPRESSION;
  public new const int PARAM_DECL = FORMAL_PARAMETER_DECLARATION;
  public new const int PROPERTY = PROPERTY_DECLARATION;
  public new const int PROPERTY_ACCESS = GET_PROPERTY_EXPRESSION;
  public new const int SELF_PROPERTY_ACCESS = SET_PROPERTY_EXPRESSION;
  public new const int SUPER = SUPER_EXPRESSION;
  public new const int SUPER_KEYWORD_EXPRESSION = SUPER_EXPRESSION;
  public new const int THIS = THIS_EXPRESSION;
  public new const int XOR_ASSIGN_EXPRESSION = ASSIGNMENT_BXOR_EXPRESSION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class APTKind : AptObject_Fields
{
  public new const int ARRAYACCESS = ARRAY_ACCESS_EXPRESSION;
  public new const int ASSIGN = ASSIGNMENT_EXPRESSION;
  public new const int BLOCK = COMPOUND_STATEMENT;
  public new const int CLASS = CLASS_DECLARATION;
  public new const int POSTDECREMENT = POST_DEC_EXPRESSION;
  public new const int POSTINCREMENT = POST_INC_EXPRESSION;
  public new const int PREDECREMENT = PRE_DEC_EXPRESSION;
  public new const int PREINCREMENT = PRE_INC_EXPRESSION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptObjectConstants : AptObject_Fields
{
  public new const int ADDRESS_OF = ADDRESS_OF_EXPRESSION;
  public new const int CAST_TEST = AS_EXPRESSION;
  public new const int EXPR_ADDITION = ADD_EXPRESSION;
  public new const int EXPR_ARRAY_ACCESS = ARRAY_ACCESS_EXPRESSION;
  public new const int EXPR_ARRAY_CREATION = ARRAY_CREATION_EXPRESSION;
  public new const int EXPR_ARRAY_INIT = ARRAY_INITIALIZER_EXPRESSION;
  public new const int EXPR_ASGADD = ASSIGNMENT_ADD_EXPRESSION;
  public new const int EXPR_ASGBITAND = ASSIGNMENT_BAND_EXPRESSION;
  public new const int EXPR_ASGBITOR = ASSIGNMENT_BOR_EXPRESSION;
  public new const int EXPR_ASGBITXOR = ASSIGNMENT_BXOR_EXPRESSION;
  public new const int EXPR_ASGDIV = ASSIGNMENT_DIV_EXPRESSION;
  public new const int EXPR_ASGMUL = ASSIGNMENT_MUL_EXPRESSION;
  public new const int EXPR_ASGPOW = ASSIGNMENT_POWER_EXPRESSION;
  public new const int EXPR_ASGREM = ASSIGNMENT_MOD_EXPRESSION;
  public new const int EXPR_ASGSHL = ASSIGNMENT_SL_EXPRESSION;
  public new const int EXPR_ASGSHR = ASSIGNMENT_SR_EXPRESSION;
  public new const int EXPR_ASGSUB = ASSIGNMENT_SUB_EXPRESSION;
  public new const int EXPR_ASGUSHR = ASSIGNMENT_BSR_EXPRESSION;
  public new const int EXPR_ASSIGN = ASSIGNMENT_EXPRESSION;
  public new const int EXPR_BIT_AND = BAND_EXPRESSION;
  public new const int EXPR_BIT_OR = BOR_EXPRESSION;
  public new const int EXPR_BIT_XOR = BXOR_EXPRESSION;
  public new const int EXPR_BOOLEAN = BOOLEAN_LITERAL_EXPRESSION;
  public new const int EXPR_BOOL_AND = LAND_EXPRESSION;
  public new const int EXPR_BOOL_NOT = LNOT_EXPRESSION;
  public new const int EXPR_BOOL_OR = LOR_EXPRESSION;
  public new const int EXPR_CAST = CAST_EXPRESSION;
  public new const int EXPR_CHAR = CHAR_LITERAL_EXPRESSION;
  public new const int EXPR_COMMA = COMMA_EXPRESSION;
  public new const int EXPR_COMMENT = COMMENT;
  public new const int EXPR_COMPLEMENT = BNOT_EXPRESSION;
  public new const int EXPR_CONDITIONAL = CONDITIONAL_EXPRESSION;
  public new const int EXPR_DECLARATION_ACCESS = METHOD_ACCESS_EXPRESSION;
  public new const int EXPR_DELETE = DELETE_EXPRESSION;
  public new const int EXPR_DIV = DIV_EXPRESSION;
  public new const int EXPR_DOUBLE = DOUBLE_LITERAL_EXPRESSION;
  public new const int EXPR_EQ = EQ_EXPRESSION;
  public new const int EXPR_EVAL_RESULT = VALUE_EXPRESSION;
  public new const int EXPR_FIELD_REF = FIELD_ACCESS_EXPRESSION;
  public new const int EXPR_FLOAT = FLOAT_LITERAL_EXPRESSION;
  public new const int EXPR_GEQ = GE_EXPRESSION;
  public new const int EXPR_GT = GT_EXPRESSION;
  public new const int EXPR_IN = IN_EXPRESSION;
  public new const int EXPR_INT = INT_LITERAL_EXPRESSION;
  public new const int EXPR_INVOKE_CONSTRUCTOR = CONSTRUCTOR_INVOCATION_EXPRESSION;
  public new const int EXPR_INVOKE_DIRECT = DELEGATE_EXPRESSION;
  public new const int EXPR_INVOKE_STATIC = -1; // a kind no node takes: every call is METHOD_CALL_EXPRESSION, and BAD_EXPRESSION is no call
  public new const int EXPR_INVOKE_VIRTUAL = METHOD_CALL_EXPRESSION;
  public new const int EXPR_LEQ = LE_EXPRESSION;
  public new const int EXPR_LONG = LONG_LITERAL_EXPRESSION;
  public new const int EXPR_LT = LT_EXPRESSION;
  public new const int EXPR_MUL = MUL_EXPRESSION;
  public new const int EXPR_NEG = MINUS_EXPRESSION;
  public new const int EXPR_NEQ = NE_EXPRESSION;
  public new const int EXPR_NEW_INSTANCE = OBJECT_CREATION_EXPRESSION;
  public new const int EXPR_NULL = NULL_LITERAL_EXPRESSION;
  public new const int EXPR_PATH = CLASS_ACCESS_EXPRESSION;
  public new const int EXPR_POST_DEC = POST_DEC_EXPRESSION;
  public new const int EXPR_POST_INC = POST_INC_EXPRESSION;
  public new const int EXPR_POW = POWER_EXPRESSION;
  public new const int EXPR_PRE_DEC = PRE_DEC_EXPRESSION;
  public new const int EXPR_PRE_INC = PRE_INC_EXPRESSION;
  public new const int EXPR_PROPERTY_ACCESS = GET_PROPERTY_EXPRESSION;
  public new const int EXPR_PROPERTY_INVOCATION = SET_PROPERTY_EXPRESSION;
  public new const int EXPR_REF_SUPER = SUPER_EXPRESSION;
  public new const int EXPR_REF_THIS = THIS_EXPRESSION;
  public new const int EXPR_REM = MOD_EXPRESSION;
  public new const int EXPR_ROOT = INT_DIV_EXPRESSION;
  public new const int EXPR_SHL = SL_EXPRESSION;
  public new const int EXPR_SHR = SR_EXPRESSION;
  public new const int EXPR_STRING = STRING_LITERAL_EXPRESSION;
  public new const int EXPR_SUBTRACTION = SUB_EXPRESSION;
  public new const int EXPR_UNSIGNED_INT = UINT_LITERAL_EXPRESSION;
  public new const int EXPR_UNSIGNED_LONG = ULONG_LITERAL_EXPRESSION;
  public new const int EXPR_UPL = PLUS_EXPRESSION;
  public new const int EXPR_USHR = BSR_EXPRESSION;
  public new const int EXPR_VAR_REF = LOCAL_VARIABLE_ACCESS_EXPRESSION;
  public new const int EXPR_VAR_SET = FORMAL_PARAMETER_ACCESS_EXPRESSION;
  public new const int INDIRECT = INDIRECT_EXPRESSION;
  public new const int INSTANCE_OF = IS_EXPRESSION;
  public new const int INTER_SIZEOF = SIZEOF_EXPRESSION;
  public new const int STMT_RETURN = RETURN_STATEMENT;
  public new const int TYPEID_EQ = TYPEID_EQ_EXPRESSION;
  public new const int TYPE_BYTE = BYTE_TYPE;
  public new const int TYPE_CHARACTER = CHAR_TYPE;
  public new const int TYPE_SHORT = SHORT_TYPE;
  public new const int TYPE_UNSIGNED_BYTE = UBYTE_TYPE;
  public new const int TYPE_UNSIGNED_SHORT = USHORT_TYPE;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptKinds : AptObject_Fields
{
  // the model node takes MODEL (ROOT), the kind the metric survey and the audit manager look for
  public new const int AptCompilationUnit = MODEL;
  public new const int AptFinallyClause = FINALLY_CLAUSE;
  public new const int AptForeachStatement = FOREACH_STATEMENT;
  public new const int AptIfStatement = IF_STATEMENT;
  public new const int AptImport = IMPORT;
  public new const int AptIndirectExpression = INDIRECT_EXPRESSION;
  public new const int AptInheritance = INHERITANCE_DECLARATION;
  public new const int AptMethod = METHOD_DECLARATION;
  public new const int AptModifier = MODIFIER;
  public new const int AptObjectCreationExpression = OBJECT_CREATION_EXPRESSION;
  public new const int AptProperty = PROPERTY_DECLARATION;
  public new const int AptRangeExpression = RANGE_EXPRESSION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class NodeKind : AptObject_Fields
{
  public new const int ANONYMOUS_CLASS = CLASS_DECLARATION;
  public new const int ARRAY_CREATION = ARRAY_CREATION_EXPRESSION;
  public new const int ARRAY_INITIALIZER = ARRAY_INITIALIZER_EXPRESSION;
  public new const int ASSIGN = ASSIGNMENT_EXPRESSION;
  public new const int ASSIGN_AND = ASSIGNMENT_BAND_EXPRESSION;
  public new const int ASSIGN_DIVIDE = ASSIGNMENT_DIV_EXPRESSION;
  public new const int ASSIGN_MINUS = ASSIGNMENT_SUB_EXPRESSION;
  public new const int ASSIGN_MULTIPLY = ASSIGNMENT_MUL_EXPRESSION;
  public new const int ASSIGN_OR = ASSIGNMENT_BOR_EXPRESSION;
  public new const int ASSIGN_PLUS = ASSIGNMENT_ADD_EXPRESSION;
  public new const int ASSIGN_REMAINDER = ASSIGNMENT_MOD_EXPRESSION;
  public new const int ASSIGN_SHIFT_LEFT = ASSIGNMENT_SL_EXPRESSION;
  public new const int ASSIGN_SHIFT_RIGHT = ASSIGNMENT_SR_EXPRESSION;
  public new const int ASSIGN_UNSIGNED_SHIFT_RIGHT = ASSIGNMENT_BSR_EXPRESSION;
  public new const int ASSIGN_XOR = ASSIGNMENT_BXOR_EXPRESSION;
  public new const int CAST = CAST_EXPRESSION;
  public new const int EQUAL = EQ_EXPRESSION;
  public new const int LAMBDA = DELEGATE_EXPRESSION;
  public new const int LITERAL = INT_LITERAL_EXPRESSION;
  public new const int NOT_EQUAL = NE_EXPRESSION;
  public new const int POST_DECREMENT = POST_DEC_EXPRESSION;
  public new const int POST_INCREMENT = POST_INC_EXPRESSION;
  public new const int PRE_DECREMENT = PRE_DEC_EXPRESSION;
  public new const int PRE_INCREMENT = PRE_INC_EXPRESSION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AstConstants : AptObject_Fields
{
  public new const int KIND_BITWISE_AND = BAND_EXPRESSION;
  public new const int KIND_BITWISE_OR = BOR_EXPRESSION;
  public new const int KIND_CAST_EXPRESSION = CAST_EXPRESSION;
  public new const int KIND_CATCH_PARAMETER = LOCAL_VARIABLE_DECLARATION;
  public new const int KIND_DECLARATION_STATEMENT = DECLARATION_STATEMENT;
  public new const int KIND_EMPTY_STATEMENT = EMPTY_STATEMENT;
  public new const int KIND_LABEL_STATEMENT = LABEL;
  public new const int KIND_LOGICAL_AND = LAND_EXPRESSION;
  public new const int KIND_LOGICAL_OR = LOR_EXPRESSION;
  public new const int KIND_LOOP_STATEMENT = FOR_STATEMENT;
  public new const int KIND_METHOD = METHOD_DECLARATION;
  public new const int KIND_SHIFT_LEFT = SL_EXPRESSION;
  public new const int KIND_SHIFT_LEFT_ASSIGN = ASSIGNMENT_SL_EXPRESSION;
  public new const int KIND_SHIFT_RIGHT = SR_EXPRESSION;
  public new const int KIND_SHIFT_RIGHT_ASSIGN = ASSIGNMENT_SR_EXPRESSION;
  public new const int KIND_SHIFT_RIGHT_CS = BSR_EXPRESSION;
  public new const int KIND_SHIFT_RIGHT_CS_ASSIGN = ASSIGNMENT_BSR_EXPRESSION;
  public new const int KIND_USING_STATEMENT = USING_STATEMENT;
  public new const int KIND_VARIABLE = LOCAL_VARIABLE_DECLARATION;
  public new const int KIND_VARIABLE_PARAMETER = FORMAL_PARAMETER_DECLARATION;
  public new const int LANGUAGE_CSHARP = CSHARP_LANGUAGE;
  public new const int MF_OBC_AUDIT_DEACTIVATE = AptModifier_Fields.UNNAMED;
  public new const int PRIMITIVE_INT64 = LONG_TYPE;
  public new const int PRIMITIVE_UINT64 = ULONG_TYPE;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptTypeKinds : AptObject_Fields
{
  public new const int ANONYMOUS_CLASS = CLASS_TYPE + 100;
  public new const int CLASS = CLASS_DECLARATION;
  public new const int CONSTRUCTOR = CONSTRUCTOR_DECLARATION;
  public new const int INNER_CLASS = CLASS_TYPE + 101;
  public new const int METHOD = METHOD_DECLARATION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptConstants_Fields : AptObject_Fields
{
  public const int JAVA = JAVA_LANGUAGE;
  public const int CSHARP = CSHARP_LANGUAGE;
  public const int MSIL = MSIL_LANGUAGE;
  public const int VBNET = VBNET_LANGUAGE;
  public const int DELPHI = DELPHI_LANGUAGE;
  public const int CPP = CPP_LANGUAGE;
  public const int FIELD = FIELD_DECLARATION;
  public const int FIELD_ACCESS = FIELD_ACCESS_EXPRESSION;
  public const int VARIABLE_ACCESS = LOCAL_VARIABLE_ACCESS_EXPRESSION;
  public const int ASSIGN_EXPRESSION = ASSIGNMENT_EXPRESSION;
  public const int INTEGER_LITERAL = INT_LITERAL_EXPRESSION;
  public const int CHARACTER_TYPE = CHAR_TYPE;
  /// <summary>
  /// Enum constants are built as fields; this kind is never built, so the accessor's checks
  /// against it never hold for a variable.
  /// </summary>
  public const int ENUM_CONSTANT = AptRuleKinds.EB_ENUM_CONSTANT;
}

/// <summary>
/// The other spellings the files use for node kinds, languages and the parameter-passing bits.
/// </summary>
public partial class AptObject_Fields
{
  public const int FILE = COMPILATION_UNIT;
  public const int ROOT = MODEL;
  public const int PACKAGE = PACKAGE_DECLARATION;
  public const int PARAMETER = FORMAL_PARAMETER_DECLARATION;
  public const int LANGUAGE_CPP = CPP_LANGUAGE;
  public const int LANGUAGE_CS = CSHARP_LANGUAGE;
  public const int LANGUAGE_DELPHI = DELPHI_LANGUAGE;
  public const int LANGUAGE_JAVA = JAVA_LANGUAGE;
  public const int LANGUAGE_VB_NET = VBNET_LANGUAGE;
  public const int LANGUAGE_MIXED = ANY_LANGUAGE;
  public const int F_SIDL_IN = (1 << 15);
  public const int F_SIDL_OUT = (1 << 14);
  public const int ARRAY = ARRAY_TYPE;
  public const int BUFFER = ARRAY_TYPE;
  public const int CLASS_CAST_EXPR = CAST_EXPRESSION;
  public const int INTERFACE = INTERFACE_DECLARATION;
  public const int JCSHARP = JAVA_LANGUAGE | CSHARP_LANGUAGE;
  public const int METHOD = METHOD_DECLARATION;
  public const int NOT = LNOT_EXPRESSION;
  public const int STRING_CONSTANT = STRING_LITERAL_EXPRESSION;
  public const int STRUCTURE = STRUCT_DECLARATION;
  public const int VARIABLE = LOCAL_VARIABLE_DECLARATION;
  public const int XEQ = EQ_EXPRESSION;
  public const int XGE = GE_EXPRESSION;
  public const int XGT = GT_EXPRESSION;
  public const int XLE = LE_EXPRESSION;
  public const int XLT = LT_EXPRESSION;
  public const int XNE = NE_EXPRESSION;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptSource : AptObject_Fields
{
  public new const int CPP = CPP_LANGUAGE;
  public new const int CSHARP = CSHARP_LANGUAGE;
  public new const int DELPHI = DELPHI_LANGUAGE;
  public new const int JAVA = JAVA_LANGUAGE;
  public new const int VBNET = VBNET_LANGUAGE;
}

/// <summary>
/// Node kinds under the names one group of files uses for them; the values are AptObject_Fields kinds.
/// </summary>
public class AptLanguageKind : AptObject_Fields
{
  public new const int LANGUAGE_C_SHARP = CSHARP_LANGUAGE;
}

/// <summary>
/// Parameter-passing and default-property modifiers under the names the converter uses.
/// </summary>
public struct AptModifiers_Fields
{
  public const int MODIFIER_DEFAULT = AptModifier_Fields.PROPERTY_DEFAULT;
  public const int MODIFIER_IN = AptModifier_Fields.REF;
  public const int MODIFIER_OUT = AptModifier_Fields.OUT;
}

/// <summary>
/// Node kinds and languages under the names the naming and operator rules use; the values are
/// AptObject_Fields kinds. The Delphi and Java kinds this tree never builds (procedure, library,
/// program, unit, enum constant, java package) get values of their own outside the kind ranges,
/// so the rules' switches can still tell them apart.
/// </summary>
public class AptRuleKinds : AptObject_Fields
{
  public const int EB_PACKAGE = -2;
  public const int EB_PROCEDURE = -3;
  public const int EB_LIBRARY = -4;
  public const int EB_PROGRAM = -5;
  public const int EB_UNIT = -6;
  public const int EB_ENUM_CONSTANT = -7;
  public const int EB_NAMESPACE = PACKAGE_DECLARATION;
  public const int EB_MODULE = MODULE_DECLARATION;
  public const int EB_ENUMERATION = ENUM_DECLARATION;
  public const int EB_CLASS = CLASS_DECLARATION;
  public const int EB_INTERFACE = INTERFACE_DECLARATION;
  public const int EB_COMPONENT = EVENT_DECLARATION;
  public const int EB_PROPERTY = PROPERTY_DECLARATION;
  public const int EB_METHOD = METHOD_DECLARATION;
  public const int EB_PARAMETER = FORMAL_PARAMETER_DECLARATION;
  public const int EB_LOCAL = LOCAL_VARIABLE_DECLARATION;
  public const int EB_FIELD = FIELD_DECLARATION;
  public const int EB_CAST = CAST_EXPRESSION;
  public const int EB_PLUS = ADD_EXPRESSION;
  public const int EB_MINUS = SUB_EXPRESSION;
  public const int EB_TIMES = MUL_EXPRESSION;
  public const int EB_DIVIDE = DIV_EXPRESSION;
  public const int EB_REMAINDER = MOD_EXPRESSION;
  public const int EB_PLUSPLUS_Y = PRE_INC_EXPRESSION;
  public const int EB_MINUSMINUS_Y = PRE_DEC_EXPRESSION;
  public const int EB_MINUSMINUS_N = POST_DEC_EXPRESSION;
  public const int EB_LSHIFT = SL_EXPRESSION;
  public const int EB_RSHIFT = SR_EXPRESSION;
  public const int EB_RSHIFTEX = BSR_EXPRESSION;
  public const int EB_AND = BAND_EXPRESSION;
  public const int EB_XOR = BXOR_EXPRESSION;
  public const int EB_OR = BOR_EXPRESSION;
  public const int EB_GT = GT_EXPRESSION;
  public const int EB_GE = GE_EXPRESSION;
  public const int EB_LT = LT_EXPRESSION;
  public const int EB_LE = LE_EXPRESSION;
  public const int EB_EQUAL_Y = EQ_EXPRESSION;
  public const int EB_NOT_EQUAL = NE_EXPRESSION;
  public const int EB_LOG_AND = LAND_EXPRESSION;
  public const int EB_LOG_OR = LOR_EXPRESSION;
  public const int EB_LOG_NOT = LNOT_EXPRESSION;
  public const int EB_INSTANCEOF_Y = IS_EXPRESSION;
  public const int EB_INT_LITERAL = INT_LITERAL_EXPRESSION;
  public const int EB_LONG_LITERAL = LONG_LITERAL_EXPRESSION;
  public const int EB_FLOAT_LITERAL = FLOAT_LITERAL_EXPRESSION;
  public const int EB_DOUBLE_LITERAL = DOUBLE_LITERAL_EXPRESSION;
  public const int LANG_JAVA = JAVA_LANGUAGE;
  public const int LANG_C_SHARP = CSHARP_LANGUAGE;
  public const int LANG_VB_NET = VBNET_LANGUAGE;
  public const int LANG_DELPHI = DELPHI_LANGUAGE;
  public const int LANG_CPP = CPP_LANGUAGE;
}
}
