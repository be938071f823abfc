using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes;
using Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramCompositeStructure.Shapes
{
    /// <summary>
    /// The viewmaps of the composite structure diagram 2.0: parts as boxes (the instance
    /// specification's), collaborations and their uses as ellipses; classes, ports and connectors
    /// come from the class and common diagrams.
    /// </summary>
    internal class DiagramProvider : DiagramExtensionProvider
    {
        public DiagramProvider(string group) : base(group)
        {
            addViewmap("CompositeStructureDiagram20", new DiagramViewmap());
            addViewmap("Part20", new InstanceSpecificationViewmap());
            addViewmap("Collaboration20", new UseCaseViewmap());
            addViewmap("CollaborationOccurrence20", new UseCaseViewmap());
        }
    }
}
