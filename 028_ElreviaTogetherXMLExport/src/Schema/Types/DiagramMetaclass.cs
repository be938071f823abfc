/*
 * DiagramMetaclass is an XSString holding a diagram kind name, with constants for the classic and
 * UML 2.0 diagram kinds. A static table built when the type initializes maps model-side diagram
 * names to those constants, and getXMLMetaclass translates a name through it. The value itself is
 * set only by a constructor: null, a given string, or a resource string taken from a model
 * element.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;
namespace Elrevia.Together.XMLExport.Schema.Types
{
    public class DiagramMetaclass : XSString
    {
        public static readonly System.String CLASS_DIAGRAM = "Class Diagram";
        public static readonly System.String PACKAGE_DIAGRAM = "Package Diagram";
        public static readonly System.String COMPONENT_DIAGRAM = "Component Diagram";
        public static readonly System.String SEQUENCE_DIAGRAM = "Sequence Diagram";
        public static readonly System.String STATE_DIAGRAM = "State Diagram";
        public static readonly System.String USE_CASE_DIAGRAM = "Use Case Diagram";
        public static readonly System.String ACTIVITY_DIAGRAM = "Activity Diagram";
        public static readonly System.String DEPLOYMENT_DIAGRAM = "Deployment Diagram";
        public static readonly System.String COLLABORATION_DIAGRAM = "Collaboration Diagram";
        public static readonly System.String COLLABORATION_DIAGRAM_20 = "Collaboration Diagram [20]";
        public static readonly System.String DIAGRAM_STATECHART_20 = "State Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_ACTIVITY_20 = "Activity Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_COMPONENT_20 = "Component Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_DEPLOYMENT_20 = "Deployment Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_USECASE_20 = "Use Case Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_COMPOSITE_STRUCTURE_20 = "Composite Structure Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_CLASS_20 = "Class Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_SEQUENCE_20 = "Sequence Diagram [UML 2.0]";
        public static readonly System.String DIAGRAM_COMMUNICATION_20 = "Communication Diagram [UML 2.0]";
        /// <summary>
        /// Declared after the string constants because static fields initialize in textual order;
        /// placed before them, initMetaclassMap would read the constants while still null and store
        /// null values.
        /// </summary>
        private static Hashtable myMetaclassMap = initMetaclassMap();
        protected static System.Collections.Hashtable initMetaclassMap()
        {
            System.Collections.Hashtable retTable = new System.Collections.Hashtable();
            // Keys are model-side names; some keep their text while others change, e.g.
            // "Interaction Diagram" becomes "Sequence Diagram" and "Package Diagram" becomes
            // "Class Diagram", not PACKAGE_DIAGRAM. Hashtable.Add throws on a repeated key, so a
            // duplicate here makes type initialization fail.
            retTable.Add("Activity Diagram", ACTIVITY_DIAGRAM);
            retTable.Add("Class Diagram", CLASS_DIAGRAM);
            retTable.Add("Interaction Diagram", SEQUENCE_DIAGRAM);
            retTable.Add("Component Diagram", COMPONENT_DIAGRAM);
            retTable.Add("Deployment Diagram", DEPLOYMENT_DIAGRAM);
            retTable.Add("Package Diagram", CLASS_DIAGRAM);
            retTable.Add("State Diagram", STATE_DIAGRAM);
            retTable.Add("Use Case Diagram", USE_CASE_DIAGRAM);
            // The 2.0 keys are compact names without spaces, e.g. "StateDiagram20" maps to "State
            // Diagram [UML 2.0]".
            retTable.Add("StateDiagram20", DIAGRAM_STATECHART_20);
            retTable.Add("ActivityDiagram20", DIAGRAM_ACTIVITY_20);
            retTable.Add("ComponentDiagram20", DIAGRAM_COMPONENT_20);
            retTable.Add("DeploymentDiagram20", DIAGRAM_DEPLOYMENT_20);
            retTable.Add("UseCaseDiagram20", DIAGRAM_USECASE_20);
            retTable.Add("CompositeStructureDiagram20", DIAGRAM_COMPOSITE_STRUCTURE_20);
            retTable.Add("ClassDiagram20", DIAGRAM_CLASS_20);
            retTable.Add("SequenceDiagram20", DIAGRAM_SEQUENCE_20);
            retTable.Add("CommunicationDiagram20", DIAGRAM_COMMUNICATION_20);
            return retTable;
        }
        /// <summary>
        /// Returns null for null input, the mapped constant when the name is a key, and the input
        /// itself otherwise: "CommunicationDiagram20" gives "Communication Diagram [UML 2.0]" while
        /// "Custom View" comes back unchanged, because the Hashtable indexer yields null for a
        /// missing key.
        /// </summary>
        protected static System.String getXMLMetaclass(System.String modelMetaclass)
        {
            if (modelMetaclass != null)
            {
                System.String strMetaclass = (System.String)myMetaclassMap[modelMetaclass];
                if (strMetaclass != null)
                {
                    return strMetaclass;
                }
                else
                {
                    return modelMetaclass;
                }
            }
            return null;
        }

        public DiagramMetaclass() : base(null)
        {
        }
        /// <summary>
        /// The value is the "MetaclassName" resource formatted with the element's registration
        /// class, taken as is without going through the map.
        /// </summary>
        public DiagramMetaclass(Element element) : base(Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.GetStringResource("MetaclassName", new System.Object[] {element.getMetaInfo().TheRegistrationClass}))
        {
        }
        public DiagramMetaclass(System.String value) : base(value)
        {
        }
    }
}
