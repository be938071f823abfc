/*
 * Registers the interaction diagram's child-links behaviour; it adds nothing to its base
 * performer.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    public class InteractionDiagram20ChildLinksPerformer : Elrevia.Together.ModelBasics.DesignPerformers.DMChildEntitiesPerformer
    {
    }
}
