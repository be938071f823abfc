/*
 * Holds lookup data for the XMI exchange elements: XMIElementInfo pairs a registration class with
 * a category, and the two constant classes supply those values. XMIElementRegClass gives each
 * element kind its registration string, such as the one XMIDiagramElement.getRegClass returns.
 * XMIElementCategories names the categories, one of which XMIDiagramElement.makeListOfParents
 * compares against parent metaclasses.
 */
namespace Elrevia.Together.XMIExchange.elements
{
    /// <summary>
    /// Pair set once by the constructor and never changed; both getters return the values exactly
    /// as given, null included.
    /// </summary>
    public class XMIElementInfo
    {
        private string regClass;
        private string category;

        public XMIElementInfo(string reg, string cat)
        {
            regClass = reg;
            category = cat;
        }

        public virtual string TheCategory()
        {
            return category;
        }

        public virtual string TheRegClass()
        {
            return regClass;
        }
    }

    /// <summary>
    /// PACKAGE is also compared with element metaclasses, so a parent whose metaclass is exactly
    /// "Package" is skipped by XMIDiagramElement.makeListOfParents.
    /// </summary>
    public class XMIElementCategories
    {
        public const string DIAGRAM = "Diagram";
        public const string PACKAGE = "Package";
        public const string NODE = "Node";
        public const string LINK = "Link";
        public const string MEMBER = "Member";
        public const string OTHER = "Other";
        public const string REFERENCE = "Reference";
    }

    /// <summary>
    /// Every value is "xmi:" followed by a lowercase, underscore-separated name; DIAGRAMELEMENT is
    /// the value XMIDiagramElement reports as its registration class.
    /// </summary>
    public class XMIElementRegClass
    {
        public const string ACTION = "xmi:action";
        public const string ACTIONSEQUENCE = "xmi:action_sequence";
        public const string ACTIONSTATE = "xmi:action_state";
        public const string ASSOCIATION = "xmi:association";
        public const string ASSOCIATION_CLASS = "xmi:association_class";
        public const string ASSOCIATION_END = "xmi:association_end";
        public const string ASSOCIATION_ROLE = "xmi:association_role";
        public const string ATTRIBUTE = "xmi:attribute";
        public const string CLASS = "xmi:class";
        public const string CLASSIFIER_ROLE = "xmi:classifier_role";
        public const string COLLABORATION = "xmi:collaboration";
        public const string COMMENT = "xmi:comment";
        public const string CONSTRAINT = "xmi:constraint";
        public const string COMMENTS = "xmi:comments";
        public const string COMPONENT = "xmi:component";
        public const string DATATYPE = "xmi:data_type";
        public const string DEPENDENCY = "xmi:dependency";
        public const string DIAGRAM = "xmi:diagram";
        public const string DIAGRAMELEMENT = "xmi:diagram_element";
        public const string EVENT = "xmi:event";
        public const string EXPRESSION = "xmi:expression";
        public const string EXTENSIONPOINT = "xmi:extension_point";
        public const string FLOW = "xmi:flow";
        public const string GENERALIZATION = "xmi:generalization";
        public const string GUARD = "xmi:guard";
        public const string HYPERLINK = "xmi:hyperlink";
        public const string INTERACTION = "xmi:interaction";
        public const string MESSAGE = "xmi:message";
        public const string MODEL = "xmi:model";
        public const string MULTIPLICITY = "xmi:multiplicity";
        public const string NODE = "xmi:node";
        public const string NOTINPROJECTELEMENT = "xmi:not_in_project_element";
        public const string OPERATION = "xmi:operation";
        public const string CONSTRUCTOR = "xmi:constructor";
        public const string DESTRUCTOR = "xmi:destructor";
        public const string PACKAGE = "xmi:package";
        public const string PARAMETER = "xmi:parameter";
        public const string PARTITION = "xmi:partition";
        public const string SENDACTION = "xmi:send_action";
        public const string SIGNAL = "xmi:signal";
        public const string STATE = "xmi:state";
        public const string STATEMACHINE = "xmi:state_machine";
        public const string STEREOTYPE = "xmi:stereotype";
        public const string SUBSYSTEM = "xmi:subsystem";
        public const string SYSTEMBOUNDARY = "xmi:system_boundary";
        public const string TAGGEDVALUE = "xmi:tagged_value";
        public const string TRANSITION = "xmi:transition";
        public const string USECASEMODEL = "xmi:use_case_model";
        public const string INTERNAL_TRANSITION = "xmi:internal_transition";
        public const string TEMPLATEPARAMETER = "xmi:template_parameter";
        public const string TEMPLATEARGUMENT = "xmi:template_argument";
        public const string BINDING = "xmi:binding";
    }
}
