/*
 * Registers a name string and small images for the state chart 2.0 diagram and for each element
 * kind it contains. Each entry is a three-part array: the resource kind ("MetaclassName",
 * "GreenSmall", "TransparentSmall", or "TransparentLarge" for the diagram only), the element key,
 * and the resource name. The element keys are the same strings PropertyProvider attaches its
 * property lists to, so an element kind added in one class is keyed by the same string in the
 * other.
 */
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Resources;
using System.Reflection;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Resources
{
    /// <summary>
    /// Has no fields; all registration happens once in the constructor.
    /// </summary>
    internal class ResourceProvider : ResourceExtensionProvider
    {
        /// <summary>
        /// The base receives the group and the assembly that contains this class, since
        /// GetExecutingAssembly is called from this class's own code.
        /// </summary>
        public ResourceProvider(string group)
            : base(group, Assembly.GetExecutingAssembly())
        {
            // The diagram is the only key that also gets a large image. Like the other 2.0 element
            // kinds, its name key comes from the RegistrationClass set.
            base.addStringResource(new object[] { "MetaclassName", "StateDiagram20", "RegistrationClass.DIAGRAM_STATECHART_20" });
            base.addImageResource(new object[] { "TransparentLarge", "StateDiagram20", "statechart_diagram20_32" });
            base.addImageResource(new object[] { "GreenSmall", "StateDiagram20", "statechart_diagram20_16" });
            base.addImageResource(new object[] { "TransparentSmall", "StateDiagram20", "tran_statechart_diagram20_16" });

            //State20 resources
            base.addImageResource(new object[] { "GreenSmall", "State20", "tb_state_20" });
            // Each element kind below follows this pattern: a green and a transparent small image,
            // then one MetaclassName string.
            base.addImageResource(new object[] { "TransparentSmall", "State20", "tran_state_20" });
            base.addStringResource(new object[] { "MetaclassName", "State20", "RegistrationClass.STATE_20" });

            //StateMachine resources
            base.addImageResource(new object[] { "GreenSmall", "StateMachine", "tb_state_machine_20" });
            base.addImageResource(new object[] { "TransparentSmall", "StateMachine", "tran_state_machine_20" });
            base.addStringResource(new object[] { "MetaclassName", "StateMachine", "RegistrationClass.STATE_MACHINE_20" });

            //Region20 resources
            base.addImageResource(new object[] { "GreenSmall", "Region20", "tb_region_20" });
            base.addImageResource(new object[] { "TransparentSmall", "Region20", "tran_region" });
            base.addStringResource(new object[] { "MetaclassName", "Region20", "RegistrationClass.REGION_20" });

            //FinalState resources
            base.addImageResource(new object[] { "GreenSmall", "FinalState20", "tb_final_20" });
            base.addImageResource(new object[] { "TransparentSmall", "FinalState20", "tran_final_20" });
            base.addStringResource(new object[] { "MetaclassName", "FinalState20", "RegistrationClass.FINAL_20" });

            //InternalTransition20 resources
            base.addImageResource(new object[] { "GreenSmall", "InternalTransition20", "tb_internal_trasnition_20" });
            base.addImageResource(new object[] { "TransparentSmall", "InternalTransition20", "tran_internal_trasnition_20" });
            base.addStringResource(new object[] { "MetaclassName", "InternalTransition20", "RegistrationClass.INTERNAL_TRANSITION_20" });

            //TransitionLink20 resources
            base.addImageResource(new object[] { "GreenSmall", "TransitionLink20", "tb_transition_link_20" });
            base.addImageResource(new object[] { "TransparentSmall", "TransitionLink20", "tran_transition_link_20" });
            base.addStringResource(new object[] { "MetaclassName", "TransitionLink20", "RegistrationClass.LINK_TRANSITION_20" });

            //Pseudostates resources
            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:entryPoint", "tb_entrypoint_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:entryPoint", "tran_entrypoint_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:entryPoint", "Label.EntryPoint" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:initial", "tb_initial_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:initial", "tran_initial_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:initial", "Label.Initial" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:exitPoint", "tb_exitpoint_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:exitPoint", "tran_exitpoint_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:exitPoint", "Label.ExitPoint" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:terminate", "tb_terminate_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:terminate", "tran_terminate_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:terminate", "Label.Terminate" });

            //Connection Point Reference resources
            base.addImageResource(new object[] { "GreenSmall", "rc:cpreference:entryPoint", "tb_reference_to_entry_point_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:cpreference:entryPoint", "tran_reference_to_entry_point_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:cpreference:entryPoint", "Label.EntryPointReference" });

            base.addImageResource(new object[] { "GreenSmall", "rc:cpreference:exitPoint", "tb_reference_to_exit_point_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:cpreference:exitPoint", "tran_reference_to_exit_point_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:cpreference:exitPoint", "Label.ExitPointReference" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:deephistory", "tb_deephistory_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:deephistory", "tran_deephistory_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:deephistory", "Label.DeepHistory" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:shallowhistory", "tb_shallowhistory_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:shallowhistory", "tran_shallowhistory_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:shallowhistory", "Label.ShallowHistory" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:fork", "tb_fork_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:fork", "tran_fork_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:fork", "Label.Fork" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:join", "tb_join_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:join", "tran_join_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:join", "Label.Join" });

            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:junction", "tb_junction_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:junction", "tran_junction_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:junction", "Label.Junction" });

            // Choice gets a single set of resources, even though PropertyProvider registers two
            // property lists for its key.
            base.addImageResource(new object[] { "GreenSmall", "rc:pseudostate:choice", "tb_choice_20" });
            base.addImageResource(new object[] { "TransparentSmall", "rc:pseudostate:choice", "tran_choice_20" });
            base.addStringResource(new object[] { "MetaclassName", "rc:pseudostate:choice", "Label.Choice" });
        }
    }
}
