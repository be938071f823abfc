/*
 * Registers pattern metaclasses and their properties into a shared PatternMetaInfo list, and
 * builds static lookup tables between constant names and their string values. Subclasses call the
 * add methods to append a metaclass to the list passed to the constructor, then the Add and fill
 * methods to attach properties to that metaclass. Each property pairs an entity property name with
 * a pattern property name, and its display name comes from DPResources. A static constructor
 * reflects over this class and several property-holder types once per type load. It fills
 * name-to-value and value-to-name Hashtables that the static properties expose.
 */
using System;
using System.Collections;
using System.Reflection;

using Elrevia.Together.OpenAPI3.DesignPatterns.Templet;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Properties;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Persistence;

namespace Elrevia.Together.DesignPatterns.MetaInfo
{
    /// <summary>
    /// Has no access modifier, so the type is internal to its assembly; the protected members are
    /// meant for subclasses that describe concrete metaclasses.
    /// </summary>
    class MetaInfoConstants
    {
        /// <summary>
        /// The list is kept rather than copied, so every add call below appends to the caller's
        /// PatternMetaInfo.
        /// </summary>
        public MetaInfoConstants(PatternMetaInfo list)
        {
            this.list = list;
        }

        /// <summary>
        /// The three flags passed after the id are set true, true, false here; containers use
        /// false, true, false, nodes all false, and links false, false, true, so the first flag is
        /// set only for diagrams and the last only for links. The meta string is used as both the
        /// metaclass name and its display name.
        /// </summary>
        protected PatternMetaMetaclass addDiagram(String meta, String id)
        {
            PatternMetaMetaclass m = new PatternMetaMetaclass(meta, meta, id, true, true, false);
            list.Add(m);

            return m;
        }

        protected PatternMetaMetaclass addContainer(String meta, String id)
        {
            PatternMetaMetaclass m = new PatternMetaMetaclass(meta, meta, id, false, true, false);
            list.Add(m);

            return m;
        }

        protected PatternMetaMetaclass addNode(String meta, String id)
        {
            PatternMetaMetaclass m = new PatternMetaMetaclass(meta, meta, id, false, false, false);
            list.Add(m);

            return m;
        }

        /// <summary>
        /// Same as the two-argument addNode, but forwards mayBeSavedAsPattern as a seventh
        /// constructor argument.
        /// </summary>
        protected PatternMetaMetaclass addNode(String meta, String id, bool mayBeSavedAsPattern)
        {
            PatternMetaMetaclass m = new PatternMetaMetaclass(meta, meta, id, false, false, false, mayBeSavedAsPattern);
            list.Add(m);

            return m;
        }

        protected PatternMetaMetaclass addLink(String meta, String id)
        {
            // The display name is the metaclass string itself, as in the other add methods.
            String display = meta;
            PatternMetaMetaclass m = new PatternMetaMetaclass(
                meta, display, id, false, false, true);
            list.Add(m);

            return m;
        }

        /// <summary>
        /// Adds six non-template properties for colors, positions, user sizing, user location and
        /// circle view. Each maps an entity property name on the left to a pattern property
        /// constant on the right. POSITIONS is used for both sides, so its entity and pattern names
        /// are the same.
        /// </summary>
        protected void fillReferenceProperties(PatternMetaMetaclass meta)
        {
            AddString(meta, "background_color", BG_COLOR, false);
            AddString(meta, "foreground_color", FG_COLOR, false);
            AddString(meta, POSITIONS, POSITIONS, false);
            AddBoolean(meta, "UserSize", USER_SIZE, false);
            AddBoolean(meta, "location_set_by_user", USER_LOCATION, false);
            AddBoolean(meta, "$circleView", CIRCLEVIEW, false);
        }

        protected void fillDocProperties(PatternMetaMetaclass meta)
        {
            AddString(meta, "Alias", ALIAS, false);
            AddString(meta, "@stereotype", STEREOTYPE, false);
        }

        /// <summary>
        /// Both branches add the same "$description" property mapped to DOC_COMMENT; the only
        /// difference is whether CanOverwrite is set on it afterwards.
        /// </summary>
        protected void fillDescriptionProperties(PatternMetaMetaclass meta, bool canOverwrite)
        {
            // CanOverwrite is reached through a cast of the returned StringProperty to
            // PatternMetaProperty.
            if (canOverwrite)
            {
                ((PatternMetaProperty)AddString(meta, "$description", DOC_COMMENT, false)).CanOverwrite = true;
            }
            else
            {
                AddString(meta, "$description", DOC_COMMENT, false);
            }
        }

        /// <summary>
        /// Each Add method follows one pattern: build the property with a display name looked up
        /// from DPResources by the metaclass and entity property name, add it to the metaclass, and
        /// return it so the caller can adjust it further, as fillDescriptionProperties does.
        /// </summary>
        protected StringProperty AddString(PatternMetaMetaclass meta, String entityPropretyName,
            String patternPropertyName, bool template)
        {
            StringProperty p = new StringProperty(
                entityPropretyName, DPResources.getPropertyDisplayName(meta.Metaclass, entityPropretyName),
                patternPropertyName, template);
            meta.Add(p);

            return p;
        }

        /// <summary>
        /// Overload that builds a StringPropertyDefault carrying def as an extra value, still
        /// returned as a StringProperty.
        /// </summary>
        protected StringProperty AddString(PatternMetaMetaclass meta, String entityPropretyName,
            String patternPropertyName, bool template, String def)
        {
            StringProperty p = new StringPropertyDefault(
                entityPropretyName, DPResources.getPropertyDisplayName(meta.Metaclass, entityPropretyName),
                patternPropertyName, template, def);
            meta.Add(p);

            return p;
        }

        /// <summary>
        /// Same shape as AddString, but creates a StringPropertyEcoName.
        /// </summary>
        protected StringProperty AddStringEcoName(PatternMetaMetaclass meta, String entityPropretyName,
            String patternPropertyName, bool template)
        {
            StringProperty p = new StringPropertyEcoName(
                entityPropretyName, DPResources.getPropertyDisplayName(meta.Metaclass, entityPropretyName),
                patternPropertyName, template);
            meta.Add(p);

            return p;
        }

        protected BooleanProperty AddBoolean(PatternMetaMetaclass meta, String entityPropretyName,
            String patternPropertyName, bool template)
        {
            BooleanProperty p = new BooleanProperty(
                entityPropretyName, DPResources.getPropertyDisplayName(meta.Metaclass, entityPropretyName),
                patternPropertyName, template);
            meta.Add(p);

            return p;
        }

        /// <summary>
        /// Creates a SourceCodeProperty; the template flag is passed through unchanged, as in the
        /// other Add methods.
        /// </summary>
        protected SourceCodeProperty AddCode(PatternMetaMetaclass meta, String entityPropretyName,
            String patternPropertyName, bool template)
        {
            SourceCodeProperty p = new SourceCodeProperty(
                entityPropretyName, DPResources.getPropertyDisplayName(meta.Metaclass, entityPropretyName),
                patternPropertyName, template);
            meta.Add(p);

            return p;
        }

        /// <summary>
        /// Uses reflection to copy every public static string field of type into two maps. table
        /// maps field name to value, and values maps value back to field name. When addTypeName is
        /// true, names are qualified with the type name, for example "MessageProperties.X" instead
        /// of "X". That lets several types share one table without their equal field names
        /// colliding.
        /// </summary>
        internal static void fillNames(Hashtable table, Hashtable values, Type type, bool addTypeName)
        {
            // GetFields without binding flags returns public fields only; the check below narrows
            // them further to static ones, which also covers const fields.
            FieldInfo[] fis = type.GetFields();
            String prefix = type.Name;
            // Keeps only the text after the last dot when the name has a dot past its first
            // character, so "A.B" becomes "B"; a name with no dot is used as is.
            if (prefix.IndexOf('.') > 0)
            {
                prefix = prefix.Substring(prefix.LastIndexOf('.') + 1);
            }
            for (int i = 0; i < fis.Length; i++)
            {
                FieldInfo f = fis[i];
                if (f.IsPublic && f.IsStatic)
                {
                    // GetValue(null) works because only static fields get here; const fields yield
                    // their literal value.
                    Object value = f.GetValue(null);
                    if (value is string)
                    {
                        // Plain indexer assignment overwrites, so if two fields produce the same
                        // key the later one in the loop wins in table.
                        if (addTypeName)
                            table[prefix + "." + f.Name] = value;
                        else
                            table[f.Name] = value;
                        // The reverse map keeps the first name seen for a value. For example,
                        // BEHAVIOR and IS_BEHAVIOR in this class both equal "behavior", so
                        // PatternPropertyValues["behavior"] holds whichever of the two GetFields
                        // returned first. Across the calls that share one values table, an earlier
                        // call's names also take precedence over later ones.
                        if (!values.ContainsKey(value))
                        {
                            if (addTypeName)
                                values[value] = prefix + "." + f.Name;
                            else
                                values[value] = f.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The metaclass list given to the constructor; protected, so fillNames does not pick it up
        /// as a public static field.
        /// </summary>
        protected PatternMetaInfo list;

        /// <summary>
        /// These public constants double as data: the static constructor reflects over them to
        /// build PatternPropertyNames and PatternPropertyValues. Adding, removing or renaming one
        /// changes those tables, and changing a value changes the key callers look up by. Values
        /// are used exactly as written, including their spelling and case.
        /// </summary>
        public const string HYPER_LINK = "Hyper Link";

        public const String NAME = "name";
        public const String BODY = "body";
        public const String VISIBILITY = "visibility";
        public const String INITIAL_VALIE = "initialValue";
        public const String INIT_CONSTRUCTOR = "constructorInit";
        public const String PARAMS = "params";
        public const String TYPE_NAME = "typeName";
        public const String RETURN_TYPENAME = "returnType";
        public const String EXTERN = "extern";
        public const String ABSTRACT = "abstract";
        public const String OVERRIDE = "override";
        public const String OVERLOADS = "overloads";
        public const String STATIC = "static";
        public const String VIRTUAL = "virtual";
        public const String READONLY_MODIFIER = "readOnlyModifier";
        public const String CONST = "const";
        public const String SEALED = "sealed";
        public const String NEW = "new";
        public const String VOLATILE = "volatile";
        public const String SUBROUTINE = "subroutine";
        public const String SETTER = "setter";
        public const String GETTER = "getter";
        public const String SETTER_REFERENCE = "setterReference";
        public const String GETTER_REFERENCE = "getterReference";
        public const String DEFAULT = "default";
        public const String METHOD_IMPLEMENTS = "implements";
        public const String USING_LIST = "usings";
        public const String ATTRIBUTES = "attributes";
        public const String EXTENDS = "extends";
        public const String INTERFACE = "intrface";
        public const String IMPLEMENTS = "implementsList";
        public const String THROWS = "throws";
        public const String GENERIC_PARAMETERS = "$genericParameters";
        public const String GENERIC_CONSTRAINTS = "$genericConstraints";
        public const String PATTERN_UPID = "patternUPID";
        public const String PATTERN_PARAMETERS = "patternParameters";
        public const String ALIAS = "alias";
        public const String AUTHOR = "author";
        public const String STEREOTYPE = "stereotype";
        public const String VERSION = "version";
        public const String SINCE = "since";
        public const String IMAGE_PATH = "imagePath";
        public const String DIRECTED = "directed";
        public const String LABEL = "label";
        public const String LINK_TYPE = "linkType";
        public const String ROLE = "role";
        public const String ASSOCIATEDCLASS = "association";
        public const String AGGREGATION_KIND = "aggregationKind";
        public const String LINK_CLIENT_VISIBILITY = "clientVisibility";
        public const String LINK_CLIENT_ROLE = "clientRole";
        public const String LINK_CLIENT_QUALIFIER = "clientQualifier";
        public const String LINK_CLIENT_CARDINALITY = "clientCardinality";
        public const String LINK_CLIENT_ORDERED = "clientOrdered";
        public const String LINK_CLIENT_NAVIGABLE = "clientNavigability";
        public const String LINK_CLIENT_UNIQUE = "clientUnique";
        public const String LINK_CLIENT_DERIVED = "clientDerived";
        public const String LINK_CLIENT_UNION = "clientUnion";
        public const String LINK_CLIENT_REDEFINES = "clientRedefines";
        public const String LINK_CLIENT_SUBSETS = "clientSubsets";
        public const String LINK_SUPPLIER_VISIBILITY = "supplierVisibility";
        public const String LINK_SUPPLIER_ROLE = "supplierRole";
        public const String LINK_SUPPLIER_QUALIFIER = "supplierQualifier";
        public const String LINK_SUPPLIER_CARDINALITY = "supplierCardinality";
        public const String LINK_SUPPLIER_ORDERED = "supplierOrdered";
        public const String LINK_SUPPLIER_NAVIGABLE = "supplierNavigability";
        public const String LINK_SUPPLIER_UNIQUE = "supplierUnique";
        public const String LINK_SUPPLIER_DERIVED = "supplierDerived";
        public const String LINK_SUPPLIER_UNION = "supplierUnion";
        public const String LINK_SUPPLIER_REDEFINES = "supplierRedefines";
        public const String LINK_SUPPLIER_SUBSETS = "supplierSubsets";
        public const String INSTANTIATES = "instantiates";
        public const String TEXT = "text";
        public const String TEXTONLY = "textOnly";
        public const String READONLY = "readOnly";
        public const String ACTIVE = "active";
        public const String MULTIINSTANCE = "multiInstance";
        public const String CONCURRENT = "concurrent";
        public const String PERSISTENT = "persistent";
        public const String INVARIANTS = "invariants";
        public const String STATE = "state";
        public const String ORIENTATION = "orientation";
        public const String BEHAVIOR = "behavior";
        public const String PSEUDOSTATE_KIND = "stateKind";
        public const String PRIMITIVE_TYPE = "primitiveType";
        public const String DEFINING_FEATURE = "definingFeature";
        public const String CONNECTOR_KIND = "connectorKind";
        public const String OWNING_CLASSIFIER = "owningCLassifier";
        public const String REPRESENTATION = "representation";
        public const String SPECIFICATION = "specification";
        public const String ASSOCIATES = "associates";
        public const String INPUT = "input";
        public const String OUTPUT = "output";
        public const String TIME = "time";
        public const String PRECONDITION = "preCondition";
        public const String POSTCONDITION = "postCondition";
        public const String MULTIPLICITY = "multiplicity";
        public const String REDEFINES = "redefines";
        public const String ORDERED = "odered";
        public const String UNIQUE = "unique";
        public const String DERIVED = "derived";
        public const String QUALIFIER = "qualifier";
        public const String TRANSITION_EFFECT = "trasitionEffect";
        public const String TRIGGER = "trigger";
        public const String GUARD = "guard";
        public const String VALUE = "value";
        public const String MULTICAST = "multicast";
        public const String MULTIRECEIVE = "multireceive";
        public const String SELECTION = "selection";
        public const String TRANSFORMATION = "transformation";
        public const String INDIRECTLY_INSTANTIATED = "indirectlyInstantiated";
        public const String SERVICE = "service";
        /// <summary>
        /// Has the same value as BEHAVIOR, so the two share one entry in the value-to-name table.
        /// </summary>
        public const String IS_BEHAVIOR = "behavior";
        public const String WEIGHT = "weight";
        public const String UNION = "union";
        public const String SUBSETS = "subsets";
        public const String QUERY = "query";
        public const String SEMANTICS = "semantics";
        public const String EXPLANATION = "explanation";
        /// <summary>
        /// Values in this group carry a "doc." prefix, unlike most other pattern property values.
        /// </summary>
        public const String EVENT_NAME = "doc.event";
        public const String SEND_CLAUSE = "doc.sendClause";
        public const String GUARD_CONDITION = "doc.guardCondition";
        public const String ACTION_EXPRESSION = "doc.action";
        public const String SEND_TIME = "doc.sendTime";
        public const String RECEIVE_TIME = "doc.receiveTime";
        public const String CONSTRAINT = "doc.constraint";
        public const String EVENT_ARGUMENTS = "doc.eventArguments";
        public const String ALTERNATEFLOW = "doc.alternateFlow";
        public const String NORMALFLOW = "doc.normalFlow";
        public const String RANK = "doc.rank";
        public const String CONDITION = "doc.condition";
        public const String DOC_COMMENT = "doc.comment";
        public const String CHAIN_NUMBER = "chainNumber";
        public const String STMT_ORDER_NUMBER = "statementNumber";
        public const String ORDER_NUMBER = "orderNumber";
        public const String PREDECESSOR_UIN = "predecessorUin";
        public const String BRANCHING_ANCHOR_UIN = "branchingAnchorUin";
        public const String OLD_UIN = "oldUin";
        public const String DO_ACTIVITY = "doActivity";
        public const String EXIT_ACTIVITY = "exitActivity";
        public const String ENTRY_ACTIVITY = "entryActivity";
        public const String EFFECT = "effect";
        public const String READ_ONLY_ACTIVITY = "readOnlyActivity";
        public const String SINGLE_EXECUTION = "singleExecution";
        public const String DEPLOYMENT_LOCATION = "deploymentLocation";
        public const String EXECUTION_LOCATION = "executionLocation";
        public const String DOCUMENT_FILENAME = "doc.filename";
        public const String ELEMENT_TYPE = "elementType";
        public const String AGGREGATED_BY_REFERENCE = "aggregatedByReference";
        public const String NONATOMIC_DELIVERY = "nonatomicDelivery";
        public const String RETURN_ARROW = "returnArrow";
        public const String ARGUMENTS = "arguments";
        public const String CREATION = "creation";
        public const String DESTRUCTION = "destruction";
        public const String EXECUTION_TIME = "executionTime";
        public const String ITERATION = "iteration";
        public const String RETURN = "return";
        public const String SYNCHRONIZATION = "synchronization";
        public const String DEEP = "deep";
        public const String SYNCCONDITION = "syncCondition";
        public const String COMPONENT_TYPE = "componentType";
        public const String STATEMENT_EXPRESSION = "statementExpression";
        public const String STATEMENT_TYPE = "statementType";
        public const String OPERATION = "operation";
        public const String CONSTRAINT_BODY = "constraintBody";
        public const String CONSTRAINT_LANGUAGE = "constraintLanguage";
        public const String CONNECTABLE_ELEMENT_TYPE = "connectableElementType";
        public const String CONNECTABLE_ELEMENT_NAME = "connectableElementName";
        public const String DECOMPOSITION = "decomposingInteraction";
        public const String SELECTOR = "selector";
        public const String HIDE_FOUND_MESSAGE = "hideFoundMessageImpl";
        public const String RETURN_LINK = "returnLink";
        public const String ATTRIBUTE = "attribute";
        public const String LITERAL_SEQUENCE_NUMBER = "literalSequenceNumber";
        public const String CALL_COMMENTARY = "callCommentary";
        public const String CALL_STEREOTYPE = "callStereotype";
        public const String CALL_VISIBILITY = "callVisibility";
        public const String RECEIVE_EXECUTION_UIN = "receiveExecutionOccurencePuin";
        public const String RETURN_VALUE = "returnValue";
        public const String SIGNATURE = "signalOrOperationName";
        public const String STATES_REGIONS = "constraintText";
        public const String INTERACTION_NAME = "interactionName";
        public const String ATTRIBUTE_NAME = "attributeName";
        public const String STATEMACHINE_PARAMETERS = "statemachineparameters";
        public const String STATEMACHINE_CONTEXT = "statemachinecontext";
        public const String IS_REENTRANT = "isreentrant";
        public const String ENTRY = "entry";
        public const String EXIT = "exit";
        public const String ACTION = "action";
        /// <summary>
        /// POSITIONS through CIRCLEVIEW are the pattern-side names used by fillReferenceProperties.
        /// </summary>
        public const String POSITIONS = "positions";
        public const String BG_COLOR = "backgroundColor";
        public const String FG_COLOR = "foregroundColor";
        public const String USER_SIZE = "userSize";
        public const String USER_LOCATION = "userLocation";
        public const String CIRCLEVIEW = "circleView";
        public const String BACKWARD = "backward";
        public const String PROPORTIONAL = "proportional";

        /// <summary>
        /// Pairs of maps filled once by the static constructor: each Names table maps field name to
        /// value, and the matching Values table maps value to field name. They are private static,
        /// so fillNames does not include them.
        /// </summary>
        private static Hashtable ourPropertyNames;
        private static Hashtable ourPropertyValues;
        private static Hashtable ourMetaclassNames;
        private static Hashtable ourMetaclassValues;
        private static Hashtable ourPatternPropertyNames;
        private static Hashtable ourPatternPropertyValues;
        private static Hashtable ourSDPropertyNames;
        private static Hashtable ourSDPropertyValues;

        /// <summary>
        /// Runs once before first use of the class and fills all eight tables. The property,
        /// metaclass and pattern-property tables each come from a single type without a type-name
        /// prefix. The SD pair merges thirteen property-holder types with the prefix, so the name
        /// table keeps every type's fields apart. The value table lists each value under the type
        /// called first, starting with SequenceDiagramProperties.
        /// </summary>
        static MetaInfoConstants()
        {
            ourPropertyNames = new Hashtable();
            ourPropertyValues = new Hashtable();
            fillNames(ourPropertyNames, ourPropertyValues, typeof(PropertySet), false);
            ourMetaclassNames = new Hashtable();
            ourMetaclassValues = new Hashtable();
            fillNames(ourMetaclassNames, ourMetaclassValues, typeof(RegistrationClass), false);
            ourPatternPropertyNames = new Hashtable();
            ourPatternPropertyValues = new Hashtable();
            // Reflects over this class, so every public constant string declared above ends up in
            // the pattern property tables.
            fillNames(ourPatternPropertyNames, ourPatternPropertyValues, typeof(MetaInfoConstants), false);

            ourSDPropertyNames = new Hashtable();
            ourSDPropertyValues = new Hashtable();
            // Call order matters for SDPropertyValues: a value shared by several of these types
            // maps to the qualified name from the earliest call.
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(SequenceDiagramProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(CommunicationDiagramProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(InteractionProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(LifelineProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(ExecutionProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(InvocationProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(StateInvariantProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(CombinedFragmentProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(InteractionOperandProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(InteractionConstraintProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(InteractionOccurenceProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(MessageProperties), true);
            fillNames(ourSDPropertyNames, ourSDPropertyValues, typeof(OperatorHolderProperties), true);
        }

        /// <summary>
        /// Qualified name to value, for example a key of the form "LifelineProperties.FieldName".
        /// Like the other properties below, it returns the shared table itself rather than a copy,
        /// so changes made through it are seen by every reader.
        /// </summary>
        public static Hashtable SDPropertyNames
        {
            get
            {
                return ourSDPropertyNames;
            }
        }

        /// <summary>
        /// Value to qualified name, with the first registered name winning for values shared
        /// between types.
        /// </summary>
        public static Hashtable SDPropertyValues
        {
            get
            {
                return ourSDPropertyValues;
            }
        }

        /// <summary>
        /// Built from PropertySet's public static strings, keyed by bare field name.
        /// </summary>
        public static Hashtable PropertyNames
        {
            get
            {
                return ourPropertyNames;
            }
        }

        /// <summary>
        /// Reverse of PropertyNames, keeping the first field name for each duplicated value.
        /// </summary>
        public static Hashtable PropertyValues
        {
            get
            {
                return ourPropertyValues;
            }
        }

        /// <summary>
        /// Built from RegistrationClass's public static strings, keyed by bare field name.
        /// </summary>
        public static Hashtable MetaclassNames
        {
            get
            {
                return ourMetaclassNames;
            }
        }

        /// <summary>
        /// Reverse of MetaclassNames; maps a metaclass string back to its field name.
        /// </summary>
        public static Hashtable MetaclassValues
        {
            get
            {
                return ourMetaclassValues;
            }
        }

        /// <summary>
        /// Built from this class's own constants, for example "NAME" to "name".
        /// </summary>
        public static Hashtable PatternPropertyNames
        {
            get
            {
                return ourPatternPropertyNames;
            }
        }

        /// <summary>
        /// Reverse of PatternPropertyNames; "behavior" maps to only one of BEHAVIOR or IS_BEHAVIOR.
        /// </summary>
        public static Hashtable PatternPropertyValues
        {
            get
            {
                return ourPatternPropertyValues;
            }
        }
    }
}
