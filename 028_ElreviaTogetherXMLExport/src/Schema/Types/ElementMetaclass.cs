/*
 * ElementMetaclass is an XSString holding the metaclass name of a model element, with constants
 * for element kinds ranging from models and packages to notes and diagram shapes. It has no lookup
 * table: the value is null, a string given directly, or, for a model Element, the "MetaclassName"
 * resource formatted with that element's registration class.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.XMLExport.Schema.Types
{
    public class ElementMetaclass : XSString
    {
        public static readonly System.String MODEL = "Model";
        public static readonly System.String PACKAGE = "Package";
        public static readonly System.String CLASS = "Class";
        public static readonly System.String INTERFACE = "Interface";
        public static readonly System.String OPERATION = "Operation";
        public static readonly System.String ATTRIBUTE = "Attribute";
        public static readonly System.String EVENT = "Event";
        public static readonly System.String INDEXER = "Indexer";
        public static readonly System.String OPERATOR = "Operator";
        public static readonly System.String ACTOR = "Actor";
        public static readonly System.String ACTIVITY = "Activity";
        public static readonly System.String OBJECT = "Object";
        public static readonly System.String DECISION = "Decision";
        public static readonly System.String TRANSITION = "Transition";
        public static readonly System.String SIGNAL_RECEIPT = "Signal Receipt";
        public static readonly System.String SIGNAL_SENDING = "Signal Sending";
        public static readonly System.String SWIMLANE = "Swimlane";
        public static readonly System.String STATE = "State";
        public static readonly System.String START_STATE = "Start State";
        public static readonly System.String END_STATE = "End State";
        public static readonly System.String COMPONENT = "Component";
        public static readonly System.String SUBSYSTEM = "Subsystem";
        public static readonly System.String USE_CASE = "Use Case";
        public static readonly System.String HISTORY = "History";
        public static readonly System.String NODE = "Node";
        public static readonly System.String DEFERRED_EVENT = "Deferred Event";
        public static readonly System.String INTERNAL_TRANSITION = "Internal Transition";
        public static readonly System.String SYSTEM_BOUNDARY = "System Boundary";
        public static readonly System.String OBJECT_FLOW = "Object Flow";
        public static readonly System.String NOTE_LINK = "Note Link";
        public static readonly System.String STATEMENT_BLOCK = "Statement Block";

        /// <summary>
        /// Like the constants above, these are plain strings; nothing in this class checks a value
        /// against them, so any text passed to the string constructor is kept.
        /// </summary>
        public static readonly System.String EXTENSION_POINT = "Extension Point";
        public static readonly System.String SYNC_BAR = "Synchronization Bar";
        public static readonly System.String NOTE = "Note";

        /// <summary>
        /// Passes null to the base, so the value is left null.
        /// </summary>
        public ElementMetaclass() : base(null)
        {
        }
        /// <summary>
        /// element.getMetaInfo() is called inside the base-constructor argument, before any
        /// constructor body runs, so a null element throws NullReferenceException there.
        /// </summary>
        public ElementMetaclass(Element element) : base(Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.GetStringResource("MetaclassName", new System.Object[] { element.getMetaInfo().TheRegistrationClass }))
        {
        }
        public ElementMetaclass(System.String value) : base(value)
        {
        }
    }
}
