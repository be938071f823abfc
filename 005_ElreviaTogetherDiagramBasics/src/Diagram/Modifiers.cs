/*
 * Modifier values for nodes, where None is 0 and LAYOUT is 4.
 */
namespace Elrevia.Together.Diagram.Basics.Diagram
{
    public enum Modifiers
    {
        None = 0,
        ExpandCompartments = 1,
        CollapseCompartments = 2,
        /// <summary>
        /// These four names are aliases that share the values 1 and 2 with the two compartment
        /// members.
        /// </summary>
        Expand = ExpandCompartments,
        Collapse = CollapseCompartments,
        DesktopElementsCompartment = ExpandCompartments,
        DesktopClassifierCompartments = CollapseCompartments,
        LAYOUT = 4,
    }
}
