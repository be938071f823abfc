/*
 * Assigns integer ranks to creation actions in bands: diagram kinds from 50, class-model members
 * and types from 110, use-case items from 210, subsystem, node and component items from 310, links
 * from 500, activity and state items from 910, constraints from 990, and notes and images from
 * 3010. Most values are chained from the constant before them, so changing one base shifts every
 * constant derived after it. Because these are C# constants, referencing assemblies copy the
 * numbers at compile time and keep the old ones until rebuilt.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Actions
{
    public struct DiagramCreateActionPriorities
    {
        public const int CREATE_CLASS_DIAGRAM = 50;
        /// <summary>
        /// Diagram kinds run consecutively, from class at 50 and use case at 51 up to deployment at
        /// 57.
        /// </summary>
        public const int CREATE_USECASE_DIAGRAM = CREATE_CLASS_DIAGRAM+1;
        public const int CREATE_SEQUENCE_DIAGRAM = CREATE_USECASE_DIAGRAM+1;
        public const int CREATE_COLLABORATION_DIAGRAM = CREATE_SEQUENCE_DIAGRAM+1;
        public const int CREATE_STATECHART_DIAGRAM = CREATE_COLLABORATION_DIAGRAM+1;
        public const int CREATE_ACTIVITY_DIAGRAM = CREATE_STATECHART_DIAGRAM+1;
        public const int CREATE_COMPONENT_DIAGRAM = CREATE_ACTIVITY_DIAGRAM+1;
        public const int CREATE_DEPLOYMENT_DIAGRAM = CREATE_COMPONENT_DIAGRAM+1;

        /// <summary>
        /// This band mostly steps by 5, with +1 to +3 variants in the gaps: attribute 110, enum
        /// value 111, operation 115, procedure 116, constructor 117, destructor 118, property 120.
        /// </summary>
        public const int CREATE_ATTRIBUTE = 110;
        public const int CREATE_ENUM_VALUE = CREATE_ATTRIBUTE+1;
        public const int CREATE_OPERATION = CREATE_ATTRIBUTE+5;
        public const int CREATE_PROCEDURE = CREATE_OPERATION+1;
        public const int CREATE_CONSTRUCTOR = CREATE_PROCEDURE+1;
        public const int CREATE_DESTRUCTOR = CREATE_CONSTRUCTOR+1;
        public const int CREATE_PROPERTY = CREATE_OPERATION+5;
        public const int CREATE_INDEXER = CREATE_PROPERTY+5;
        public const int CREATE_EVENT = CREATE_INDEXER+5;
        public const int CREATE_CLASS = CREATE_EVENT+5;
        public const int CREATE_INTERFACE = CREATE_CLASS+5;
        /// <summary>
        /// Association class is 142, between interface 140 and struct 145, because struct is built
        /// from interface and not from association class.
        /// </summary>
        public const int CREATE_ASSOCIATION_CLASS = CREATE_INTERFACE+2;
        public const int CREATE_STRUCT = CREATE_INTERFACE+5;
        public const int CREATE_UNION = CREATE_STRUCT+2;
        /// <summary>
        /// Union 147 plus 3 gives 150, which puts enum back on the step of 5.
        /// </summary>
        public const int CREATE_ENUM = CREATE_UNION+3;
        /// <summary>
        /// Fixed at 153, between enum 150 and module 155, so any new chained value in this range
        /// must avoid it.
        /// </summary>
        public const int CREATE_DATA_TYPE = 153;
        public const int CREATE_MODULE = CREATE_ENUM+5;
        /// <summary>
        /// Fixed at 156, one above module 155, so moving module up by one would make the two equal.
        /// </summary>
        public const int CREATE_TYPEDEF = 156;
        public const int CREATE_DELEGATE = CREATE_MODULE+5;
        public const int CREATE_DELEGATE_AS_FUNCTION = CREATE_DELEGATE+1;
        /// <summary>
        /// Package is 165, and interaction is fixed at 167 as the last rank of the 110 band.
        /// </summary>
        public const int CREATE_PACKAGE = CREATE_DELEGATE+5;
        public const int CREATE_INTERACTION = 167;

        public const int CREATE_ACTOR = 210;
        public const int CREATE_USECASE = CREATE_ACTOR+5;
        public const int CREATE_SYSTEM_BOUNDARY = CREATE_USECASE+5;
        public const int CREATE_EXTENSION_POINT = CREATE_SYSTEM_BOUNDARY+5;
        public const int CREATE_STATEMENT_BLOCK = CREATE_EXTENSION_POINT+5;

        public const int CREATE_SUBSYSTEM = 310;
        public const int CREATE_NODE = CREATE_SUBSYSTEM+5;
        public const int CREATE_COMPONENT = CREATE_NODE+5;
        public const int CREATE_COMPONENT_INTERFACE = CREATE_COMPONENT+5;

        /// <summary>
        /// Items step by 5 from 910 up to object actor at 980, then pattern node takes 985 and
        /// pattern link 986.
        /// </summary>
        public const int CREATE_ACTIVITY = 910;
        public const int CREATE_DECISION = CREATE_ACTIVITY+5;
        public const int CREATE_SIGNAL_RECEIPT = CREATE_DECISION+5;
        public const int CREATE_SIGNAL_SEND = CREATE_SIGNAL_RECEIPT+5;
        public const int CREATE_STATE = CREATE_SIGNAL_SEND+5;
        public const int CREATE_START = CREATE_STATE+5;
        public const int CREATE_END = CREATE_START+5;
        public const int CREATE_HISTORY = CREATE_END+5;
        public const int CREATE_INTERNAL_TRANSITION = CREATE_HISTORY+5;
        public const int CREATE_DEFERRED_EVENT = CREATE_INTERNAL_TRANSITION+5;
        public const int CREATE_OBJECT = CREATE_DEFERRED_EVENT+5;
        public const int CREATE_HFORK = CREATE_OBJECT+5;
        public const int CREATE_VFORK = CREATE_HFORK+5;
        public const int CREATE_SWIMLANE = CREATE_VFORK+5;
        public const int CREATE_OBJECT_ACTOR = CREATE_SWIMLANE+5;
        public const int CREATE_NODE_BY_PATTERN = CREATE_OBJECT_ACTOR+5;
        public const int CREATE_LINK_BY_PATTERN = CREATE_NODE_BY_PATTERN+1;

        /// <summary>
        /// One more 5-step item in the chain above would move pattern node and pattern link to 990
        /// and 991, the same values as these two.
        /// </summary>
        public const int CREATE_CONSTRAINT = 990;
        public const int CREATE_CONSTRAINT_LINK = CREATE_CONSTRAINT + 1;

        /// <summary>
        /// Notes and images run consecutively from 3010 to 3014, above every other rank in this
        /// struct.
        /// </summary>
        public const int CREATE_NOTE = 3010;
        public const int CREATE_NOTE_LINK = CREATE_NOTE+1;
        public const int CREATE_IMAGE_NODE = CREATE_NOTE_LINK+1;
        public const int CREATE_IMAGE_POINT = CREATE_IMAGE_NODE+1;
        public const int CREATE_IMAGE_LINK = CREATE_IMAGE_POINT+1;

        /// <summary>
        /// Link kinds use uneven steps (generalization 500, association 510, aggregates 515,
        /// dependency 520, supports 530, transition 550, object flow 560), which puts them between
        /// the 325 and 910 ranks.
        /// </summary>
        public const int CREATE_GENERALIZATION_LINK = 500;
        public const int CREATE_ASSOCIATION_LINK = CREATE_GENERALIZATION_LINK+10;
        public const int CREATE_AGGREGATES_LINK = CREATE_ASSOCIATION_LINK+5;
        public const int CREATE_DEPENDENCY_LINK = CREATE_AGGREGATES_LINK+5;
        public const int CREATE_SUPPORTS_LINK = CREATE_DEPENDENCY_LINK+10;
        public const int CREATE_TRANSITION_LINK = CREATE_SUPPORTS_LINK+20;
        public const int CREATE_OBJECTFLOW_LINK = CREATE_TRANSITION_LINK+10;
    }
}
