/*
 * Holds integer spacing and size constants for sequence-diagram layout. They are grouped into
 * nested structs per kind of element, and the structs hold nothing but constants, so they act as
 * named scopes. OUT_SPACE values are gaps kept outside an element and IN_SPACE values are gaps
 * inside it, by the naming the groups share.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout{
    public class GeometryConstants{

        public const int SPACE_BETWEEN_LIFE_LINES_HORIZONTAL = 60;
        public const int DIAGRAM_LEFT_BORDER_SPACE = 20;

        public struct BadElement {
            public const int MIN_WIDTH = 30;
            public const int MIN_HEIGHT = 40;
        }

        public struct CombinedFragmentMountingPoint {
            public const int VERTICAL_OUT_SPACE = 6;
            public const int VERTICAL_IN_SPACE = 0;
        }

        public struct Execution {
            public const int VERTICAL_TOP_OUT_SPACE = 16;
            public const int VERTICAL_BOTTOM_OUT_SPACE = 6;
            public const int VERTICAL_IN_SPACE = 12;
            public const int VERTICAL_TOP_OUT_SPACE_FOR_SELF_INVOKED = 3;
            public const int WIDTH = 20;
            /// <summary>
            /// Two constants are declared on one line: HORIZONTAL_OFFSET is 10 and NO_TIME_HEIGHT
            /// is 1.
            /// </summary>
            public const int HORIZONTAL_OFFSET = 10, NO_TIME_HEIGHT = 1;
        }

        public struct Frames {
            public const int COMBINED_FRAGMENT_OUTER_SPACE_HORIZONTAL = 3;
            public const int INTERATCTION_OPERAND_OUTER_SPACE_HORIZONTAL = 0;
            public const int INTERATCTION_OPERAND_INNER_SPACE_HORIZONTAL = 10;
            /// <summary>
            /// Bound to the combined fragment value, so occurrences get 3 and follow it if it
            /// changes.
            /// </summary>
            public const int INTERACTION_OCCURENCE_OUTER_SPACE_HORIZONTAL = COMBINED_FRAGMENT_OUTER_SPACE_HORIZONTAL;
            public const int FIRST_INTERATCTION_OPERAND_TOP_OFFSET = 20;
        }

        public struct InteractionOccurenceMountingPoint {
            public const int VERTICAL_OUT_SPACE = 6;
            public const int VERTICAL_IN_SPACE = 20;
        }

        public struct InteractionOpernadMountingPoint {
            public const int SELECTION_BAR_HEIGHT = 1; // used only for layout
            public const int VERTICAL_OUT_SPACE = 0;
            public const int VERTICAL_IN_SPACE = 10;
            public const int VERTICAL_TOP_IN_SPACE = 20;
            public const int VERTICAL_BOTTOM_IN_SPACE = 10;
        }
        
        public struct Invocation {
            public const int VERTICAL_TOP_OUT_SPACE = 14;
            public const int VERTICAL_BOTTOM_OUT_SPACE = 4;
            public const int VERTICAL_IN_SPACE = 8;
            public const int HORIZONTAL_OFFSET = 2;
            /// <summary>
            /// Derived as 20 - 2 * 2 = 16, so an invocation's width plus HORIZONTAL_OFFSET on both
            /// sides equals Execution.WIDTH.
            /// </summary>
            public const int WIDTH = Execution.WIDTH - 2 * HORIZONTAL_OFFSET;
        }

        public struct LifeLine {
            public const int HEIGHT = 50;
            public const int MINIMUM_HEAD_WIDTH = 60;
            public const int DEFAULT_BRACKET_WIDTH = 20;
            public const int SKIP_LIFELINE_FROM_TOP = 10;
            public const int UNDER_HEAD_SPACE = 10;
            public const int MINIMAL_HORIZONTAL_DISTANCE = 20;
        }

        public struct Message {
            public const int SELF_MESSAGE_HORIZONTAL_RANGE = 30;
            public const int SELF_MESSAGE_HORIZONTAL_INDENT = 20;
            /// <summary>
            /// Negative, so the offset runs opposite to the positive horizontal values around it.
            /// </summary>
            public const int SELF_RETURN_MESSAGE_HORIZONTAL_OFFSET = -3;
            /// <summary>
            /// Together with MAX_FOUND_MESSAGE_LENGTH this gives a length range of 30 to 80 for
            /// found messages.
            /// </summary>
            public const int MIN_FOUND_MESSAGE_LENGTH = 30;
            public const int MAX_FOUND_MESSAGE_LENGTH = 80;
            public const int MIN_ASYNCHRONOUS_SLOPE_VALUE = 15;
            public const int FOUND_MESSAGE_SIBLING_VERTICAL_DISTANCE = 15;
            public const int ASYNCHRONOUS_SELF_MESSAGE_VERTICAL_SLOPE = 5;
        }

        public struct StateInvariant {
            public const int VERTICAL_OUT_SPACE = 2;
        }
    }
}
