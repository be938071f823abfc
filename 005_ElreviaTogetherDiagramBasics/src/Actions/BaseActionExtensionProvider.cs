/*
 * Registers fixed sets of diagram action ids with the base provider under one group, pairing each
 * id with registration classes. Both constructors register the common actions at once; a subclass
 * adds alignment actions only by calling RegisterAlignmentActions.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using System;

namespace Elrevia.Together.Diagram.Basics.Actions
{
    public class BaseActionExtensionProvider : ActionExtensionProvider
    {
        /// <summary>
        /// Every class given to either constructor gets one ActionInfo per entry here, in this
        /// order.
        /// </summary>
        private static string[] COMMON_DIAGRAM_ACTIONS = new string[] {
            "$do_full_layout", 
            "$do_full_layout_for_printing",
            "$do_partial_layout", 
            "$do_route_all_links", 
            "$optimize_all_size", 
            "$fit_in_window", 
            "$to_actual_size",
            "$zoom_in", 
            "$zoom_out", 
            "$print", 
            "$update_diagram",
            "$select_all",
            "$save_as_image",
            "$shortcuts"
        };

        private static string[] ALIGNMENT_DIAGRAM_ACTIONS = new string[] {
            "$align_left",
            "$align_right",
            "$align_top",
            "$align_bottom",
            "$align_center_x",
            "$align_center_y"
        };

        public BaseActionExtensionProvider(String regClass, String group)
            : base(group)
        {
            for (int i = 0; i < COMMON_DIAGRAM_ACTIONS.Length; i++)
                base.AddActionInfo(new ActionInfo(COMMON_DIAGRAM_ACTIONS[i], regClass));
        }

        /// <summary>
        /// Loops class by class over all common actions, so two classes give 28 entries; an empty
        /// array registers none.
        /// </summary>
        public BaseActionExtensionProvider(String[] regclasses, String group)
            : base(group)
        {
            for (int i = 0; i < regclasses.Length; i++)
                for (int j = 0; j < COMMON_DIAGRAM_ACTIONS.Length; j++)
                        base.AddActionInfo(new ActionInfo(COMMON_DIAGRAM_ACTIONS[j], regclasses[i]));
        }

        /// <summary>
        /// Adds one entry per alignment action, each carrying the whole subjects array rather than
        /// a single class.
        /// </summary>
        protected void RegisterAlignmentActions(params String[] subjects)
        {
            for (int i = 0; i < ALIGNMENT_DIAGRAM_ACTIONS.Length; i++)
                base.AddActionInfo(new ActionInfo(ALIGNMENT_DIAGRAM_ACTIONS[i], subjects, null));
        }
    }
}
