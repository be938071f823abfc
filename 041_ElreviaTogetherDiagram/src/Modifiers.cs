namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// Passed to IDNode.modify to change which compartments are shown.
    /// </summary>
    public enum Modifiers
    {
        /// <summary>
        /// Do nothing with the node's compartments
        /// </summary>
        None = 0,

        /// <summary>
        /// Expands the node to show hidden compartments
        /// </summary>
        ExpandCompartments = 1,

        /// <summary>
        /// Collapses the node to hide all compartments
        /// </summary>
        CollapseCompartments = 2,       
        Expand = ExpandCompartments,
        Collapse = CollapseCompartments,
    }
}
