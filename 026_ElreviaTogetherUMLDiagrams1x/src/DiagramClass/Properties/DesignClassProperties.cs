/*
 * Lists design-mode class property identifiers, each prefixed '$property.design.class.'. Most last
 * segments are lower case, but ConstraintsText, primitiveType, isInterface, returnType, typeName
 * and operationStereotype keep camel case. As public consts, their values reach other assemblies
 * only after those are rebuilt.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties
{
    public struct DesignClassProperties
    {
        public const string DESIGN_LABEL = "$property.design.class.label";
        public const string DESIGN_SUPPLIER_ROLE = "$property.design.class.supplier_role";
        public const string DESIGN_CLIENT_ROLE = "$property.design.class.client_role";
        public const string CONSTRAINTS_TEXT = "$property.design.class.ConstraintsText";
        public const string PRIMITIVE_TYPE = "$property.design.class.primitiveType";
        public const string EXTENDS = "$property.design.class.extends";
        public const string IMPLEMENTS = "$property.design.class.implements";
        public const string IS_INTERFACE = "$property.design.class.isInterface";
        /// <summary>
        /// Referenced as ABSTARCT; its value ends in '.abstract'.
        /// </summary>
        public const string ABSTARCT = "$property.design.class.abstract";
        /// <summary>
        /// SEALED, PERSISTENT, FILE, READONLY, STATIC, INITIAL and RETURN_TYPE share names with
        /// ClassDiagramProperties constants but have different values, so the qualifying struct
        /// decides which identifier is used.
        /// </summary>
        public const string SEALED = "$property.design.class.sealed";
        public const string INVARIANTS = "$property.design.class.invariants";
        public const string PERSISTENT = "$property.design.class.persistent";
        public const string FILE = "$property.design.class.file";
        public const string UNIQUE = "$property.design.class.unique";
        public const string ORDERED = "$property.design.class.ordered";
        public const string QUERY = "$property.design.class.query";
        public const string DERIVED = "$property.design.class.derived";
        public const string UNION = "$property.design.class.union";
        public const string SUBSETS = "$property.design.class.subsets";
        /// <summary>
        /// Attribute and operation redefinitions get separate identifiers, so ATTRIBUTE_REDEFINES
        /// and OPERATION_REDEFINES are not interchangeable.
        /// </summary>
        public const string ATTRIBUTE_REDEFINES = "$property.design.class.attribute_redefines";
        public const string OPERATION_REDEFINES = "$property.design.class.operation_redefines";
        public const string READONLY = "$property.design.class.readonly";
        public const string STATIC = "$property.design.class.static";
        public const string INITIAL = "$property.design.class.initial";
        public const string RETURN_TYPE = "$property.design.class.returnType";
        public const string TYPENAME = "$property.design.class.typeName";
        public const string THROWS = "$property.design.class.throws";
        public const string PARAMETERS = "$property.design.class.parameters";
        public const string OPERATION_STEREOTYPE = "$property.design.class.operationStereotype";
    }
}
