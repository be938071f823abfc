namespace Elrevia.Together.Diagram.Basics.Actions {
    /// <summary>
    /// Implemented by actions that create a diagram.
    /// </summary>
    public interface ICreateDiagramAction {
        /// <summary>
        /// It is e.g. "Sequence Diagram1"
        /// </summary>
        string DefaultName {
          get;
        }
    }
}
