namespace Elrevia.Together.Diagram.Basics.Diagram {
    /// <summary>
    /// Passed to IDiagramHandler.handle.
    /// </summary>
    public enum DiagramState {
       Open,
       Close,
       // the diagram core's spellings: loaded and view initializing are Open, closing is Close
       STATE_LOADED = Open,
       INITIALIZING = Open,
       CLOSING = Close
    }
}
