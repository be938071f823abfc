/*
 * Declares a link creation performer whose CanCreate answers false for every parent, metaclass,
 * template, source and destination, so every creation request routed to it is refused.
 */
namespace  Elrevia.Together.UMLDiagrams20.DiagramStateChart.ModelPerformers {
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

/**
 * <p>Contains specialized logic and behaviour for model (UML 2.5) elements.</p>
 */
internal class NoteLinkToRegionCreatePerformer : Elrevia.Together.ModelBasics.DesignPerformers.DMCreateLinkPerformer
{
    public NoteLinkToRegionCreatePerformer()
    {
    }

    override protected bool CanCreate(Entity parent, string childMetaclass, Entity template, Entity source, Entity destination)
    {
        return false;
    }
}
}
