/*
 * Groups the fixed string codes used as property values in the model API, one nested struct per
 * property kind, each holding only const string fields. Nothing here is computed or stored at run
 * time: callers compare or assign these strings directly. C# const values are copied into every
 * assembly that references them when that assembly is built. Changing a value here therefore does
 * not reach already-built callers until they are rebuilt, and stored data holding the old string
 * will no longer match.
 */
namespace Elrevia.Together.OpenAPI3.Properties
{
	/// <summary>
	/// Acts only as a container for the nested structs and has no fields of its own, so an instance
	/// carries no data. Every value is reached as a type member, for example
	/// PropertiesValue.VisibilityType.PUBLIC.
	/// </summary>
	public struct PropertiesValue {

	    /// <summary>
	    /// Aggregation codes begin with a '$', unlike most sets in this struct. The prefix is part
	    /// of the value, so a written or compared string without it will not equal any of these
	    /// constants.
	    /// </summary>
	    public struct AggregationKind {
	        public const string NONE = "$aggregationNone";
	        public const string SHARED = "$aggregationShared";
	        public const string COMPOSITE = "$aggregationComposite";
	    }

	    /// <summary>
	    /// Navigability has three states rather than being a boolean: DEFAULT, TRUE and FALSE are
	    /// separate strings. Code that tests only for TRUE therefore treats DEFAULT the same as
	    /// FALSE. SupplierNavigability follows the same pattern with its own prefix.
	    /// </summary>
	    public struct ClientNavigability {
	        public const string DEFAULT = "$clientNavigable";
	        public const string TRUE = "$clientNavigableExplicitly";
	        public const string FALSE = "$clientNotNavigable";
	    }

	    /// <summary>
	    /// Both values are the same strings as ENTRY_POINT and EXIT_POINT in PseudoStateKind, so
	    /// the string alone does not show which of the two sets it was taken from.
	    /// </summary>
	    public struct ConnectionPointReferenceKind {
	        public const string ENTRY_POINT = "entryPoint";
	        public const string EXIT_POINT = "exitPoint";
	    }

	    public struct ConnectorKinds {
	        public const string ASSEMBLY = "assembly";
	        public const string DELEGATION = "delegation";
	    }

	    public struct ConstraintLanguages {
	        public const string OCL = "ocl";
	        public const string TEXT = "text";
	    }

	    /// <summary>
	    /// The stored strings do not always match the constant names: ACTIVITY_DIAGRAM holds
	    /// 'Diagram' and CLASS_DEF_DIAGRAM holds 'ClassDefault'. Code must compare against these
	    /// constants rather than against a string built from the constant name.
	    /// </summary>
	    public struct DiagramType { 
	        public const string DESIGN_DIAGRAM = "Design";
	        public const string ACTIVITY_DIAGRAM = "Diagram";
	        public const string STATECHART_DIAGRAM = "StateChart";
	        public const string CLASS_DIAGRAM = "Class";
	        public const string CLASS_DEF_DIAGRAM = "ClassDefault";
	        public const string COMPONENT_DIAGRAM = "Component";
	        public const string DEPLOYMENT_DIAGRAM = "Deployment";
	        public const string SEQUENCE_DIAGRAM = "Sequence";
	        public const string COLLABORATION_DIAGRAM = "Collaboration";
	        public const string USECASE_DIAGRAM = "UseCase";
	    }

	    /// <summary>
	    /// UNDEFINED is a real member with the string 'undefined'. ExpansionKinds and
	    /// ParameterDirectionKinds each have a member with the same string, so an unset kind is an
	    /// ordinary value in all three sets.
	    /// </summary>
	    public struct EffectTypes {
	        public const string UNDEFINED = "undefined";
	        public const string CREATE = "create";
	        public const string READ = "read";
	        public const string UPDATE = "update";
	        public const string DELETE = "delete";
	    }

	    public struct ExpansionKinds {
	        public const string UNDEFINED = "undefined";
	        public const string PARALLEL = "parallel";
	        public const string ITERATIVE = "iterative";
	        public const string STREAM = "stream";
	    }

	    /// <summary>
	    /// GradientArea and GradientMode use capitalised values such as 'Horizontal', while
	    /// Orientation uses lowercase 'horizontal'. Under a case-sensitive comparison the two sets
	    /// therefore never match each other.
	    /// </summary>
	    public struct GradientArea {
	        public const string WHOLE_SHAPE = "WholeShape";
	        public const string CAPTION = "Caption";
	        public const string CAPTION_COMPARTMENTS = "CaptionAndCompartments";
	    }
	    
	    public struct GradientMode {
	        public const string HORIZONTAL = "Horizontal";
	        public const string VERTICAL = "Vertical";
	    }

	    /// <summary>
	    /// Language codes are lowercase identifiers. DESIGN and ECO_DESIGN sit in the same set as
	    /// the programming languages, so a value from this set is not always a source language.
	    /// </summary>
	    public struct Language {
	        public const string CSHARP = "csharp";
	        public const string CPP = "cpp";
	        public const string VBNET = "vbnet";
	        public const string MSIL = "msil";
	        public const string COMIDL = "comidl";
	        public const string DELPHI = "delphi";
	        public const string DESIGN = "design";
	        public const string ECO_DESIGN = "eco_design";
	    }

	    /// <summary>
	    /// Three link states; AUTOMATIC is a third option beside DIRECTED and UNDIRECTED, not a
	    /// synonym for either.
	    /// </summary>
	    public struct LinkDirected {
	        public const string AUTOMATIC = "Automatic";
	        public const string DIRECTED = "Directed";
	        public const string UNDIRECTED = "Undirected";
	    }

	    /// <summary>
	    /// Both strings equal Stereotype.SUPPORTS and Stereotype.COMMUNICATE, so either set
	    /// produces the same value.
	    /// </summary>
	    public struct LinkStereotype {
	        public const string SUPPORTS = "supports";
	        public const string COMMUNICATE = "communicate";
	    }

	    public struct LinkType {
	        public const string ASSOCIATION = "association";
	        public const string AGGREGATION = "aggregation";
	        /// <summary>
	        /// COMPOSITION is stored as 'aggregationByValue'. A lookup that uses the word
	        /// 'composition' will miss it.
	        /// </summary>
	        public const string COMPOSITION = "aggregationByValue";
	    }

		/// <summary>
		/// Only two versions are defined, and they are plain strings rather than numbers. Ordering
		/// versions needs parsing, because string order and numeric order differ once a part has
		/// two digits, for example '1.10' against '1.9'.
		/// </summary>
		public struct NodesetVersion {
        	public const string VERSION10 = "1.0";
        	public const string VERSION11 = "1.1";
        }
    
	    public struct OrderingTypes {
	        public const string UNORDERED = "unordered";
	        public const string ORDERED = "ordered";
	        public const string FIFO = "fifo";
	        public const string LIFO = "lifo";
	    }
	    
	    public struct Orientation {
	        public const string HORIZONTAL = "horizontal";
	        public const string VERTICAL = "vertical";
	    }

	    public struct ParameterDirectionKinds {
	        public const string UNDEFINED = "undefined";
	        public const string IN = "in";
	        public const string OUT = "out";
	        public const string INOUT = "inout";
	        public const string RETURN = "return";
	    }

	    public struct Persistence {
	        public const string TRANSIENT = "transient";
	        public const string STATIC = "static";
	        public const string PERSISTENT = "persistent";
	    }

	    public struct Profiles {
	        public const string UML15 = "uml15";
	        public const string UML20 = "uml20";
	    }

	    public struct PropertyAccessType {
	        public const string GET = "get";
	        public const string SET = "set";
	        public const string GET_SET = "get_set";
	    }

	    public struct PseudoStateKind {
	        public const string ENTRY_POINT = "entryPoint";
	        public const string EXIT_POINT = "exitPoint";
	        public const string INITIAL = "initial";
	        public const string TERMINATE = "terminate";
	        public const string DEEP_HISTORY = "deepHistory";
	        public const string SHALLOW_HISTORY = "shallowHistory";
	        public const string JUNCTION = "junction";
	        public const string CHOICE = "choice";
	        public const string FORK = "fork";
	        public const string JOIN = "join";
	    }

	    /// <summary>
	    /// READ_AND_WRITE contains spaces ('read and write'), while PropertyAccessType.GET_SET uses
	    /// an underscore ('get_set'). Values cannot be mapped between the two sets by a simple text
	    /// substitution.
	    /// </summary>
	    public struct ReadWriteAccessType {
	        public const string READ_ONLY = "readonly";
	        public const string WRITE_ONLY = "writeonly";
	        public const string READ_AND_WRITE = "read and write";
	    }

	    /// <summary>
	    /// Loop forms get separate codes: WHILE, WHILE_POST, DO_WHILE and LOOP_WHILE are four
	    /// distinct values. ELSE, CATCH, FINALLY, CASE and DEFAULT name blocks that belong with an
	    /// IF, TRY or SWITCH block.
	    /// </summary>
	    public struct StatementBlockType {
	        public const string IF = "if";
	        public const string ELSE = "else";
	        public const string FOR = "for";
	        public const string FOREACH = "foreach";
	        public const string WHILE = "while";
	        public const string WHILE_POST = "while_post";
	        public const string DO_WHILE = "do_while";
	        public const string LOOP_WHILE = "loop_while";
	        public const string TRY = "try";
	        public const string CATCH = "catch";
	        public const string FINALLY = "finally";
	        public const string SWITCH = "switch";
	        public const string CASE = "case";
	        public const string DEFAULT = "default";
	    }

	    /// <summary>
	    /// Most values are lowercase with underscores, but IDL and 'instanceOf' are exceptions and
	    /// WORKER holds 'work', so a value cannot be derived from its constant name. Several
	    /// strings repeat in other sets: CALL equals Synchronization.CALL, EXTERNAL equals
	    /// TransitionKinds.EXTERNAL, UPDATE equals EffectTypes.UPDATE, and SUPPORTS and COMMUNICATE
	    /// equal the LinkStereotype members.
	    /// </summary>
	    public struct Stereotype {
	        public const string APPLICATION = "application";
	        public const string ABSTRACT_FACTORY = "abstract_factory";
	        public const string ACCESS = "access";
	        public const string ACTOR = "actor";
	        public const string BECOMES = "becomes";
	        public const string BIND = "bind";
	        public const string BOUNDARY = "boundary";
	        public const string CALL = "call";
	        public const string COMMUNICATE = "communicate";
	        public const string CASE_WORKER = "case_worker";
	        public const string COMPILATION = "compilation";
	        public const string CONSTRUCTOR = "constructor";
	        public const string CONTAINER = "container";
	        public const string CONTROL = "control";
	        public const string DATA_MANAGMENT = "data_managment";
	        public const string DATABASE = "database";
	        public const string DELEGATE = "delegate";
	        public const string DERIVE = "derive";
	        public const string DESCRIPTION = "description";
	        public const string DESTRUCTOR = "destructor";
	        public const string DOCUMENT = "document";
	        public const string ENTITY = "entity";
	        public const string ENUMERATION = "enumeration";
	        public const string ENUM_VALUE = "enum_value";
	        public const string EVENT = "event";
	        public const string EXCEPTION = "exception";
	        public const string EXECUTABLE = "executable";
	        public const string EXTERNAL = "external";
	        public const string FACADE = "facade";
	        public const string FACTORY = "factory";
	        public const string FILE = "file";
	        public const string FRAMEWORK = "framework";
	        public const string FRIEND = "friend";
	        public const string HUMAN_INTERACTION = "human_interaction";
	        public const string PROBLEM_DOMAIN = "problem_domain";
	        public const string IDL = "IDL";
	        public const string IMPLEMENTATION_CLASS = "implementation_class";
	        public const string IMPORT = "import";
	        public const string INCLUDE = "include";
	        public const string INDEXER = "indexer";
	        public const string INFORMATION = "information";
	        public const string INSTANCEOF = "instanceOf";
	        public const string INSTANTIATE = "instantiate";
	        public const string INTERFACE = "interface";
	        public const string INTERNAL_WORKER = "internal_worker";
	        public const string LIBRARY = "library";
	        public const string MANAGER = "manager";
	        public const string MERGE = "merge";
	        public const string METACLASS = "metaclass";
	        public const string MI_DETAIL = "mi_detail";
	        public const string MODULE = "module";
	        public const string MOMENT_INTERVAL = "moment_interval";
	        public const string OPERATOR = "operator";
	        public const string PAGE = "page";
	        public const string PARTY = "party";
	        public const string PLACE = "place";
	        public const string PLUG_IN_POINT = "plug_in_point";
	        public const string POWERTYPE = "powertype";
	        public const string PROCESS = "process";
	        public const string PROPERTY = "property";
	        public const string QUERY = "query";
	        public const string REFINE = "refine";
	        public const string ROLE = "role";
	        public const string RUNTIME = "runtime";
	        public const string SEND = "send";
	        public const string STEREOTYPE = "stereotype";
	        public const string DISPINTERFACE = "dispinterface";
	        public const string STRUCT = "struct";
	        public const string STUB = "stub";
	        public const string SUBSYSTEM = "subsystem";
	        public const string SUPPORTS = "supports";
	        public const string SYSTEM = "system";
	        public const string SYSTEM_INTERACTION = "system_interaction";
	        public const string TABLE = "table";
	        public const string TEST_COMPONENT = "test_component";
	        public const string THING = "thing";
	        public const string THREAD = "thread";
	        public const string TRACE = "trace";
	        public const string TYPE = "type";
	        public const string UNION = "union";
	        public const string UPDATE = "update";
	        public const string USE = "use";
	        public const string UTILITY = "utility";
	        public const string VISITOR = "visitor";
	        public const string WORKER = "work";
	    }

		/// <summary>
		/// Mirrors ClientNavigability with a '$supplier' prefix. A client code and a supplier code
		/// never hold the same string.
		/// </summary>
		public struct SupplierNavigability {
	        public const string DEFAULT = "$supplierNavigable";
         	public const string TRUE = "$supplierNavigableExplicitly";
	        public const string FALSE = "$supplierNotNavigable";
	    }

	    /// <summary>
	    /// Five synchronization codes. CALL shares its string with Stereotype.CALL.
	    /// </summary>
	    public struct Synchronization {
	        public const string CALL = "call";
	        public const string SYNCHRONOUS = "synchronous";
	        public const string ASYNCHRONOUS = "asynchronous";
	        public const string WAIT = "wait";
	        public const string NOWAIT = "nowait";
	    }

	    public struct TransitionKinds {
	        public const string EXTERNAL = "external";
	        public const string INTERNAL = "internal";
	        public const string LOCAL = "local";
	    }

	    /// <summary>
	    /// PROTECTED_INTERNAL holds a space ('protected internal'). PUBLISHED and PACKAGE have no
	    /// C# keyword, so this set covers more visibilities than C# alone has.
	    /// </summary>
	    public struct VisibilityType {
	        public const string PUBLIC = "public";
	        public const string PUBLISHED = "published";
	        public const string PACKAGE = "package";
	        public const string PROTECTED = "protected";
	        public const string PRIVATE = "private";
	        public const string INTERNAL = "internal";
	        public const string PROTECTED_INTERNAL = "protected internal";
	    }

	}

}
