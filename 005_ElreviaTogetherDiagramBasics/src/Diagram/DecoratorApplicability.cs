namespace Elrevia.Together.Diagram.Basics.Diagram {
    /// <summary>
    /// A three-valued answer from IDiagramElementDecorator.isApplicable.
    /// </summary>
    public enum DecoratorApplicability {
        No = 0,
        Maybe = 1,
        Yes = 2
    }
}
