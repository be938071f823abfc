/*
 * Named string keys for element properties used during export, such as NAME, which XmlPlugin
 * passes to getPropertyValue to log a model's name. The fields are static readonly rather than
 * const, so they cannot serve as case labels in a switch, and the struct has no instance data.
 * Most keys start with $ or @, and the text often differs from the field name, so use the field
 * and never retype the string.
 */
using System;

namespace Elrevia.Together.XMLExport
{
    public struct XMLPropertySet
    {
        /// <summary>
        /// Example of a lookup: model.getPropertyValue(NAME) reads the "$name" property.
        /// </summary>
        public static readonly String NAME = "$name";
        public static readonly String PUBLIC = "$public";
        public static readonly String PRIVATE = "$private";
        public static readonly String PROTECTED = "$protected";
        /// <summary>
        /// SHORTCUT holds "$imported", while IMPORTED further down holds "$referenced"; the names
        /// do not match the texts.
        /// </summary>
        public static readonly String SHORTCUT = "$imported"; 
        public static readonly String PACKAGE_LOCAL = "$package_local";
        public static readonly String ABSTRACT = "$abstract";
        public static readonly String VISIBILTY = "@visibility";
        /// <summary>
        /// Capital letters are part of the text here and in VERSION and SINCE, so a lowercase
        /// string is a different key.
        /// </summary>
        public static readonly String STATIC = "@Static";
        public static readonly String NATIVE = "$native";
        public static readonly String SYNCHRONIZED = "$synchronized";
        /// <summary>
        /// FINAL maps to "$readonly", not to a text containing final.
        /// </summary>
        public static readonly String FINAL = "$readonly";
        public static readonly String INTERFACE = "$interface";
        public static readonly String STEREOTYPE = "@stereotype";
        public static readonly String EXTENDED_STEREOTYPE = "$ExtStereotype";
        public static readonly String FULL_NAME = "$fullName";
        public static readonly String COMMENT = "$comment";
        /// <summary>
        /// ALIAS has no $ or @ prefix, like PARAMETER, CARDINALITY, PARAM_DEFAULTVALUE, BOUNDS and
        /// USER_SIZE.
        /// </summary>
        public static readonly String ALIAS = "Alias";
        public static readonly String PERSISTENT = "@persistent";
        public static readonly String PERSISTENCE = "$persistence";
        public static readonly String VOLATILE = "$volatile";
        public static readonly String THROWS = "$throws";
        public static readonly String REFERENCED_ELEMENT = "$referencedElement";
        /// <summary>
        /// TYPE2 and TYPE are two distinct keys, "$elementType" and "$typeName", both separate from
        /// SHORT_TYPENAME.
        /// </summary>
        public static readonly String TYPE2 = "$elementType";
        public static readonly String TYPE = "$typeName";
        public static readonly String SHORT_TYPENAME = "$shortType";
        public static readonly String NUMBER = "@number";
        /// <summary>
        /// DESCRIPTION and TAGS_DESCRIPTION share the word but differ in prefix, @ against $, so
        /// they name different properties.
        /// </summary>
        public static readonly String DESCRIPTION = "@description";
        public static readonly String TAGS_DESCRIPTION = "$description";
        public static readonly String DOCUMENT = "@document";
        public static readonly String AUTHOR = "@author";
        public static readonly String PRIORITY = "@priority";
        public static readonly String DIFFICULTY = "@difficulty";
        public static readonly String TESTCASE = "@testcase";
        /// <summary>
        /// LIBRARY_PACKAGE maps to "$libraryImport".
        /// </summary>
        public static readonly String LIBRARY_PACKAGE = "$libraryImport";
        public static readonly String CONSTRAINT = "$constraint";
        public static readonly String SEND_TIME = "$send_time";
        public static readonly String RECEIVE_TIME = "$receive_time";
        public static readonly String CLIENT_ROLE = "@clientRole";
        public static readonly String SUPPLIER_ROLE = "@supplierRole";
        public static readonly String CONDITION = "$condition";
        public static readonly String HYPERLINK = "@url";
        public static readonly String ALTERNATE_FLOW = "$alternate_flow";
        public static readonly String EXPLANATION = "$explanation";
        public static readonly String NORMAL_FLOW = "$normal_flow";
        public static readonly String PRE_CONDITIONS = "@preconditions";
        public static readonly String POST_CONDITIONS = "@postconditions";
        public static readonly String RANK = "$rank";
        public static readonly String INPUT = "@input";
        public static readonly String OUTPUT = "@output";
        public static readonly String TIME = "@time";
        public static readonly String INVARIANTS = "@invariants";
        public static readonly String VERSION = "@Version";
        public static readonly String SEE = "@see";
        public static readonly String SINCE = "@Since";
        public static readonly String DEPRECATED = "@deprecated";
        public static readonly String ASSOCIATES = "@associates";
        public static readonly String STATE = "$state";
        public static readonly String MULTIPLE_INSTANCE = "$multiple_instance";
        public static readonly String CONCURRENT = "$concurrent";
        public static readonly String ACTIVE = "$active";
        public static readonly String CLIENT_QUALIFIER = "@clientQualifier";
        public static readonly String SUPPLIER_QUALIFIER = "@supplierQualifier";
        public static readonly String LABEL_DIRECTION = "@labelDirection";
        public static readonly String ASSOTIATION_AS_CLASS = "@associationAsClass";
        /// <summary>
        /// CLIENT_CARDINALITY and SUPPLIER_CARDINALITY carry the @ prefix, while CARDINALITY below
        /// is the bare word.
        /// </summary>
        public static readonly String CLIENT_CARDINALITY = "@clientCardinality";
        public static readonly String SUPPLIER_CARDINALITY = "@supplierCardinality";
        public static readonly String CARDINALITY = "cardinality";
        /// <summary>
        /// TAGS_TYPE is "$type", a different key from TYPE's "$typeName".
        /// </summary>
        public static readonly String TAGS_TYPE = "$type";
        public static readonly String GUARD_CONDITION = "$guard_condition";
        public static readonly String ACTION_EXPRESSION = "$action_expression";
        public static readonly String SEND_CLAUSE = "$send_clause";
        public static readonly String EVENT_ARGUMENTS = "$event_arguments";
        public static readonly String EVENT_NAME = "$event_name";
        public static readonly String INITIAL_VALUE = "$InitialValue";
        public static readonly String LANGUAGE = "$language";
        public static readonly String TYPE_REFERENCED_ELEMENT = "$TypeRefElement";
        public static readonly String MEMBER_SIGNATURE = "$memberSignature";
        public static readonly String RETURN_TYPE = "$ReturnTypeName";
        public static readonly String RETURN_TYPE_REFERENCED_ELEMENT = "$ReturnTypeRefElement";
        public static readonly String SEMANTICS = "@semantics";
        /// <summary>
        /// PARAMETER is "Params" with no prefix, while PARAMETERS is "$Parameters"; the two are
        /// easy to swap.
        /// </summary>
        public static readonly String PARAMETER = "Params";
        public static readonly String PARAMETERS = "$Parameters";
        public static readonly String CONSTRUCTOR = "$Constructor";
        public static readonly String DEEP = "$deep";
        public static readonly String LABEL = "@label";
        public static readonly String LINK_TYPE = "@link";
        public static readonly String LINK_TYPE_ASSOCIATION = "association";
        public static readonly String LINK_TYPE_AGGREGATION = "aggregation";
        public static readonly String LINK_TYPE_COMPOSITION = "aggregationByValue";
        public static readonly String BACKDIRECTED = "@backDirected";
        public static readonly String DIRECTED = "@directed";
        public static readonly String DIRECTED_DIRECTED = "directed";
        public static readonly String NOTE_TEXT = "$note_text";
        public static readonly String IMPLEMENTS = "$Implements";
        public static readonly String EXTENDS = "$Extends";
        public static readonly String FILE = "$file";
        public static readonly String ORIENTATION = "$orientation";
        public static readonly String BOUNDS = "bounds";
        public static readonly String USER_SIZE = "UserSize";
        /// <summary>
        /// IMPORTED holds "$referenced"; the "$imported" text belongs to SHORTCUT.
        /// </summary>
        public static readonly String IMPORTED = "$referenced";
        public static readonly String PARAM_MULTIPLICITY = "@multiplicity";
        public static readonly String PARAM_DIRECTION = "@direction";
        public static readonly String PARAM_DEFAULTVALUE = "defaultValue";
        public static readonly String ATTR_IS_ORDERED = "@isOrdered";
        public static readonly String REQUIREMENT = "@__req";
    }
}
