namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.DiagramCommunication.ModelPerformers
{
    /// <summary>
    /// Metaclass names the communication diagram registers its performers and updaters under.
    /// </summary>
    internal static class CommunicationDiagramConstants
    {
        internal const string DIAGRAM_KIND = "CommunicationDiagram20";
        internal const string REL_KIND_SD_INTERACTION = "SequenceDiagram20_LinkToInteraction";
        internal const string II_INTERACTION = "SD20_Interaction";
        internal const string DESIGN_NAMESPACE = "DesignNamespace";
        internal const string SD_INTERACTION = "SD20_Interaction";
        internal const string SD_LIFELINE = "SD20_Lifeline";
        internal const string SD_MESSAGE = "SD20_Message";
        internal const string SD_EXEC_SPEC = "SD20_ExecutionSpecification";
        internal const string SD_INT_INVOC_SPEC = "SD20_Int_InvocationSpecification";
        internal const string SD_INT_MOUNTINGREGION = "SD20_Int_MountingRegion";
        internal const string SD_COMBINED_FRAGMENT = "SD20_CombinedFragment";
        internal const string SD_INTERACTIONUSE = "SD20_InteractionUse";
    }

    /// <summary>
    /// Metaclass names of the model containers a diagram can be created in.
    /// </summary>
    internal static class ModelConstants
    {
        internal const string PACKAGE = "Package";
        internal const string PROJECT = "Project";
    }
}
