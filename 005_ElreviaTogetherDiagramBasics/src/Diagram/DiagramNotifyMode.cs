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
        // the spellings the diagram core builds and updates diagrams with
        STANDALONE_UPDATE = LAYOUT,
        SYNCHRONOUS_UPDATE = DEFAULT,
        NOTIFY_ALWAYS = LAYOUT | SAVE_BOUNDS | SAVE_PROPERTIES,
        Silent = NOTHING,
    }
}
