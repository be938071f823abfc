namespace Elrevia.Together.Diagram.Basics.Diagram {
    /// <summary>
    /// Passed to IDiagramHandler.handle.
    /// </summary>
    public enum DiagramState {
       Open,
       Close
    }
}
