/*
 * Collects public string constants that identify class-diagram properties, nearly all in the form
 * '$property.<name>'. Because they are const, their values are compiled into every assembly that
 * uses them, so changing a value takes effect there only after those assemblies are rebuilt. Names
 * alone do not tell the values apart; several look alike but map to different text, so pick the
 * constant by its value when matching against stored data.
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties
{
    public struct ClassDiagramProperties
    {
        /// <summary>
        /// ABSTRACT and ABSTRACT_RO are separate identifiers, and the _RO suffix recurs on CONST_RO
        /// and STATIC_RO, so each plain and _RO pair must keep distinct values.
        /// </summary>
        public const string ABSTRACT = "$property.abstract";
        public const string ABSTRACT_RO = "$property.abstract_ro";
        public const string ASSOCIATES = "$property.associates";
        public const string ATTRIBUTE_STEREOTYPE = "$property.attribute_stereotype";
        /// <summary>
        /// CLASS_EXTENDS, CLASS_IMPLEMENTS, ENUM_EXTENDS and INTERFACE_EXTENDS join words with
        /// underscores in the last segment, unlike CLASS_INHERITS and INTERFACE_INHERITS further
        /// down.
        /// </summary>
        public const string CLASS_EXTENDS = "$property.class_extends";
        public const string CLASS_IMPLEMENTS = "$property.class_implements";
        public const string CLASS_STEREOTYPE = "$property.class_stereotype";
        public const string CLASS_STEREOTYPE_SIMPLE = "$property.class_stereotype_simple";
        public const string ENUM_EXTENDS = "$property.enum_extends";
        public const string CONST = "$property.const";
        public const string CONST_RO = "$property.const_ro";
        public const string DECLARED = "$property.declared";
        public const string DEFAULT = "$property.default";
        public const string EXTERN = "$property.extern";
        public const string FILE = "$property.file";
        public const string GETTER = "$property..getter";
        public const string METHOD_HANDLES = "$property.method_handles";
        public const string METHOD_IMPLEMENTS = "$property.method_implements";
        public const string MUST_INHERIT = "$property.mustinherit";
        public const string MUST_OVERRIDE = "$property.mustoverride";
        public const string INITIAL = "$property.initial";
        public const string INITIAL_ENUM_VALUE = "$property.initial_enum_value";
        /// <summary>
        /// These two add a dot-separated segment, giving '$property.class.inherits' and
        /// '$property.interface.inherits' rather than underscore forms.
        /// </summary>
        public const string CLASS_INHERITS = "$property.class.inherits";
        public const string INTERFACE_INHERITS = "$property.interface.inherits";
        public const string INPUT = "$property.input";
        public const string INTERFACE_EXTENDS = "$property.interface_extends";
        public const string NEW = "$property.new";
        public const string NOTINHERITABLE = "$property.notinheritable";
        public const string NOTOVERRIDABLE = "$property.notoverridable";
        public const string OPERATION_STEREOTYPE = "$property.operation_stereotype";
        public const string OUTPUT = "$property.output";
        public const string OVERLOADS = "$property.overloads";
        public const string OVERRIDE = "$property.override";
        public const string OVERRIDES = "$property.overrides";
        public const string OVERRIDABLE = "$property.overridable";
        public const string PARAMS = "$property.params";
        /// <summary>
        /// PARAMS2 has a value of its own, distinct from PARAMS; VISIBILITY2 and VISIBILITY are
        /// kept apart the same way.
        /// </summary>
        public const string PARAMS2 = "$property.params2";
        public const string PATH = "$property.path";
        public const string PERSISTENT = "$property.persistent";
        public const string POSTCONDITION = "$property.postcondition";
        public const string PRECONDITION = "$property.precondition";
        public const string READONLY = "$property.readonly";
        public const string READWRITE_ACCESS = "$proeprty.read_write_access";
        public const string RETURN_TYPE = "$property.return_type";
        public const string SEALED = "$property.sealed";
        public const string SEMANTICS = "$property.semantics";
        public const string SETTER = "$property.setter";
        public const string SHADOWS = "$property.shadows";
        public const string SHARED = "$property.shared";
        public const string STATIC = "$property.static";
        public const string STATIC_RO = "$property.static_ro";
        public const string TIME = "$property.time";
        public const string TYPE = "$property.type";
        public const string EVENT_TYPE = "$property.event_type";
        public const string VIRTUAL = "$property.virtual";
        /// <summary>
        /// AS_CIRCLE, AS_CLASS and CLASS_VISIBILITY keep camel case in their values, unlike the
        /// lower-case values around them.
        /// </summary>
        public const string AS_CIRCLE = "$property.asCircle";
        public const string AS_CLASS = "$property.asClass";
        public const string CLASS_VISIBILITY = "$property.classVisibility";
        public const string VISIBILITY = "$property.visibility";
        public const string VISIBILITY2 = "$property.visibility2";
        public const string VOLATILE = "$property.volatile";
        public const string WITHEVENTS = "$property.withevents";
        public const string ATTRIBUTES = "$property.attributes";
        /// <summary>
        /// The last five share the '$property.class.' prefix, which sets them apart from the plain
        /// '$property.' identifiers above.
        /// </summary>
        public const string SUPPLIER_QUALIFIER = "$property.class.supplier_qualifier";
        public const string CLIENT_QUALIFIER = "$property.class.client_qualifier";
        public const string NULLABLE = "$property.class.nullable";
        public const string GENERIC_PARAMETERS = "$property.class.generic_parameters";
        public const string GENERIC_CONSTRAINTS = "$property.class.generic_constraints";
    }
}
