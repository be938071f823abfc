/*
 * Registers, for the group named by the caller, the palette icons and metaclass names of this
 * module's UML 2.0 kinds, looking the resources up in this assembly. Each kind gets a small green
 * image, a small transparent image and a "MetaclassName" string, all keyed by its registration
 * class. Kinds in the second table get only the string. Image names are built from a shared base
 * name with a "tb_" or "tran_" prefix, and name keys with a "RegistrationClass." prefix, so each
 * row here must agree with the resource names in the assembly.
 */
using System.Reflection;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Resources
{

    public class ResourceProvider : ResourceExtensionProvider
    {
        /// <summary>
        /// Passing the executing assembly ties every lookup to the assembly that holds this class,
        /// so the named resources have to be embedded there.
        /// </summary>
        public ResourceProvider(string group) : base(group, Assembly.GetExecutingAssembly())
        {
            // These four link kinds are written out one by one but follow the same prefix pattern
            // that the loops below build.
            addImageResource ("GreenSmall", "Generalization20", "tb_link_generalization_20");
            addImageResource ("TransparentSmall", "Generalization20", "tran_link_generalization_20");
            // These registration-class strings are also the keys under which DiagramProvider
            // registers viewmaps, for example KernelAssociation20.
            addStringResource("MetaclassName", "Generalization20", "RegistrationClass.LINK_GENERALIZATION_20"); 

            addImageResource ("GreenSmall", "KernelAssociation20", "tb_link_association_20");
            addImageResource ("TransparentSmall", "KernelAssociation20", "tran_link_association_20");
            addStringResource("MetaclassName", "KernelAssociation20", "RegistrationClass.LINK_ASSOCIATION_20");

            addImageResource ("GreenSmall", "Dependency20", "tb_link_dependency_20");
            addImageResource ("TransparentSmall", "Dependency20", "tran_link_dependency_20");
            addStringResource("MetaclassName", "Dependency20", "RegistrationClass.LINK_DEPENDENCY_20");
            
            addImageResource ("GreenSmall", "Implementation20", "tb_link_implementation_20");
            addImageResource ("TransparentSmall", "Implementation20", "tran_link_implementation_20");
            addStringResource("MetaclassName", "Implementation20", "RegistrationClass.LINK_IMPLEMENTATION_20");
                    
            // The icons and names of the kinds this module loads: activity, use case and composite
            // structure (registration class, name key, image).
            foreach (string[] kind in new string[][] {
                new string[] { "ActivityDiagram20", "DIAGRAM_ACTIVITY_20", "activity_diagram20" },
                new string[] { "Activity20", "ACTIVITY_20", "activity_20" },
                new string[] { "Action20", "ACTION_20", "action_20" },
                new string[] { "ActivityPartition", "ACTIVITY_PARTITION_20", "activity_partition_20" },
                new string[] { "InitialNode20", "INITIAL_NODE_20", "initial_node_20" },
                new string[] { "ActivityFinalNode20", "ACTIVITY_FINAL_NODE_20", "activity_final_node_20" },
                new string[] { "DecisionNode20", "DECISION_NODE_20", "decision_node_20" },
                new string[] { "ControlFlow20", "LINK_CONTROL_FLOW_20", "link_control_flow_20" },
                new string[] { "ObjectFlow20", "LINK_OBJECT_FLOW_20", "link_object_flow_20" },
                new string[] { "UseCaseDiagram20", "DIAGRAM_USECASE_20", "usecase_diagram20" },
                new string[] { "UseCase20", "USECASE_20", "usecase_20" },
                new string[] { "Actor20", "ACTOR_20", "actor_20" },
                new string[] { "UseCaseClassifier20", "SUBJECT_20", "subject_20" },
                new string[] { "Include20", "LINK_INCLUDE_20", "link_include_20" },
                new string[] { "Extend20", "LINK_EXTEND_20", "link_extend_20" },
                new string[] { "CompositeStructureDiagram20", "DIAGRAM_COMPOSITE_STRUCTURE_20", "composite_structure_diagram20" },
                new string[] { "Collaboration20", "COLLABORATION_20", "collaboration_20" },
                new string[] { "Part20", "PART_20", "part_20" },
                new string[] { "CollaborationOccurrence20", "COLLABORATION_OCCURRENCE_20", "collaboration_occurrence_20" },
                new string[] { "rc:connector20", "LINK_CONNECTOR_20", "link_connector_20" },
            })
            {
                // Every row needs three entries, or kind[2] throws. For Actor20 this builds
                // "tb_actor_20", then "tran_actor_20", then "RegistrationClass.ACTOR_20".
                addImageResource("GreenSmall", kind[0], "tb_" + kind[2]);
                addImageResource("TransparentSmall", kind[0], "tran_" + kind[2]);
                // The name key is not derived from the registration class. For example, Include20
                // becomes "RegistrationClass.LINK_INCLUDE_20", so both columns have to be filled
                // in.
                addStringResource("MetaclassName", kind[0], "RegistrationClass." + kind[1]);
            }

            // The names of the kinds whose palette tools and New menu entries take their text from
            // the metaclass name and that have no icon here (registration class, name key).
            foreach (string[] kind in new string[][] {
                new string[] { "ActivityParameterNode20", "ACTIVITY_PARAMETER_NODE_20" },
                new string[] { "MergeNode20", "MERGE_NODE_20" },
                new string[] { "ForkNode20", "FORK_NODE_20" },
                new string[] { "JoinNode20", "JOIN_NODE_20" },
                new string[] { "FlowFinalNode20", "FLOW_FINAL_NODE_20" },
                new string[] { "InputPin20", "INPUT_PIN_20" },
                new string[] { "OutputPin20", "OUTPUT_PIN_20" },
                new string[] { "ValuePin20", "VALUE_PIN_20" },
                new string[] { "AnonymousObjectNode20", "OBJECT_NODE_20" },
                new string[] { "CentralBufferNode20", "CENTRAL_BUFFER_NODE_20" },
                new string[] { "DataStoreNode20", "DATA_STORE_NODE_20" },
                new string[] { "AcceptEventAction20", "ACCEPT_EVENT_ACTION_20" },
                new string[] { "AcceptTimeEventAction20", "ACCEPT_TIME_EVENT_ACTION_20" },
                new string[] { "SendSignalAction20", "SEND_SIGNAL_ACTION_20" },
                new string[] { "Port20", "PORT_20" },
                new string[] { "ProvidedInterface20", "LINK_PROVIDED_INTERFACE_20" },
                new string[] { "RequiredInterface20", "LINK_REQUIRED_INTERFACE_20" },
                new string[] { "rc:design:association_end_20", "ASSOCIATION_END_20" },
                new string[] { "CollaborationRoleLink20", "LINK_COLLABORATION_ROLE_20" },
                new string[] { "RoleBindingLink20", "LINK_ROLE_BINDING_20" },
            })
            {
                // Only the first two entries of each row are read. For Port20 this builds the key
                // "RegistrationClass.PORT_20".
                addStringResource("MetaclassName", kind[0], "RegistrationClass." + kind[1]);
            }

            // Uses a longer overload with extra arguments, and registers only the green image for
            // "Project", with no transparent image and no name.
            addImageResource ("GreenSmall", "Project", "design", null, "uml20", "tb_uml_project20");
        }
    }
}
