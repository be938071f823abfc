/*
 * Orders statechart toolbar entries by integer priority, from 10 for states to 45 for transition
 * links; CREATE_OBJECT at 27 sits between history (25) and HFORK (35).
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Actions
{
    struct StateChartDiagramToolbarPriorities
    {
        public const int CREATE_STATE = 10;
        public const int CREATE_START = 15;
        public const int CREATE_END = 20;
        public const int CREATE_HISTORY = 25;
        public const int CREATE_OBJECT = 27;
        public const int CREATE_HFORK = 35;
        public const int CREATE_VFORK = 40;
        public const int CREATE_TRANSITION_LINK = 45;
    }
}
