/*
 * Groups the shared building blocks for notifications, model property keys, resources, sequence
 * diagrams, selection and service registration. The event info classes and NotificationEventArgs
 * are immutable payloads that a notification carries in its Info and Message slots.
 * NotificationDispatcher, ResourcesAccess and SelectionManagerAccess look their service up through
 * ServiceProvider.Instance on every read and keep no cache. SciHelperAccess and SdaModelAccess
 * instead hold a static instance that some caller must assign first; reads before that return
 * null. PropertySet and SdaProperties only supply key strings and hold no state.
 */
namespace Elrevia.Together.OpenAPI3.Notify
{
    /// <summary>
    /// Carries the project item an event concerns, its project, and for renames or moves the item's
    /// previous name and path; every field is set once in a constructor and exposed read-only.
    /// </summary>
    public class ProjectEventInfo
    {
        private readonly string m_ItemName;
        private readonly string m_ItemOldPath;
        private readonly string m_ItemOldName;
        private readonly object m_Item;
        private readonly string m_File;
        private readonly string m_projectName;
        /// <summary>
        /// Chains to the full constructor with null name, file, old name and old path, so new
        /// ProjectEventInfo(obj, "P") has only Item and ProjectName set.
        /// </summary>
        public ProjectEventInfo(object item, string projectName) : this(item, projectName, (string)null, (string)null, (string)null, (string)null)
        {
        }
        /// <summary>
        /// Leaves the old name and old path null, for events where the item has no earlier identity
        /// to report.
        /// </summary>
        public ProjectEventInfo(object item, string projectName, string itemName, string file) : this(item, projectName, itemName, file, (string)null, (string)null)
        {
        }
        /// <summary>
        /// Note the order: itemOldName comes before itemOldPath here, the reverse of the field
        /// declarations, so positional callers must follow this signature. No argument is checked;
        /// nulls are stored as given.
        /// </summary>
        public ProjectEventInfo(object item, string projectName, string itemName, string file, string itemOldName, string itemOldPath)
        {
            m_ItemName = itemName;
            m_ItemOldPath = itemOldPath;
            m_ItemOldName = itemOldName;
            m_Item = item;
            m_File = file;
            m_projectName = projectName;
        }
        public string ItemName => m_ItemName;
        public string ItemOldPath => m_ItemOldPath;
        public string ItemOldName => m_ItemOldName;
        /// <summary>
        /// Typed as object, so consumers must cast to the concrete item type they expect.
        /// </summary>
        public object Item => m_Item;
        public string File => m_File;
        public string ProjectName => m_projectName;
    }
    /// <summary>
    /// Holds a text range and an extra hint as untyped objects, stored exactly as passed; nothing
    /// checks that StartPoint comes before EndPoint or that either is non-null.
    /// </summary>
    public class TextEditorEventInfo
    {
        private readonly object m_Hint;
        private readonly object m_StartPoint;
        private readonly object m_EndPoint;
        public TextEditorEventInfo(object StartPoint, object EndPoint, object Hint)
        {
            m_StartPoint = StartPoint;
            m_EndPoint = EndPoint;
            m_Hint = Hint;
        }
        public object StartPoint => m_StartPoint;
        public object EndPoint => m_EndPoint;
        public object Hint => m_Hint;
    }
    /// <summary>
    /// Identifies a diagram only by its Id string; a null Id is accepted and returned unchanged.
    /// </summary>
    public class DiagramEventInfo
    {
        private readonly string m_Id;
        public DiagramEventInfo(string Id)
        {
            m_Id = Id;
        }
        public string Id => m_Id;
    }
    /// <summary>
    /// Keeps a reference to the caller's StringCollection rather than a copy, so changes the
    /// creator makes afterwards are visible through Names.
    /// </summary>
    public class ConfigEventInfo
    {
        private readonly System.Collections.Specialized.StringCollection myPropertiesNames;
        public ConfigEventInfo(System.Collections.Specialized.StringCollection PropertiesNames)
        {
            myPropertiesNames = PropertiesNames;
        }
        public System.Collections.IEnumerator Options => null;
        public System.Collections.Specialized.StringCollection Names => myPropertiesNames;
    }
    public class NotificationDispatcher
    {
        /// <summary>
        /// Resolved anew on each access; the as cast gives null rather than throwing when the
        /// service provider returns null or an object of another type, so callers should test the
        /// result.
        /// </summary>
        public static INotificationDispatcher Instance => ServiceProvider.ServiceProvider.Instance.GetService(typeof(INotificationDispatcher)) as INotificationDispatcher;
    }
    /// <summary>
    /// Event arguments for a notification: a category plus untyped message and info payloads, set
    /// only in the constructor since no setters exist.
    /// </summary>
    public class NotificationEventArgs : System.EventArgs
    {
        private EVENT_CATEGORY m_Category;
        private object m_Message;
        private object m_Info;
        public NotificationEventArgs(EVENT_CATEGORY Category, object Message, object Info)
        {
            m_Category = Category;
            m_Message = Message;
            m_Info = Info;
        }
        /// <summary>
        /// string.Format renders null as empty text, so a null Message and Info give "Category
        /// X\nMessage \nInfo " for category X.
        /// </summary>
        public override string ToString() => string.Format("Category {0}\nMessage {1}\nInfo {2}", m_Category, m_Message, m_Info);
        public EVENT_CATEGORY Category => m_Category;
        public object Message => m_Message;
        public object Info => m_Info;
    }
}
namespace Elrevia.Together.OpenAPI3.Properties
{
    /// <summary>
    /// Key strings for element properties. The leading "$", "@" or none is part of the key, so
    /// "$name" and "name" are different keys. Being const, each value is copied into calling
    /// assemblies at compile time; changing one needs those callers rebuilt.
    /// </summary>
    public class PropertySet
    {
        public const string LINK_TYPE = "@link";
        public const string ABSTRACT = "$abstract";
        public const string NAME = "$name";
        public const string TYPENAME = "$typeName";
        public const string SHORT_TYPENAME = "$shortType";
        public const string VISIBILITY = "@visibility";
        public const string STEREOTYPE = "@stereotype";
        public const string ALIAS = "Alias";
        public const string STATIC = "@Static";
        public const string AUTHOR = "@author";
        public const string HYPERLINK = "@url";
        public const string READONLY = "$ReadOnly";
        public const string READONLY_MODIFIER = "$ReadOnlyModifier";
        public const string RETURN_TYPENAME = "$ReturnTypeName";
        public const string RETURN_TYPE_REFERENCED_ELEMENT = "$ReturnTypeRefElement";
        public const string TYPE_REFERENCED_ELEMENT = "$TypeRefElement";
        public const string INITIALVALUE = "$InitialValue";
        public const string CONSTRUCTOR_INITIALIZER = "$constructorInitializer";
        public const string OVERRIDE = "$Override";
        public const string VIRTUAL = "$Virtual";
        public const string CONST = "$Const";
        public const string SEALED = "$Sealed";
        public const string GETTER = "$Getter";
        public const string SETTER = "$Setter";
        public const string IS_ACCESSOR = "$IsAccessor";
        public const string BODY = "$Body";
        public const string GETTER_BODY = "$GetterBody";
        public const string SETTER_BODY = "$SetterBody";
        public const string PROPERTY_ACCESS = "$PropertyAccess";
        public const string CC_PASCAL = "$CC_Pascal";
        public const string CC_SAFECALL = "$CC_Safecall";
        public const string CC_STDCALL = "$CC_Stdcall";
        public const string EXTENDS = "$Extends";
        public const string IMPLEMENTS = "$Implements";
        public const string PARAMETERS = "$Parameters";
        public const string IS_SOURCE = "$isSourceCode";
        public const string FILE = "$file";
        public const string LIBRARY_PACKAGE = "$libraryImport";
        public const string COMPONENT_TYPE = "$type";
        public const string DIAGRAM_OPTIONS = "@__options";
        public const string EXPLANATION = "$explanation";
        public const string NAMESPACE = "$Namespace";
        public const string EXTENDS_TEXT = "$ExtendsText";
        public const string IMPLEMENTS_TEXT = "$ImplementsText";
        public const string METHOD_IMPLEMENTS = "$MethodImplementsText";
        public const string METHOD_HANDLES = "$MethodHandlesText";
        public const string PERSISTENCE = "$persistence";
        public const string PERSISTENT = "@persistent";
        public const string VERSION = "@Version";
        public const string SINCE = "@Since";
        public const string PACKAGE = "$Package";
        public const string CLIENT = "$Client";
        public const string SUPPLIER = "$Supplier";
        public const string IS_QUERY = "@isQuery";
        public const string LABEL = "@label";
        public const string ASSOCIATEDCLASS = "@associationAsClass";
        public const string CLIENT_ROLE = "@clientRole";
        public const string CLIENT_CARDINALITY = "@clientCardinality";
        public const string CLIENT_IS_ORDERED = "@clientIsOrdered";
        public const string CLIENT_IS_UNIQUE = "@clientIsUnique";
        public const string CLIENT_VISIBILITY = "@clientVisibility";
        public const string CLIENT_NAVIGABLE = "@clientNavigability";
        public const string CLIENT_IS_DERIVED = "@clientIsDerived";
        public const string CLIENT_REDEFINES = "@clientRedefines";
        public const string CLIENT_SUBSETS = "@clientSubsets";
        public const string CLIENT_QUALIFIER = "@$clientQualifier";
        public const string CLIENT_IS_UNION = "@clientIsDerivedUnion";
        public const string SUPPLIER_IS_ORDERED = "@supplierIsOrdered";
        public const string SUPPLIER_IS_UNIQUE = "@supplierIsUnique";
        public const string SUPPLIER_ROLE = "@supplierRole";
        public const string SUPPLIER_CARDINALITY = "@supplierCardinality";
        public const string SUPPLIER_QUALIFIER = "@$supplierQualifier";
        public const string SUPPLIER_VISIBILITY = "@supplierVisibility";
        public const string SUPPLIER_NAVIGABLE = "@supplierNavigability";
        public const string SUPPLIER_IS_DERIVED = "@supplierIsDerived";
        public const string SUPPLIER_REDEFINES = "@supplierRedefines";
        public const string SUPPLIER_SUBSETS = "@supplierSubsets";
        public const string SUPPLIER_IS_UNION = "@supplierIsDerivedUnion";
        public const string DIRECTED = "@directed";
        public const string CONDITION = "$condition";
        public const string EVENT_NAME = "$event_name";
        public const string EVENT_ARGUMENTS = "$event_arguments";
        public const string GUARD_CONDITION = "$guard_condition";
        public const string ACTION_EXPRESSION = "$action_expression";
        public const string SEND_CLAUSE = "$send_clause";
        public const string SEND_TIME = "$send_time";
        public const string RECEIVE_TIME = "$receive_time";
        public const string CONSTRAINT = "$constraint";
        public const string CIRCLEVIEW = "$circleView";
        public const string CIRCLEVIEW_OLD = "showCircle";
        public const string VIEW_AS_CLASS = "view_as_class";
        public const string BRIEFVIEW = "$briefView";
        public const string EXECUTION_TIME = "@ExecutionTime";
        public const string SEQUENCE_NUMBER = "@SequenceNumber";
        public const string CREATION = "@Creation";
        public const string DESTRUCTION = "@Destruction";
        public const string ARGUMENTS = "@Arguments";
        public const string RETURN = "@Return";
        public const string RETURN_ARROW = "@ReturnArrow";
        public const string ITERATION = "@Iteration";
        public const string SYNCHRONIZATION = "@Synchronization";
        public const string NONATOMIC_DELIVERY = "@NonatomicDelivery";
        public const string OPERATION = "@Operation";
        public const string OPERATION_ID = "@OperationId";
        public const string OPERATION_CLASS = "@OperationClass";
        public const string BRANCHING_ANCHOR_UID = "@branchingAnchorUid";
        public const string OLD_UIN = "@oldUIN";
        public const string CHAIN_NUMBER = "@ChainNumber";
        public const string ORDER_NUMBER = "@OrderNumber";
        public const string STMT_ORDER_NUMBER = "@StmtOrderNumber";
        public const string PREDECESSOR_UIN = "@PredecessorUin";
        public const string ASSOCIATES = "@Associates";
        public const string NEW = "@New";
        public const string PARAMS = "$Params";
        public const string UML_TEXT_PARAMS = "$UmlTextParams";
        public const string RETURNVALUE = "$ReturnValue";
        public const string EXTERN = "$Extern";
        public const string INPUT = "@input";
        public const string OUTPUT = "@output";
        public const string TIME = "@time";
        public const string PRECONDITION = "@preconditions";
        public const string POSTCONDITION = "@postconditions";
        public const string SEMANTICS = "@semantics";
        public const string CONSTRUCTOR = "$Constructor";
        public const string DESTRUCTOR = "$Destructor";
        public const string INSTANTIATES = "$Instantiates";
        public const string INSTANTIATES_ID = "$InstantiatesId";
        public const string CONCURRENT = "$concurrent";
        public const string ACTIVE = "$active";
        public const string MULTIINSTANCE = "$multiple_instance";
        public const string STATE = "$state";
        public const string DESTRUCTED = "@Destructed";
        public const string CONSTRUCTED = "@Constructed";
        public const string TEXT = "$note_text";
        public const string TEXTONLY = "text_only";
        public const string BACKGROUND_IMAGE = "$note_back_image";
        public const string BOUNDS = "bounds";
        public const string LEFT = "Left";
        public const string TOP = "Top";
        public const string WIDTH = "Width";
        public const string HEIGHT = "Height";
        public const string BG_COLOR = "background_color";
        public const string FG_COLOR = "foreground_color";
        public const string LOOK_3D = "3Dlook";
        public const string FONT_SIZE = "@fontSize";
        public const string FONT_NAME = "@fontName";
        public const string USER_SIZE = "UserSize";
        public const string USER_LOCATION = "location_set_by_user";
        public const string LINK_POINTS = "LinkPoints";
        public const string SHORTCUT = "$imported";
        public const string HIDDEN = "$hidden";
        public const string MEMBER_ORDER_NUMBER = "$member_order_number";
        public const string GRADIENT_ON = "grd_on";
        public const string GRADIENT_COLOR_1 = "grd_color_one";
        public const string GRADIENT_COLOR_2 = "grd_color_two";
        public const string GRADIENT_MODE = "grd_mode";
        public const string BACKGROUND_AREA = "grd_area";
        public const string BACKWARD = "backward";
        public const string DIAMETER = "diameter";
        public const string PROPORTIONAL = "proportional";
        public const string REBUILD_SHAPE = "$rebuild_shape";
        public const string PATH = "$Path";
        public const string STEREOTYPE2 = "@Stereotype2";
        public const string EXTENDED_STEREOTYPE = "$ExtStereotype";
        public const string TARGETCLASS = "$target_class";
        public const string VIEWTYPE = "@ViewType";
        public const string RANK = "$rank";
        public const string NORMALFLOW = "$normal_flow";
        public const string ALTERNATEFLOW = "$alternate_flow";
        /// <summary>
        /// EVENTARGUMENTS, GUARDCONDITION, ACTIONEXPRESSION and SENDCLAUSE hold the same text as
        /// EVENT_ARGUMENTS, GUARD_CONDITION, ACTION_EXPRESSION and SEND_CLAUSE, so either spelling
        /// reads and writes the same entry.
        /// </summary>
        public const string EVENTARGUMENTS = "$event_arguments";
        public const string GUARDCONDITION = "$guard_condition";
        public const string ACTIONEXPRESSION = "$action_expression";
        public const string SENDCLAUSE = "$send_clause";
        /// <summary>
        /// Same text as NAME, so an event name is stored under the element's name key.
        /// </summary>
        public const string EVENTNAME = "$name";
        public const string SYNCCONDITION = "@syncCondition";
        public const string ORIENTATION = "$orientation";
        public const string ANNOTATION_VIEW = "$annotation_view";
        public const string DEEP = "$deep";
        /// <summary>
        /// ACTIONEXPR and SIGNALSIGN also equal NAME ("$name"); setting either changes the
        /// element's name entry.
        /// </summary>
        public const string ACTIONEXPR = "$name";
        public const string SIGNALSIGN = "$name";
        public const string STATEMENT_TYPE = "@StatementType";
        public const string STATEMENT_EXPRESSION = "@StatementExpression";
        public const string CALIBERRM_REQ = "@CaliberRmReq";
        public const string UN_DESCRIPTOR = "$UNDescriptor";
        public const string REFERENCED_UIN = "$referencedUin";
        public const string CONTAINING_VIEW = "$containingView";
        public const string LANGUAGE = "$language";
        public const string NATIVE_PROJECT = "$native_project";
        public const string VOLATILE = "$volatile";
        public const string WITHEVENTS = "$withevents";
        public const string OVERLOADS = "$overloads";
        public const string READWRITE_ACCESS = "$readwriteaccess";
        public const string DEFAULT = "$default";
        public const string DEFAULT_VALUE = "defaultValue";
        public const string ISSUBROUTINE = "$issubroutine";
        public const string ISOPERATOR = "$isoperator";
        public const string USING_LIST = "$usinglist";
        public const string ATTRIBUTES_SECTION_TEXT = "$attributesectionText";
        public const string ATTRIBUTE_SECTION = "$attributesection";
        public const string DEFAULT_DIAGRAM = "$defaultDiagram";
        public const string ROOT_NAMESPACE = "$rootNamespace";
        public const string AUTO_HIDDEN = "$autohidden";
        public const string DOC_COMMENT = "@docComment";
        public const string DESCRIPTION = "$description";
        public const string REQURED_INTERFACE = "required_interface";
        public const string PROVIDED_INTERFACE = "provided_interface";
        public const string CLASSIFIER_BEHAVIOR = "classifier_behavior";
        public const string PSEUDOSTATE_KIND = "@$kind";
        public const string CONNECTION_POINT_REFERENCE_KIND = "@referenced_pseudostate_kind";
        public const string QUALIFIED_NAME = "$qualified_name";
        public const string IS_COMPOSITE_STATE = "$isCompositeState";
        public const string IS_SIMPLE_STATE = "$isSimpleState";
        public const string IS_ORTHOGONAL_STATE = "$isOrthogonalState";
        public const string IS_SUBMACHINE_STATE = "$isSubmachineState";
        public const string SUBMACHINE = "$Submachine";
        public const string STATEMACHINE_CONTEXT = "@statemachineContext";
        public const string ENTRY = "$Entry";
        public const string EXIT = "$Exit";
        public const string MOD_EXTENDS = "@mod__extends";
        public const string MOD_ABSTRACT = "@mod__abstract";
        public const string MOD_FINAL = "@mod__final";
        public const string STATEMACHINE_PARAMETERS = "@parameters";
        public const string DO_ACTIVITY = "$doActivity";
        public const string EXIT_ACTIVITY = "$exitActivity";
        public const string ENTRY_ACTIVITY = "$entryActivity";
        public const string IS_READ_ONLY_ACTIVITY = "@isReadOnlyActivity";
        public const string IS_SINGLE_EXECUTION = "@isSingleExecution";
        public const string MUST_ISOLATE = "@mustIsolate";
        public const string EFFECT = "@effect";
        public const string TRANSITION_EFFECT = "@__effect";
        public const string UPPER_BOUND = "@upperBound";
        public const string ORDERING = "@ordering";
        public const string TRANSITION_KIND = "@transitionKind";
        public const string TRIGGER = "@__trigger";
        public const string GUARD = "@guard";
        public const string WEIGHT = "@weight";
        public const string IS_INDIRECTLY_INSTANTIATED = "@isIndirectlyInstantiated";
        public const string CONNECTOR_KIND = "@kind";
        public const string ACTION_TEXT = "@actionText";
        public const string IS_SERVICE = "@isService";
        public const string IS_BEHAVIOR = "@isBehavior";
        public const string MULTIPLICITY = "@multiplicity";
        public const string CARDINALITY = "@cardinality";
        public const string QUALIFIER = "@qualifier";
        public const string ROLE = "@role";
        public const string TYPE = "$elementType";
        public const string OWNING_CLASSIFIER = "$owningCLassifier";
        public const string IS_AGGREGATED_BY_REFERENCE = "@isAggregatedByReference";
        public const string REPRESENTATION = "@isRepresentation";
        public const string DEPLOYMENT_LOCATION = "@deploymentLocation";
        public const string EXECUTION_LOCATION = "@executionLocation";
        public const string DOCUMENT_FILENAME = "@filename";
        public const string IS_INTERFACE = "mod__interface";
        public const string THROWS = "@throws";
        public const string SPECIFICATION = "@specification";
        public const string AGGREGATION_KIND = "@aggregationKind";
        public const string PRIMITIVE_TYPE = "@primitiveType";
        public const string VALUE = "@value";
        public const string SELECTION = "$selection";
        public const string TRANSFORMATION = "$transformation";
        public const string IN_STATE = "$inState";
        public const string IS_MULTICAST = "@isMulticast";
        public const string IS_MULTIRECEIVE = "@isMultireceive";
        public const string IS_REENTRANT = "@isReentrant";
        public const string ACTIVITY_BODY = "@activityBody";
        public const string ACTIVITY_LANGUAGE = "@activityLanguage";
        public const string STATE_INVARIANT = "@stateInvariant";
        public const string INVARIANTS = "@invariants";
        public const string IS_UNIQUE = "@isUnique";
        public const string IS_ORDERED = "@isOrdered";
        public const string IS_DERIVED = "@isDerived";
        public const string IS_UNION = "@isDerivedUnion";
        public const string SUBSETS = "@subsets";
        public const string REDEFINES = "@redefines";
        public const string IS_DIMENSION = "@isDimension";
        public const string IS_EXTERNAL = "@isExternal";
        public const string PARTITIONS = "@partitions";
        public const string REPRESENTS = "@represents";
        public const string PARAMETER_DIRECTION = "@direction";
        public const string IS_EXCEPTION = "@is_exception";
        public const string IS_STREAM = "@is_stream";
        public const string EXPANSION_KIND = "@expansion_kind";
        public const string IS_INTERRUPTING = "@isInterrupting";
        public const string IS_TESTED_FIRST = "@isTestedFirst";
        public const string PROFILE = "$profile";
        public const string INPLACE_STRING = "$inplace_string";
        public const string CONSTRAINT_MACRO_BODY = "$body";
        public const string CONSTRAINT_BODY = "@body";
        public const string CONSTRAINT_MACRO_LANGUAGE = "$constraintMacroLanguage";
        public const string CONSTRAINT_LANGUAGE = "@language";
        public const string ORIGINAL_NAME = "@originalName";
        public const string SEMANTIC_LINK_TYPE = "@linkType";
        public const string ABSOLUTE_INDEX = "@index";
        public const string ORIGINAL_PARAM_TYPE = "@paramType";
        public const string ORIGINAL_PARAM_NUMBER = "@paramNumber";
        public const string REGISTRATION_CLASS = "$registrationClass";
        public const string BEHAVIOR = "$behavior";
        public const string NAMESPACE_FOLDER = "$namespaceFolder";
        public const string REF_CONSTRAINT = "@mod__constraintReferencedElement";
        public const string DEFINING_FEATURE = "@definingFeature";
        public const string PURE = "$pure";
        public const string REQUIREMENT = "@__req";
        public const string REFERENCED_PROPERTY = "referenced_property";
        // Well known link types
        public const string INCLUDE_LINK_LABEL = "includes";
        public const string REALIZATION_LINK_LABEL = "realization";
        public const string DEPLOYMENT_LINK_LABEL = "deploy";
        public const string MANIFESTATION_LINK_LABEL = "manifestation";
        public const string EXTEND_LINK_LABEL = "extend";
        public const string IS_THREAD_VAR = "threadvar";
        public const string SETTER_REFERENCE = "setterReference";
        public const string GETTER_REFERENCE = "getterReference";
        public const string CREATE_UNION = "createUnion";
        public const string UNION_FIELD = "unionField";
        public const string NULLABLE = "$nullable";
        public const string GENERIC_PARAMETERS_TEXT = "$generic_parameters_text";
        public const string GENERIC_CONSTRAINTS_TEXT = "$generic_constraints_text";
        public const string GENERIC_PARAMETERS = "$generic_parameters";
        public const string GENERIC_CONSTRAINTS = "$generic_constraints";
        public const string VISIBILITY_SET = "$visibility_set";
        public const string VISIBILITY_GET = "$visibility_get";
        public const string NODESET_VERSION = "nodesetVersion";
        public const string PARAM_MODIFIER_IN = "param_in";
        public const string PARAM_MODIFIER_OUT = "param_out";
        public const string PARAM_MODIFIER_REF = "param_ref";
        public const string PARAM_MODIFIER_BYVAL = "param_byval";
        public const string PARAM_MODIFIER_PARAMS = "param_params";
        public const string PARAM_MODIFIER_OPTIONAL = "param_optional";
        public const string PARAM_MODIFIER_CONST = "param_const";
        public const string PARAM_MODIFIER_LIST = "param_modifier_list";
        public const string PARAM_MODIFIER_PROXY = "param_modifier_proxy";
        public const string DEFAULT_DIAGRAM_UIN = "$defaultdiagram_uin";
        public const string MUTABLE = "$mutable";
        public const string EXPLICIT_CONSTRUCTOR = "$explicit";
        // Property "set" for generic parameters serialization structure
        public class Generics
        {
            /// <summary>
            /// The "$g$" prefix keeps these per-parameter keys apart from top-level keys such as
            /// NAME ("$name").
            /// </summary>
            public const string PARAMETER_NAME = "$g$name";
            public const string PARAMETER_VALUE = "$g$spec";
            public const string CONSTRAINT_TEXT = "$g$constraint";
            public const string CONSTRAINT_REFERENCED_UIN = "$g$constraint_refuin";
        }
        /// <summary>
        /// Its SUPPLIER_CARDINALITY and CLIENT_CARDINALITY have no "@" prefix and so differ from
        /// the outer constants of the same name; inside this class the short name resolves to the
        /// nested one, and outside it must be written PropertySet.Inplace.SUPPLIER_CARDINALITY.
        /// </summary>
        public class Inplace
        {
            public const string ASSOCIATION_END_SUPPLIER = "$associationEndSupplierPropertiesInplace";
            public const string ASSOCIATION_ROLE_SUPPLIER = "$associationRoleSupplierInplace";
            public const string SUPPLIER_CARDINALITY = "supplierCardinality";
            public const string ASSOCIATION_END_CLIENT = "$associationEndClientPropertiesInplace";
            public const string ASSOCIATION_ROLE_CLIENT = "$associationRoleClientInplace";
            public const string CLIENT_CARDINALITY = "clientCardinality";
        }
        public class InteractionDiagram
        {
            public const string ENFORCE_LAYOUT = "enforceLayout";
        }
    }
}
namespace Elrevia.Together.OpenAPI3.Resources
{
    /// <summary>
    /// Wraps one resource id and its provider, and loads the resource from the provider on first
    /// read.
    /// </summary>
    public class ResourceData : IResourceData
    {
        /// <summary>
        /// One cache slot serves both getters: whichever getter loads first fills it, and later
        /// reads of either getter return that object.
        /// </summary>
        private object myResource;
        private string myResId;
        private IResProvider myResProvider;
        public ResourceData(IResProvider resProvider, string resId)
        {
            myResProvider = resProvider;
            myResId = resId;
        }
        public string StringResource
        {
            get
            {
                // A null from the provider leaves the slot empty, so the next read asks the
                // provider again.
                if (myResource == null)
                {
                    myResource = myResProvider.GetString(myResId);
                }
                return (string)myResource;
            }
        }
        public System.Drawing.Bitmap BitmapResource
        {
            get
            {
                if (myResource == null)
                {
                    myResource = myResProvider.GetBitmap(myResId);
                }
                return (System.Drawing.Bitmap)myResource;
            }
        }
        /// <summary>
        /// Built fresh on each read from the provider's hash code followed by the id, e.g. hash 42
        /// and id "Open" give "42Open"; two providers with equal hash codes and the same id give
        /// the same text.
        /// </summary>
        public string ResourceId => myResProvider.GetHashCode() + myResId;
    }
    public class ResourcesAccess
    {
        /// <summary>
        /// Looked up through the service provider on each access; null when no IResManager object
        /// comes back.
        /// </summary>
        public static IResManager ResManager => ServiceProvider.ServiceProvider.Instance.GetService(typeof(IResManager)) as IResManager;
    }
}
namespace Elrevia.Together.OpenAPI3.SCI
{
    /// <summary>
    /// A plain static slot: it reads null until set, any later assignment replaces the earlier one,
    /// and every caller in the process shares the same value.
    /// </summary>
    public class SciHelperAccess
    {
        private static SciHelper m_SciHelper;
        public static SciHelper SciHelper
        {
            get
            {
                return m_SciHelper;
            }
            set
            {
                m_SciHelper = value;
            }
        }
    }
}
namespace Elrevia.Together.OpenAPI3.SDA
{
    /// <summary>
    /// Builds the resource key for the default-constructor caption of a language.
    /// </summary>
    public class SdaConstants
    {
        private const string DEFAULT_CONSTRUCTOR = "SDA.DefaultConstructor";
        private const string ANY_LANG = "anylang";

        /// <summary>
        /// A null or empty language becomes "anylang". The key is the base name, a dot and the
        /// lowercased language, so "CSharp" reads "SDA.DefaultConstructor.csharp" and null reads
        /// "SDA.DefaultConstructor.anylang".
        /// </summary>
        public static string GetDefaultConstructorCaption(string language)
        {
            if ((language == null) || (language.Length == 0))
            {
                language = ANY_LANG;
            }
            // ToLower uses the current culture. The resource manager is fetched again on each
            // call, then its core provider supplies the string.
            return Resources.ResourcesAccess.ResManager.CoreResourceProvider().GetString(DEFAULT_CONSTRUCTOR + "." + language.ToLower());
        }
    }
    /// <summary>
    /// Holds a single process-wide implementation slot; a subclass supplies the two setupModel
    /// overloads, one from a sequence diagram reference and one from a parent entity plus a base
    /// name.
    /// </summary>
    public abstract class SdaModelAccess
    {
        private static SdaModelAccess ourInstance;
        public abstract SdaModel setupModel(Model.Elements.ReferenceCollection sequenceDiagram);
        public abstract SdaModel setupModel(Model.Elements.Entity sequenceDiagramParent, string baseName);
        public static SdaModelAccess Instance
        {
            // First assignment wins: setting A and then B leaves A. Assigning null while the slot
            // is empty keeps it empty, so a later real value still takes effect.
            set
            {
                if (ourInstance == null)
                {
                    ourInstance = value;
                }
            }
            get
            {
                return ourInstance;
            }
        }
        /// <summary>
        /// Empties the slot so the next set takes effect; only derived types or code in the same
        /// assembly can call it.
        /// </summary>
        protected internal static void unsetInstance()
        {
            ourInstance = null;
        }
    }
    public class SdaProperties
    {
        public static string STEREOTYPE = "@stereotype";
        public static string NAME = "$name";
        public static string RETURN = "@Return";
        public static string CREATION = "@Creation";
        public static string DESTRUCTION = "@Destruction";
        public static string NONATOMIC_DELIVERY = "@NonatomicDelivery";
        public static string PARAMETERS = "@Arguments";
        /// <summary>
        /// EXPRESSION and PARAMETER hold the same key, PropertySet.STATEMENT_EXPRESSION, so both
        /// address one entry.
        /// </summary>
        public static string EXPRESSION = "@StatementExpression";
        public static string PARAMETER = "@StatementExpression";
        public static string GENERIC_ARGUMENTS = "$generic_parameters_text";
        public static string INSTANTIATES = "$Instantiates";
    }
    public class StereotypeValues
    {
        public static string ACTOR = "actor";
    }
}
namespace Elrevia.Together.OpenAPI3.Selection
{
    /// <summary>
    /// Base selection context that keeps its own handler lists for selection change, activation and
    /// deactivation and raises them through the public Fire methods; subclasses only have to expose
    /// the current Selection.
    /// </summary>
    public abstract class AbstractSelectionContext : ISelectionContext
    {
        public abstract ISelection Selection { get; }
        /// <summary>
        /// EnableSelection and DisableSelection do nothing by default; overriding them is optional.
        /// </summary>
        public virtual void EnableSelection()
        {
        }
        public virtual void DisableSelection()
        {
        }
        /// <summary>
        /// Backing delegate for SelectionChanged; it is null while nobody is subscribed.
        /// </summary>
        private SelectionChangeHandler selectionChangeEvent;
        public event SelectionChangeHandler SelectionChanged
        {
            add
            {
                // Delegate.Combine with a null field returns the new handler alone; adding the
                // same handler twice puts it in the list twice, so it runs twice per event.
                selectionChangeEvent = (SelectionChangeHandler)
                System.Delegate.Combine(selectionChangeEvent, value);
            }
            remove
            {
                // Delegate.Remove drops the last matching entry and leaves the list unchanged when
                // the handler is absent; removing the only handler sets the field back to null,
                // which is why every Fire method tests for null.
                selectionChangeEvent = (SelectionChangeHandler)
                System.Delegate.Remove(selectionChangeEvent, value);
            }
        }

        private ContextActivateHandler contextActivatedEvent;
        public event ContextActivateHandler ContextActivated
        {
            add
            {
                contextActivatedEvent = (ContextActivateHandler)
                System.Delegate.Combine(contextActivatedEvent, value);
            }
            remove
            {
                contextActivatedEvent = (ContextActivateHandler)
                System.Delegate.Remove(contextActivatedEvent, value);
            }
        }

        /// <summary>
        /// Invokes each activation handler in subscription order, passing this context; with no
        /// subscribers it does nothing. An exception from one handler propagates to the caller and
        /// the remaining handlers do not run.
        /// </summary>
        public void FireContextActivated()
        {
            if
            (contextActivatedEvent != null) contextActivatedEvent(this);
        }

        /// <summary>
        /// Kept apart from the activation delegate even though both use ContextActivateHandler, so
        /// deactivation subscribers never receive activation calls.
        /// </summary>
        private ContextActivateHandler contextDeactivatedEvent;
        public event ContextActivateHandler ContextDeactivated
        {
            add
            {
                contextDeactivatedEvent = (ContextActivateHandler)
                System.Delegate.Combine(contextDeactivatedEvent, value);
            }
            remove
            {
                contextDeactivatedEvent = (ContextActivateHandler)
                System.Delegate.Remove(contextDeactivatedEvent, value);
            }
        }

        public void FireContextDeactivated()
        {
            if
            (contextDeactivatedEvent != null) contextDeactivatedEvent(this);
        }

        /// <summary>
        /// Handlers receive the selectedDelta collection as the caller passed it; the current
        /// selection itself is available through Selection.
        /// </summary>
        public void FireSelectionChanged(Model.Enums.IIdCollection selectedDelta)
        {
            if (selectionChangeEvent != null) selectionChangeEvent(this, selectedDelta);
        }
    }
    public class SelectionManagerAccess
    {
        /// <summary>
        /// Resolved from the service provider on each read; the as cast makes it null when no
        /// ISelectionManager object is returned.
        /// </summary>
        public static ISelectionManager Manager => ServiceProvider.ServiceProvider.Instance.GetService(typeof(ISelectionManager)) as ISelectionManager;
    }
}
namespace Elrevia.Together.OpenAPI3.ServiceProvider
{
    /// <summary>
    /// Placed on an assembly, and repeatable there, to register service implementations; each
    /// instance pairs one or more interface types with a ServiceDescription of the implementer.
    /// </summary>
    [System.AttributeUsage
    (
           System.AttributeTargets.Assembly,
           AllowMultiple = true
    )
    ]
    public class TogetherServiceAttribute : System.Attribute
    {
        private readonly System.Type[] m_Interfaces;
        private readonly ServiceDescription m_Description;
        /// <summary>
        /// Registers one interface. A null Service or Implementer throws ArgumentNullException
        /// before anything is stored; the single type is wrapped in a one-element array.
        /// </summary>
        public TogetherServiceAttribute(System.Type Service, System.Type Implementer, bool Singleton, bool NeedStartup)
        {
            if (null == Service) { throw new System.ArgumentNullException("Interface"); }
            if (null == Implementer) { throw new System.ArgumentNullException("Implementer"); }
            m_Interfaces = new System.Type[1] { Service };
            m_Description = new ServiceDescription(Implementer, Singleton, NeedStartup);
        }
        /// <summary>
        /// Registers several interfaces for one implementer. Only a null array is rejected, so
        /// writing no types gives an empty array that is accepted.
        /// </summary>
        public TogetherServiceAttribute(System.Type Implementer, bool Singleton, bool NeedStartup, params System.Type[] Services)
        {
            if (Services == null) { throw new System.ArgumentNullException("Interface"); }
            if (null == Implementer) { throw new System.ArgumentNullException("Implementer"); }
            m_Interfaces = Services;
            m_Description = new ServiceDescription(Implementer, Singleton, NeedStartup);
        }
        /// <summary>
        /// Returns the stored array itself, not a copy; with the params constructor this can be the
        /// array the caller passed in.
        /// </summary>
        public System.Type[] Interfaces => m_Interfaces;
        public ServiceDescription Description => m_Description;
    }
}
