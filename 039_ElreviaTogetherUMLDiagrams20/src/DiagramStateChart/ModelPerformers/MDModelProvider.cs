/*
 * Registers the element data objects for the state chart diagram with the base extension provider.
 * The constructor passes its group string to the base and then adds one new data object per
 * element kind. These cover the diagram, states, state machines, each pseudostate kind, connection
 * point references, regions, final states, internal transitions and transition links. They also
 * cover the effect and activity links, the submachine, context, specification, entry and exit
 * links, and the project and design package. All registration happens in the constructor, so the
 * provider holds its whole set of metadata once it is constructed and needs no further call.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {

/**
 * <p>Contains specialized logic and behavior for model (UML 2.5) elements.</p>
 */
internal class MDModelProvider : Elrevia.Together.OpenAPI3.ModuleManager.Basics.ModelExtensionProvider
{

    /// <summary>
    /// The group string goes to the base constructor unchanged before any metadata is added, so the
    /// base is set up before the first addMetaData call runs.
    /// </summary>
    public MDModelProvider(string group) : base(group)
    {
        // Create element data objects
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.DiagramStateChart20Data());
        // Each call gets its own new instance, so no data object is shared between registrations.
        // The calls reach addMetaData in the order written here.
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.State20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.StateMachine20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateInitial20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateDeepHistory20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateShallowHistory20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateJoin20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateFork20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateJunction20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateChoice20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateEntryPoint20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.EntryPointReference20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.ExitPointReference20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateExitPoint20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.PseudoStateTerminate20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.Region20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.Final20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.InternalTransition20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.TransitionLink20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.EffectLink20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.DoActivityLink20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.ExitActivityLink20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.EntryActivityLink20Data());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.SubmachineLinkData());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.StatemachineContextLinkData());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.StateMachineSpecificationLinkData());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.EntryLinkData());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.ExitLinkData());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.ProjectData());
        addMetaData(new Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers.DesignPackageData());
    }


}
}
