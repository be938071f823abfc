namespace Elrevia.Together.Diagram.Basics.Diagram
{
    /// <summary>
    /// Controls what execute reports after running a batch.
    /// </summary>
    public enum DiagramNotifyMode
    {
        NOTHING,
        LAYOUT,
        SAVE_BOUNDS,
        DEFAULT,
        SAVE_PROPERTIES,
    }
}
