namespace Elrevia.Together.Diagram.Basics.Diagram {
    /// <summary>
    /// A three-valued answer from IDiagramElementDecorator.isApplicable.
    /// </summary>
    public enum DecoratorApplicability {
        No = 0,
        Maybe = 1,
        Yes = 2,
        // the diagram core's spellings: an applicable decorator is enabled, an inapplicable one removed
        UPDATE = Yes,
        REMOVE = No,
        // the OCL module's spellings
        YES = Yes,
        NO = No
    }
}
