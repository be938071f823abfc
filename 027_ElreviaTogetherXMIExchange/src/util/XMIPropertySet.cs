using System;

namespace Elrevia.Together.XMIExchange.util
{
	/// <summary> Constants of supported property names</summary>
	public class XMIPropertySet
	{
		/// <summary>
		/// Names with a "$" or "@" prefix are literal property keys, so a different prefix makes a
		/// different property even when the rest of the name matches.
		/// </summary>
		public const string NATIVE = "$native";
		public const string SYNCHRONIZED = "$synchronized";
		
		/// <summary> Property that holds an element's comments</summary>
		public const string COMMENT = "$explanation";
		/// <summary>
		/// Plain const fields are copied into calling assemblies at compile time, so changing one
		/// of these values needs those callers rebuilt; the static readonly fields below are read
		/// at run time.
		/// </summary>
		public const string VOLATILE = "$volatile";
		public const string NUMBER = "@number"; // RM:
		public const string DESCRIPTION = "@description"; // RM:
		/// <summary>
		/// This key differs from DESCRIPTION only by its prefix, "$" here and "@" there, so the two
		/// must not be merged.
		/// </summary>
		public const string TAGS_DESCRIPTION = "$description"; // RM:comment
		public const string DOCUMENT = "@document"; // RM:
		public const string PRIORITY = "@priority"; // RM:
		public const string DIFFICULTY = "@difficulty"; // RM:
		public const string TESTCASE = "@testcase"; // RM:
		public const string SEE = "@see"; // RM:
		public const string DEPRECATED = "@deprecated"; // RM:
		public const string LABEL_DIRECTION = "@labelDirection"; // RM:
		
		/// <summary> Property that tells whether an association is represented as class</summary>
		public const string ASSOCIATION_AS_CLASS = "@associationAsClass";
		/// <summary>
		/// MEMBER_SIGNATURE is a property key, unlike DIRECTED_DIRECTED below, which is a plain
		/// value with no prefix.
		/// </summary>
		public const string MEMBER_SIGNATURE = "$memberSignature";
		public const string BACKDIRECTED = "@backDirected";
		public const string DIRECTED_DIRECTED = "Directed";
		public const string ORIENTATION = "$orientation";
		
		// Message properties
		public const string MSG_PROCESSING_DURATION = "processingDuration";
		/// <summary>
		/// Message durations use bare names with no prefix, unlike most property keys in this
		/// class.
		/// </summary>
		public const string MSG_MIN_PROCESSING_DURATION = "minProcessingDuration";
		public const string MSG_TRANSMISSION_DURATION = "transmissionDuration";
		/// <summary>
		/// The value "transmDuration" is not the same string as MSG_TRANSMISSION_DURATION's
		/// "transmissionDuration"; these are two separate keys.
		/// </summary>
		public const string MSG_DELIVERY_TIME = "transmDuration";
		public const string MSG_SENDING_INSTANT = "sendingInstant";
		
		
		/// <summary> Name of an element property (name without path)</summary>
		public static readonly string NAME = "$name";
		
		/// <summary> End of relationship (end with reference to source)</summary>
		public static readonly string CLIENT = "Source";
		
		/// <summary> End of relationship (end with reference to destination)</summary>
		public static readonly string SUPPLIER = "Destination";
		
		/// <summary> Property indicating whether the element is protected</summary>
		public static readonly string EXTERN = "$Extern"; // rose
		
		/// <summary> Property indicating whether the element is final</summary>
		public static readonly string READONLY = "$ReadOnlyModifier"; // rose
		
		/// <summary> Name of a package</summary>
		public static readonly string NAMESPACE = "$Namespace";
		
		/// <summary> Property indicating whether the element is a shortcut of a package</summary>
		public static readonly string SHORTCUT = "$imported";
		
		/// <summary> Property indicating whether the element is abstract</summary>
		public static readonly string ABSTRACT = "$abstract";
		
		/// <summary> Property which is the visibility of an element</summary>
		public static readonly string VISIBILTY = "@visibility";
		
		/// <summary> Property indicating whether the element is static or not</summary>
		public static readonly string STATIC = "@Static";
		
		/// <summary> Property indicating whether the element is final</summary>
		public static readonly string SEALED = "$Sealed";
		
		/// <summary> Property indicating whether the element is overriden</summary>
		public static readonly string OVERRIDE = "$Override"; // rose
		
		/// <summary> Property indicating whether the element is constant</summary>
		public static readonly string CONST = "$Const"; // rose
		
		/// <summary> Property indicateing whether the element is new</summary>
		public static readonly string NEW = "@New"; // rose
		
		/// <summary> Property indicating whether the element is interface</summary>
		public static readonly string IS_INTERFACE = "mod__interface";
		
		/// <summary> Property that holds a string or a stereotype object</summary>
		public static readonly string STEREOTYPE = "@stereotype";
		
		/// <summary> 
		/// Fully qualified composit (qualifier + separator + element name) name
		/// of an element
		/// </summary>
		public static readonly string FULL_NAME = "$qualified_name";
		
		/// <summary> An element's alias</summary>
		public static readonly string ALIAS = "Alias";
		
		/// <summary> If this property is set then its element is persistent</summary>
		public static readonly string PERSISTENT = "@persistent";
		
		/// <summary> Marks if the element is to be persisted or not</summary>
		public static readonly string PERSISTENCE = "$persistence";
		
		/// <summary> The exceptions thrown from a behavioral feature</summary>
		public static readonly string THROWS = "@throws";
		
		/// <summary> 
		/// A reference property that holds a URI on the referenced external element
		/// </summary>
		public static readonly string REFERENCED_ELEMENT = "$referencedUin";
		
		/// <summary> 
		/// Collection of stereotypes specified on special stereotype page
		/// </summary>
		public static readonly string EXTENDED_STEREOTYPE = "$ExtStereotype"; // rose
		
		/// <summary> Parameter and a feature type</summary>
		public static readonly string TYPE = "$typeName"; // rose
		
		/// <summary> The author of a model element</summary>
		public static readonly string AUTHOR = "@author"; // rose
		
		/// <summary> 
		/// Property that holds the constraint of an element. This constraint
		/// is specified on page 'UML Constraints' for various elements.
		/// </summary>
		public static readonly string CONSTRAINT = "$constraint"; // RM:
		
		/// <summary> The body of a constraint</summary>
		public static readonly string CONSTRAINT_BODY = "@body"; // rose
		public static readonly string CONSTRAINT_MACRO_BODY = "$body"; // Extended
		
		/// <summary> The language of a constraint</summary>
		public static readonly string CONSTRAINT_LANGUAGE = "@language"; // rose
		/// <summary>
		/// This is the macro counterpart of CONSTRAINT_LANGUAGE and uses its own distinct key.
		/// </summary>
		public static readonly string CONSTRAINT_MACRO_LANGUAGE = "$constraintMacroLanguage"; // Extended
		
		// send time is a constraint.
		public static readonly string SEND_TIME = "$send_time";
		
		// send time is a constraint.
		public static readonly string RECEIVE_TIME = "$receive_time";
		
		/// <summary> The time for processing a message</summary>
		public static readonly string EXEC_TIME = "@ExecutionTime"; // rose
		
		/// <summary> The role name at the association client end</summary>
		public static readonly string CLIENT_ROLE = "@clientRole"; // rose
		
		/// <summary> 
		/// The role name at the association supplier end
		/// </summary>
		public static readonly string SUPPLIER_ROLE = "@supplierRole"; // rose
		
		/// <summary> The role name at any association end</summary>
		public static readonly string ROLE = "@role";
		
		/// <summary> The condition in a decision point</summary>
		public static readonly string CONDITION = "$condition";
		
		/// <summary> An element's hyperlink</summary>
		public static readonly string HYPERLINK = "@url";
		
		/// <summary> A collaboration alternate path</summary>
		public static readonly string ALTERNATE_FLOW = "$alternate_flow";
		
		/// <summary> An element explanation</summary>
		public static readonly string EXPLANATION = "$explanation"; // rose
		
		/// <summary> A collaboration normal path</summary>
		public static readonly string NORMAL_FLOW = "$normal_flow";
		
		/// <summary> The preconditions of a behavioral feature</summary>
		public static readonly string PRE_CONDITIONS = "@preconditions"; // rose
		
		/// <summary> The postconditions of a behavioral feature</summary>
		public static readonly string POST_CONDITIONS = "@postconditions"; // rose
		/// <summary>
		/// These hold the same strings as PRE_CONDITIONS and POST_CONDITIONS, so both spellings
		/// refer to one property.
		/// </summary>
		public static readonly string PRECONDITION = "@preconditions";
		public static readonly string POSTCONDITION = "@postconditions";
		
		/// <summary> Rank of something</summary>
		public static readonly string RANK = "$rank";
		
		/// <summary> The input of a use case scenario</summary>
		public static readonly string INPUT = "@input";
		
		/// <summary> The output of a use case scenario</summary>
		public static readonly string OUTPUT = "@output";
		
		/// <summary> The time after a behavioral feature trigger</summary>
		public static readonly string TIME = "@time";
		
		/// <summary> The invariants of an operation</summary>
		public static readonly string INVARIANTS = "@invariants"; // rose
		
		/// <summary> The semantics of a behavioral feature</summary>
		public static readonly string SEMANTICS = "@semantics"; // rose
		
		/// <summary> 
		/// The version of features in a component, class, or interface
		/// </summary>
		public static readonly string VERSION = "@Version"; // rose
		
		/// <summary> The period when a feature is supported</summary>
		public static readonly string SINCE = "@Since"; // rose
		
		/// <summary> Auxilary dependencies between modeling elements</summary>
		public static readonly string ASSOCIATES = "@Associates"; // rose
		
		/// <summary> State of the object (for instance)</summary>
		public static readonly string STATE = "$state"; // rose
		
		/// <summary> Indicates whether an object is in instanceSpecification compartment</summary>
		public static readonly string MULTIPLE_INSTANCE = "$multiple_instance"; // Together
		
		/// <summary> Indicates whether an object is in instanceSpecification compartment</summary>
		public static readonly string CONCURRENT = "$concurrent"; // Together
		
		/// <summary> Whether the class is active or not</summary>
		public static readonly string ACTIVE = "$active";
		
		/// <summary> The qualifier of association client end</summary>
		public static readonly string CLIENT_QUALIFIER = "@$clientQualifier"; // rose
		
		/// <summary> 
		/// The qualifier of association supplier end
		/// </summary>
		public static readonly string SUPPLIER_QUALIFIER = "@$supplierQualifier"; // rose
		
		/// <summary> The qualifier of an end of association</summary>
		public static readonly string QUALIFIER = "@qualifier";
		
		/// <summary> The cardinality of association client end</summary>
		public static readonly string CLIENT_CARDINALITY = "@clientCardinality"; // rose
		
		/// <summary> 
		/// The cardinality of association supplier end
		/// </summary>
		public static readonly string SUPPLIER_CARDINALITY = "@supplierCardinality"; // rose
		
		/// <summary> The cardinality of an end of association</summary>
		public static readonly string CARDINALITY = "@cardinality";
		
		/// <summary> 
		/// The synchronization property of a behavioral feature
		/// </summary>
		public static readonly string SYNC_CONDITION = "@syncCondition"; // rose
		
		/// <summary> Indicates whether a sequence diagram is a type</summary>
		public static readonly string TAGS_TYPE = "$type"; // RM:Method
		
		/// <summary> Together property defines transition guard condition</summary>
		public static readonly string GUARD_CONDITION = "$guard_condition"; //Together Guard Condition
		
		/// <summary> 
		/// Together property defines ActionExpression value of link message
		/// </summary>
		public static readonly string ACTION_EXPRESSION = "$action_expression"; //Together Action Expression
		
		/// <summary> Event Name property defines name of the event.</summary>
		public static readonly string SEND_CLAUSE = "$send_clause"; //Together Event Name
		
		/// <summary> 
		/// Event Arguments property defines the actual parameters sent with the event to the target State Machine.
		/// </summary>
		public static readonly string EVENT_ARGUMENTS = "$event_arguments"; //Together Event Arguments
		
		/// <summary> Event Name property defines name of the event.</summary>
		public static readonly string EVENT_NAME = "$event_name"; //Together Event Name
		
		/// <summary> The name of an attribute</summary>
		public static readonly string INITIAL_VALUE = "$InitialValue"; // RoseRt
		
		/// <summary> Which language the method body is defined in</summary>
		public static readonly string LANGUAGE = "$language"; // RoseRt
		
		/// <summary> Property that holds a type of an element</summary>
		public static readonly string TYPE_REFERENCED_ELEMENT = "$TypeRefElement";
		
		/// <summary> The return value of a method</summary>
		public static readonly string RETURN_TYPE = "$ReturnValue";
		
		/// <summary> Type of the return value of a method</summary>
		public static readonly string RETURN_TYPENAME = "$ReturnTypeName";
		
		/// <summary> The short name without package information, full type</summary>
		public static readonly string SHORT_TYPENAME = "$shortType";
		
		/// <summary> 
		/// Referenced to the Data Type element as a type of a value
		/// to return by a method
		/// </summary>
		public static readonly string RETURN_TYPE_REFERENCED_ELEMENT = "$ReturnTypeRefElement";
		
		/// <summary> A parameter of a model element</summary>
		public static readonly string PARAMETER = "$Params"; // Together parameter
		
		/// <summary> The behavioral feature parameters</summary>
		public static readonly string PARAMETERS = "$Parameters"; // Rose parameter(s)
		
		/// <summary> The constructor of a class</summary>
		public static readonly string CONSTRUCTOR = "$Constructor"; // Rose
		
		/// <summary> Parameter multiplicity</summary>
		public static readonly string PARAM_MULTIPLICITY = "@multiplicity"; // rose
		/// <summary>
		/// Parameter direction uses the "@" prefix, while PARAM_DEFAULTVALUE below has no prefix at
		/// all.
		/// </summary>
		public static readonly string PARAM_DIRECTION = "@direction"; // rose
		public static readonly string PARAM_DEFAULTVALUE = "defaultValue";
		
		//Extended Attributes
		
		/// <summary> Side of multiplicities</summary>
		public static readonly string MULTIPLICITY = "@multiplicity"; // <extended>
		
		/// <summary> Whether it is a deep clone operation</summary>
		public static readonly string DEEP = "$deep"; // <extended>
		
		/// <summary> A node label text</summary>
		public static readonly string LABEL = "@label"; // <extended>
		
		/// <summary> Link type</summary>
		public static readonly string LINK_TYPE = "@link"; // <extended>
		
		/// <summary> Link type</summary>
		public static readonly string LINK_TYPE_ASSOCIATION = "association"; // <extended>
		/// <summary>
		/// The values from here on are link-type values stored under LINK_TYPE, not property keys.
		/// </summary>
		public static readonly string LINK_TYPE_AGGREGATION = "aggregation"; // <extended>
		/// <summary>
		/// Composition is written with the value "aggregationByValue", not "composition".
		/// </summary>
		public static readonly string LINK_TYPE_COMPOSITION = "aggregationByValue"; // <extended>
		
		/// <summary> The navigability of an association to the target end</summary>
		public static readonly string DIRECTED = "@directed"; // <extended>
		
		/// <summary> Element comments or annotations;</summary>
		public static readonly string NOTE_TEXT = "$note_text"; // <extended>
		/// <summary>
		/// TEXT_ONLY has no prefix, so it cannot clash with NOTE_TEXT.
		/// </summary>
		public static readonly string TEXT_ONLY = "text_only"; // <extended> Used only for TAGS interchange
		
		/// <summary> A full string of interfaces that an element realizes</summary>
		public static readonly string IMPLEMENTS = "$Implements"; // <extended>
		
		/// <summary> A full string of base classes of a class</summary>
		public static readonly string EXTENDS = "$Extends"; // <extended>
		/// <summary>
		/// These *_TEXT keys are separate from EXTENDS and IMPLEMENTS even though they carry the
		/// same information.
		/// </summary>
		public static readonly string EXTENDS_TEXT = "$ExtendsText"; // <extended> Actually is $Extends
		public static readonly string IMPLEMENTS_TEXT = "$ImplementsText"; // <extended> Actually is $Implements
		
		/// <summary> A diagram file name</summary>
		public static readonly string FILE = "$file"; // extended
		
		/// <summary> Bounds of an element</summary>
		public static readonly string BOUNDS = "bounds"; //  extended
		/// <summary>
		/// Diagram geometry keys have no prefix, as BOUNDS does.
		/// </summary>
		public static readonly string USER_SIZE = "UserSize"; // extended
		public static readonly string USER_LOCATIION = "location_set_by_user"; // extended
		
		// Message properties
		public static readonly string MSG_ARGUMENT = "@Arguments";
		/// <summary>
		/// This is the same string as CONDITION, so a message condition and a decision condition
		/// share one key.
		/// </summary>
		public static readonly string MSG_CONDITION = "$condition";
		public static readonly string MSG_ITERATION = "@Iteration";
		public static readonly string MSG_RETURN = "@Return";
		public static readonly string MSG_DESTRUCTION = "@Destruction";
		public static readonly string MSG_CREATION = "@Creation";
		public static readonly string MSG_RETURNARROW = "@ReturnArrow";
		public static readonly string MSG_NONATOMIC = "@NonatomicDelivery";
		/// <summary>
		/// LinkPoints has no prefix, unlike the "@" message keys around it.
		/// </summary>
		public static readonly string MSG_POINTS = "LinkPoints";
		public static readonly string MSG_SYNCHRONIZATION = "@Synchronization";
		public static readonly string MSG_SEQNUMBER = "@SequenceNumber";
		public static readonly string IS_SUBROUTINE = "$issubroutine"; // extended
		public static readonly string INTERACTION_VIEWTYPE = "@ViewType";
		public static readonly string FG_COLOR = "foreground_color";
		public static readonly string BG_COLOR = "background_color";
		public static readonly string IS_DEFAULT_DIAGRAM = "$defaultDiagram";
		
		
		// Generic properties
		public static readonly string GENERIC_PARAMS = "$generic_parameters";
		public static readonly string GENERIC_PARAMETERS_TEXT = "$generic_parameters_text";
		public static readonly string GENERIC_CONSTRAINTS_TEXT = "$generic_constraints_text";
		public static readonly string GENERIC_CONSTRAINTS = "$generic_constraints";
		/// <summary>
		/// Per-parameter generic keys start with "$g$", which keeps them apart from the list-level
		/// generic keys above.
		/// </summary>
		public static readonly string GENERIC_PARAM_NAME = "$g$name";
		public static readonly string GENERIC_PARAM_VALUE = "$g$spec";
		public static readonly string GENERIC_PARAM_CONSTRAINT_UIN = "$g$constraint_refuin";
		public static readonly string GENEIRC_PARAM_CONSTRAINT_TEXT = "$g$constraint";
		
		/// <summary>
		/// TEMPLATE_PROPERTIES has no prefix and a capitalised name.
		/// </summary>
		public static readonly string TEMPLATE_PROPERTIES = "ElementProperties"; //< Extended>
	}
}
