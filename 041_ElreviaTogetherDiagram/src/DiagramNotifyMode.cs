namespace Elrevia.Together.Diagram
{
    /// <summary>
    /// Bit flags: DEFAULT (0x3) is LAYOUT plus SAVE_BOUNDS, and SAVE_PROPERTIES is a separate bit.
    /// </summary>
    public enum DiagramNotifyMode
    {
        /// <summary> Do nothing at command execute notification. </summary>
        NOTHING = 0,

        /// <summary> Diagram is layed out: according to the current layout
        /// algorithm at command execute notification. It makes no sense 
        /// if automatic layout is set to true. Use this property 
        /// if you wish not to wait for the layouting dialog.</summary>
        LAYOUT = 0x1,

        /// <summary> Bounds of each element is saved in the UML model and node labels are
        /// set to stay when layouting in the future.</summary>
        SAVE_BOUNDS = 0x2,

        /// <summary> Sets all properties to this option set.</summary>
        DEFAULT = 0x3,

        /// <summary> Save properties (persistent bounds, link bodies)
        /// without layout.</summary>
        SAVE_PROPERTIES = 0x4
    }
}
